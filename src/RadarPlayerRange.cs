/*
 * Raises onPlayerInRange on every physics step while any collider stays inside the trigger, and
 * raises onPlayerOutRange when one leaves. Neither handler checks the collider's tag.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro {
    public class RadarPlayerRange : MonoBehaviour
    {
        public UnityEvent onPlayerInRange;
        public UnityEvent onPlayerOutRange;

        private void OnTriggerStay(Collider other)
        {
            onPlayerInRange?.Invoke();
        }

        private void OnTriggerExit(Collider other)
        {
            onPlayerOutRange?.Invoke();
        }
    }

}
