// Stand-in for Unity's EventTrigger: serialized entries (event type + callback) invoked when the object receives that pointer event.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Only PointerDown exists here, with Unity's value 2. Unity's enum lists many more pointer,
    /// drag and selection events.
    /// </summary>
    public enum EventTriggerType { PointerDown = 2 }

    public class EventTrigger : MonoBehaviour, IPointerDownHandler
    {
        [Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerDown;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] List<Entry> m_Delegates = new List<Entry>();
        public List<Entry> triggers { get => m_Delegates ??= new List<Entry>(); set => m_Delegates = value; }

        public virtual void OnPointerDown(PointerEventData eventData) => Execute(EventTriggerType.PointerDown, eventData);

        void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToList()) if (e.eventID == id) e.callback?.Invoke(data);
        }
    }
}
