// Stand-in for Unity's Slider: value is kept within minValue..maxValue (and rounded with wholeNumbers); a change
// raises onValueChanged and moves the fill and handle rects' anchors (or a Filled fill image's fillAmount), as in
// Unity. Pressing or dragging on it sets the value from the pointer position along the slider.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Slider : Selectable, IDragHandler, ICanvasElement
    {
        public enum Direction { LeftToRight = 0, RightToLeft = 1, BottomToTop = 2, TopToBottom = 3 }

        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        enum Axis { Horizontal = 0, Vertical = 1 }

        [SerializeField] private RectTransform m_FillRect;
        [SerializeField] private RectTransform m_HandleRect;
        [SerializeField] private Direction m_Direction = Direction.LeftToRight;
        [SerializeField] private float m_MinValue = 0;
        [SerializeField] private float m_MaxValue = 1;
        [SerializeField] private bool m_WholeNumbers = false;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        protected Slider() { }

        public RectTransform fillRect { get { return m_FillRect; } set { if (m_FillRect == value) return; m_FillRect = value; UpdateVisuals(); } }
        public RectTransform handleRect { get { return m_HandleRect; } set { if (m_HandleRect == value) return; m_HandleRect = value; UpdateVisuals(); } }
        public Direction direction { get { return m_Direction; } set { if (m_Direction == value) return; m_Direction = value; UpdateVisuals(); } }

        public float minValue { get { return m_MinValue; } set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); UpdateVisuals(); } }
        public float maxValue { get { return m_MaxValue; } set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); UpdateVisuals(); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value); UpdateVisuals(); } }

        public virtual float value
        {
            get { return wholeNumbers ? (float)Math.Round(m_Value, MidpointRounding.ToEven) : m_Value; }
            set { Set(value); }
        }

        public float normalizedValue
        {
            get
            {
                if (Math.Abs(maxValue - minValue) < 1e-6f) return 0f;
                return Math.Clamp((value - minValue) / (maxValue - minValue), 0f, 1f);
            }
            set { this.value = minValue + (maxValue - minValue) * Math.Clamp(value, 0f, 1f); }
        }

        public SliderEvent onValueChanged
        {
            get { return UnityEventBase.Claim(ref m_OnValueChanged, this); }
            set { m_OnValueChanged = value; if (value != null) value.owner = this; }
        }

        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        protected override void OnEnable()
        {
            base.OnEnable();
            Set(m_Value, false);
            UpdateVisuals();
        }

        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            if (!IsActive()) return;
            UpdateVisuals();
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
            UpdateVisuals();
            if (sendCallback) onValueChanged.Invoke(newValue);
        }

        /// <summary>Sets the value without raising onValueChanged (Unity 2019's SetValueWithoutNotify).</summary>
        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

        Axis axis { get { return m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft ? Axis.Horizontal : Axis.Vertical; } }
        bool reverseValue { get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; } }

        static Vector2 WithAxis(Vector2 v, Axis a, float f)
        {
            if (a == Axis.Horizontal) v.x = f; else v.y = f;
            return v;
        }

        private void UpdateVisuals()
        {
            float nv = normalizedValue;
            if (m_FillRect != null && m_FillRect != (object)transform && m_FillRect.parent is RectTransform)
            {
                Vector2 anchorMin = Vector2.zero, anchorMax = Vector2.one;
                var fillImage = m_FillRect.GetComponent<Image>();
                if (fillImage != null && fillImage.type == Image.Type.Filled)
                {
                    fillImage.fillAmount = nv;
                }
                else if (reverseValue)
                {
                    anchorMin = WithAxis(anchorMin, axis, 1 - nv);
                }
                else
                {
                    anchorMax = WithAxis(anchorMax, axis, nv);
                }
                m_FillRect.anchorMin = anchorMin;
                m_FillRect.anchorMax = anchorMax;
            }
            if (m_HandleRect != null && m_HandleRect != (object)transform && m_HandleRect.parent is RectTransform)
            {
                float at = reverseValue ? 1 - nv : nv;
                m_HandleRect.anchorMin = WithAxis(Vector2.zero, axis, at);
                m_HandleRect.anchorMax = WithAxis(Vector2.one, axis, at);
            }
        }

        // The pointer sets the value from where it is along the handle's (or else the fill's, or the slider's) container.
        private void UpdateDrag(PointerEventData eventData)
        {
            RectTransform clickRect = (m_HandleRect != null ? m_HandleRect.parent : m_FillRect != null ? m_FillRect.parent : null) as RectTransform;
            if (clickRect == null) clickRect = transform as RectTransform;
            if (clickRect == null) return;
            Rect r = clickRect.rect;
            float size = axis == Axis.Horizontal ? r.width : r.height;
            if (size <= 0f) return;
            Vector3 local = clickRect.InverseTransformPoint(new Vector3(eventData.position.x, eventData.position.y, clickRect.position.z));
            float val = axis == Axis.Horizontal ? (local.x - r.x) / r.width : (local.y - r.y) / r.height;
            val = Math.Clamp(val, 0f, 1f);
            normalizedValue = reverseValue ? 1f - val : val;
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

        public void SetDirection(Direction direction, bool includeRectLayouts) { this.direction = direction; }
    }
}
