// Stand-in for Unity's ScrollRect. Nothing gives it content in the stand-in, so nothing scrolls: the vertical
// normalized position is the one Unity works out for a view with no content (from the view's own rectangle), and
// a drag moves nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IDragHandler
    {
        protected ScrollRect() { }

        /// <summary>For a view with no content, as in Unity: 1 when the view's rectangle lies above its pivot, else 0
        /// (the rectangle's bottom over its negated height, for a rectangle of negative height).</summary>
        public float verticalNormalizedPosition
        {
            get
            {
                var view = transform as RectTransform;
                if (view == null) return 0f;
                Rect r = view.rect;
                if (r.height >= 0f) return r.y > 0f ? 1f : 0f;
                return r.y / -r.height;
            }
        }

        /// <summary>Nothing to move; the ScrollRect is still the drag handler a press on it or its children finds, as
        /// in Unity.</summary>
        public virtual void OnDrag(PointerEventData eventData) { }
    }
}
