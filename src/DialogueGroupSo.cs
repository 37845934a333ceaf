/*
 * A dialogue sequence: its world id, prefab and lines, plus a typing speed that defaults to 0.03.
 */
using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Dialogue Group SO")]
    public class DialogueGroupSo : BaseSo
    {
        public string dialogueGroupWorldId;
        public GameObject dialogueGroupPrefab;
        public DialogueMatrix[] dialogueMatrices;

        public float typingSpeed = 0.03f;
    }
}
