// Stand-in for the Unity engine: UI graphics. A graphic has a colour and can be a raycast target of
// the event system; images and texts appear in the host's `screen` output and tell layouts their
// preferred size.
using System;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;

namespace UnityEngine.UI
{
    /// <summary>A UI element that draws on a canvas.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    /// <summary>A graphic that masks can clip.</summary>
    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>A sprite on the UI; it prefers its sprite's size in layouts.</summary>
    public class Image : MaskableGraphic, ILayoutElement, IShown
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0f; } }
        public virtual float preferredWidth { get { return m_Sprite != null ? m_Sprite.rect.width : 0f; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float preferredHeight { get { return m_Sprite != null ? m_Sprite.rect.height : 0f; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }

        /// <summary>The sprite, and its tint when not white (a grey tint as one value).</summary>
        string IShown.Shown
        {
            get
            {
                if (m_Sprite == null) return null;
                Color c = color;
                string tint = c.r == 1f && c.g == 1f && c.b == 1f ? string.Empty
                    : " color=" + (c.r == c.g && c.g == c.b ? F(c.r) : "(" + F(c.r) + ", " + F(c.g) + ", " + F(c.b) + ")");
                return "sprite=" + SceneDump.AssetName(m_Sprite) + tint;
            }
        }

        private static string F(float value) { return value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture); }
    }

    /// <summary>
    /// A UI text. Glyphs are monospaced for layout: a line is fontSize pixels high and a character
    /// half as wide.
    /// </summary>
    public class Text : MaskableGraphic, ILayoutElement, IShown
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0f; } }
        public virtual float minHeight { get { return 0f; } }
        public virtual float flexibleWidth { get { return -1f; } }
        public virtual float flexibleHeight { get { return -1f; } }
        public virtual int layoutPriority { get { return 0; } }

        public virtual float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in m_Text.Split('\n')) longest = Math.Max(longest, line.Length);
                return longest * m_FontSize * 0.5f;
            }
        }

        public virtual float preferredHeight
        {
            get { return m_Text.Length == 0 ? 0f : m_Text.Split('\n').Length * m_FontSize; }
        }

        string IShown.Shown { get { return m_Text.Length > 0 ? "text=" + SceneDump.Quoted(m_Text) : null; } }
    }
}
