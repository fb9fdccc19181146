// Stand-in for Unity's Mask, the mesh effects Shadow and Outline, and GraphicRaycaster. A mask clips raycasts to
// its rectangle; the effects only hold their settings.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour, IRaycastFilter
    {
        protected Mask() { }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Raycasts hit the masked graphics only inside the mask's rectangle.</summary>
        public virtual bool IsRaycastLocationValid(Vector2 sp)
        {
            if (!isActiveAndEnabled) return true;
            return SimulatedInput.RectangleContains(rectTransform, sp);
        }
    }

    public class Shadow : UIBehaviour
    {
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);

        protected Shadow() { }

        /// <summary>Each component is kept within -600..600, as Unity does.</summary>
        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set { m_EffectDistance = new Vector2(Math.Clamp(value.x, -600f, 600f), Math.Clamp(value.y, -600f, 600f)); }
        }
    }

    public class Outline : Shadow
    {
        protected Outline() { }
    }

    /// <summary>Finds the graphics of its canvas under a position: raycast targets that are drawn, whose rectangle
    /// holds the position (in canvas world space, see SimulatedInput) and whose canvas groups and masks let the
    /// raycast through. Graphics under a nested canvas belong to that canvas and need its own raycaster.</summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        protected GraphicRaycaster() { }

        Canvas canvas { get { return GetComponent<Canvas>(); } }

        public override int sortOrderPriority
        {
            get
            {
                var c = canvas;
                return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority;
            }
        }

        public override int renderOrderPriority
        {
            get
            {
                var c = canvas;
                return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.rootCanvas.renderOrder : base.renderOrderPriority;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var c = canvas;
            if (c == null || !c.isActiveAndEnabled) return;
            Vector2 position = eventData.position;
            var hits = new List<(Graphic graphic, int depth)>();
            int depth = 0;
            foreach (var g in c.GetComponentsInChildren<Graphic>())
            {
                if (g.canvas != c) continue;
                int d = depth++;
                if (!g.raycastTarget || !g.isActiveAndEnabled) continue;
                if (!SimulatedInput.RectangleContains(g.rectTransform, position)) continue;
                if (!g.Raycast(position)) continue;
                hits.Add((g, d));
            }
            hits.Sort((a, b) => b.depth.CompareTo(a.depth));
            foreach (var (graphic, d) in hits)
            {
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = graphic.gameObject,
                    module = this,
                    distance = 0f,
                    index = resultAppendList.Count,
                    depth = d,
                    sortingLayer = c.sortingLayerID,
                    sortingOrder = c.sortingOrder
                });
            }
        }
    }
}
