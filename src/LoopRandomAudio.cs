/*
 * Plays randomly picked clips one after another through the object's AudioSource, starting when
 * the component is enabled. Each coroutine run plays one clip, waits for it, then starts the next
 * run.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

namespace CyneTro
{
    public class LoopRandomAudio : MonoBehaviour
    {
        public List<AudioClip> audioClips;
        
        private AudioSource audioSource;
        
        
        private CoroutineHandle playAudioCor;
        
        
        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        

        private void OnEnable()
        {
            PlayAudio();
        }

        private void PlayAudio()
        {
            // CancelWith ties each run to this game object, so the chain ends with it.
            playAudioCor = Timing.RunCoroutine(PlayAudioCor().CancelWith(gameObject));
        }
        
        private IEnumerator<float> PlayAudioCor()
        {
            var clip = audioClips.Random();
            print("Play audio: " + clip.name);

            audioSource.PlayOneShot(clip);
            
            // PlayOneShot returns at once, so waiting the clip's length plus 0.1 seconds keeps
            // clips from overlapping.
            yield return Timing.WaitForSeconds(clip.length + 0.1f);
            PlayAudio();
        }
        
    }
}
