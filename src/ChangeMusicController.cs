/*
 * Forwards music requests to the AudioManager singleton and can switch to its own bgm clip
 * whenever the component is enabled.
 */
using UnityEngine;

namespace CyneTro
{
    public class ChangeMusicController : MonoBehaviour
    {
        public AudioClip bgm;
        public bool playOnAwake;

        /// <summary>
        /// This runs on every enable, not only the first, so re-activating the object changes the
        /// music to bgm again.
        /// </summary>
        private void OnEnable()
        {
            if (playOnAwake)
                ChangeMusic();
        }

        public void ChangeMusic()
        {
            AudioManager.I.ChangeMusic(bgm);
        }

        public void ChangeMusic(AudioClip bgm, float volume = 1)
        {
            AudioManager.I.ChangeMusic(bgm, volume);
        }

        public void PrevMusic()
        {
            AudioManager.I.PlayPreviousMusic();
        }

        public void PauseMusic(bool pause)
        {
            AudioManager.I.PauseMusic(pause);
        }
    }
}
