// Stand-in for Unity's Canvas, CanvasGroup and CanvasRenderer (namespace UnityEngine): they hold their values;
// nothing is drawn. The raycaster and the selectables read the groups' interactable and blocksRaycasts.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    [Flags]
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    [RequireComponent(typeof(RectTransform))]
    public sealed partial class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        public static event WillRenderCanvases willRenderCanvases;

        RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        int m_SortingOrder;
        bool m_OverrideSorting;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool overridePixelPerfect { get; set; }
        public float planeDistance { get; set; } = 100f;
        public int targetDisplay { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public float normalizedSortingGridSize { get; set; } = 0.1f;
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }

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

        /// <summary>Nothing is laid out or drawn in the stand-in; this only raises willRenderCanvases.</summary>
        public static void ForceUpdateCanvases() { willRenderCanvases?.Invoke(); }

        public static Material GetDefaultCanvasMaterial() { return UI.Graphic.defaultGraphicMaterial; }
        public static Material GetETC1SupportedCanvasMaterial() { return UI.Graphic.defaultGraphicMaterial; }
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

    /// <summary>The per-object draw state: the colour (tint and alpha) that crossfades write, and materials.</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class CanvasRenderer : Component
    {
        Color m_Color = new Color(1f, 1f, 1f, 1f);
        Material[] m_Materials = new Material[1];
        Texture m_Texture;

        public bool hasPopInstruction { get; set; }
        public int materialCount { get { return m_Materials.Length; } set { Array.Resize(ref m_Materials, Math.Max(0, value)); } }
        public int popMaterialCount { get; set; }
        public bool cull { get; set; }
        public bool hasMoved { get { return false; } }
        public bool cullTransparentMesh { get; set; }
        public bool hasRectClipping { get; private set; }

        /// <summary>The drawing order within the canvas, or -1 when the object is not drawn.</summary>
        public int absoluteDepth
        {
            get
            {
                var graphic = gameObject.GetComponent<UI.Graphic>();
                return graphic != null ? graphic.depth : -1;
            }
        }

        public int relativeDepth { get { return absoluteDepth; } }

        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
        public void SetAlpha(float alpha) { m_Color.a = alpha; }
        public float GetAlpha() { return m_Color.a; }
        public float GetInheritedAlpha()
        {
            float a = m_Color.a;
            for (Transform t = transform; t != null; t = t.parent)
                foreach (var g in t.gameObject.GetComponents<CanvasGroup>())
                    if (g.enabled) a *= g.alpha;
            return a;
        }

        public void SetMaterial(Material material, int index)
        {
            if (index >= m_Materials.Length) Array.Resize(ref m_Materials, index + 1);
            m_Materials[index] = material;
        }

        public void SetMaterial(Material material, Texture texture) { SetMaterial(material, 0); m_Texture = texture; }
        public Material GetMaterial() { return GetMaterial(0); }
        public Material GetMaterial(int index) { return index >= 0 && index < m_Materials.Length ? m_Materials[index] : null; }
        public void SetTexture(Texture texture) { m_Texture = texture; }
        public Texture GetTexture() { return m_Texture; }
        public void SetMesh(Mesh mesh) { }
        public void Clear() { m_Texture = null; }
        public void EnableRectClipping(Rect rect) { hasRectClipping = true; }
        public void DisableRectClipping() { hasRectClipping = false; }
    }
}
