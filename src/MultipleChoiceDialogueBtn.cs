/*
 * Reports this button's position among its sibling buttons as the chosen dialogue option index.
 */
using UnityEngine;

namespace CyneTro
{
    public class MultipleChoiceDialogueBtn : MonoBehaviour
    {

        public void OnClick()
        {
            CanvasDialogue.Instance.OnChooseMultipleChoice(transform.GetSiblingIndex());
        }
    }
}
