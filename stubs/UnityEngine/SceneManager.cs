// Stand-in for the Unity engine: scenes. A scene is the builder that the host registered for its
// name; loading one runs the builder at the start of the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    /// <summary>A loaded scene, by handle.</summary>
    public struct Scene
    {
        private readonly int m_Handle;

        internal Scene(int handle) { m_Handle = handle; }

        public int handle { get { return m_Handle; } }
        public bool isLoaded { get { return SceneManager.IsLoaded(m_Handle); } }

        public GameObject[] GetRootGameObjects()
        {
            int h = m_Handle;
            return Engine.Roots().Where(go => go.m_SceneHandle == h && !go.m_DontDestroyOnLoad).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && s == this; }
        public override int GetHashCode() { return m_Handle; }
    }

    /// <summary>Loads and unloads the scenes that the host registered.</summary>
    public static class SceneManager
    {
        private static readonly List<(string name, Action build)> s_Builders = new List<(string, Action)>();
        private static readonly Dictionary<int, string> s_Loaded = new Dictionary<int, string>();
        private static readonly List<(AsyncOperation op, string name, LoadSceneMode mode, int unload)> s_Pending = new List<(AsyncOperation, string, LoadSceneMode, int)>();
        private static int s_NextHandle = 1;
        private static int s_Active;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;

        /// <summary>The host registers each scene's builder; the order gives the build index.</summary>
        public static void Register(string name, Action build)
        {
            s_Builders.Add((name, build));
        }

        internal static string NameOf(int handle) { return s_Loaded.TryGetValue(handle, out string n) ? n : null; }
        internal static bool IsLoaded(int handle) { return s_Loaded.ContainsKey(handle); }
        internal static int BuildIndexOf(string name) { return s_Builders.FindIndex(b => b.name == name); }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(s_Loaded.Where(p => p.Value == name).Select(p => p.Key).LastOrDefault());
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            LoadSceneAsync(sceneName, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            if (BuildIndexOf(sceneName) < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            s_Pending.Add((op, sceneName, mode, 0));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // This stub also unloads the only loaded scene, unlike Unity, which refuses to unload
            // the last loaded scene and returns null.
            if (!scene.isLoaded) return null;
            var op = new AsyncOperation();
            s_Pending.Add((op, null, LoadSceneMode.Additive, scene.handle));
            return op;
        }

        /// <summary>Runs the loads and unloads asked for since the last frame.</summary>
        public static void RunPendingLoads()
        {
            foreach (var p in s_Pending.ToArray())
            {
                // An operation held back by allowSceneActivation is skipped while later operations
                // still run, unlike Unity, where operations queued behind it wait too.
                if (!p.op.allowSceneActivation) continue;
                s_Pending.Remove(p);
                if (p.name == null)
                {
                    Unload(p.unload);
                }
                else
                {
                    Load(p.name, p.mode);
                }
                p.op.Complete();
            }
        }

        private static void Unload(int handle)
        {
            string name = NameOf(handle);
            foreach (GameObject go in new Scene(handle).GetRootGameObjects()) Object.DestroyImmediate(go);
            s_Loaded.Remove(handle);
            if (s_Active == handle)
            {
                s_Active = s_Loaded.Keys.LastOrDefault();
                Engine.SceneForNewObjects = s_Active;
            }
            Engine.Print("[scene] unloaded " + name);
            sceneUnloaded?.Invoke(new Scene(handle));
        }

        private static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (int h in s_Loaded.Keys.ToArray()) Unload(h);
            }
            int handle = s_NextHandle++;
            s_Loaded[handle] = name;
            int previous = Engine.SceneForNewObjects;
            if (s_Active == 0)
            {
                // Objects made before the first scene load belong to that scene.
                foreach (GameObject go in new Scene(0).GetRootGameObjects()) go.m_SceneHandle = handle;
            }
            Engine.SceneForNewObjects = handle;
            Engine.Print("[scene] loaded " + name + (mode == LoadSceneMode.Additive ? " (additive)" : string.Empty));
            Engine.Deferring = true;
            try
            {
                s_Builders[BuildIndexOf(name)].build();
            }
            finally
            {
                Engine.Deferring = false;
                Engine.SceneForNewObjects = previous;
            }
            Engine.WakeDeferred();
            if (mode == LoadSceneMode.Single || s_Active == 0)
            {
                s_Active = handle;
                Engine.SceneForNewObjects = handle;
                Time.LevelLoaded();
            }
            sceneLoaded?.Invoke(new Scene(handle), mode);
        }
    }
}
