// Stand-in for the Unity engine: the player loop. It keeps the live objects, runs the lifecycle
// messages, coroutines and delayed calls, and steps frames for the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    /// <summary>The player loop that the host drives, one fixed frame at a time.</summary>
    public static class Engine
    {
        /// <summary>Where the stand-in's output lines go (the console unless a caller redirects it).</summary>
        public static Action<string> Output = Console.WriteLine;

        /// <summary>Called once per frame before the scripts run, so the host can feed input.</summary>
        public static event Action BeforeFrame;

        /// <summary>Called once per frame after the scripts ran (physics, UI events, audio).</summary>
        internal static event Action FixedStep;
        internal static event Action EndOfFrame;

        /// <summary>Set when the application asked to quit.</summary>
        public static bool QuitRequested { get; internal set; }

        internal static bool BuildingAsset;
        internal static bool Deferring;
        internal static int SceneForNewObjects;

        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<GameObject> s_Deferred = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly List<(MonoBehaviour owner, string method, float at)> s_Invokes = new List<(MonoBehaviour, string, float)>();
        private static readonly List<(Object obj, float at)> s_PendingDestroy = new List<(Object, float)>();
        private static readonly List<Object> s_Assets = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        static Engine()
        {
            FixedStep += Rigidbody.Simulate;
            EndOfFrame += AudioSource.Advance;
        }

        public static void Print(string line)
        {
            Output(line);
        }

        #region Registry

        internal static void Register(GameObject go)
        {
            if (go.m_IsAsset) return;
            s_Objects.Add(go);
            if (Deferring) s_Deferred.Add(go);
        }

        /// <summary>
        /// Wakes the objects made while a scene was being built, once it is built: those of the
        /// scene, and those moved out of it meanwhile (kept through scene loads).
        /// </summary>
        internal static void WakeDeferred()
        {
            GameObject[] made = s_Deferred.ToArray();
            s_Deferred.Clear();
            foreach (GameObject go in made)
            {
                if (!go.m_Destroyed && go.transform.parent == null) OnActiveChanged(go, false);
            }
        }

        internal static IEnumerable<GameObject> AllObjects()
        {
            return s_Objects.Where(go => !go.m_Destroyed).ToArray();
        }

        /// <summary>Roots of the live scene objects, in creation order.</summary>
        public static GameObject[] Roots()
        {
            return AllObjects().Where(go => go.transform.parent == null).ToArray();
        }

        internal static void RegisterAsset(Object asset)
        {
            s_Assets.Add(asset);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            if (typeof(GameObject) == type)
            {
                return AllObjects().Where(go => go.activeInHierarchy).Cast<Object>();
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return AllObjects().Where(go => go.activeInHierarchy)
                    .SelectMany(go => go.m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)))
                    .Where(c => !(c is Behaviour b) || b.enabled).Cast<Object>();
            }
            return s_Assets.Where(a => !a.m_Destroyed && type.IsInstanceOfType(a));
        }

        #endregion

        #region Messages

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (s_Methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            s_Methods[(type, name)] = found;
            return found;
        }

        internal static bool HasMethod(object target, string name)
        {
            return FindMethod(target.GetType(), name) != null;
        }

        /// <summary>Calls a message on target by name, at any access level; prints an exception and goes on.</summary>
        internal static object Invoke(object target, string name, object arg = null)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return null;
            try
            {
                object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
                return m.Invoke(m.IsStatic ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Send(object target, string name, object arg = null)
        {
            object result = Invoke(target, name, arg);
            // Only Start's returned enumerator is run as a coroutine. Any other message written as
            // an IEnumerator, such as OnCollisionEnter, which Unity runs as a coroutine, only
            // creates the enumerator here, so its body never runs.
            if (result is IEnumerator routine && target is MonoBehaviour mb && name == "Start")
            {
                StartCoroutine(mb, routine);
            }
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (HasMethod(mb, name))
                {
                    received = true;
                    Invoke(mb, name, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        /// <summary>Sends an application message (pause, focus, quit) to every script, static handlers included.</summary>
        public static void SendToAll(string name, object arg = null)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken && mb.isActiveAndEnabled) Invoke(mb, name, arg);
            }
        }

        #endregion

        #region Lifecycle

        internal static void OnComponentAdded(Component c)
        {
            if (c.gameObject.m_IsAsset || !(c is MonoBehaviour mb)) return;
            s_Behaviours.Add(mb);
            if (!Deferring && c.gameObject.activeInHierarchy)
            {
                Awaken(mb);
            }
        }

        private static void Awaken(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Send(mb, "Awake");
            }
            if (mb.m_Enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
            {
                Send(mb, "OnEnable");
            }
        }

        internal static void OnActiveChanged(GameObject go, bool wasActive)
        {
            if (go.m_IsAsset || Deferring) return;
            bool isActive = go.activeInHierarchy;
            if (isActive == wasActive) return;
            foreach (Transform t in Hierarchy(go.transform))
            {
                if (t != go.transform && !t.gameObject.m_ActiveSelf) continue;
                if (t != go.transform && !IsActiveBelow(t, go.transform)) continue;
                foreach (MonoBehaviour mb in t.gameObject.m_Components.OfType<MonoBehaviour>().ToArray())
                {
                    if (mb.m_Destroyed) continue;
                    if (isActive)
                    {
                        Awaken(mb);
                    }
                    else if (mb.m_Awoken)
                    {
                        if (mb.m_Enabled) Send(mb, "OnDisable");
                        StopCoroutines(mb, c => true);
                    }
                }
            }
        }

        private static bool IsActiveBelow(Transform t, Transform top)
        {
            for (; t != top; t = t.parent)
            {
                if (!t.gameObject.m_ActiveSelf) return false;
            }
            return true;
        }

        private static IEnumerable<Transform> Hierarchy(Transform t)
        {
            yield return t;
            foreach (Transform c in t.m_Children.ToArray())
            {
                foreach (Transform d in Hierarchy(c)) yield return d;
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.m_Awoken || !mb.gameObject.activeInHierarchy) return;
            Send(mb, mb.m_Enabled ? "OnEnable" : "OnDisable");
        }

        internal static Component ReplaceTransform(GameObject go)
        {
            Transform old = go.m_Transform;
            var rt = (RectTransform)Activator.CreateInstance(typeof(RectTransform), true);
            rt.m_GameObject = go;
            rt.localPosition = old.localPosition;
            rt.localRotation = old.localRotation;
            rt.localScale = old.localScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (Transform c in old.m_Children)
            {
                c.m_Parent = rt;
                rt.m_Children.Add(c);
            }
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            go.m_Transform = rt;
            old.m_Destroyed = true;
            return rt;
        }

        #endregion

        #region Destruction

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_PendingDestroy.Add((obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.SetActive(false);
                foreach (Transform child in go.transform.m_Children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    DestroyComponent(c, false);
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.m_Destroyed = true;
                s_Objects.Remove(go);
            }
            else if (obj is Transform t)
            {
                // Destroying a Transform destroys its whole GameObject here, unlike Unity, which
                // refuses and logs an error asking for the GameObject to be destroyed instead.
                DestroyNow(t.gameObject);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, true);
            }
            else
            {
                Invoke(obj, "OnDisable");
                Invoke(obj, "OnDestroy");
                obj.m_Destroyed = true;
                s_Assets.Remove(obj);
            }
        }

        private static void DestroyComponent(Component c, bool detach)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_Awoken && mb.m_Enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                StopCoroutines(mb, r => true);
                CancelInvoke(mb);
                if (mb.m_Awoken) Send(mb, "OnDestroy");
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
            if (detach) c.gameObject.m_Components.Remove(c);
        }

        #endregion

        #region Coroutines and delayed calls

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                co.m_Done = true;
                return co;
            }
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in s_Coroutines.Where(c => c.m_Owner == owner && which(c)).ToArray())
            {
                co.m_Done = true;
                s_Coroutines.Remove(co);
            }
        }

        /// <summary>Runs the coroutine's top enumerator until it yields something to wait for.</summary>
        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                    co.m_Stack.Clear();
                    co.m_Stack.Push(top);
                }
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        co.m_Done = true;
                        s_Coroutines.Remove(co);
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Waiting = y;
                if (y is WaitForSeconds w) co.m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object y = co.m_Waiting;
            if (y is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (y is WaitForSeconds) return Time.time >= co.m_ResumeAt - 1E-05f;
            if (y is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (y is Coroutine other) return other.m_Done;
            if (y is AsyncOperation op) return op.isDone;
            // Any other yielded value, null included, resumes in the next frame's pass after
            // Update. Here a WaitForFixedUpdate resumes in that same pass, unlike Unity, which
            // resumes it after the fixed step.
            return true;
        }

        /// <summary>
        /// Resumes the coroutines that waited for a scene load that just completed, so that they run
        /// after the loaded objects' Awake and before their Start, as sceneLoaded handlers do.
        /// </summary>
        private static void RunSceneLoadWaiters()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Owner.m_Destroyed || !(co.m_Waiting is AsyncOperation op) || !op.isDone) continue;
                co.m_Waiting = null;
                Advance(co);
            }
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Owner.m_Destroyed || !Ready(co, endOfFrame)) continue;
                co.m_Waiting = null;
                Advance(co);
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            s_Invokes.Add((owner, method, Time.time + delay));
        }

        internal static void CancelInvoke(MonoBehaviour owner)
        {
            s_Invokes.RemoveAll(i => i.owner == owner);
        }

        private static void RunInvokes()
        {
            foreach (var call in s_Invokes.ToArray())
            {
                if (Time.time < call.at - 1E-05f || !s_Invokes.Contains(call)) continue;
                s_Invokes.Remove(call);
                if (call.owner.m_Destroyed) continue;
                Invoke(call.owner, call.method);
            }
        }

        #endregion

        #region Cloning

        internal static Object Clone(Object original, Transform parent, bool worldSpace)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            if (!(original is GameObject) && !(original is Component))
            {
                return original.CloneAsset();
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool wasBuildingAsset = BuildingAsset;
            BuildingAsset = true;
            GameObject clone;
            try
            {
                clone = CloneHierarchy(source, null, map);
            }
            finally
            {
                BuildingAsset = wasBuildingAsset;
            }
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            }
            clone.name = source.name + "(Clone)";
            foreach (GameObject go in map.Values.OfType<GameObject>())
            {
                go.m_IsAsset = BuildingAsset;
                go.m_SceneHandle = SceneForNewObjects;
                Register(go);
            }
            if (parent != null) clone.transform.SetParent(parent, worldSpace);
            if (!BuildingAsset)
            {
                foreach (MonoBehaviour mb in map.Values.OfType<MonoBehaviour>()) s_Behaviours.Add(mb);
                if (clone.activeInHierarchy) OnActiveChanged(clone, false);
            }
            return map[original];
        }

        private static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new[] { typeof(Transform) });
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
            }
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform from)
            {
                CopyFields(from, go.transform, map);
            }
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).m_Enabled = b.m_Enabled;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CloneHierarchy(child.gameObject, go.transform, map);
            }
            return go;
        }

        /// <summary>Copies the serialized fields (public or [SerializeField]), remapping references inside the clone.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    object value = f.GetValue(from);
                    if (TryCloneValue(value, map, depth, out object copy)) f.SetValue(to, copy);
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        private static bool TryCloneValue(object value, Dictionary<Object, Object> map, int depth, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return true;
            if (value is Object o)
            {
                copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
                return true;
            }
            // Values nested deeper than this are not copied: an array element keeps its default,
            // and a list gets the original value. Unity's serializer instead stops at a depth of
            // 10.
            if (depth > 7 || value is Delegate) return false;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    if (TryCloneValue(array.GetValue(i), map, depth + 1, out object item)) result.SetValue(item, i);
                }
                copy = result;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var result = (IList)Activator.CreateInstance(type);
                foreach (object element in (IList)value)
                {
                    TryCloneValue(element, map, depth + 1, out object item);
                    result.Add(item);
                }
                copy = result;
                return true;
            }
            if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
            {
                object result = type.IsValueType ? value : Activator.CreateInstance(type, true);
                CopyFields(value, result, map, depth + 1);
                copy = result;
                return true;
            }
            return false;
        }

        #endregion

        #region Frames

        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Started && !mb.m_Destroyed && mb.m_Awoken && mb.isActiveAndEnabled)
                {
                    mb.m_Started = true;
                    Send(mb, "Start");
                }
            }
        }

        private static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled) Invoke(mb, message);
            }
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Step()
        {
            Time.Advance();
            BeforeFrame?.Invoke();
            Input.NextFrame();
            SceneManagement.SceneManager.RunPendingLoads();
            RunSceneLoadWaiters();
            RunStarts();
            // FixedUpdate and the FixedStep handlers run exactly once per frame, and
            // Rigidbody.Simulate steps by Time.deltaTime. Unity instead runs the fixed step zero
            // or more times a frame at fixedDeltaTime.
            CallAll("FixedUpdate");
            FixedStep?.Invoke();
            CallAll("Update");
            RunInvokes();
            RunCoroutines(false);
            Animation.Advance();
            CallAll("LateUpdate");
            UI.LayoutGroup.RunLayout();
            RunCoroutines(true);
            EndOfFrame?.Invoke();
            // Objects are destroyed only after the end-of-frame coroutines and EndOfFrame
            // handlers, so those still see objects destroyed this frame. Unity destroys them after
            // the current Update loop, before rendering.
            foreach (var pending in s_PendingDestroy.ToArray())
            {
                if (Time.time + 1E-05f < pending.at) continue;
                s_PendingDestroy.Remove(pending);
                DestroyNow(pending.obj);
            }
            PlayerPrefs.Flush();
        }

        /// <summary>Runs the [RuntimeInitializeOnLoadMethod] methods of the given load type, closed generic types included.</summary>
        public static void RunInitializers(IEnumerable<Assembly> assemblies, RuntimeInitializeLoadType when)
        {
            foreach (Type type in assemblies.SelectMany(a => a.GetTypes()))
            {
                var targets = new List<Type>();
                if (!type.IsGenericTypeDefinition)
                {
                    targets.Add(type);
                }
                foreach (Type baseType in BaseTypes(type).Where(b => b.IsGenericType && !b.ContainsGenericParameters))
                {
                    if (!type.IsGenericTypeDefinition && !type.IsAbstract) targets.Add(baseType);
                }
                foreach (Type target in targets)
                {
                    foreach (MethodInfo m in target.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var attr = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                        if (attr == null || attr.loadType != when) continue;
                        try
                        {
                            m.Invoke(null, null);
                        }
                        catch (TargetInvocationException e)
                        {
                            Debug.LogException(e.InnerException ?? e);
                        }
                    }
                }
            }
        }

        private static IEnumerable<Type> BaseTypes(Type t)
        {
            for (Type b = t.BaseType; b != null; b = b.BaseType) yield return b;
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            if (paused)
            {
                SendToAll("OnApplicationFocus", false);
                SendToAll("OnApplicationPause", true);
            }
            else
            {
                SendToAll("OnApplicationPause", false);
                SendToAll("OnApplicationFocus", true);
            }
            PlayerPrefs.Flush();
        }

        /// <summary>The app quits: OnApplicationQuit to every script, preferences written.</summary>
        public static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            SendToAll("OnApplicationQuit");
            PlayerPrefs.Flush();
        }

        #endregion
    }
}
