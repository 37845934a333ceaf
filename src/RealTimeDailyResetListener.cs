/*
 * Passes a daily-reset call from outside on to the listeners of onDailyReset.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class RealTimeDailyResetListener : MonoBehaviour
    {
        public UnityEvent onDailyReset;
        public UnityEvent onWeeklyReset;
        public void OnDailyReset()
        {
            onDailyReset?.Invoke();
        }
    }
}
