/*
 * Marks a popup: it plays the open sound when enabled, and on close it runs the inspector event,
 * then a one-shot action, then deactivates the GameObject.
 */
using UnityEngine;
using UnityEngine.Events;
using MEC;

namespace CyneTro
{
    [RequireComponent(typeof(CanvasGroup))]
    public class PopUpUITag : MonoBehaviour
    {
        public UnityAction actionOnClose;
        public UnityEvent eventOnClose;

        void OnEnable()
        {
            // Any failure to play the sound, such as a missing AudioManager, is swallowed so
            // enabling the popup still succeeds.
            try
            {
                AudioManager.I.PlaySound(AudioManager.I.openPopUpSfx);    
            }
            catch
            {
                
            }
        }
        
        public void ClosePopUp()
        {
            DisableGameObject();
        }
        
        /// <summary>
        /// This overload only stores the action for the next DisableGameObject; it does not close
        /// the popup.
        /// </summary>
        public void ClosePopUp(UnityAction actionOnClose = null)
        {
            this.actionOnClose = null;
            this.actionOnClose = actionOnClose;
        }

        public void DisableGameObject()
        {
            print("Disable gameobjet and call action");
            eventOnClose?.Invoke();
            actionOnClose?.Invoke();
            // Cleared before deactivating, so the action runs once per stored value.
            actionOnClose = null;
            gameObject.SetActive(false);
        }

    }
}
