// Stand-in for Unity's Text and the text enums of namespace UnityEngine. Text holds its string and settings;
// preferredHeight is a rough estimate (each line fontSize times lineSpacing high, a line holding as many
// characters as fit at fontSize wide each), since no font is measured.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }
}

namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        static readonly Regex RichTextTag = new Regex(@"</?(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] protected string m_Text = string.Empty;

        protected Text() { }

        /// <summary>Never null: setting null or empty makes it "".</summary>
        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (!string.IsNullOrEmpty(m_Text)) m_Text = "";
                }
                else
                {
                    m_Text = value;
                }
            }
        }

        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }
        public VerticalWrapMode verticalOverflow { get { return m_VerticalOverflow; } set { m_VerticalOverflow = value; } }
        public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }

        /// <summary>The text as shown: without rich-text tags.</summary>
        string VisibleText { get { return RichTextTag.Replace(m_Text ?? "", ""); } }

        /// <summary>The lines (after wrapping at the rect's width when wrapping) times fontSize times lineSpacing.</summary>
        public virtual float preferredHeight
        {
            get
            {
                if (m_Text.Length == 0) return 0f;
                float width = rectTransform != null ? rectTransform.rect.width : 0f;
                int perLine = m_HorizontalOverflow == HorizontalWrapMode.Wrap && width > 0f && m_FontSize > 0 ? Math.Max(1, (int)(width / m_FontSize)) : int.MaxValue;
                int lines = 0;
                foreach (var line in VisibleText.Split('\n'))
                {
                    int n = line.TrimEnd('\r').Length;
                    lines += n == 0 || perLine == int.MaxValue ? 1 : (n + perLine - 1) / perLine;
                }
                return lines * m_FontSize * m_LineSpacing;
            }
        }
    }
}
