// Stand-in for Unity's Image and RawImage: Image holds its sprite and fill amount; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1.0f;

        protected Image() { }

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        /// <summary>How much of a Filled image shows, clamped to 0..1.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Math.Clamp(value, 0f, 1f); } }
    }

    public class RawImage : Graphic
    {
        protected RawImage() { }
    }
}
