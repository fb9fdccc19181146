// Stand-in for Unity's EventTrigger: a component that receives the pointer, drag and selection events and calls
// the entries registered for that event type.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Drag = 5,
        Select = 9,
        Deselect = 10,
        InitializePotentialDrag = 12
    }

    /// <summary>
    /// Implements only nine handler interfaces, so it never receives begin-drag, end-drag, drop,
    /// scroll, move, submit, cancel or update-selected events, all of which Unity's EventTrigger
    /// handles.
    /// </summary>
    public class EventTrigger : MonoBehaviour,
        IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler,
        IInitializePotentialDragHandler, IDragHandler, ISelectHandler, IDeselectHandler
    {
        [Serializable]
        public class TriggerEvent : UnityEvent<BaseEventData> { }

        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        [SerializeField] private List<Entry> m_Delegates;

        // Instantiate gives a copy its own list holding the original's Entry objects; the copy then replaces them
        // with fresh entries of the same types, since listeners added at run time are not copied in Unity.
        [NonSerialized] private List<Entry> m_OwnedDelegates;

        protected EventTrigger() { m_Delegates = m_OwnedDelegates = new List<Entry>(); }

        public List<Entry> triggers
        {
            get
            {
                if (m_Delegates == null) m_Delegates = new List<Entry>();
                if (!ReferenceEquals(m_Delegates, m_OwnedDelegates))
                {
                    var fresh = new List<Entry>();
                    foreach (var e in m_Delegates) fresh.Add(new Entry { eventID = e.eventID });
                    m_Delegates = m_OwnedDelegates = fresh;
                }
                return m_Delegates;
            }
            set
            {
                m_Delegates = value;
                m_OwnedDelegates = value;
            }
        }

        private void Execute(EventTriggerType id, BaseEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
                if (entry.eventID == id && entry.callback != null) entry.callback.Invoke(eventData);
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
        public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
        public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
        public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
        public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
        public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
        public virtual void OnSelect(BaseEventData eventData) { Execute(EventTriggerType.Select, eventData); }
        public virtual void OnDeselect(BaseEventData eventData) { Execute(EventTriggerType.Deselect, eventData); }
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { Execute(EventTriggerType.InitializePotentialDrag, eventData); }
    }
}
