// Stand-in for the Unity engine: the host's side of input. The host queues fingers and keys here;
// Input applies the queue at the start of the next frames, one event per finger and per key a
// frame. It also tells the host where on the screen an object is, to touch it.
namespace UnityEngine.StandIn
{
    /// <summary>The host's queue of touches and keys, and the screen points of objects.</summary>
    public static class HostInput
    {
        /// <summary>Queues a finger going down (Began), moving (Moved) or up (Ended) at a screen point.</summary>
        public static void Touch(int fingerId, TouchPhase phase, Vector2 position)
        {
            Input.Enqueue(new Input.QueuedEvent { m_FingerId = fingerId, m_Phase = phase, m_Position = position });
        }

        /// <summary>Queues a key going down or up.</summary>
        public static void Key(KeyCode key, bool down)
        {
            Input.Enqueue(new Input.QueuedEvent { m_IsKey = true, m_Key = key, m_Phase = down ? TouchPhase.Began : TouchPhase.Ended });
        }

        /// <summary>
        /// Where an object is on the screen: a UI rectangle's centre (under an active canvas), else its
        /// collider's centre (or its position) seen by the main camera, or by the first camera that
        /// draws its layer when the main one does not; null without a main camera.
        /// </summary>
        public static Vector2? ScreenPointOf(GameObject go)
        {
            Canvas root = Canvas.RootOf(go.transform);
            if (go.transform is RectTransform rt && root != null)
            {
                return Canvas.ScreenPointOf(rt, root);
            }
            Camera camera = Camera.main;
            if (camera == null) return null;
            if ((camera.cullingMask & (1 << go.layer)) == 0)
            {
                camera = System.Array.Find(Camera.allCameras, c => (c.cullingMask & (1 << go.layer)) != 0) ?? camera;
            }
            Vector3 world = go.transform.position;
            Collider collider = go.GetComponent<Collider>();
            BoxCollider2D box = go.GetComponent<BoxCollider2D>();
            if (collider != null && collider.enabled) world = collider.bounds.center;
            else if (box != null) world = go.transform.TransformPoint(box.offset);
            return camera.WorldToScreenPoint(world);
        }
    }
}
