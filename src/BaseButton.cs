using UnityEngine;
using UnityEngine.UI;

namespace CyneTro
{
    /// <summary>
    /// Base for clickable UI: joins the Button's click to OnClick at runtime and plays the shared
    /// button sound on every click. Subclasses override OnClick and call base first.
    /// </summary>
    public class BaseButton : MonoBehaviour
    {
        public Button button;

        protected virtual void Awake()
        {
            if (!button)
            {
                button = GetComponent<Button>();
            }

            // Without a Button the component still works when OnClick is called from elsewhere.
            if (button)
            {
                button.onClick.AddListener(OnClick);
            }
        }

        protected virtual void Start()
        {

        }

        protected virtual void OnEnable()
        {

        }

        public virtual void OnClick()
        {
            if (AudioManager.I)
            {
                AudioManager.I.PlayButtonSound();
            }
        }
    }
}
