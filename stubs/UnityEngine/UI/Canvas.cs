// Stand-in for the Unity engine: canvases, canvas groups and rectangle offsets. A screen-space
// overlay canvas places its UI in screen pixels (a RectTransform's world position is a pixel
// position); other canvases are seen through their camera.
using System;

namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    /// <summary>The root of a UI: how it is placed on the screen and its drawing order.</summary>
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode = RenderMode.ScreenSpaceOverlay;
        [SerializeField] private Camera m_WorldCamera;
        [SerializeField] private int m_SortingOrder;

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }

        /// <summary>True when no enabled canvas is above this one.</summary>
        internal bool IsRoot
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null && c.enabled) return false;
                }
                return true;
            }
        }

        /// <summary>The camera that sees the canvas, or null for an overlay.</summary>
        internal Camera EventCamera
        {
            get { return m_RenderMode == RenderMode.ScreenSpaceOverlay ? null : m_WorldCamera != null ? m_WorldCamera : Camera.main; }
        }

        /// <summary>The root canvas that shows this object, if any.</summary>
        internal static Canvas RootOf(Transform t)
        {
            Canvas found = null;
            for (; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.isActiveAndEnabled) found = c;
            }
            return found;
        }

        /// <summary>A screen point in the rectangle's local space, through the camera (null: overlay pixels).</summary>
        internal static bool ScreenToLocal(RectTransform rt, Vector2 screen, Camera camera, out Vector2 local)
        {
            if (camera == null)
            {
                local = rt.InverseTransformPoint(new Vector3(screen.x, screen.y, rt.position.z));
                return true;
            }
            Ray ray = camera.ScreenPointToRay(screen);
            Vector3 normal = rt.forward;
            float facing = Vector3.Dot(ray.direction, normal);
            local = Vector2.zero;
            if (Math.Abs(facing) < 1E-06f) return false;
            float distance = Vector3.Dot(rt.position - ray.origin, normal) / facing;
            if (distance < 0f) return false;
            local = rt.InverseTransformPoint(ray.GetPoint(distance));
            return true;
        }

        /// <summary>The screen point of the centre of a UI rectangle.</summary>
        internal static Vector2 ScreenPointOf(RectTransform rt, Canvas root)
        {
            Vector3 world = rt.TransformPoint(rt.rect.center);
            Camera camera = root != null ? root.EventCamera : null;
            return camera == null ? (Vector2)world : (Vector2)camera.WorldToScreenPoint(world);
        }
    }

    /// <summary>Fades and blocks a part of the UI: alpha, interactable, blocksRaycasts.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private bool m_BlocksRaycasts = true;
        [SerializeField] private bool m_IgnoreParentGroups;

        /// <summary>True unless an enabled group on the object or above it (up to one that ignores its parents) says no.</summary>
        private static bool Allows(Transform t, Func<CanvasGroup, bool> allows)
        {
            for (; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled) continue;
                    if (!allows(g)) return false;
                    if (g.m_IgnoreParentGroups) return true;
                }
            }
            return true;
        }

        internal static bool AllowsRaycasts(Transform t) { return Allows(t, g => g.m_BlocksRaycasts); }
        internal static bool AllowsInteraction(Transform t) { return Allows(t, g => g.m_Interactable); }
    }

    /// <summary>Padding on the four sides of a rectangle.</summary>
    [Serializable]
    public class RectOffset
    {
        [SerializeField] private int m_Left;
        [SerializeField] private int m_Right;
        [SerializeField] private int m_Top;
        [SerializeField] private int m_Bottom;

        public RectOffset() { }

        public int left { get { return m_Left; } set { m_Left = value; } }
        public int right { get { return m_Right; } set { m_Right = value; } }
        public int top { get { return m_Top; } set { m_Top = value; } }
        public int bottom { get { return m_Bottom; } set { m_Bottom = value; } }
        public int horizontal { get { return m_Left + m_Right; } }
        public int vertical { get { return m_Top + m_Bottom; } }
    }
}
