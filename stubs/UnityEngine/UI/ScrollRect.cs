// Stand-in for Unity's ScrollRect: content is moved by drags, inertia and the elastic or clamped bounds as in
// Unity (each LateUpdate, with the unscaled frame time); the normalized positions are computed from the content's
// and the view's rectangles, and onValueChanged is raised in LateUpdate when the content or the bounds moved.
// Drag positions are in canvas world space (see SimulatedInput). There are no scrollbars.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IDragHandler, ICanvasElement, ILayoutElement, ILayoutGroup
    {
        public enum MovementType { Unrestricted = 0, Elastic = 1, Clamped = 2 }
        public enum ScrollbarVisibility { Permanent = 0, AutoHide = 1, AutoHideAndExpandViewport = 2 }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private float m_ScrollSensitivity = 1.0f;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        // bounds in the view's local space: min and max corners
        [NonSerialized] private Vector2 m_ViewMin, m_ViewMax, m_ContentMin, m_ContentMax;
        [NonSerialized] private Vector2 m_PrevViewMin, m_PrevViewMax, m_PrevContentMin, m_PrevContentMax, m_PrevPosition;
        [NonSerialized] private Vector2 m_PointerStartLocalCursor;
        [NonSerialized] private Vector2 m_ContentStartPosition;
        [NonSerialized] private Vector2 m_Velocity;
        [NonSerialized] private bool m_Dragging;

        protected ScrollRect() { }

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public float elasticity { get { return m_Elasticity; } set { m_Elasticity = value; } }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
        public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }
        public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }

        public ScrollRectEvent onValueChanged
        {
            get { return UnityEventBase.Claim(ref m_OnValueChanged, this); }
            set { m_OnValueChanged = value; if (value != null) value.owner = this; }
        }

        protected RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        public float horizontalNormalizedPosition
        {
            get { return NormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return NormalizedPosition(1); }
            set { SetNormalizedPosition(value, 1); }
        }

        static float Get(Vector2 v, int axis) { return axis == 0 ? v.x : v.y; }
        static void Set(ref Vector2 v, int axis, float f) { if (axis == 0) v.x = f; else v.y = f; }

        float NormalizedPosition(int axis)
        {
            UpdateBounds();
            float contentSize = Get(m_ContentMax - m_ContentMin, axis), viewSize = Get(m_ViewMax - m_ViewMin, axis);
            if (contentSize <= viewSize) return Get(m_ViewMin, axis) > Get(m_ContentMin, axis) ? 1 : 0;
            return (Get(m_ViewMin, axis) - Get(m_ContentMin, axis)) / (contentSize - viewSize);
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            UpdateBounds();
            float hiddenLength = Get(m_ContentMax - m_ContentMin, axis) - Get(m_ViewMax - m_ViewMin, axis);
            float contentBoundsMinPosition = Get(m_ViewMin, axis) - value * hiddenLength;
            Vector3 localPosition = m_Content.localPosition;
            float current = axis == 0 ? localPosition.x : localPosition.y;
            float newLocalPosition = current + contentBoundsMinPosition - Get(m_ContentMin, axis);
            if (Math.Abs(current - newLocalPosition) > 0.01f)
            {
                if (axis == 0) localPosition.x = newLocalPosition; else localPosition.y = newLocalPosition;
                m_Content.localPosition = localPosition;
                Set(ref m_Velocity, axis, 0f);
                UpdateBounds();
            }
        }

        public override bool IsActive() { return base.IsActive() && m_Content != null; }

        public virtual void StopMovement() { m_Velocity = Vector2.zero; }

        public virtual void Rebuild(CanvasUpdate executing)
        {
            if (executing == CanvasUpdate.PostLayout)
            {
                UpdateBounds();
                UpdatePrevData();
            }
        }

        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        protected override void OnEnable() { base.OnEnable(); }

        protected override void OnDisable()
        {
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Velocity = Vector2.zero;
        }

        Vector2 LocalCursor(PointerEventData eventData)
        {
            var view = viewRect;
            Vector3 local = view.InverseTransformPoint(new Vector3(eventData.position.x, eventData.position.y, view.position.z));
            return new Vector2(local.x, local.y);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive()) return;
            Vector2 localCursor = LocalCursor(eventData);
            UpdateBounds();
            Vector2 pointerDelta = localCursor - m_PointerStartLocalCursor;
            Vector2 position = m_ContentStartPosition + pointerDelta;
            Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
            position += offset;
            if (m_MovementType == MovementType.Elastic)
            {
                if (offset.x != 0) position.x = position.x - RubberDelta(offset.x, m_ViewMax.x - m_ViewMin.x);
                if (offset.y != 0) position.y = position.y - RubberDelta(offset.y, m_ViewMax.y - m_ViewMin.y);
            }
            SetContentAnchoredPosition(position);
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = position;
                UpdateBounds();
            }
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            UpdateBounds();
            float deltaTime = Time.unscaledDeltaTime;
            Vector2 offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero) && deltaTime > 0f)
            {
                Vector2 position = m_Content.anchoredPosition;
                for (int axis = 0; axis < 2; axis++)
                {
                    float off = Get(offset, axis);
                    if (m_MovementType == MovementType.Elastic && off != 0)
                    {
                        float speed = Get(m_Velocity, axis);
                        float p = Get(m_Content.anchoredPosition, axis);
                        Set(ref position, axis, SmoothDamp(p, p + off, ref speed, m_Elasticity, float.PositiveInfinity, deltaTime));
                        Set(ref m_Velocity, axis, speed);
                    }
                    else if (m_Inertia)
                    {
                        float speed = Get(m_Velocity, axis) * (float)Math.Pow(m_DecelerationRate, deltaTime);
                        if (Math.Abs(speed) < 1) speed = 0;
                        Set(ref m_Velocity, axis, speed);
                        Set(ref position, axis, Get(position, axis) + speed * deltaTime);
                    }
                    else
                    {
                        Set(ref m_Velocity, axis, 0f);
                    }
                }
                if (m_Velocity != Vector2.zero)
                {
                    if (m_MovementType == MovementType.Clamped)
                    {
                        offset = CalculateOffset(position - m_Content.anchoredPosition);
                        position += offset;
                    }
                    SetContentAnchoredPosition(position);
                }
            }
            if (m_Dragging && m_Inertia && deltaTime > 0f)
            {
                Vector2 newVelocity = (m_Content.anchoredPosition - m_PrevPosition) / deltaTime;
                float t = Math.Clamp(deltaTime * 10f, 0f, 1f);
                m_Velocity = m_Velocity + (newVelocity - m_Velocity) * t;
            }
            if (m_ViewMin != m_PrevViewMin || m_ViewMax != m_PrevViewMax || m_ContentMin != m_PrevContentMin ||
                m_ContentMax != m_PrevContentMax || m_Content.anchoredPosition != m_PrevPosition)
            {
                onValueChanged.Invoke(normalizedPosition);
                UpdatePrevData();
            }
        }

        protected void UpdatePrevData()
        {
            m_PrevPosition = m_Content != null ? m_Content.anchoredPosition : Vector2.zero;
            m_PrevViewMin = m_ViewMin;
            m_PrevViewMax = m_ViewMax;
            m_PrevContentMin = m_ContentMin;
            m_PrevContentMax = m_ContentMax;
        }

        static float RubberDelta(float overStretching, float viewSize)
        {
            if (viewSize == 0f) return 0f;
            return (1 - (1 / ((Math.Abs(overStretching) * 0.55f / viewSize) + 1))) * viewSize * Math.Sign(overStretching);
        }

        static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            smoothTime = Math.Max(0.0001f, smoothTime);
            float omega = 2f / smoothTime;
            float x = omega * deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float originalTo = target;
            float maxChange = maxSpeed * smoothTime;
            change = Math.Clamp(change, -maxChange, maxChange);
            target = current - change;
            float temp = (currentVelocity + omega * change) * deltaTime;
            currentVelocity = (currentVelocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (originalTo - current > 0f == output > originalTo)
            {
                output = originalTo;
                currentVelocity = (output - originalTo) / deltaTime;
            }
            return output;
        }

        /// <summary>The view's rectangle and the content's, in the view's local space; content smaller than the
        /// view is treated as view-sized around its pivot, as Unity does.</summary>
        protected void UpdateBounds()
        {
            var view = viewRect;
            if (view == null) return;
            Rect vr = view.rect;
            m_ViewMin = new Vector2(vr.x, vr.y);
            m_ViewMax = new Vector2(vr.x + vr.width, vr.y + vr.height);
            if (m_Content == null)
            {
                m_ContentMin = m_ContentMax = Vector2.zero;
                return;
            }
            Rect cr = m_Content.rect;
            float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
            for (int i = 0; i < 4; i++)
            {
                var corner = new Vector3(i % 2 == 0 ? cr.x : cr.x + cr.width, i < 2 ? cr.y : cr.y + cr.height, 0f);
                Vector3 p = view.InverseTransformPoint(m_Content.TransformPoint(corner));
                minX = Math.Min(minX, p.x); minY = Math.Min(minY, p.y);
                maxX = Math.Max(maxX, p.x); maxY = Math.Max(maxY, p.y);
            }
            float sizeX = maxX - minX, sizeY = maxY - minY;
            float centerX = (minX + maxX) * 0.5f, centerY = (minY + maxY) * 0.5f;
            float excessX = vr.width - sizeX, excessY = vr.height - sizeY;
            if (excessX > 0)
            {
                centerX -= excessX * (m_Content.pivot.x - 0.5f);
                sizeX = vr.width;
            }
            if (excessY > 0)
            {
                centerY -= excessY * (m_Content.pivot.y - 0.5f);
                sizeY = vr.height;
            }
            m_ContentMin = new Vector2(centerX - sizeX * 0.5f, centerY - sizeY * 0.5f);
            m_ContentMax = new Vector2(centerX + sizeX * 0.5f, centerY + sizeY * 0.5f);
        }

        Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted) return offset;
            Vector2 min = m_ContentMin, max = m_ContentMax;
            if (m_Horizontal)
            {
                min.x += delta.x;
                max.x += delta.x;
                if (min.x > m_ViewMin.x) offset.x = m_ViewMin.x - min.x;
                else if (max.x < m_ViewMax.x) offset.x = m_ViewMax.x - max.x;
            }
            if (m_Vertical)
            {
                min.y += delta.y;
                max.y += delta.y;
                if (max.y < m_ViewMax.y) offset.y = m_ViewMax.y - max.y;
                else if (min.y > m_ViewMin.y) offset.y = m_ViewMin.y - min.y;
            }
            return offset;
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return -1; } }
        public virtual float preferredWidth { get { return -1; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return -1; } }
        public virtual float preferredHeight { get { return -1; } }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return -1; } }
        public virtual void SetLayoutHorizontal() { }
        public virtual void SetLayoutVertical() { }
    }
}
