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
            Assert.Contains("> screen\nMain Camera (0, 0)", output.Replace("\r", ""));
        }
    }
}
