/*
 * Raises eventCode delay seconds after the component is enabled when startOnEnable is set;
 * InvokeCode raises it immediately.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class DelayUtility : MonoBehaviour
    {
        public float delay;
        public bool startOnEnable;
        public UnityEvent eventCode;
        
        private void OnEnable()
        {
            if (startOnEnable)
                Invoke(nameof(InvokeCode), delay);
        }

        public void InvokeCode()
        {
            eventCode?.Invoke();
        }
    }
}
