/*
 * Plays the radio toy from the menu, sends the app to the background and back, and checks that the
 * radio's loop was paused and later resumed, using MenuTests' helpers.
 */
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The app going to the background pauses the game, and coming back resumes it.
    /// </summary>
    public class PauseTests
    {
        [Fact]
        public void BackgroundingPausesTheRadiosLoopAndComingBackResumesIt()
        {
            string output = MenuTests.After(MenuTests.Run(MenuTests.Data(), "tap PUPCAKEButton", "wait 2", "tap TOYSButton", "wait 3",
                "tap TOY_RADIO", "wait 1", "tap Radio", "wait 1.5", "pause", "wait 2", "resume", "wait 0.5"), "> pause");

            // The pause is looked for only before resume, so a resume logged too early fails the
            // test.
            string paused = output.Substring(0, output.IndexOf("> resume"));
            // The \d accepts whichever numbered radio loop is playing.
            Assert.Matches(@"\[audio\] pause Audio/SFX/Toys/PP_SFX_Toys_Radio_Loop\d", paused);
            Assert.DoesNotContain("[audio] resume", paused);
            Assert.Matches(@"\[audio\] resume Audio/SFX/Toys/PP_SFX_Toys_Radio_Loop\d", MenuTests.After(output, "> resume"));
        }
    }
}
