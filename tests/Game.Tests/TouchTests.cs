/*
 * Places touch components by hand and moves one finger over them. Finger turns a world point into
 * screen pixels, queues it on HostInput and steps once, so each touch phase lands on its own
 * frame. Each test reads its results before destroying its objects, and asserts only afterwards,
 * so a failed assertion leaves no objects behind for the next test.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The touch components that no screen places, under a finger: a draggable object, a
    /// transformable one, a scrollbar thumb and lists; the touch manager cleared.
    /// </summary>
    public class TouchTests : InProcessTest
    {
        /// <summary>An object that a finger drags.</summary>
        public class Draggable : MonoBehaviour, ITouchable
        {
            public DraggableComponent m_Drag;
            /// <summary>
            /// The component only exists after Start runs, which is why the tests step the engine
            /// once before touching m_Drag.
            /// </summary>
            private void Start() { m_Drag = new DraggableComponent(this); }
            public bool OnTouchBegan(TouchEvent evt) { return true; }
            public void OnTouchMoved(TouchEvent evt) { }
            public void OnTouchEnded(TouchEvent evt) { }
        }

        /// <summary>What the thumb told its observers.</summary>
        public class Heard : IObserver
        {
            public readonly List<object> m_Args = new List<object>();
            public void OnNotify(ISubject subject, object args) { m_Args.Add(args); }
        }

        /// <summary>One finger at a world point, applied on the next frame.</summary>
        private static void Finger(Camera camera, TouchPhase phase, float x, float y)
        {
            // WorldToScreenPoint lets the tests give positions in world units, whichever camera
            // they pass in.
            HostInput.Touch(0, phase, camera.WorldToScreenPoint(new Vector3(x, y, 0f)));
            Engine.Step();
        }

        [Fact]
        public void ADraggedObjectFollowsTheFingerOnItsAxisOnly()
        {
            Camera camera = Camera.main;
            Draggable box = Build.Object<Draggable>("Box", null, new Vector3(1f, 1f, 0f));
            box.gameObject.AddComponent<BoxCollider>();
            // This step runs Start and creates m_Drag; setting Axis before it would hit a null
            // field.
            Engine.Step();
            box.m_Drag.Axis = DraggableComponent.eDragAxis.X_AXIS;

            // The finger grabs the box 0.2 to the right of its centre. Moving to (3.2, 2) is +2 in
            // x and +1 in y, so along X only the box ends at x 3 and keeps y at 1.
            Finger(camera, TouchPhase.Began, 1.2f, 1f);
            Finger(camera, TouchPhase.Moved, 3.2f, 2f);
            Finger(camera, TouchPhase.Ended, 3.2f, 2f);
            Vector3 position = box.transform.position;
            box.m_Drag.UnregisterTouchComponent();
            Object.DestroyImmediate(box.gameObject);

            Assert.Equal(3f, position.x, 3);
            Assert.Equal(1f, position.y, 3);
        }

        [Fact]
        public void ATransformableDestroyedUnderTheFingerLetsAnotherTakeTheNextTouch()
        {
            Camera camera = Camera.main;
            TransformableController gone = Build.Object<TransformableController>("Gone", null, new Vector3(-2f, 0f, 0f));
            TransformableController next = Build.Object<TransformableController>("Next", null, new Vector3(2f, 0f, 0f));
            gone.gameObject.AddComponent<BoxCollider>();
            next.gameObject.AddComponent<BoxCollider>();
            Engine.Step();

            Finger(camera, TouchPhase.Began, -2f, 0f);
            // The touch that began on "Gone" continues after its object is destroyed; the next
            // touch must still reach "Next".
            Object.DestroyImmediate(gone.gameObject);
            Finger(camera, TouchPhase.Moved, -1f, 0f);
            Finger(camera, TouchPhase.Moved, 0f, 0f);
            Finger(camera, TouchPhase.Ended, 0f, 0f);
            Finger(camera, TouchPhase.Began, 2f, 0f);
            Finger(camera, TouchPhase.Moved, 3f, 1f);
            Finger(camera, TouchPhase.Ended, 3f, 1f);
            Vector3 position = next.transform.position;
            Object.DestroyImmediate(next.gameObject);

            // "Next" is grabbed at its centre (2, 0) and follows the finger to (3, 1).
            Assert.Equal(3f, position.x, 3);
            Assert.Equal(1f, position.y, 3);
        }

        [Fact]
        public void AClearedTouchManagerTakesTheSameObjectsAgain()
        {
            TouchManager manager = new GameObject("ClearedTouchManager").AddComponent<TouchManager>();
            Draggable box = Build.Object<Draggable>("Box");
            var component = new TouchableComponent(box, true);
            TouchHandler handler = component.getTouchHandler();
            handler.m_delegate = component;

            manager.AddTouchHandler(handler);
            // Clear must forget the handler, so adding it again must not print "already
            // registered".
            manager.Clear();
            manager.AddTouchHandler(handler);

            Assert.DoesNotContain("already registered", InProcessGame.Run());
        }

        [Fact]
        public void AScrollbarThumbStaysBetweenItsEndsAndWrapsOnceUnclamped()
        {
            // On the interface's layer, in its camera's pixels.
            Camera camera = CameraManager.Instance.GUICamera;
            CustomScrollBarComponent thumb = Build.Sprite("Thumb", null, Vector3.zero, "UI/thumb", new Vector2(36f, 36f)).AddComponent<CustomScrollBarComponent>();
            thumb.gameObject.layer = Build.GuiLayer;
            thumb.m_TopRightPosition = Build.Object("Top", null, new Vector3(0f, 288f, 0f));
            thumb.m_BottomLeftPosition = Build.Object("Bottom", null, new Vector3(0f, -288f, 0f));
            var heard = new Heard();
            thumb.RegisterObserver(heard);
            Engine.Step();
            // Ratio 0 is expected here, at the top end: the finger below starts at y 288 to grab
            // the thumb.
            float atStart = thumb.GetPositionRatio();

            // The ends are 576 px apart. Moving from 288 to 144 covers 144 px, so the ratio
            // becomes 144 / 576 = 0.25.
            Finger(camera, TouchPhase.Began, 0f, 288f);
            Finger(camera, TouchPhase.Moved, 0f, 144f);
            float dragged = thumb.GetPositionRatio();
            // Going down to -648 passes the bottom end at -288, and the ratio is expected to stop
            // at 1.
            Finger(camera, TouchPhase.Moved, 0f, -648f);
            Finger(camera, TouchPhase.Ended, 0f, -648f);
            float pastTheEnd = thumb.GetPositionRatio();
            int byTheFinger = heard.m_Args.FindAll(args => args != null).Count;
            // With false, 1.25 is expected to wrap to 0.25 rather than stop at 1.
            thumb.SetPositionRatio(1.25f, false);
            float wrapped = thumb.GetPositionRatio();
            foreach (string name in new[] { "Thumb", "Top", "Bottom" }) Object.DestroyImmediate(GameObject.Find(name));

            Assert.Equal(0f, atStart, 3);
            Assert.Equal(0.25f, dragged, 3);
            Assert.Equal(1f, pastTheEnd, 3);
            Assert.Equal(0.25f, wrapped, 3);
            // Only the notifications with non-null arguments are counted, and four are expected
            // from the drag. The last recorded notification is expected to carry null.
            Assert.Equal(4, byTheFinger);
            Assert.Null(heard.m_Args[heard.m_Args.Count - 1]);
        }

        [Fact]
        public void ASidewaysListStartsWithItsContentsLeftEdgeAtTheViewsLeft()
        {
            ScrollableView list = Build.Object<ScrollableView>("SidewaysList");
            list.m_IsVertical = false;
            list.gameObject.AddComponent<BoxCollider>().size = new Vector3(4f, 1f, 0.1f);
            list.m_ScrollingObject = Build.Object("Content", list.transform);
            BoxCollider content = list.m_ScrollingObject.AddComponent<BoxCollider>();
            content.size = new Vector3(10f, 1f, 0.1f);
            // The content is 10 wide around a centre 3 to the right, so its left edge is at 3 - 5
            // = -2.
            content.center = new Vector3(3f, 0f, 0f);
            Engine.Step();
            float left = content.bounds.min.x;
            Object.DestroyImmediate(list.gameObject);

            // The view's collider is 4 wide around the list's origin, so its left edge is -2 and
            // the content's left edge must match it.
            Assert.Equal(-2f, left, 3);
        }

        [Fact]
        public void AListClippedToTheScreenShrinksByWhatPassesTheTop()
        {
            float top = CameraManager.Instance.GUICamera.orthographicSize;
            // The box is 200 high around top - 60, so it reaches top + 40, which is 40 past the
            // screen's top.
            ScrollableView list = Build.Object<ScrollableView>("ClippedList", null, new Vector3(0f, top - 60f, 0f));
            list.m_IsClipBoxToScreen = true;
            BoxCollider box = list.gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(100f, 200f, 0.1f);
            list.m_ScrollingObject = Build.Object("Content", list.transform);
            list.m_ScrollingObject.AddComponent<BoxCollider>().size = new Vector3(100f, 400f, 0.1f);
            Engine.Step();
            list.Refresh();
            Vector3 size = box.size, center = box.center;
            Object.DestroyImmediate(list.gameObject);

            // Clipping removes those 40: the height becomes 200 - 40 = 160, and the centre moves
            // down by half of that, to -20.
            Assert.Equal(160f, size.y, 3);
            Assert.Equal(-20f, center.y, 3);
        }
    }
}
