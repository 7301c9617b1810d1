using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rate this app: after every third payoff the rate dialog shows; its confirm goes through the
    /// age gate to the rating request.
    /// </summary>
    public class RateTests : InProcessTest
    {
        [Fact]
        public void TheRateDialogsConfirmPassesTheGateToTheRatingRequest()
        {
            SaveManager.Instance.Save("LEVELCOMPLETE_COUNT", 2);
            Assert.False(RateThisAppManager.Instance.TriggerPopup());
            SaveManager.Instance.Save("LEVELCOMPLETE_COUNT", 3);

            Assert.True(RateThisAppManager.Instance.TriggerPopup());
            string dialog = InProcessGame.Run("wait 1", "screen");
            Assert.Contains("[scene] loaded Dialog", dialog);
            InProcessGame.Run("tap DialogConfirm", "wait 1");
            string rated = Gate.Pass() + InProcessGame.Run("wait 1");

            Assert.Contains("[url] market://details?id=", rated);
            Assert.Contains("[scene] unloaded AgeGate", rated);
            Assert.Contains("[scene] unloaded Dialog", rated);
            Assert.False(RateThisAppManager.Instance.TriggerPopup());
        }
    }
}
