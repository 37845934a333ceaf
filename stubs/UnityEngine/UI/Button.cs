// Stand-in for Unity's UI Button: serialized onClick, invoked by a tap only when the button is active, enabled and interactable.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        // Host API: what a player's tap does. Returns false when the tap is ignored.
        public bool Press()
        {
            if (!AcceptsInput()) return false;
            m_OnClick.Invoke();
            return true;
        }
    }
}
