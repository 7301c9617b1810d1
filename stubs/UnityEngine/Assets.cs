// Stand-in for the Unity engine: art assets as blank placeholders, and JsonUtility.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>A texture: a blank placeholder with a size.</summary>
    public class Texture : Object
    {
        public virtual int width { get; set; } = 64;
        public virtual int height { get; set; } = 64;
    }

    /// <summary>A 2D texture placeholder.</summary>
    public class Texture2D : Texture
    {
        /// <summary>
        /// Only the size is recorded and no pixel data is allocated, unlike Unity's Texture2D,
        /// which holds pixels.
        /// </summary>
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A sprite: a named blank rectangle of its texture.</summary>
    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; } = new Texture2D(64, 64);
        /// <summary>
        /// This is always the whole texture from the origin, and bounds are centred on zero,
        /// because Create drops the rect and pivot it is given; in Unity, rect and bounds come from
        /// those arguments.
        /// </summary>
        public Rect rect { get { return new Rect(0f, 0f, texture.width, texture.height); } }
        public Rect textureRect { get { return rect; } }
        public float pixelsPerUnit { get; internal set; } = 100f;
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(texture.width / pixelsPerUnit, texture.height / pixelsPerUnit, 0f)); } }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { texture = texture, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : string.Empty };
        }
    }

    /// <summary>A sound: a silent placeholder one second long.</summary>
    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
    }

    /// <summary>A font placeholder; its material holds its (blank) glyph texture.</summary>
    public class Font : Object
    {
        private Material m_Material;

        public Material material
        {
            get
            {
                if (m_Material == null) m_Material = new Material(Shader.Find("GUI/Text Shader")) { name = name, mainTexture = new Texture2D(256, 256) { name = name } };
                return m_Material;
            }
            set { m_Material = value; }
        }
    }

    /// <summary>A shader, found by name.</summary>
    public class Shader : Object
    {
        /// <summary>
        /// This always returns a new shader with the given name and never null, unlike Unity, which
        /// returns null for a name it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    /// <summary>A material: a bag of named properties and keywords over a shader. The placeholder
    /// shader has every property.</summary>
    public class Material : Object
    {
        private readonly Dictionary<string, object> m_Properties = new Dictionary<string, object>();
        private readonly HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            mainTexture = source.mainTexture;
            name = source.name;
            foreach (var p in source.m_Properties) m_Properties[p.Key] = p.Value;
            m_Keywords.UnionWith(source.m_Keywords);
        }

        public Shader shader { get; set; }
        /// <summary>
        /// color and mainTexture are kept apart from the property bag, so SetColor("_Color", …) or
        /// SetTexture("_MainTex", …) leaves them unchanged, unlike Unity, where they are the same
        /// properties.
        /// </summary>
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }

        public bool HasProperty(string propertyName) { return shader != null; }

        public void SetFloat(string propertyName, float value) { m_Properties[propertyName] = value; }
        public void SetColor(string propertyName, Color value) { m_Properties[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { m_Properties[propertyName] = value; }
        public void SetTextureScale(string propertyName, Vector2 value) { m_Properties[propertyName + "_ST.scale"] = value; }

        /// <summary>The texture's tiling as set, else (1, 1); for the screen output.</summary>
        internal Vector2 TextureScale(string propertyName)
        {
            return m_Properties.TryGetValue(propertyName + "_ST.scale", out object value) ? (Vector2)value : Vector2.one;
        }

        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
    }

    internal static class Art
    {
        private static readonly Type[] s_Kinds = { typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(AudioClip), typeof(AnimationClip), typeof(Material), typeof(Font) };

        internal static bool IsArt(Type type) { return s_Kinds.Contains(type); }

        internal static Object Placeholder(Type type, string path)
        {
            Object art;
            if (type == typeof(Sprite)) art = new Sprite();
            else if (type == typeof(Texture) || type == typeof(Texture2D)) art = new Texture2D(64, 64);
            else if (type == typeof(Material)) art = new Material(Shader.Find("Sprites/Default"));
            else art = (Object)Activator.CreateInstance(type, true);
            art.name = path;
            StandIn.Engine.RegisterAsset(art);
            return art;
        }
    }

    /// <summary>JSON of an object's serialized fields (public or [SerializeField]).</summary>
    public static class JsonUtility
    {
        private class FieldsResolver : DefaultContractResolver
        {
            protected override System.Collections.Generic.List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new System.Collections.Generic.List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                {
                    members.AddRange(t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                        .Where(StandIn.Engine.IsSerialized));
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        private static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static void FromJsonOverwrite(string json, object objectToOverwrite) { JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings); }

        /// <summary>A ScriptableObject asset filled from its JSON file, then enabled.</summary>
        internal static ScriptableObject LoadAsset(string json, Type type)
        {
            var asset = (ScriptableObject)Activator.CreateInstance(type, true);
            FromJsonOverwrite(json, asset);
            StandIn.Engine.RegisterAsset(asset);
            StandIn.Engine.Send(asset, "Awake");
            StandIn.Engine.Send(asset, "OnEnable");
            return asset;
        }
    }
}
