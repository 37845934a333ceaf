/*
 * Plays a clip through AudioManager, or deactivates goToDisable and falls back to deactivating
 * this GameObject when none is set.
 */
using UnityEngine;

namespace CyneTro
{
    public class CustomAnimationEvent : MonoBehaviour
    {
        public GameObject goToDisable;

        public void PlaySound(AudioClip audioClip)
        {
            AudioManager.I.PlaySound(audioClip);
        }

        public void DisableGO()
        {
            if (goToDisable != null)
            {
                goToDisable.SetActive(false);
                return;
            }
            gameObject.SetActive(false);
        }
    }
}
