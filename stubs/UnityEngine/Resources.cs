// Stand-in for the Unity engine: Resources and the asset types it hands out. Text assets are the
// files under src/Resources (copied beside the program); prefabs come from the host's builders; art
// is a blank placeholder named after its path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>A text or binary file from Resources.</summary>
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text
        {
            get
            {
                int start = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, start, m_Bytes.Length - start);
            }
        }

        public override string ToString() { return text; }
    }

    /// <summary>Loads assets by path from the Resources folder.</summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Func<GameObject>> s_PrefabBuilders = new Dictionary<string, Func<GameObject>>();
        private static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
        private static readonly List<(string prefix, Type type)> s_ArtFolders = new List<(string, Type)>();

        /// <summary>Where the Resources files are: src/Resources copied beside the program.</summary>
        public static string Root { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The host registers the builder of a prefab; it runs once, on the first load.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> builder)
        {
            s_PrefabBuilders[path] = builder;
        }

        /// <summary>The host names the art kind of a folder, for loads that give no type.</summary>
        public static void RegisterArtFolder(string prefix, Type type)
        {
            s_ArtFolders.Add((prefix, type));
        }

        private static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(Root, path));
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            // The first file whose name without extension matches is taken whatever the requested
            // type, so of two files sharing a name one may be missed. Unity picks among them by
            // type.
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name);
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string key = Root + "|" + type.FullName + ":" + path;
            if (s_Loaded.TryGetValue(key, out Object cached) && cached != null) return cached;
            Object asset = Create(path, type);
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
                asset.m_ResourcePath = path;
                s_Loaded[key] = asset;
            }
            return asset;
        }

        private static Object Create(string path, Type type)
        {
            string file = FindFile(path);
            if (file != null && file.EndsWith(".asset") && type.IsAssignableFrom(typeof(ScriptableObject)))
            {
                // A .asset file is a ScriptableObject's JSON naming its class under "m_Script".
                string json = File.ReadAllText(file);
                var script = Newtonsoft.Json.Linq.JObject.Parse(json).Value<string>("m_Script");
                return JsonUtility.LoadAsset(json, AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script)).First(t => t != null));
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && type != typeof(ScriptableObject))
            {
                return file == null ? null : JsonUtility.LoadAsset(File.ReadAllText(file), type);
            }
            if (file != null && type.IsAssignableFrom(typeof(TextAsset)))
            {
                return new TextAsset(File.ReadAllBytes(file));
            }
            if (s_PrefabBuilders.TryGetValue(path, out Func<GameObject> builder) && type.IsAssignableFrom(typeof(GameObject)))
            {
                bool was = StandIn.Engine.BuildingAsset;
                StandIn.Engine.BuildingAsset = true;
                try
                {
                    return builder();
                }
                finally
                {
                    StandIn.Engine.BuildingAsset = was;
                }
            }
            if (type == typeof(Object))
            {
                type = s_ArtFolders.Where(f => path.StartsWith(f.prefix)).Select(f => f.type).FirstOrDefault();
            }
            if (type != null && Art.IsArt(type))
            {
                return Art.Placeholder(type, path);
            }
            return null;
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Root, path);
            // A path naming a file rather than a folder gives an empty array here, whereas Unity
            // returns that file's asset.
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)).Replace('\\', '/'), type))
                .Where(a => a != null).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Completes at once and unloads nothing, since loaded assets stay cached. Unity frees
            // unreferenced assets asynchronously.
            var op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }
}
