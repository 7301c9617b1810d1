/*
 * Drives the game's start-up through HostRun, which runs the game against a data folder with
 * scripted commands and returns the exit code and the logged output. The output echoes each
 * command after "> ", so the tests cut it at those markers with Between and check what each
 * stretch logged. Reusing a data folder across runs is how the tests see consent carry over. The
 * last test instead plays the intro movie in process and listens to the movie player's callback.
 */
using System.Collections.Generic;
using TelraTia.VideoResources;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The launch: the start-up notice, the privacy consent, the title screen and the intro movie.
    /// </summary>
    public class LaunchTests : InProcessTest
    {
        /// <summary>
        /// Returns the output from the first from marker, itself included, up to the next to marker
        /// after it; if either marker is missing, the index arithmetic makes Substring throw.
        /// </summary>
        private static string Between(string output, string from, string to)
        {
            int start = output.IndexOf(from);
            return output.Substring(start, output.IndexOf(to, start) - start);
        }

        [Fact]
        public void NoticeThenConsentThenTitleAndTheConsentIsRemembered()
        {
            string dir = HostRun.NewDataDir();
            var (code, output) = HostRun.Run(dir, "wait 1", "screen", "wait 2", "screen", "tap Accept", "wait 1", "screen");
            Assert.Equal(0, code);
            // The start-up notice shows within the first second.
            Assert.Contains("WarningLand", Between(output, "> wait 1", "> wait 2"));
            // Two seconds later the notice is gone, and the consent dialog with its Accept button
            // is up.
            string consent = Between(output, "> wait 2", "> tap Accept");
            Assert.DoesNotContain("Warning", consent);
            Assert.Contains("Accept", consent);
            // After accepting, the last screen dump shows the title's Play button.
            Assert.Contains("  Play (0, -2)", output.Substring(output.LastIndexOf("> screen")));

            (code, output) = HostRun.Run(dir, "wait 3", "screen");
            // A second run on the same folder skips the consent dialog and goes straight to the
            // title.
            Assert.DoesNotContain("Dialog", output);
            Assert.Contains("[flurry] event Title_Screen_Appears", output);
        }

        [Fact]
        public void RefusingConsentQuitsAfterOneSecond()
        {
            var (code, output) = HostRun.Run(HostRun.NewDataDir(), "wait 3", "tap Refuse", "wait 0.8", "screen", "wait 0.5", "screen");

            Assert.Equal(0, code);
            Assert.Contains("[sdk] toast", output);
            // Refusing shows a toast, but quitting waits: nothing quits during the first 0.8 s,
            // and the quit appears within the next 0.5 s, about one second after the tap.
            Assert.DoesNotContain("[quit]", Between(output, "> tap Refuse", "> wait 0.5"));
            Assert.Contains("[quit]", output.Substring(output.IndexOf("> wait 0.5")));
        }

        [Fact]
        public void PlayOpensTheIntroWhichEndsByPlayingThroughOrBySkip()
        {
            string dir = HostRun.NewDataDir();
            var (_, skipped) = HostRun.Run(dir, "wait 3", "tap Accept", "wait 1", "tap Play", "wait 1", "tap SkipButton", "wait 2");
            Assert.Contains("[flurry] event Title_Screen_Button_Click_Play", skipped);
            Assert.Contains("[scene] loaded IntroMovie", skipped);
            Assert.Contains("[flurry] event Movie_Playback_Skipped {Video=Intro}", skipped);
            // The menu, told that the player came from the intro, says the title.
            Assert.Contains("[scene] loaded MainMenu", skipped);
            Assert.Contains("[audio] play Audio/VO/Menu/Menu_GameTitle", skipped);

            // This run reuses the folder where consent was given, so Play is tapped without
            // Accept, and eight seconds let the intro play to its end.
            var (_, completed) = HostRun.Run(dir, "wait 3", "tap Play", "wait 8");
            Assert.Contains("[flurry] event Movie_Playback_Completed {Video=Intro}", completed);
            Assert.Contains("[scene] unloaded IntroMovie", completed);
            Assert.Contains("[audio] play Audio/VO/Menu/Menu_GameTitle", completed);
        }

        [Fact]
        public void AMovieCallerHearsOfACloseButNotOfASkip()
        {
            var heard = new List<string>();
            var intro = Resources.Load("Videos/Intro") as VideoResource;
            // Passes heard.Add as the callback, so every notice from the player lands in the list.
            NativeMoviePlayer.Play(intro, heard.Add);
            InProcessGame.Run("wait 1");
            // Closes the movie the way the flow would, with a CLOSE action.
            FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
            InProcessGame.Run("wait 1");
            Assert.Equal(new[] { NativeMoviePlayerView.ON_MOVIE_PLAYER_CLOSED }, heard);

            NativeMoviePlayer.Play(intro, heard.Add);
            // A skip on a second playback adds nothing, so the list still holds only the close.
            InProcessGame.Run("wait 1", "tap SkipButton", "wait 2");
            Assert.Single(heard);
        }
    }
}
