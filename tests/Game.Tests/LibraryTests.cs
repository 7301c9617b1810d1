/*
 * Calls library pieces directly and checks what they return: message dispatch by priority,
 * including sends made from inside a handler; packs and type-safe enums looked up by name; a
 * fixed-size queue and serializable dictionaries; calling a method by part of its name; geometry
 * helpers and a canvas checkpoint; and Umeng's JSON nodes. GameMessaging.Instance is shared, so
 * each messaging test removes the handlers it added.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TelraTia;
using TelraTia.Drawing;
using TelraTia.Extensions;
using TelraTia.Math;
using TelraTia.PackDefinitionModule;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The library calls that no screen makes, each returning its result to a caller.
    /// </summary>
    public class LibraryTests : InProcessTest
    {
        /// <summary>
        /// Records its name followed by the message parameter, then runs Then, which lets a test
        /// act from inside a dispatch.
        /// </summary>
        private class Listener : IMessageHandler
        {
            private readonly List<string> m_Heard;
            private readonly string m_Name;
            public System.Action Then;
            public Listener(List<string> heard, string name) { m_Heard = heard; m_Name = name; }
            public void HandleMessage(int msg, object param) { m_Heard.Add(m_Name + param); Then?.Invoke(); }
        }

        /// <summary>
        /// A minimal enum for the lookup test; its instances must convert to and from the names of
        /// their fields.
        /// </summary>
        public class Colour : TypeSafeEnum
        {
            public static readonly Colour Red = new Colour();
            public static readonly Colour Blue = new Colour();
        }

        [Fact]
        public void MessagesReachHandlersByPriorityUntilRemoved()
        {
            var heard = new List<string>();
            var low = new Listener(heard, "low");
            var high = new Listener(heard, "high");
            // Message 7 gets priorities 1 and 5; the higher priority is called first, so high
            // hears before low.
            GameMessaging.Instance.AddHandler(low, 7, 1);
            GameMessaging.Instance.AddHandler(high, 7, 5);

            GameMessaging.Instance.SendMessage(7, "!");
            GameMessaging.Instance.RemoveHandler(high, 7);
            GameMessaging.Instance.SendMessage(7, "?");

            // Once high is removed, only low hears the second message.
            Assert.Equal(new[] { "high!", "low!", "low?" }, heard);
            GameMessaging.Instance.RemoveHandler(low, 7);
        }

        [Fact]
        public void AHandlerThatSendsAndThenAddsAHandlerAddsItForLaterMessages()
        {
            var heard = new List<string>();
            var outer = new Listener(heard, "outer");
            var inner = new Listener(heard, "inner");
            var late = new Listener(heard, "late");
            // Runs only once, on the first dispatch of 8: it clears itself, sends 9 from inside
            // that dispatch, then adds late to message 8 with priority 1.
            outer.Then = () => { outer.Then = null; GameMessaging.Instance.SendMessage(9, "?"); GameMessaging.Instance.AddHandler(late, 8, 1); };
            GameMessaging.Instance.AddHandler(outer, 8, 2);
            GameMessaging.Instance.AddHandler(inner, 9);
            try
            {
                GameMessaging.Instance.SendMessage(8, "!");
                GameMessaging.Instance.SendMessage(8, ".");
                // The nested send reaches inner at once; late, added mid-dispatch, misses that
                // message and hears the next one, after outer, whose priority of 2 is higher.
                Assert.Equal(new[] { "outer!", "inner?", "outer.", "late." }, heard);
            }
            finally
            {
                // These removals run even when the assertion fails, so the shared instance keeps
                // no handler from this test.
                GameMessaging.Instance.RemoveHandler(outer, 8);
                GameMessaging.Instance.RemoveHandler(late, 8);
                GameMessaging.Instance.RemoveHandler(inner, 9);
            }
        }

        [Fact]
        public void PacksAndTypeSafeEnumsFindTheirItemsByName()
        {
            // The empty name among the three is dropped, leaving two items.
            var pack = new Pack("DEFAULT_PACK", new ArrayList { "SCOUTY", "", "BALL" }, true, false);

            Assert.True(pack.IsDefaultPack);
            Assert.Equal(2, pack.Items.Count);
            Assert.Equal("BALL", pack.GetItem("BALL").Name);
            Assert.False(pack.Contains("FRISBEE"));
            Assert.Equal("Blue", (string)Colour.Blue);
            // Looking up by name gives back the same static instance.
            Assert.Same(Colour.Red, TypeSafeEnum.CastedImplicitOperator<Colour>("Red"));
        }

        [Fact]
        public void QueuesAndDictionariesKeepWhatTheyAreGiven()
        {
            var queue = new System.Collections.Generic.FixedSizedQueue<int>(2);
            queue.Enqueue(1);
            queue.Enqueue(2);
            // With a capacity of 2, the third Enqueue drops the oldest value, leaving 2 and 3.
            queue.Enqueue(3);
            Assert.Equal(new[] { 2, 3 }, queue.ToArray());

            var dictionary = new Utilities.StringGameObjectDictionary();
            var puppy = new GameObject("Puppy");
            dictionary.Add("puppy", puppy);
            // A serialize and deserialize round trip must keep the entry and its key-value pair.
            dictionary.OnBeforeSerialize();
            dictionary.OnAfterDeserialize();
            Assert.Same(puppy, dictionary["puppy"]);
            bool hasPair = dictionary.Contains(new KeyValuePair<string, GameObject>("puppy", puppy));
            Assert.True(hasPair);

            var masks = new TelraTia.BelnoTra.Styles.PlatformStyleMaskDictionary();
            // Three pairs go straight into the serialized list, with Android twice; the count
            // after deserializing is asserted to be three, repeated key included.
            Host.Build.Set(masks, "m_KeyValuePairList", new[] { RuntimePlatform.Android, RuntimePlatform.LinuxPlayer, RuntimePlatform.Android }.Select(p => new TelraTia.BelnoTra.Styles.PlatformStyleMaskPair { Key = p }).ToList());
            masks.OnAfterDeserialize();
            Assert.Equal(3, masks.Count);
        }

        private class Toy { }

        private class Ball : Toy
        {
            public int Bounces;
            private void OnBounce() { Bounces++; }
        }

        [Fact]
        public void MethodsOfTheInstancesOwnTypeAreCalledByName()
        {
            var ball = new Ball();
            Toy toy = ball;

            // The reference is typed as Toy, yet the private OnBounce of the runtime type Ball is
            // found by the substring and called with no arguments.
            Utilities.MethodInvoker.CallMethodWithNameContaining(toy, "Bounce", null);

            Assert.Equal(1, ball.Bounces);
        }

        [Fact]
        public void GeometryHelpersAndCanvasCheckpointsMeasure()
        {
            // At t = 0.5 the weights are 0.25, 0.5 and 0.25: 0.5 * (1, 1) + 0.25 * (2, 0) = (1,
            // 0.5).
            Assert.Equal(new Vector2(1f, 0.5f), Bezier.Quadratic(0.5f, Vector2.zero, new Vector2(1f, 1f), new Vector2(2f, 0f)));
            // Through (0, 1) and (1, 3) the slope is 2, so y = 2 * 2 + 1 = 5.
            Assert.Equal(5f, new Line(new Vector2(0f, 1f), new Vector2(1f, 3f)).GetY(2f));
            // The XZ plane keeps x and z, so (1, 2, 3) becomes (1, 3).
            Assert.Equal(new Vector2(1f, 3f), TelraTia.Math.Plane.ToVector2(new Vector3(1f, 2f, 3f), PlaneType.XZ));

            var parent = new GameObject("Parent").transform;
            parent.localScale = new Vector3(2f, 2f, 1f);
            var child = new GameObject("Child").transform;
            child.SetParent(parent, false);
            // Under a parent scaled (2, 2, 1), a world scale of (1, 0.5, 1) needs a local scale of
            // (0.5, 0.25, 1).
            child.SetLossyScale(new Vector3(1f, 0.5f, 1f));
            Assert.Equal(new Vector3(0.5f, 0.25f, 1f), child.localScale);

            var checkpoint = new CanvasEvaluationCheckpoint(new Vector2(0f, 0f));
            Assert.False(checkpoint.TestHit(new Vector2(2f, 2f), 4f, "a"));
            Assert.True(checkpoint.TestHit(new Vector2(2f, 0f), 4f, "b"));
            Assert.True(checkpoint.TestHit(new Vector2(9f, 9f), 4f, "c"));
            // Even after c also returned true, PointID still names b.
            Assert.Equal("b", checkpoint.PointID);
        }

        [Fact]
        public void UmengJsonParsesAndWritesBack()
        {
            Umeng.JSONNode node = Umeng.JSONNode.Parse("{\"name\": \"Scouty\", \"toys\": [\"ball\", 2]}");

            Assert.Equal("\"Scouty\"", node["name"].ToString());
            Assert.Equal(2, node["toys"].Count);
            node["name"] = new Umeng.JSONString("Henna");
            node.Remove("toys");
            // Spaces are removed so that only the content is compared, not the writer's spacing.
            Assert.Equal("{\"name\":\"Henna\"}", node.ToString().Replace(" ", ""));
        }
    }
}
