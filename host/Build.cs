// The start's scene-building helpers: objects, UI elements and serialized field values, as a
// Unity scene file would hold them. Art is blank: sprites are placeholders named after their path.
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Build
    {
        /// <summary>An object under the parent (or at the root), at a local position.</summary>
        public static GameObject Object(string name, Transform parent = null, Vector3 position = default(Vector3))
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            return go;
        }

        /// <summary>An object with a component of type T.</summary>
        public static T Object<T>(string name, Transform parent = null, Vector3 position = default(Vector3)) where T : Component
        {
            return Object(name, parent, position).AddComponent<T>();
        }

        /// <summary>The main camera: orthographic, 5 units high, looking down +z from z = -10.</summary>
        public static Camera Camera(string name = "Main Camera")
        {
            Camera camera = Object<Camera>(name, null, new Vector3(0f, 0f, -10f));
            camera.tag = "MainCamera";
            camera.orthographic = true;
            return camera;
        }

        /// <summary>The layer of the interface's world objects, which only the GUI camera sees (Unity's built-in UI layer).</summary>
        public const int GuiLayer = 5;

        /// <summary>
        /// The interface camera ("GUI"), drawing the GUI layer over the world in pixel units of the
        /// 1280x720 screen: 360 units above and below its centre.
        /// </summary>
        public static Camera GuiCamera()
        {
            Camera camera = Object<Camera>("GUI Camera", null, new Vector3(0f, 0f, -10f));
            camera.orthographic = true;
            camera.orthographicSize = 360f;
            camera.depth = 1f;
            camera.cullingMask = 1 << GuiLayer;
            camera.gameObject.AddComponent<ManagedCamera>().m_CameraName = CameraManager.GUI_CAMERA_NAME;
            return camera;
        }

        /// <summary>Puts the object and all below it on the layer.</summary>
        public static void Layer(GameObject root, int layer)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = layer;
        }

        /// <summary>A screen-space canvas, and the event system if the game has none yet.</summary>
        public static Canvas Canvas(string name, Transform parent = null)
        {
            if (EventSystem.current == null) Object<EventSystem>("EventSystem");
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go.AddComponent<Canvas>();
        }

        /// <summary>A UI rectangle at a pixel position, with a size.</summary>
        public static RectTransform Rect(string name, Transform parent, Vector2 position, Vector2 size)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            var rt = (RectTransform)go.transform;
            rt.localPosition = position;
            rt.sizeDelta = size;
            return rt;
        }

        /// <summary>A UI text.</summary>
        public static Text Text(string name, Transform parent, Vector2 position, string text)
        {
            Text label = Rect(name, parent, position, new Vector2(400f, 60f)).gameObject.AddComponent<Text>();
            label.text = text;
            return label;
        }

        /// <summary>A UI button: an image with a label that takes no taps itself.</summary>
        public static Button Button(string name, Transform parent, Vector2 position, string label)
        {
            RectTransform rt = Rect(name, parent, position, new Vector2(240f, 80f));
            rt.gameObject.AddComponent<Image>().sprite = Resources.Load<Sprite>("UI/Buttons/" + name);
            Text text = Text("Label", rt, Vector2.zero, label);
            text.raycastTarget = false;
            return rt.gameObject.AddComponent<Button>();
        }

        /// <summary>A world sprite with a box collider, tappable through the camera.</summary>
        public static GameObject Sprite(string name, Transform parent, Vector3 position, string spritePath, Vector2 size)
        {
            GameObject go = Object(name, parent, position);
            go.AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(spritePath);
            go.AddComponent<BoxCollider>().size = new Vector3(size.x, size.y, 0.1f);
            return go;
        }

        /// <summary>
        /// A screen-wide collider in front of the world that takes every touch first and does
        /// nothing with it, so that an overlay's world below it can't be touched.
        /// </summary>
        public static void TouchBlocker(Transform parent)
        {
            GameObject blocker = Object("TouchBlocker", parent, new Vector3(0f, 0f, -9f));
            blocker.AddComponent<BoxCollider>().size = new Vector3(40f, 40f, 0.1f);
            Set(blocker.AddComponent<UIButton>(), "m_TouchPriority", TouchHandler.Priority.Interface6);
        }

        /// <summary>Sets a serialized field, public or private, as the scene file would; an enum by its member's name.</summary>
        public static void Set(object target, string field, object value)
        {
            for (System.Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, value is string name && f.FieldType.IsEnum ? System.Enum.Parse(f.FieldType, name) : value);
                    return;
                }
            }
            throw new System.MissingFieldException(target.GetType().Name, field);
        }
    }
}
