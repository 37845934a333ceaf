/*
 * Lets an NPC be interacted with by starting speech on the DialogueController found on the same
 * GameObject in Awake. That component must be present, or OnInteract dereferences null.
 */
using FIMSpace.FLook;
using UnityEngine;

namespace CyneTro
{
    public class NPCInteractable : MonoBehaviour
    {
        private FLookAnimator lookAnimator;
        private DialogueController dialogueController;

        private void Awake()
        {
            lookAnimator = GetComponent<FLookAnimator>();
            dialogueController = GetComponent<DialogueController>();
        }

        // Start is called before the first frame update
        void Start()
        {
        }

        public void OnInteract()
        {
            dialogueController.StartSpeech();
        }
    }
}
