/*
 * Drives the script system with a Puppy listener that records each call as text, so the assertions
 * compare call lists. Scripts are loaded by resource path, either through the shared ScriptManager
 * or through a ScriptedEventLoader that owns the puppy. LoadNextEvent resumes past a blocking
 * event, and script waits run out only as engine frames are stepped. Each test that registers the
 * puppy also unregisters it, because the manager outlives the test.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Security;
using Xunit;

namespace Game.Tests
{
    public class ScriptTests : InProcessTest
    {
        /// <summary>A scripted object: what each event asked of it.</summary>
        public class Puppy
        {
            public readonly List<string> Calls = new List<string>();
            public void Say(string word) { Calls.Add(word); }
            /// <summary>
            /// Formats the height with the invariant culture, so 0.5 is recorded as "jump 3 0.5"
            /// even under a comma culture.
            /// </summary>
            public void Jump(int times, float height) { Calls.Add("jump " + times + " " + height.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
        }

        [Fact]
        public void EventTreeRunsInOrderAndWaitsAtBlockingEvents()
        {
            var puppy = new Puppy();
            ScriptManager.Instance.RegisterListener("Puppy", puppy);
            ScriptManager.Instance.m_EventScript = "Scripts/Tree";
            ScriptManager.Instance.LoadEventScript();

            // The first advance runs events up to the first blocking one, which records the jump
            // and then the wait. The second advance resumes from there and reaches end.
            ScriptManager.Instance.LoadNextEvent();
            Assert.Equal(new[] { "jump 3 0.5", "wait" }, puppy.Calls);

            ScriptManager.Instance.LoadNextEvent();
            Assert.Equal(new[] { "jump 3 0.5", "wait", "end" }, puppy.Calls);
            ScriptManager.Instance.UnregisterListener("Puppy");
        }

        [Fact]
        public void AScriptWaitHoldsTheTreeForItsSeconds()
        {
            var puppy = new Puppy();
            ScriptManager.Instance.RegisterListener("Puppy", puppy);
            Assert.False(ScriptHelper.Instance == null);
            // A second ScriptHelper is created and destroyed at once. The waits below must still
            // run on the original helper.
            UnityEngine.Object.DestroyImmediate(new UnityEngine.GameObject("Copy").AddComponent<ScriptHelper>().gameObject);
            ScriptManager.Instance.m_EventScript = "Scripts/Waits";
            ScriptManager.Instance.LoadEventScript();

            ScriptManager.Instance.LoadNextEvent();
            // After 12 stepped frames only sit has run. Six more frames let the wait expire, and
            // good follows.
            for (int i = 0; i < 12; i++) UnityEngine.StandIn.Engine.Step();
            Assert.Equal(new[] { "sit" }, puppy.Calls);
            for (int i = 0; i < 6; i++) UnityEngine.StandIn.Engine.Step();
            Assert.Equal(new[] { "sit", "good" }, puppy.Calls);
            ScriptManager.Instance.UnregisterListener("Puppy");
        }

        [Fact]
        public void SequencesCallTheOwnerAndReportTheirEnd()
        {
            var puppy = new Puppy();
            var loader = new ScriptedEventLoader(puppy);
            var ended = new List<string>();
            loader.LoadEventScript("Scripts/Sequences");

            // PlayFirstSequence runs up to the sequence's blocking event. Its end callback fires
            // only when LoadNextEvent moves past that block, and the callback receives the key
            // hello.
            loader.PlayFirstSequence(ended.Add);
            Assert.Equal(new[] { "hi", "jump 2 1.5" }, puppy.Calls);
            Assert.Empty(ended);

            loader.LoadNextEvent();
            Assert.Equal(new[] { "hello" }, ended);
            Assert.Equal(new[] { "hi", "jump 2 1.5", "bye" }, puppy.Calls);
            // PlaySequenceWithKey returns true for a known key. The bye sequence has no blocking
            // event, so its end is reported at once.
            Assert.True(loader.PlaySequenceWithKey("bye", ended.Add));
            Assert.Equal(new[] { "hello", "bye" }, ended);

            // A sequence that the end of another starts runs on its own, up to its blocking event.
            puppy.Calls.Clear();
            loader.PlaySequenceWithKey("bye", key => loader.PlaySequenceWithKey("hello"));
            Assert.Equal(new[] { "bye", "hi", "jump 2 1.5" }, puppy.Calls);
        }

        [Fact]
        public void ScriptAndViewNumbersReadWhateverTheCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var puppy = new Puppy();
                var loader = new ScriptedEventLoader(puppy);
                // The true argument makes the loader play the first sequence while loading, which
                // is why calls are already recorded.
                loader.LoadEventScript("Scripts/Sequences", true);
                Assert.Equal(new[] { "hi", "jump 2 1.5" }, puppy.Calls);

                ScriptManager.Instance.RegisterListener("Puppy", puppy);
                ScriptManager.Instance.m_EventScript = "Scripts/Tree";
                ScriptManager.Instance.LoadEventScript();
                ScriptManager.Instance.LoadNextEvent();
                Assert.Contains("jump 3 0.5", puppy.Calls);

                // Builds an XML view element by hand with overlayOffset 1.5. ViewNode must read it
                // as 1.5f even while de-DE is current.
                var view = new SecurityElement("view");
                view.AddAttribute("overlayOffset", "1.5");
                Assert.Equal(1.5f, new ViewNode(view).OverlayOffset);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                ScriptManager.Instance.UnregisterListener("Puppy");
            }
        }
    }
}
