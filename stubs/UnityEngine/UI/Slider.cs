// Stand-in for Unity's Slider: value is kept within minValue..maxValue (and rounded with wholeNumbers); a change
// raises onValueChanged, as in Unity. Pressing on it (or dragging) sets the value from the pointer position along
// the slider's width, left to right.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Slider : Selectable, IDragHandler
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue = 0;
        [SerializeField] private float m_MaxValue = 1;
        [SerializeField] private bool m_WholeNumbers = false;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        protected Slider() { }

        public float minValue { get { return m_MinValue; } set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value); } }

        public virtual float value
        {
            get { return wholeNumbers ? (float)Math.Round(m_Value, MidpointRounding.ToEven) : m_Value; }
            set { Set(value); }
        }

        public SliderEvent onValueChanged
        {
            get { return UnityEventBase.Claim(ref m_OnValueChanged, this); }
            set { m_OnValueChanged = value; if (value != null) value.owner = this; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
        }

        float ClampValue(float input)
        {
            float lo = Math.Min(minValue, maxValue), hi = Math.Max(minValue, maxValue);
            float newValue = Math.Clamp(input, lo, hi);
            if (wholeNumbers) newValue = (float)Math.Round(newValue, MidpointRounding.ToEven);
            return newValue;
        }

        protected virtual void Set(float input) { Set(input, true); }

        protected virtual void Set(float input, bool sendCallback)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue) return;
            m_Value = newValue;
            if (sendCallback) onValueChanged.Invoke(newValue);
        }

        // The pointer sets the value from where it is along the slider's rectangle.
        private void UpdateDrag(PointerEventData eventData)
        {
            var clickRect = transform as RectTransform;
            if (clickRect == null) return;
            Rect r = clickRect.rect;
            if (r.width <= 0f) return;
            Vector3 local = clickRect.InverseTransformPoint(new Vector3(eventData.position.x, eventData.position.y, clickRect.position.z));
            // Unlike Unity, which maps the pointer onto the fill or handle container rectangle
            // along the slider's direction and changes nothing when neither is set, this stub
            // always uses the slider's own rectangle, left to right: with range 0..10, a pointer a
            // quarter of the width in gives 2.5.
            value = minValue + (maxValue - minValue) * Math.Clamp((local.x - r.x) / r.width, 0f, 1f);
        }

        private bool MayDrag(PointerEventData eventData)
        {
            return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            base.OnPointerDown(eventData);
            UpdateDrag(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            UpdateDrag(eventData);
        }
    }
}
