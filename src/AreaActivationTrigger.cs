/*
 * Makes the enclosing area the current one when a collider tagged Player enters this trigger, by
 * handing the parent AreaObj to AreaManager.
 */
using UnityEngine;

namespace CyneTro {
    public class AreaActivationTrigger : MonoBehaviour
    {
        public AreaObj areaObj;
        private void Awake() {
            // Searches upward from this object, so the trigger can sit on a child of the area it
            // activates.
            areaObj = GetComponentInParent<AreaObj>();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player")) {
                print("Area activation detects player, set this " + areaObj.areaSo.id + " to cur area");
                AreaManager.I.SetCurArea(areaObj);
            }
        }
    }

}
