// Stand-in for the Unity engine: renderers, sprites and 3D text. Nothing is drawn; renderers keep
// their materials and give world bounds from what they show, and sprites and texts appear in the
// host's `screen` output.
using System;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    /// <summary>Draws its object: materials, sorting and world bounds. The plain renderer shows a unit quad.</summary>
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_SharedMaterial;
        private bool m_MaterialIsOwn;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; m_MaterialIsOwn = false; }
        }

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!m_MaterialIsOwn)
                {
                    Material source = m_SharedMaterial != null ? m_SharedMaterial : new Material(Shader.Find("Standard"));
                    m_SharedMaterial = new Material(source) { name = source.name + " (Instance)" };
                    m_MaterialIsOwn = true;
                }
                return m_SharedMaterial;
            }
            set { m_SharedMaterial = value; m_MaterialIsOwn = true; }
        }

        /// <summary>Its material's main texture tiling, (1, 1) when none is set; for the screen output.</summary>
        internal Vector2 Tiling
        {
            get { return m_SharedMaterial != null ? m_SharedMaterial.TextureScale("_MainTex") : Vector2.one; }
        }

        /// <summary>The world box around what it shows; empty when the object is inactive.</summary>
        public Bounds bounds
        {
            get
            {
                if (!gameObject.activeInHierarchy) return new Bounds(Vector3.zero, Vector3.zero);
                Bounds local = LocalBounds();
                return Collider.WorldBounds(transform, local.center, local.size);
            }
        }

        /// <summary>The box of what it shows in the object's own space.</summary>
        internal virtual Bounds LocalBounds()
        {
            return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f));
        }
    }

    /// <summary>A mesh renderer: a unit quad, or the text of a TextMesh on the same object.</summary>
    public class MeshRenderer : Renderer
    {
        internal override Bounds LocalBounds()
        {
            TextMesh text = GetComponent<TextMesh>();
            return text != null ? text.LocalBounds() : base.LocalBounds();
        }
    }

    /// <summary>Draws a sprite, tinted and flipped; its bounds are the sprite's.</summary>
    public sealed class SpriteRenderer : Renderer, IShown
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }

        internal override Bounds LocalBounds()
        {
            return m_Sprite != null ? m_Sprite.bounds : new Bounds(Vector3.zero, Vector3.zero);
        }

        string IShown.Shown
        {
            get { return enabled && m_Sprite != null ? "sprite=" + SceneDump.AssetName(m_Sprite) : null; }
        }
    }

    /// <summary>
    /// 3D text. Glyphs are monospaced: a line is characterSize * fontSize / 10 units high (font size 0
    /// meaning 13) and each character half as wide; the anchor places the block on the origin.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component, IShown
    {
        private const int DEFAULT_FONT_SIZE = 13;

        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize;
        [SerializeField] private float m_CharacterSize = 1f;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private TextAnchor m_Anchor = TextAnchor.UpperLeft;

        public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public float characterSize { get { return m_CharacterSize; } set { m_CharacterSize = value; } }
        public TextAnchor anchor { get { return m_Anchor; } set { m_Anchor = value; } }

        internal Bounds LocalBounds()
        {
            if (m_Text.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
            string[] lines = m_Text.Split('\n');
            float lineHeight = m_CharacterSize * (m_FontSize > 0 ? m_FontSize : DEFAULT_FONT_SIZE) * 0.1f;
            int longest = 0;
            foreach (string line in lines) longest = Math.Max(longest, line.Length);
            float width = longest * lineHeight * 0.5f;
            float height = lineHeight * (1 + (lines.Length - 1) * m_LineSpacing);
            int a = (int)m_Anchor;
            float left = -width * (a % 3) * 0.5f;
            float top = height * (a / 3) * 0.5f;
            return new Bounds(new Vector3(left + width * 0.5f, top - height * 0.5f, 0f), new Vector3(width, height, 0f));
        }

        string IShown.Shown
        {
            get
            {
                Renderer r = GetComponent<Renderer>();
                if (m_Text.Length == 0 || (r != null && !r.enabled)) return null;
                return "text=" + SceneDump.Quoted(m_Text) + (m_Font != null ? " font=" + SceneDump.AssetName(m_Font) : string.Empty);
            }
        }
    }
}
