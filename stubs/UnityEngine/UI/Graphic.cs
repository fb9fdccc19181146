// Stand-in for Unity's Graphic: the base of everything the UI draws. It holds colour, material and raycastTarget
// and answers raycasts; nothing is drawn. Crossfades take effect at once: they set the CanvasRenderer's colour to
// the target, as the tween would at its end.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Stand-in for Unity's ICanvasRaycastFilter (whose Camera argument the stand-in has no use for).</summary>
    internal interface IRaycastFilter { bool IsRaycastLocationValid(Vector2 sp); }

    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasRenderer))]
    public abstract class Graphic : UIBehaviour
    {
        static Material s_DefaultUI;

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        protected Graphic() { }

        public static Material defaultGraphicMaterial
        {
            get { return s_DefaultUI ?? (s_DefaultUI = new Material { name = "Default UI Material" }); }
        }

        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>The nearest active, enabled canvas on this object or its parents.</summary>
        public Canvas canvas { get { return Canvas.Of(gameObject); } }

        /// <summary>The CanvasRenderer that RequireComponent added (null if it was removed).</summary>
        public CanvasRenderer canvasRenderer { get { return gameObject != null ? GetComponent<CanvasRenderer>() : null; } }

        /// <summary>Unity's (obsolete) mesh callback, for scripts that build their own geometry. Nothing is drawn in
        /// the stand-in, so nothing calls it.</summary>
        protected virtual void OnPopulateMesh(Mesh m) { }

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
    }
}
