// Stand-in for Unity's Canvas, CanvasGroup and CanvasRenderer (namespace UnityEngine): they hold their values;
// nothing is drawn. The raycaster and the selectables read the groups' interactable and blocksRaycasts.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0 }

    [RequireComponent(typeof(RectTransform))]
    public sealed partial class Canvas : Behaviour
    {
        RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        int m_SortingOrder;
        bool m_OverrideSorting;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public int sortingLayerID { get; set; }

        /// <summary>Only a nested canvas can override sorting; a root canvas always sorts by its own order.</summary>
        public bool overrideSorting
        {
            get { return m_OverrideSorting; }
            set { m_OverrideSorting = value; }
        }

        /// <summary>A nested canvas that does not override sorting takes its parent canvas's order, as in Unity.</summary>
        public int sortingOrder
        {
            get
            {
                if (isRootCanvas || m_OverrideSorting) return m_SortingOrder;
                var parentCanvas = ParentCanvas();
                return parentCanvas != null ? parentCanvas.sortingOrder : m_SortingOrder;
            }
            set { m_SortingOrder = value; }
        }

        /// <summary>True when no enabled canvas lies above this one.</summary>
        public bool isRootCanvas { get { return ParentCanvas() == null; } }

        public Canvas rootCanvas
        {
            get
            {
                Canvas c = this;
                for (Canvas p = ParentCanvas(); p != null; p = p.ParentCanvas()) c = p;
                return c;
            }
        }

        /// <summary>The order canvases were made in stands in for the order they render in.</summary>
        public int renderOrder { get { return rootCanvas.GetInstanceID(); } }

        /// <summary>The nearest enabled canvas on the parents (not this object).</summary>
        internal Canvas ParentCanvas()
        {
            if (gameObject == null) return null;
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<Canvas>();
                if (c != null && c.isActiveAndEnabled) return c;
            }
            return null;
        }

        /// <summary>The canvas a graphic or raycaster on this object belongs to: the nearest enabled one, itself included.</summary>
        internal static Canvas Of(GameObject go)
        {
            if (go == null) return null;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (var c in t.gameObject.GetComponents<Canvas>())
                    if (c.isActiveAndEnabled) return c;
            }
            return null;
        }
    }

    /// <summary>Fades, disables and unblocks a whole branch of the UI at once.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Math.Clamp(value, 0f, 1f); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        /// <summary>Unity's ICanvasRaycastFilter answer: a group lets raycasts through to its graphics while it
        /// blocks raycasts.</summary>
        public bool IsRaycastLocationValid(Vector2 sp) { return blocksRaycasts; }
    }

    /// <summary>The per-object draw state: the colour (tint and alpha) that crossfades write.</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class CanvasRenderer : Component
    {
        Color m_Color = new Color(1f, 1f, 1f, 1f);

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
    }
}
