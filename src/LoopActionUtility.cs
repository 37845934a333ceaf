/*
 * Raises actionEvent repeatedly on a timer; the first delay and the period are each drawn once
 * from their x-to-y ranges.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class LoopActionUtility : MonoBehaviour
    {
        public Vector2 startDelay;
        public Vector2 loopInterval;
        public UnityEvent actionEvent;
        public ActionType actionTypel;
        
        private void Start()
        {
            // Both values are fixed at Start: for example, a loopInterval of (2,4) might pick 3,
            // and the event then fires every 3 seconds.
            InvokeRepeating(nameof(Action), Random.Range(startDelay.x, startDelay.y), Random.Range(loopInterval.x, loopInterval.y));
        }

        public void Action()
        {
            actionEvent?.Invoke();
        }
    }
}
