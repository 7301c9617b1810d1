// Stand-in for the Unity engine: UnityEvent and UnityAction, and the serialization callback
// interface.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// A list of listeners called in the order they were added, after the calls set in the scene
    /// file (the inspector's list, which RemoveAllListeners keeps; the host adds them with
    /// StandIn.PersistentCalls).
    /// </summary>
    [System.Serializable]
    public class UnityEvent
    {
        internal readonly List<UnityAction> m_PersistentCalls = new List<UnityAction>();
        private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Listeners.Add(call); }
        public void RemoveListener(UnityAction call) { m_Listeners.Remove(call); }
        public void RemoveAllListeners() { m_Listeners.Clear(); }

        public void Invoke()
        {
            foreach (UnityAction call in m_PersistentCalls.ToArray()) call();
            foreach (UnityAction call in m_Listeners.ToArray()) call();
        }
    }

    /// <summary>A list of listeners taking one argument.</summary>
    [System.Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Listeners.ToArray()) call(arg0);
        }
    }
}

namespace UnityEngine
{
    /// <summary>Told before an object is saved and after it is loaded.</summary>
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }

    /// <summary>The Java bridge on Android; the stand-in has no Java, so frames are no-ops.</summary>
    public static class AndroidJNI
    {
        public static int PushLocalFrame(int capacity) { return 0; }
        public static System.IntPtr PopLocalFrame(System.IntPtr ptr) { return ptr; }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>The host's side of an event's scene-file calls.</summary>
    public static class PersistentCalls
    {
        /// <summary>Adds a call as the scene file would hold it.</summary>
        public static void Add(Events.UnityEvent unityEvent, Events.UnityAction call)
        {
            unityEvent.m_PersistentCalls.Add(call);
        }
    }
}
