/*
 * Plays a random clip from sfxs through AudioManager or through the local audioSource. It can play
 * once on enable, or repeatedly through a self-restarting MEC coroutine whose latest handle is
 * kept so it can be cancelled.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

namespace CyneTro
{
    public class PlayRandomSoundUtility : MonoBehaviour
    {
        public bool playOnAwake;
        public bool playOnSelf;
        public AudioClip[] sfxs;
        public AudioSource audioSource;

        private void OnEnable()
        {
            if(playOnAwake)
                if (playOnSelf)
                    PlaySoundSelf();
                else
                    PlaySound();
        }
        public void PlaySound()
        {
            AudioManager.I.PlaySound(sfxs.Random());
        }

        public void PlaySoundSelf()
        {
            audioSource.PlayOneShot(sfxs.Random());
        }

        private CoroutineHandle playSoundCor;

        /// <summary>
        /// Waits cd seconds, plays one clip, then starts a fresh coroutine; with cd set to 1, a
        /// clip sounds every second, the first one after one second.
        /// </summary>
        IEnumerator<float> DelayAndPlaySoundCor(float cd, bool playSoundSelf)
        {
            yield return Timing.WaitForSeconds(cd);
            if (playSoundSelf)
                PlaySoundSelf();
            else
                PlaySound();
            PlayLoopSoundFx(cd, playSoundSelf);
        }
        public void PlayLoopSoundFx(float cd = 1, bool playSoundSelf = true)
        {
            // CancelWith ties each run to this GameObject, and each restart overwrites the handle,
            // so the handle always refers to the run that is still pending.
            playSoundCor = Timing.RunCoroutine(DelayAndPlaySoundCor(cd, playSoundSelf).CancelWith(gameObject));
        }

        public void CancelInvokeRepeating()
        {
            if(playSoundCor != null)
                Timing.KillCoroutines(playSoundCor);
        }
    }
}
