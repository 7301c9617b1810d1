/*
 * Checks the timer's frame counting and its save round trip. Frames steps the engine first and
 * then updates the timer, so each update sees exactly one new frame.
 */
using System.Collections;
using TelraTia.Telemetry.TimedEvents;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The telemetry timer: it counts frame time while started, skips paused frames when it handles
    /// the pause, and keeps its event across a save.
    /// </summary>
    public class TelemetryTimerTests : InProcessTest
    {
        private static void Frames(TelemetryTimer timer, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Step();
                timer.Update();
            }
        }

        [Fact]
        public void CountsStartedUnpausedFramesAndKeepsItsEventAcrossASave()
        {
            // EVENT_ID is among the parameters, but the assertion below expects ParametersString
            // to leave it out and list the rest sorted by key.
            var timer = new TelemetryTimer("Grooming", "{\"b\": \"2\", \"a\": \"1\", \"EVENT_ID\": \"7\"}") { IsHandlingPauseManager = true };
            Frames(timer, 15);
            timer.Start();
            Frames(timer, 15);
            PauseManager.Instance.Pause();
            Frames(timer, 30);
            PauseManager.Instance.Resume();
            Frames(timer, 15);
            timer.Stop();
            Frames(timer, 30);
            timer.Start(false);
            Frames(timer, 15);
            // Counted frames: 15 after Start, 15 after the resume and 15 after Start(false), which
            // keeps the total. The 15 before starting, the 30 paused and the 30 stopped are
            // skipped, so 45 frames make 1.5 s.
            Assert.Equal(1.5f, timer.AccumulatedTime, 3);
            Assert.Equal("a: 1; b: 2", timer.ParametersString);

            var loaded = new TelemetryTimer(null);
            // The hashtable goes through JSON and back, so the loaded timer is rebuilt only from
            // what the encoder keeps.
            loaded.FromHashtable(TelraTia.JsonUtilities.SolnoLin.jsonDecode(TelraTia.JsonUtilities.SolnoLin.jsonEncode(timer.ToHashtable())) as Hashtable);
            Assert.Equal("Grooming", loaded.EventName);
            Assert.Equal(1.5f, loaded.AccumulatedTime, 3);
            Assert.Equal("2", loaded.ParametersDictionary["b"]);
        }
    }
}
