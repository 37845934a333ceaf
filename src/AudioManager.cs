/*
 * Singleton component that plays one-shot sound effects through one shared source and runs
 * background music on a second source. Music changes go through ChangeMusic, which records the
 * outgoing clip in previousMusic and then fades the new clip in, so PlayPreviousMusic can switch
 * back. Each fade runs as a coroutine on this object and is cancelled when the object goes away. A
 * fade-in keeps raising the volume every frame until it reaches the target, then sets the target
 * exactly.
 */
using System;
using System.Collections.Generic;
using MEC;
using UnityEngine;

namespace CyneTro
{
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager I;

        public AudioSource bgmAudioSource;
        public AudioSource audioSource;
        public AudioClip buttonSfx;
        public AudioClip claimRewardSfx;
        public AudioClip openPopUpSfx;
        public AudioClip failSfx;
        public AudioClip purchaseSfx;
        public AudioClip slideCanvasSfx;
        public AudioClip currentMusic;
        public AudioClip previousMusic;
        public bool isMusicPause;

        private void Awake()
        {
            if (I == null)
            {
                I = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }

        public void PauseMusic(bool pause)
        {
            isMusicPause = pause;
            if (pause)
            {
                bgmAudioSource.Pause();
            }
            else
            {
                bgmAudioSource.UnPause();
            }
        }

        private void Start()
        {
            currentMusic = bgmAudioSource.clip;
            previousMusic = bgmAudioSource.clip;
        }

        public void PlayButtonSound()
        {
            audioSource.PlayOneShot(buttonSfx);
        }

        public void PlaySound(AudioClip audioClip)
        {
            audioSource.PlayOneShot(audioClip);
        }

        /// <summary>
        /// A call that passes only a clip binds to the one-parameter overload above, so this
        /// overload is reached only when a volume is given.
        /// </summary>
        public void PlaySound(AudioClip audioClip, float volume = 1.0f)
        {
            audioSource.PlayOneShot(audioClip, volume);
        }

        /// <summary>
        /// The parameter hides the audioSource field, so the clip plays on the caller's source and
        /// not on the manager's.
        /// </summary>
        public void PlaySound(AudioClip audioClip, AudioSource audioSource)
        {
            audioSource.PlayOneShot(audioClip);
        }

        public void PlayRandomSound(AudioClip[] audioClips)
        {
            // Integer Range excludes the upper bound, so the index stays between 0 and Length - 1;
            // an empty array still throws when indexed.
            var clip = audioClips[UnityEngine.Random.Range(0, audioClips.Length)];
            PlaySound(clip);
        }

        public void PlayRandomSound(AudioClip[] audioClips, AudioSource audioSource)
        {
            var clip = audioClips[UnityEngine.Random.Range(0, audioClips.Length)];
            PlaySound(clip, audioSource);
        }

        public void PlayPreviousMusic()
        {
            if (previousMusic != null)
            {
                ChangeMusic(previousMusic);
            }
        }

        /// <summary>
        /// Passing the clip that is already assigned returns early, so the track does not restart.
        /// Example: while A plays, ChangeMusic(B) stores A in previousMusic; PlayPreviousMusic then
        /// switches to A and stores B.
        /// </summary>
        public void ChangeMusic(AudioClip music, float volume = 1.0f)
        {
            if (bgmAudioSource.clip == music)
            {
                return;
            }

            previousMusic = bgmAudioSource.clip;
            print($"BGM Volume = {volume}");

            bgmAudioSource.Stop();
            bgmAudioSource.clip = music;
            FadeInMusic(bgmAudioSource, 1.0f, volume);
        }

        public void ResetMusic()
        {
            bgmAudioSource.Stop();
            bgmAudioSource.Play();
        }

        public void FadeOutMusic(AudioSource audioSource, float fadeTime)
        {
            IEnumerator<float> FadeMusic()
            {
                float startVolume = audioSource.volume;

                while (audioSource.volume > 0)
                {
                    // Each frame removes a share of the starting volume, so the volume reaches
                    // zero after roughly fadeTime seconds.
                    audioSource.volume -= startVolume * Time.deltaTime / fadeTime;
                    yield return Timing.WaitForOneFrame;
                }

                audioSource.Stop();
                // Putting the volume back after Stop lets the next Play start at the original
                // level.
                audioSource.volume = startVolume;
            }

            StartCoroutine(FadeMusic().CancelWith(gameObject));
        }

        public void FadeInMusic(AudioSource audioSource, float fadeTime, float volume = 1.0f)
        {
            IEnumerator<float> FadeMusic()
            {
                float startVolume = 0.2f;

                audioSource.volume = 0;
                audioSource.Play();

                while (audioSource.volume < volume)
                {
                    // Volume rises by 0.2 * deltaTime / fadeTime each frame, so with fadeTime 1 a
                    // fade to volume 1 takes about five seconds. The assignment after the loop
                    // removes any overshoot.
                    audioSource.volume += startVolume * Time.deltaTime / fadeTime;
                    yield return Timing.WaitForOneFrame;
                }

                audioSource.volume = volume;
                print($"BGM Volume after fade in = {volume} kalo audiosource volume {audioSource.volume}");
            }

            StartCoroutine(FadeMusic().CancelWith(gameObject));
        }
    }
}
