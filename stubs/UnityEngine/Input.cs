// Stand-in for the Unity engine: Input. Touches and keys come from the host's queue (see
// StandIn/HostInput.cs); the queue is applied at the start of each frame, and the mouse mirrors the
// first finger.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum DeviceOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        FaceUp = 5,
        FaceDown = 6
    }

    /// <summary>Key codes with Unity's values; Escape is Android's back button.</summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Menu = 319
    }

    /// <summary>One finger on the screen during a frame.</summary>
    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>The frame's touches, mouse and keys, as the host fed them.</summary>
    public static class Input
    {
        /// <summary>A queued host event: a finger (down, move, up) or a key (down, up).</summary>
        internal struct QueuedEvent
        {
            internal bool m_IsKey;
            internal int m_FingerId;
            internal KeyCode m_Key;
            internal TouchPhase m_Phase;
            internal Vector2 m_Position;
        }

        private class Finger
        {
            internal Touch m_Touch;
            internal float m_ChangedAt;
        }

        private static readonly List<QueuedEvent> s_Queue = new List<QueuedEvent>();
        private static readonly List<Finger> s_Fingers = new List<Finger>();
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static Vector3 s_MousePosition;

        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>The device's orientation follows the screen's.</summary>
        public static DeviceOrientation deviceOrientation
        {
            get
            {
                // This stub derives the device orientation from Screen.orientation, or from the
                // screen's shape when the orientation is none of the four fixed values, so it
                // never gives Unknown, FaceUp or FaceDown; Unity reports the device's physical
                // orientation instead.
                switch (Screen.orientation)
                {
                    case ScreenOrientation.Portrait: return DeviceOrientation.Portrait;
                    case ScreenOrientation.PortraitUpsideDown: return DeviceOrientation.PortraitUpsideDown;
                    case ScreenOrientation.LandscapeLeft: return DeviceOrientation.LandscapeLeft;
                    case ScreenOrientation.LandscapeRight: return DeviceOrientation.LandscapeRight;
                    default: return Screen.width >= Screen.height ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait;
                }
            }
        }

        public static Touch[] touches { get { return Reported().Select(f => f.m_Touch).ToArray(); } }

        public static int touchCount { get { return Reported().Count(); } }

        public static Touch GetTouch(int index) { return Reported().ElementAt(index).m_Touch; }

        /// <summary>Where the first finger is, or was last.</summary>
        public static Vector3 mousePosition { get { return s_MousePosition; } }

        public static bool GetMouseButton(int button)
        {
            Finger f = FirstFinger();
            return button == 0 && f != null && f.m_Touch.phase != TouchPhase.Ended && f.m_Touch.phase != TouchPhase.Canceled;
        }

        public static bool GetMouseButtonDown(int button)
        {
            Finger f = FirstFinger();
            return button == 0 && f != null && f.m_Touch.phase == TouchPhase.Began;
        }

        public static bool GetMouseButtonUp(int button)
        {
            Finger f = FirstFinger();
            return button == 0 && f != null && (f.m_Touch.phase == TouchPhase.Ended || f.m_Touch.phase == TouchPhase.Canceled);
        }

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        private static IEnumerable<Finger> Reported()
        {
            return multiTouchEnabled ? s_Fingers : s_Fingers.Take(1);
        }

        private static Finger FirstFinger()
        {
            return s_Fingers.FirstOrDefault();
        }

        internal static void Enqueue(QueuedEvent e)
        {
            s_Queue.Add(e);
        }

        /// <summary>
        /// Starts a frame: ended touches leave, held ones become stationary, and the queue gives
        /// each finger and each key at most one event, in the order queued.
        /// </summary>
        internal static void NextFrame()
        {
            s_Fingers.RemoveAll(f => f.m_Touch.phase == TouchPhase.Ended || f.m_Touch.phase == TouchPhase.Canceled);
            foreach (Finger f in s_Fingers)
            {
                Touch t = f.m_Touch;
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                t.deltaTime = Time.unscaledTime - f.m_ChangedAt;
                f.m_Touch = t;
            }
            s_Down.Clear();
            s_Up.Clear();
            var usedFingers = new HashSet<int>();
            var usedKeys = new HashSet<KeyCode>();
            foreach (QueuedEvent e in s_Queue.ToArray())
            {
                if (e.m_IsKey)
                {
                    if (!usedKeys.Add(e.m_Key)) continue;
                    s_Queue.Remove(e);
                    ApplyKey(e);
                }
                else
                {
                    if (!usedFingers.Add(e.m_FingerId)) continue;
                    s_Queue.Remove(e);
                    ApplyFinger(e);
                }
            }
            Finger first = FirstFinger();
            if (first != null) s_MousePosition = first.m_Touch.position;
        }

        private static void ApplyKey(QueuedEvent e)
        {
            if (e.m_Phase == TouchPhase.Began)
            {
                if (s_Held.Add(e.m_Key)) s_Down.Add(e.m_Key);
            }
            else if (s_Held.Remove(e.m_Key))
            {
                s_Up.Add(e.m_Key);
            }
        }

        private static void ApplyFinger(QueuedEvent e)
        {
            Finger f = s_Fingers.FirstOrDefault(x => x.m_Touch.fingerId == e.m_FingerId);
            if (e.m_Phase == TouchPhase.Began)
            {
                if (f != null) return;
                f = new Finger();
                // tapCount is fixed at 1 in this stub, unlike Unity, which counts quick repeated
                // taps at the same spot.
                f.m_Touch = new Touch { fingerId = e.m_FingerId, position = e.m_Position, phase = TouchPhase.Began, tapCount = 1 };
                f.m_ChangedAt = Time.unscaledTime;
                s_Fingers.Add(f);
                return;
            }
            if (f == null) return;
            Touch t = f.m_Touch;
            t.deltaPosition = e.m_Position - t.position;
            t.position = e.m_Position;
            t.deltaTime = Time.unscaledTime - f.m_ChangedAt;
            t.phase = e.m_Phase == TouchPhase.Moved && t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : e.m_Phase;
            f.m_Touch = t;
            f.m_ChangedAt = Time.unscaledTime;
        }
    }
}
