/*
 * Lets a skip button move the PlayableDirector on this object to targetSkipDur seconds, only once.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace CyneTro
{
    public class BaseCutscene : MonoBehaviour
    {
        PlayableDirector playableDirector;
        public double targetSkipDur;
        public bool hasSkip;

        void Awake()
        {
            playableDirector = GetComponent<PlayableDirector>();
        }

        public void OnSkipBtn()
        {
            // hasSkip blocks repeated skips, and it is public, so setting it in the inspector
            // turns skipping off.
            if (hasSkip)
                return;
            hasSkip = true;
            playableDirector.time = targetSkipDur;
        }
    }
}
