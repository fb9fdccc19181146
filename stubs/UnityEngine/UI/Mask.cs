// Stand-in for Unity's Mask, the mesh effects Shadow and Outline, and GraphicRaycaster. A mask clips raycasts to
// its rectangle; the effects only hold their settings.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public interface IMeshModifier { }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour, IRaycastFilter, IMaterialModifier
    {
        [SerializeField] private bool m_ShowMaskGraphic = true;

        protected Mask() { }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Graphic graphic { get { return GetComponent<Graphic>(); } }

        public bool showMaskGraphic
        {
            get { return m_ShowMaskGraphic; }
            set { m_ShowMaskGraphic = value; if (graphic != null) graphic.SetMaterialDirty(); }
        }

        public virtual bool MaskEnabled() { return IsActive() && graphic != null; }

        [Obsolete("Not used anymore.")]
        public virtual void OnSiblingGraphicEnabledDisabled() { }

        /// <summary>Raycasts hit the masked graphics only inside the mask's rectangle.</summary>
        public virtual bool IsRaycastLocationValid(Vector2 sp)
        {
            if (!isActiveAndEnabled) return true;
            return SimulatedInput.RectangleContains(rectTransform, sp);
        }

        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class RectMask2D : UIBehaviour, IRaycastFilter
    {
        protected RectMask2D() { }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Rect canvasRect { get { return rectTransform.rect; } }

        public virtual bool IsRaycastLocationValid(Vector2 sp)
        {
            if (!isActiveAndEnabled) return true;
            return SimulatedInput.RectangleContains(rectTransform, sp);
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        protected BaseMeshEffect() { }

        protected Graphic graphic { get { return GetComponent<Graphic>(); } }

        protected override void OnEnable() { base.OnEnable(); if (graphic != null) graphic.SetVerticesDirty(); }
        protected override void OnDisable() { if (graphic != null) graphic.SetVerticesDirty(); base.OnDisable(); }
    }

    public class Shadow : BaseMeshEffect
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        [SerializeField] private Vector2 m_EffectDistance = new Vector2(1f, -1f);
        [SerializeField] private bool m_UseGraphicAlpha = true;

        protected Shadow() { }

        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; if (graphic != null) graphic.SetVerticesDirty(); } }

        /// <summary>Each component is kept within -600..600, as Unity does.</summary>
        public Vector2 effectDistance
        {
            get { return m_EffectDistance; }
            set
            {
                var v = new Vector2(Math.Clamp(value.x, -600f, 600f), Math.Clamp(value.y, -600f, 600f));
                if (m_EffectDistance == v) return;
                m_EffectDistance = v;
                if (graphic != null) graphic.SetVerticesDirty();
            }
        }

        public bool useGraphicAlpha { get { return m_UseGraphicAlpha; } set { m_UseGraphicAlpha = value; if (graphic != null) graphic.SetVerticesDirty(); } }
    }

    public class Outline : Shadow
    {
        protected Outline() { }
    }

    public class PositionAsUV1 : BaseMeshEffect
    {
        protected PositionAsUV1() { }
    }

    /// <summary>Finds the graphics of its canvas under a position: raycast targets that are drawn, whose rectangle
    /// holds the position (in canvas world space, see SimulatedInput) and whose canvas groups and masks let the
    /// raycast through. Graphics under a nested canvas belong to that canvas and need its own raycaster.</summary>
    [RequireComponent(typeof(Canvas))]
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }

        [SerializeField] private bool m_IgnoreReversedGraphics = true;
        [SerializeField] private BlockingObjects m_BlockingObjects = BlockingObjects.None;

        protected GraphicRaycaster() { }

        public bool ignoreReversedGraphics { get { return m_IgnoreReversedGraphics; } set { m_IgnoreReversedGraphics = value; } }
        public BlockingObjects blockingObjects { get { return m_BlockingObjects; } set { m_BlockingObjects = value; } }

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
