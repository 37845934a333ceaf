// Stand-in for Unity's UI Toggle: serialized isOn, onValueChanged raised when it changes; a tap flips it when interactable.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; m_OnValueChanged.Invoke(value); }
        }

        // Host API: what a player's tap does. Returns false when the tap is ignored.
        public bool Press()
        {
            if (!AcceptsInput()) return false;
            isOn = !isOn;
            return true;
        }
    }
}
