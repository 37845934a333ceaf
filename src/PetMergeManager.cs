/*
 * Registers the most recently awakened instance as the static I, so other code can reach this
 * merge manager.
 */
using UnityEngine;

namespace CyneTro {
    public class PetMergeManager : MonoBehaviour
    {
        public static PetMergeManager I;
        private void Awake() {
            I = this;
        }
        public void DoMergePet(PetSo petSo) {

        }
    }

}
