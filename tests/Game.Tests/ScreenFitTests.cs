/*
 * Launches the game at three screen sizes with a channel set in the SDK config file. Each run
 * accepts the opening prompt, follows a permissions-guide deep link and prints the scene, and the
 * test checks the orientation, the background scale and where the corner buttons sit.
 */
using System.IO;
using Xunit;

namespace Game.Tests
{
    public class ScreenFitTests
    {
        /// <summary>
        /// The positions move with the aspect ratio. At 1280x720, Privacy sits at x -7.72 and
        /// MoreGames at 7.39. At 1024x768 the expected background and Privacy lines end in a
        /// newline right after the sprite name, so no scale may be printed there.
        /// </summary>
        [Theory]
        [InlineData("1280x720", "background scale=(1.33, 1.33)", "Privacy (-7.72, 4) sprite=UI/Channel/Privacy scale=(0.8, 0.8)", "MoreGames (7.39, -4)", "LandscapeLeft")]
        [InlineData("720x1280", "background scale=(2.37, 2.37)", "Privacy (-1.65, 4) sprite=UI/Channel/Privacy scale=(0.8, 0.8)", "MoreGames (1.31, -4)", "Portrait")]
        [InlineData("1024x768", "background\n", "Privacy (-5.5, 4) sprite=UI/Channel/Privacy\n", "MoreGames (5.17, -4)", "LandscapeLeft")]
        public void TitleObjectsFitTheScreensSizeAndShape(string screen, string background, string corner, string bottomRight, string orientation)
        {
            string data = HostRun.NewDataDir();
            File.WriteAllText(Path.Combine(data, "CytarenSdk.json"), "{\"channel\": \"OPPO\"}");
            var (_, output) = HostRun.Run(new[] { "--screen", screen }, data, "wait 3", "tap Accept", "wait 1",
                "url budge://TriggerAction/go_to_permissions_guide", "wait 0.5", "screen", "quit");

            Assert.Contains("> screen\norientation=AutoRotation (" + orientation + ")\n", output);
            Assert.Contains("Background (0, 0) sprite=UI/TitleScreen/" + background, output);
            Assert.Contains(corner, output);
            Assert.Contains(bottomRight, output);
            Assert.Contains("  Backdrop (0, 0) tiling=(1, 0.75) scale=", output);
        }
    }
}
