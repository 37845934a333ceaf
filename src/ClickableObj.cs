/*
 * Fires onClick when the hit list broadcast by MouseClick includes this GameObject.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class ClickableObj : MonoBehaviour
    {
        public UnityEvent onClick;
        void Start()
        {
            // Subscribes in Start, so MouseClick.I must already be assigned by its Awake.
            MouseClick.I.onMouseClick.AddListener(OnMouseClick);
        }

        public void OnMouseClick(GameObject[] gos)
        {
            if (gos.Contains(gameObject))
            {
                OnClick();
            }
        }

        public void OnClick()
        {
            onClick?.Invoke();
        }
    }
}
