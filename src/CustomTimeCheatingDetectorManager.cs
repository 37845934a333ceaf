using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    /// <summary>
    /// Lets loading go on once the time-cheat check passes; the scene joins onLoadGame to the
    /// loading.
    /// </summary>
    public class CustomTimeCheatingDetectorManager : MonoBehaviour
    {
        public static CustomTimeCheatingDetectorManager Instance;

        public UnityEvent onLoadGame;

        void Awake()
        {
            Instance = this;
        }

        public void InvokeActionLoadGame()
        {
            onLoadGame?.Invoke();
        }
    }
}
