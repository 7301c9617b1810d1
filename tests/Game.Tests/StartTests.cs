/*
 * Launches the game on a new data folder, prints the scene and quits, expecting exit code 0 and a
 * camera at the origin.
 */
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void ScriptRunsFramesPrintsTheSceneAndQuits()
        {
            var (code, output) = HostRun.Run(HostRun.NewDataDir(), "wait 1", "screen", "quit");

            Assert.Equal(0, code);
            Assert.Contains("\nMain Camera (0, 0)\n", output.Replace("\r", ""));
        }
    }
}
