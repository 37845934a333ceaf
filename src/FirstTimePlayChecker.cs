/*
 * Picks one of two events in StartGame based on a persisted Easy Save flag, and clears the flag
 * after the first run.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class FirstTimePlayChecker : MonoBehaviour
    {
        public readonly string FIRST_TIME_PLAYING = "FIRST_TIME_PLAYING";
        public UnityEvent onFirstTimePlaying;
        public UnityEvent onNotFirstTimePlaying;
        public void StartGame()
        {
            // A missing key loads the default value true, so a fresh save counts as a first play.
            if (ES3.Load(FIRST_TIME_PLAYING, true))
            {
                onFirstTimePlaying?.Invoke();
                ES3.Save(FIRST_TIME_PLAYING, false);
            }
            else
            {
                onNotFirstTimePlaying?.Invoke();
            }
        }
    }

    
}
