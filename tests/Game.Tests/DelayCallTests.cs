/*
 * Tests DelayCall, which runs callbacks one engine frame later or after a number of seconds, and
 * hands back an ID that can cancel a call that has not run.
 */
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class DelayCallTests : InProcessTest
    {
        /// <summary>
        /// Each Engine.Step advances the game by one frame, which is when due delayed calls run.
        /// </summary>
        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Step();
        }

        [Fact]
        public void DelayedCallsFireAfterTheirTimeAndCancel()
        {
            int fired = 0, framed = 0;
            // This callback throws, and the next one must still run: framed is 1 after the frames
            // below.
            DelayCall.ByOneFrame(() => throw new System.InvalidOperationException());
            DelayCall.ByOneFrame(() => framed++);
            int first = DelayCall.BySeconds(0.2f, () => fired++);
            int cancelled = DelayCall.BySeconds(0.2f, () => fired += 100);
            // Cancelling a pending ID returns true, and its +100 never reaches fired.
            Assert.True(DelayCall.CancelWithID(cancelled));
            Frames(3);
            // Three frames fall short of 0.2 s, while eight frames in all pass it.
            Assert.Equal(0, fired);
            Assert.Equal(1, framed);
            Frames(5);
            Assert.Equal(1, fired);

            int second = DelayCall.BySeconds(0.2f, () => fired++);
            // A new call gets a new ID, and cancelling an ID whose call already ran returns false.
            Assert.NotEqual(first, second);
            Assert.False(DelayCall.CancelWithID(first));
            Frames(8);
            Assert.Equal(2, fired);
        }
    }
}
