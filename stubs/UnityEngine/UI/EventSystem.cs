// Stand-in for the Unity engine: the UI event system. Each frame the current EventSystem takes the
// touches from Input and sends pointer enter, down, up, click and exit to the topmost UI graphic
// under each finger (its object or the nearest parent with a handler), as Unity's touch input
// module does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    /// <summary>The base of UI components: lifecycle messages that subclasses override.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        /// <summary>Sent when a layout changes the size of this object's rectangle.</summary>
        protected virtual void OnRectTransformDimensionsChange() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    /// <summary>The marker of UI event handlers.</summary>
    public interface IEventSystemHandler { }

    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    /// <summary>An event sent by an event system.</summary>
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    /// <summary>A pointer (one finger) and what it pressed and is over.</summary>
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public bool eligibleForClick { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public InputButton button { get; set; }
    }

    /// <summary>Sends the frame's touches to the UI; the last one enabled is current.</summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        private readonly Dictionary<int, PointerEventData> m_Pointers = new Dictionary<int, PointerEventData>();
        private GameObject m_CurrentSelected;

        public static EventSystem current
        {
            get { return s_Systems.LastOrDefault(); }
            set
            {
                if (value == null || !s_Systems.Remove(value)) return;
                s_Systems.Add(value);
            }
        }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        public void SetSelectedGameObject(GameObject selected)
        {
            m_CurrentSelected = selected;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            m_Pointers.Clear();
            base.OnDisable();
        }

        private void Update()
        {
            if (current != this) return;
            foreach (Touch touch in Input.touches)
            {
                Process(touch);
            }
        }

        private void Process(Touch touch)
        {
            if (!m_Pointers.TryGetValue(touch.fingerId, out PointerEventData data))
            {
                if (touch.phase != TouchPhase.Began) return;
                data = new PointerEventData(this) { pointerId = touch.fingerId, position = touch.position };
                m_Pointers[touch.fingerId] = data;
            }
            data.delta = touch.position - data.position;
            data.position = touch.position;
            data.button = PointerEventData.InputButton.Left;
            GameObject over = UIRaycast.Topmost(touch.position);
            HoverTo(data, over);
            if (touch.phase == TouchPhase.Began)
            {
                data.delta = Vector2.zero;
                data.pressPosition = touch.position;
                data.eligibleForClick = true;
                data.clickCount = 1;
                data.clickTime = Time.unscaledTime;
                GameObject pressed = ExecuteHierarchy<IPointerDownHandler>(over, data, (h, d) => h.OnPointerDown(d));
                data.pointerPress = pressed != null ? pressed : GetEventHandler<IPointerClickHandler>(over);
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                GameObject pressed = data.pointerPress;
                Execute<IPointerUpHandler>(pressed, data, (h, d) => h.OnPointerUp(d));
                if (touch.phase == TouchPhase.Ended && pressed != null && data.eligibleForClick && pressed == GetEventHandler<IPointerClickHandler>(over))
                {
                    Execute<IPointerClickHandler>(pressed, data, (h, d) => h.OnPointerClick(d));
                }
                data.pointerPress = null;
                data.eligibleForClick = false;
                HoverTo(data, null);
                m_Pointers.Remove(touch.fingerId);
            }
        }

        /// <summary>Exits the objects the pointer left and enters the ones it is now over (each with its parents).</summary>
        private static void HoverTo(PointerEventData data, GameObject over)
        {
            if (data.pointerEnter == over) return;
            List<GameObject> left = Chain(data.pointerEnter), entered = Chain(over);
            foreach (GameObject go in left.Except(entered)) Execute<IPointerExitHandler>(go, data, (h, d) => h.OnPointerExit(d));
            data.pointerEnter = over;
            foreach (GameObject go in entered.Except(left)) Execute<IPointerEnterHandler>(go, data, (h, d) => h.OnPointerEnter(d));
        }

        private static List<GameObject> Chain(GameObject go)
        {
            var chain = new List<GameObject>();
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) chain.Add(t.gameObject);
            return chain;
        }

        private static IEnumerable<T> Handlers<T>(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return Enumerable.Empty<T>();
            return go.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)).Cast<T>();
        }

        /// <summary>Sends the event to the handlers on the object; true when there was one.</summary>
        private static bool Execute<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> send)
        {
            bool handled = false;
            foreach (T handler in Handlers<T>(go).ToArray())
            {
                handled = true;
                try
                {
                    send(handler, data);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return handled;
        }

        /// <summary>Sends the event to the nearest object, from go up its parents, that handles it.</summary>
        private static GameObject ExecuteHierarchy<T>(GameObject go, PointerEventData data, Action<T, PointerEventData> send)
        {
            GameObject target = GetEventHandler<T>(go);
            return target != null && Execute(target, data, send) ? target : null;
        }

        private static GameObject GetEventHandler<T>(GameObject go)
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Any()) return t.gameObject;
            }
            return null;
        }
    }

    /// <summary>Finds the UI graphics under a screen point, as the canvases' graphic raycasters do.</summary>
    internal static class UIRaycast
    {
        /// <summary>The topmost raycast target under the point, or null.</summary>
        internal static GameObject Topmost(Vector2 screen)
        {
            Graphic hit = All(screen).FirstOrDefault();
            return hit != null ? hit.gameObject : null;
        }

        /// <summary>
        /// The raycast targets under the point, topmost first: higher canvas sorting order, then later
        /// canvas, then later in the hierarchy (later siblings and children draw on top).
        /// </summary>
        internal static IEnumerable<Graphic> All(Vector2 screen)
        {
            var hits = new List<(Graphic graphic, int order, int canvas, int draw)>();
            Canvas[] roots = StandIn.Engine.FindObjects(typeof(Canvas)).Cast<Canvas>().Where(c => c.IsRoot).ToArray();
            for (int i = 0; i < roots.Length; i++)
            {
                int draw = 0;
                Camera camera = roots[i].EventCamera;
                foreach (Graphic g in roots[i].GetComponentsInChildren<Graphic>())
                {
                    draw++;
                    if (!g.isActiveAndEnabled || !g.raycastTarget || !CanvasGroup.AllowsRaycasts(g.transform)) continue;
                    RectTransform rt = g.rectTransform;
                    if (rt != null && Canvas.ScreenToLocal(rt, screen, camera, out Vector2 local) && rt.rect.Contains(local))
                    {
                        hits.Add((g, roots[i].sortingOrder, i, draw));
                    }
                }
            }
            return hits.OrderByDescending(h => h.order).ThenByDescending(h => h.canvas).ThenByDescending(h => h.draw).Select(h => h.graphic).ToArray();
        }
    }
}
