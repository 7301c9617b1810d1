/*
 * Tests the settings screen through the flow manager and the in-process game. Taps, waits and
 * screen dumps are given as script lines, and the tests assert on the printed output. Opening
 * settings first shows the age gate, which OpenSettings clears with Gate.Pass. The cases cover the
 * voiceover switch saving to preferences, the reset dialog, help links opening in the web view or
 * a restriction notice, a configuration update adding a custom row, and a remote resource changing
 * the help address.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TelraTia.NativeUtilities.NativeWebView;
using TelraTia.Configurations;
using TelraTia.Settings.Configurations;
using TelraTia.Settings.Help;
using TelraTia.Settings.Views;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    public class SettingsTests : InProcessTest
    {
        /// <summary>The settings button's flow action: the age gate, then, passed, the settings screen.</summary>
        private static string OpenSettings()
        {
            // The additive load keeps the current scene. Gate.Pass answers the gate and returns
            // the output, which includes the dump of the settings screen.
            FlowManager.Instance.TriggerAction("GO_TO_SETTINGS", null, null, LoadSceneMode.Additive);
            return Gate.Pass();
        }

        [Fact]
        public void SettingsWaitBehindTheGateAndSaveTheVoiceOverSwitch()
        {
            FlowManager.Instance.TriggerAction("GO_TO_SETTINGS", null, null, LoadSceneMode.Additive);
            // Until the gate is passed, the settings title must not be on screen.
            Assert.DoesNotContain("SettingsTitle", InProcessGame.Run("wait 0.1", "screen"));
            Assert.Contains("VoiceoversSwitch (840, 560) on", Gate.Pass());
            var saved = new List<string>();
            // The handler is attached after the gate, so it records only the tap's save, a single
            // VoiceoversEnabled=False entry.
            UserPreferences.PreferenceSaved += (key, value) => saved.Add(key + "=" + value);

            Assert.Contains("VoiceoversSwitch (840, 560) off", InProcessGame.Run("tap VoiceoversSwitch", "screen"));
            Assert.Equal(new[] { "VoiceoversEnabled=False" }, saved);
            Assert.False(SaveManager.Instance.Load("VoiceoversEnabled", true));

            // The second tap switches voiceovers back on. Closing must unload the Settings scene.
            InProcessGame.Run("tap VoiceoversSwitch");
            Assert.Contains("[scene] unloaded Settings\n", InProcessGame.Run("tap SettingsClose", "wait 0.5"));
        }

        [Fact]
        public void ResetAsksFirstAndClearsThePreferencesOnlyOnConfirm()
        {
            OpenSettings();
            InProcessGame.Run("tap VoiceoversSwitch");

            // Reset first opens a confirm dialog. Cancel unloads it and leaves the switch off.
            // Confirm resets the preferences, which turns voiceovers back on while settings stay
            // open.
            string asked = InProcessGame.Run("tap Reset", "wait 0.1", "screen");
            Assert.Equal("Reset all progress?", Gate.Text(asked, "DialogMessage"));
            Assert.Contains("Label (820, 200) text=\"OK\"", asked);
            Assert.Contains("Label (460, 200) text=\"Cancel\"", asked);
            string cancelled = InProcessGame.Run("tap DialogCancel", "wait 0.5", "screen");
            Assert.Contains("[scene] unloaded Dialog\n", cancelled);
            Assert.Contains("VoiceoversSwitch (840, 560) off", cancelled);
            Assert.False(UserPreferences.VoiceoversEnabled);

            string confirmed = InProcessGame.Run("tap Reset", "wait 0.1", "tap DialogConfirm", "wait 0.5", "screen");
            Assert.Contains("[scene] unloaded Dialog\n", confirmed);
            Assert.Contains("SettingsTitle", confirmed);
            Assert.True(UserPreferences.VoiceoversEnabled);
            InProcessGame.Run("tap SettingsClose", "wait 0.5");
        }

        [Fact]
        public void VoiceOversSwitchedOffFromTheMenusSettingsStaySilentOnTheNextLaunch()
        {
            // With seed 1 the gate asks for "six, eight, zero".
            string dir = MenuTests.Data();
            // Everything runs in the game process on its own data folder: the menu path, the gate
            // keys, then the switch. The next launch on the same folder must load the menu and
            // play no voiceover audio.
            HostRun.Run(new[] { "--seed", "1" }, dir, MenuTests.ToMenu.Concat(new[] { "tap Settings", "wait 1", "tap Key6", "tap Key8", "tap Key0", "wait 2", "tap VoiceoversSwitch", "tap SettingsClose", "wait 1" }).ToArray());

            string next = MenuTests.Run(dir);
            Assert.Contains("[scene] loaded MainMenu", next);
            Assert.DoesNotContain("Audio/VO/", next);
        }

        [Fact]
        public void HelpPrivacyAndAgreementOpenTheirPagesInTheWebView()
        {
            OpenSettings();

            // All three taps run in one script, so the output shows each page opening in order.
            // The help page also receives a form-data script.
            string output = InProcessGame.Run("tap Help", "tap Privacy", "tap Agreement", "tap SettingsClose", "wait 0.5");

            Assert.Contains("[webview] open https://example.com/help\n[webview] script var budgeFormData='", output);
            Assert.Contains("[webview] open https://example.com/privacy\n> tap Agreement\n[audio] play Audio/SFX/UI/ButtonPressed on AudioManager\n[audio] play Audio/SFX/UI/ButtonReleased on AudioManager\n[webview] open https://example.com/terms\n", output);
        }

        [Fact]
        public void OnADeviceThatRestrictsWebPagesHelpShowsTheNoticeThatOkCloses()
        {
            // The web view config in the data folder marks pages as restricted before settings
            // open. Help must then show a notice and open no page.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "NativeWebView.json"), "{\"restricted\": true}");
            OpenSettings();

            string shown = InProcessGame.Run("tap Help", "wait 0.1", "screen");
            Assert.DoesNotContain("[webview] open", shown);
            Assert.Equal("Web pages are restricted on this device.", Gate.Text(shown, "DialogMessage"));
            string closed = InProcessGame.Run("tap DialogConfirm", "wait 0.5", "screen");
            Assert.Contains("[scene] unloaded Dialog\n", closed);
            Assert.Contains("SettingsTitle", closed);

            // The native side may also report that pages are not restricted.
            NativeWebViewRestrictionsHandler.Instance.SendMessage("SafariRestrictedMessage", "false");
            Assert.DoesNotContain("[scene] loaded Dialog", InProcessGame.Run("wait 0.5"));
        }

        [Fact]
        public void AConfigurationUpdateWhileSettingsAreOpenInsertsItsCustomButtonOnce()
        {
            // Reads the settings initializer's static Configuration by reflection and looks up the
            // non-public OnUpdatedFromServer, so the test can fire server updates by hand.
            var config = (SettingsConfiguration)typeof(SettingsView).Assembly.GetType("TelraTia.Settings.Initialization.SettingsInitializer").GetProperty("Configuration").GetValue(null);
            MethodInfo updated = typeof(DynamicConfiguration).GetMethod("OnUpdatedFromServer", BindingFlags.NonPublic | BindingFlags.Instance);
            OpenSettings();
            // Row00's parent is the container the rows go into. A count of 7 after two updates
            // shows the extra row was inserted only once.
            Transform content = GameObject.Find("Row00").transform.parent;
            config.CustomButtons.Add(new GameObject("Row03Extra"));
            try
            {
                updated.Invoke(config, null);
                updated.Invoke(config, null);
                Assert.Equal(7, content.childCount);
            }
            finally
            {
                // Clears the shared configuration's custom buttons so the extra row does not carry
                // over into other tests.
                config.CustomButtons.Clear();
            }
        }

        [Fact]
        public void ASwrveResourceChangesTheHelpAddress()
        {
            Application.persistentDataPath = HostRun.NewDataDir();
            // A resources file in a fresh data folder supplies the help address, and Load must
            // pick it up.
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "SwrveResources.json"), "{\"Help\": {\"Help.HelpAndFaqUrl.EN\": \"https://example.org/help\"}}");
            HelpConfiguration help = DynamicConfiguration.Create<HelpConfiguration>();

            help.Load();

            Assert.Equal("https://example.org/help", help.HelpAndFaqUrl);
        }
    }
}
