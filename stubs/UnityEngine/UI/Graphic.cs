// Stand-in for Unity's Graphic and MaskableGraphic: the base of everything the UI draws. It holds colour,
// material and raycastTarget and answers raycasts; nothing is drawn. Crossfades take effect at once: they set
// the CanvasRenderer's colour to the target, as the tween would at its end.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);
        Transform transform { get; }
        void LayoutComplete();
        void GraphicUpdateComplete();
        bool IsDestroyed();
    }

    public interface IMaskable { void RecalculateMasking(); }

    public interface IClippable
    {
        GameObject gameObject { get; }
        void RecalculateClipping();
        RectTransform rectTransform { get; }
        void Cull(Rect clipRect, bool validRect);
        void SetClipRect(Rect value, bool validRect);
    }

    public interface IMaterialModifier { Material GetModifiedMaterial(Material baseMaterial); }

    /// <summary>Stand-in for Unity's ICanvasRaycastFilter (whose Camera argument the stand-in has no use for).</summary>
    internal interface IRaycastFilter { bool IsRaycastLocationValid(Vector2 sp); }

    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour, ICanvasElement
    {
        static Material s_DefaultUI;
        static Texture2D s_WhiteTexture;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        [NonSerialized] protected bool m_VertsDirty;
        [NonSerialized] protected bool m_MaterialDirty;
        [NonSerialized] protected bool m_LayoutDirty;
        static Mesh s_Mesh;

        protected static Material s_DefaultMaterial;

        protected Graphic() { }

        public static Material defaultGraphicMaterial
        {
            get { return s_DefaultUI ?? (s_DefaultUI = new Material { name = "Default UI Material" }); }
        }

        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color == value) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        public virtual Material materialForRendering
        {
            get
            {
                Material m = material;
                foreach (var modifier in GetComponents<IMaterialModifier>())
                    if (!(modifier is Behaviour b) || b.isActiveAndEnabled) m = modifier.GetModifiedMaterial(m);
                return m;
            }
        }

        public virtual Texture mainTexture
        {
            get { return s_WhiteTexture ?? (s_WhiteTexture = new Texture2D(4, 4) { name = "UnityWhite" }); }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>The nearest active, enabled canvas on this object or its parents.</summary>
        public Canvas canvas { get { return Canvas.Of(gameObject); } }

        /// <summary>The CanvasRenderer that RequireComponent added (null if it was removed).</summary>
        public CanvasRenderer canvasRenderer { get { return gameObject != null ? GetComponent<CanvasRenderer>() : null; } }

        /// <summary>The order this graphic draws in within its canvas (later draws on top), or -1 when it is not drawn.</summary>
        public int depth
        {
            get
            {
                if (!IsActive()) return -1;
                var c = canvas;
                if (c == null) return -1;
                int index = 0;
                foreach (var g in c.GetComponentsInChildren<Graphic>())
                {
                    if (g.canvas != c) continue;
                    if (g == this) return index;
                    index++;
                }
                return -1;
            }
        }

        public virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetLayoutDirty() { m_LayoutDirty = true; }
        public virtual void SetVerticesDirty() { m_VertsDirty = true; }
        public virtual void SetMaterialDirty() { m_MaterialDirty = true; }

        public void RegisterDirtyLayoutCallback(UnityAction action) { }
        public void UnregisterDirtyLayoutCallback(UnityAction action) { }
        public void RegisterDirtyVerticesCallback(UnityAction action) { }
        public void UnregisterDirtyVerticesCallback(UnityAction action) { }
        public void RegisterDirtyMaterialCallback(UnityAction action) { }
        public void UnregisterDirtyMaterialCallback(UnityAction action) { }

        /// <summary>Unity rebuilds dirty graphics before drawing; the stand-in does only when asked: PreRender
        /// runs OnPopulateMesh on a scratch mesh (for scripts that build their own geometry) and clears the flags.</summary>
        public virtual void Rebuild(CanvasUpdate update)
        {
            if (update != CanvasUpdate.PreRender) return;
            if (m_VertsDirty) UpdateGeometry();
            m_VertsDirty = false;
            m_MaterialDirty = false;
        }

        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }

        protected virtual void UpdateGeometry()
        {
            OnPopulateMesh(s_Mesh ?? (s_Mesh = new Mesh()));
        }

        protected virtual void UpdateMaterial() { }

        /// <summary>Unity's (obsolete) mesh callback; the stand-in's base makes no geometry.</summary>
        protected virtual void OnPopulateMesh(Mesh m) { }

        public virtual void SetNativeSize() { }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        protected override void OnRectTransformDimensionsChange() { SetVerticesDirty(); }
        protected override void OnTransformParentChanged() { SetAllDirty(); }
        protected override void OnCanvasHierarchyChanged() { }
        protected override void OnDidApplyAnimationProperties() { SetAllDirty(); }

        /// <summary>Whether a raycast at the position hits this graphic, after the raycast filters on it and its
        /// parents (canvas groups that do not block raycasts, masks that clip it), as in Unity.</summary>
        public virtual bool Raycast(Vector2 sp)
        {
            if (!isActiveAndEnabled) return false;
            bool ignoreParentGroups = false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                bool continueTraversal = true;
                foreach (var comp in t.gameObject.GetComponents<Component>())
                {
                    if (comp is Canvas canvasHere && canvasHere.overrideSorting) continueTraversal = false;
                    if (comp is CanvasGroup group)
                    {
                        if (!group.enabled || ignoreParentGroups) continue;
                        if (group.ignoreParentGroups) ignoreParentGroups = true;
                        if (!group.IsRaycastLocationValid(sp)) return false;
                        continue;
                    }
                    if (comp is IRaycastFilter filter)
                    {
                        if (comp is Behaviour b && !b.enabled) continue;
                        if (!filter.IsRaycastLocationValid(sp)) return false;
                    }
                }
                if (!continueTraversal) break;
            }
            return true;
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
            CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true);
        }

        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            var r = canvasRenderer;
            if (r == null || (!useRGB && !useAlpha)) return;
            Color current = r.GetColor();
            r.SetColor(new Color(useRGB ? targetColor.r : current.r, useRGB ? targetColor.g : current.g,
                                 useRGB ? targetColor.b : current.b, useAlpha ? targetColor.a : current.a));
        }

        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CrossFadeColor(new Color(1f, 1f, 1f, alpha), duration, ignoreTimeScale, true, false);
        }

        public Vector2 PixelAdjustPoint(Vector2 point) { return point; }
        public Rect GetPixelAdjustedRect() { return rectTransform != null ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
    }

    public abstract class MaskableGraphic : Graphic, IMaskable, IClippable, IMaterialModifier
    {
        [Serializable]
        public class CullStateChangedEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_Maskable = true;
        [SerializeField] private CullStateChangedEvent m_OnCullStateChanged = new CullStateChangedEvent();

        [NonSerialized] protected bool m_ShouldRecalculateStencil = true;
        [NonSerialized] protected int m_StencilValue;

        protected MaskableGraphic() { }

        public CullStateChangedEvent onCullStateChanged
        {
            get { return UnityEventBase.Claim(ref m_OnCullStateChanged, this); }
            set { m_OnCullStateChanged = value; if (value != null) value.owner = this; }
        }

        public bool maskable
        {
            get { return m_Maskable; }
            set
            {
                if (value == m_Maskable) return;
                m_Maskable = value;
                m_ShouldRecalculateStencil = true;
                SetMaterialDirty();
            }
        }

        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }

        public virtual void Cull(Rect clipRect, bool validRect)
        {
            bool cull = !validRect;
            if (canvasRenderer.cull == cull) return;
            canvasRenderer.cull = cull;
            onCullStateChanged.Invoke(cull);
        }

        public virtual void SetClipRect(Rect clipRect, bool validRect)
        {
            if (validRect) canvasRenderer.EnableRectClipping(clipRect); else canvasRenderer.DisableRectClipping();
        }

        public virtual void RecalculateClipping() { }

        public virtual void RecalculateMasking() { m_ShouldRecalculateStencil = true; SetMaterialDirty(); }
    }
}
