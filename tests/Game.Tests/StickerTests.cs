using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The sticker game sample, started on its own scene: a saved creation comes back on the stage,
    /// its stickers are dragged, pinched and turned, and the creation is saved, cleared and loaded.
    /// </summary>
    public class StickerTests
    {
        /// <summary>A device whose last saved creation holds a star at (0, 0) and a heart at (3, 1).</summary>
        private static string DataWithACreation()
        {
            string dir = HostRun.NewDataDir();
            string creation = "{\\\"Background\\\":\\\"\\\",\\\"Stickers\\\":[{\\\"Name\\\":\\\"Star\\\",\\\"X\\\":0,\\\"Y\\\":0,\\\"Z\\\":0,\\\"Rotation\\\":0,\\\"Scale\\\":1},"
                + "{\\\"Name\\\":\\\"Heart\\\",\\\"X\\\":3,\\\"Y\\\":1,\\\"Z\\\":0,\\\"Rotation\\\":0,\\\"Scale\\\":1}]}";
            File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"StickerCreationSlot0\": {\"string\": \"" + creation + "\"}}");
            return dir;
        }

        private static string Run(string dir, params string[] script)
        {
            return HostRun.Run(new[] { "--scene", "StickerSample" }, dir, script).output.Replace("\r", "");
        }

        [Fact]
        public void AStickerIsDraggedThenPinchedAndTurnedWithinItsLimits()
        {
            string output = Run(DataWithACreation(), "wait 0.2",
                "touch 0 down 640 360", "wait 0.1", "touch 0 move 712 360", "wait 0.1", "screen",
                "touch 1 down 712 432", "wait 0.1", "touch 1 move 784 432", "wait 0.1", "screen",
                "touch 1 move 784 1400", "wait 0.1", "screen");

            string[] screens = output.Split("> screen");
            Assert.Contains("Star (1, 0)", screens[1]);
            Assert.Matches(@"Star \(1, 0\) .*scale=\(1\.41, 1\.41\)", screens[2]);
            Assert.Matches(@"Star \(1, 0\) .*scale=\(2, 2\)", screens[3]);
            Assert.Contains("Heart (3, 1)", screens[3]);
        }

        [Fact]
        public void TheSampleSavesClearsAndLoadsItsStickers()
        {
            string dir = DataWithACreation();
            string output = Run(dir, "wait 0.2", "drag Heart 784 360 0.3", "tap ChooseTexture", "tap Save", "tap Delete", "wait 0.1", "screen", "tap Load", "wait 0.1", "screen");

            string[] screens = output.Split("> screen");
            Assert.DoesNotContain("Star", screens[1]);
            Assert.Contains("Star (0, 0)", screens[2]);
            Assert.Contains("Heart (2, 0)", screens[2]);
            Assert.Contains("Heart (2, 0)", Run(dir, "wait 0.2", "screen"));
            // The chosen background (a copy) is saved under the name that Resources loads.
            Assert.Matches("\"Background\":\"(Beach|Park)\"", Regex.Unescape(File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json"))));
        }
    }
}
