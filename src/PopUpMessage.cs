/*
 * Drives one message popup with an Okay button and an optional No button. Callers set the message
 * text, then call a SetAction overload to choose the per-show callbacks and whether No is shown.
 * The close handlers run the inspector UnityEvent and then the per-show action, and each action is
 * cleared after it runs. Button labels and the hidden No button are reset in Awake and again on
 * every disable.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;

namespace CyneTro
{
    public class PopUpMessage : MonoBehaviour
    {
        public TextMeshProUGUI message;

        /// <summary>
        /// The UnityEvents stay bound and fire on every close, while the UnityActions below are set
        /// per show.
        /// </summary>
        public UnityEvent onOkayBtnEvent;
        public UnityEvent onNoBtnEvent;

        public UnityAction onOkayButton;
        public UnityAction onNoButton;

        public GameObject noButton;

        //default text
        public TextMeshProUGUI okayButtonText;
        public TextMeshProUGUI noButtonText;

        void Awake()
        {
           DefaultButton();
        }
        
        public void SetAction(UnityAction onOkayButton,UnityAction onNoButton) 
        {
            // Giving both callbacks implies a choice, so the No button is shown.
            noButton.SetActive(true);
            this.onOkayButton = onOkayButton;
            this.onNoButton = onNoButton;
        }

        public void SetAction(UnityAction onOkayButton) 
        {
            this.onOkayButton = onOkayButton;
            // With only an Okay callback the No button is hidden. Any earlier onNoButton stays
            // stored.
            noButton.SetActive(false);
        }

        /// <summary>
        /// The No button shows when hasNoChoice is true and runs no per-call action.
        /// </summary>
        public void SetAction(UnityAction onOkayButton, bool hasNoChoice) 
        {
            this.onOkayButton = onOkayButton;
            onNoButton = null;
            noButton.SetActive(hasNoChoice);
        }

        public void SetButtonCloseText(string text)
        {
            okayButtonText.text = text;
        }

        public void SetButtonCloseText(string text, string text2)
        {
            okayButtonText.text = text;
            noButtonText.text = text2;
        }

        public void OnOkayClose()
        {
            print("Okay Close kepanggil");
            onOkayBtnEvent?.Invoke();
            // The inspector event runs before the per-show action.
            onOkayButton?.Invoke();

            // Clearing it stops the same action from running again on a later close unless
            // SetAction sets it anew.
            onOkayButton = null;
        }

        public void OnNoClose()
        {
            print("No Close kepanggil");
            onNoBtnEvent?.Invoke();
            onNoButton?.Invoke();

            // As with Okay, the per-show No action runs at most once.
            onNoButton = null;
        }

        void OnDisable()
        {
            // Custom labels and a visible No button last only until the popup is next disabled.
            DefaultButton();
        }

        void DefaultButton()
        {
            okayButtonText.text = "Okay";
            noButtonText.text = "Tidak";
            noButton.SetActive(false);
        }

    }
}
