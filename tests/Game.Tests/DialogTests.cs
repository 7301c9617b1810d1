/*
 * Tests the dialog that DialogBuilder shows: the texts it displays, the events it raises on each
 * button and the buttons it leaves out. Each test shows the dialog, reads the printed screen
 * through InProcessGame.Run, and taps buttons by name.
 */
using System.Collections.Generic;
using TelraTia.BelnoTra.Views.Dialogs;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class DialogTests : InProcessTest
    {
        [Fact]
        public void DialogShowsItsLocalizedTextsAndCallsBackOnConfirmAndCancelAndClosesByItsCloseButton()
        {
            var calls = new List<string>();
            // With IsLocalized set, the texts are keys, and the dialog shows their English strings
            // because each test begins in English.
            var builder = new DialogBuilder
            {
                IsLocalized = true,
                TitleText = "RATE_APP_BTN",
                MessageText = "RATE_THIS_APP_MSG",
                ConfirmButtonText = "RATE_THIS_APP_YES",
                CancelButtonText = "CANCEL_BUTTON_MSG"
            };
            builder.Confirmed += () => calls.Add("Confirmed");
            builder.Cancelled += () => calls.Add("Cancelled");
            builder.Closed += () => calls.Add("Closed");
            builder.ShowDialog();

            string shown = InProcessGame.Run("wait 0.1", "screen");
            Assert.Equal("Rate this app", Gate.Text(shown, "DialogTitle"));
            Assert.Equal("Do you enjoy Puppy Palace? Please rate it!", Gate.Text(shown, "DialogMessage"));
            // Each button label is matched with its position, so confirm must sit right of cancel.
            Assert.Contains("Label (820, 200) text=\"Rate now\"", shown);
            Assert.Contains("Label (460, 200) text=\"Cancel\"", shown);

            // Cancel and confirm each raise their event in tap order, but neither closes the
            // dialog: it unloads only when the close button is tapped below.
            InProcessGame.Run("tap DialogCancel", "tap DialogConfirm", "wait 0.2");
            Assert.Equal(new[] { "Cancelled", "Confirmed" }, calls);
            Assert.Contains("[scene] unloaded Dialog\n", InProcessGame.Run("tap DialogClose", "wait 0.5"));
            Assert.Equal(new[] { "Cancelled", "Confirmed", "Closed" }, calls);
        }

        [Fact]
        public void DialogWithoutCancelTextOrCloseButtonShowsItsPlainTextsAndOnlyConfirm()
        {
            // Without IsLocalized the texts show as given, ScrollMessageText fills the message,
            // and with no cancel text and the close button off, neither button is shown.
            var builder = new DialogBuilder { TitleText = "Help", ScrollMessageText = "How to play", ConfirmButtonText = "OK", IsCloseButtonActive = false };
            // Confirming does not close a dialog by itself, as the first test shows, so this
            // handler sends CLOSE to the flow.
            builder.Confirmed += () => FlowManager.Instance.TriggerAction("CLOSE", null, null, LoadSceneMode.Additive);
            builder.ShowDialog();

            string shown = InProcessGame.Run("wait 0.1", "screen");
            Assert.Equal("How to play", Gate.Text(shown, "DialogMessage"));
            Assert.DoesNotContain("DialogCancel", shown);
            Assert.DoesNotContain("DialogClose", shown);
            Assert.Contains("[scene] unloaded Dialog\n", InProcessGame.Run("tap DialogConfirm", "wait 0.5"));
        }
    }
}
