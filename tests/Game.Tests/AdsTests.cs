/*
 * Tests the game's ad and platform-SDK layer by checking the trace lines that the game prints,
 * such as "[sdk] …", "[umeng] …" and "[audio] …". Some tests start a separate host run on a fresh
 * data directory through HostRun.Run and search its whole output. The others call game singletons
 * such as ADS_Center, EscpaceQuit and FlowManager directly, then step the in-process game with
 * InProcessGame.Run. A test that changes the shared in-process game, by switching the channel or
 * building objects, puts it back or destroys those objects before it ends.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    public class AdsTests : InProcessTest
    {
        /// <summary>
        /// Command prefix that takes each host run here from launch to the title: wait 3 s, tap
        /// Accept, wait 1 s.
        /// </summary>
        private static readonly string[] ToTitle = { "wait 3", "tap Accept", "wait 1" };

        [Fact]
        public void LaunchPreloadsTheBigNativeAdTheTitleShowsTheTopBannerAndUmengHearsTheSession()
        {
            // The trailing pause, resume and quit make the run go through the session events that
            // the umeng assertions below look for.
            var (_, output) = HostRun.Run(HostRun.NewDataDir(), ToTitle.Concat(new[] { "pause", "resume", "quit" }).ToArray());

            Assert.Contains("[sdk] LoadBigNative\n", output);
            Assert.Contains("[sdk] ShowBanner top\n", output);
            Assert.Contains("[umeng] onPause\n", output);
            Assert.Contains("[umeng] onResume\n", output);
            Assert.Contains("[umeng] onKillProcess\n", output);
        }

        [Theory]
        [InlineData("OPPO", false, "Privacy Exit MoreGames")]
        [InlineData("VIVO", false, "Privacy Exit")]
        [InlineData("OPPO", true, "")]
        [InlineData("NONE", false, "")]
        public void ChannelButtonsShowOnTheirChannelsCallTheSdkAndHideWithoutAds(string channel, bool noAds, string shown)
        {
            string data = HostRun.NewDataDir();
            // Writes the SDK config into the fresh data directory before launch; bool.ToString
            // gives "False", lowered to the JSON literal, so OPPO/false becomes {"channel":
            // "OPPO", "noAds": false}.
            File.WriteAllText(Path.Combine(data, "CytarenSdk.json"), $"{{\"channel\": \"{channel}\", \"noAds\": {noAds.ToString().ToLowerInvariant()}}}");
            var (_, output) = HostRun.Run(data, ToTitle.Concat(new[] { "screen", "tap Privacy", "tap MoreGames", "quit" }).ToArray());

            foreach (string button in new[] { "Privacy", "Exit", "MoreGames" })
            {
                // A button counts as shown when the screen dump lists it as a line indented by
                // four spaces, "    Name (". shown is matched with Contains, so "Privacy Exit"
                // holds Exit but not MoreGames. With noAds true, even OPPO shows none.
                Assert.Equal(shown.Contains(button), output.Contains("    " + button + " ("));
            }
            // Privacy and MoreGames are tapped in every case, so a hidden button must reach the
            // SDK with no call at all.
            Assert.Equal(shown.Contains("Privacy"), output.Contains("[sdk] ShowPrivacy"));
            Assert.Equal(shown.Contains("MoreGames"), output.Contains("[sdk] MoreGames"));
        }

        [Fact]
        public void BackKeyClosesTheTermsPageAndAsksTheSdkToQuitOnTheTitleAndTheMenu()
        {
            var (_, output) = HostRun.Run(HostRun.NewDataDir(), "wait 3", "tap Terms", "screen", "key Escape", "screen",
                "tap Accept", "wait 1", "key Escape", "wait 1");

            // Content is listed in only one of the two screen dumps, so the first Escape closed
            // the terms page instead of quitting.
            Assert.Single(output.Split('\n'), line => line.StartsWith("    Content ("));
            // On the title, Escape must ask the SDK to quit, and the host's [quit] line must
            // follow at once.
            Assert.Contains("[sdk] QuitGame\n[quit]\n", output);
            // The same on the menu: QuitGame must come directly after the echoed "> key Escape"
            // command line.
            Assert.Contains("> key Escape\n[sdk] QuitGame\n", MenuTests.Run(MenuTests.Data(), "key Escape"));
        }

        [Fact]
        public void TipPanelsYesPlaysARewardedVideoOverTheMutedBigNativeAdThenRunsTheAction()
        {
            int rewarded = 0;
            ADS_Center.Instance.TipPanl(() => rewarded++, "Watch a video?", true);
            string open = InProcessGame.Run("screen");
            Assert.Contains("Title (640, 460) text=\"Watch a video?\"", open);
            // Opening the panel with true as its last argument mutes the audio and shows the big
            // native ad at the bottom.
            Assert.Contains("[audio] volume 0\n[sdk] ShowBigNative bottom\n", open);

            string played = InProcessGame.Run("tap Yes", "wait 0.5");
            // Yes alone does not run the action. It unmutes, closes and reloads the big native ad,
            // shows the bottom banner and starts the video.
            Assert.Equal(0, rewarded);
            Assert.Contains("[audio] volume 1\n[sdk] CloseBigNative\n[sdk] LoadBigNative\n[sdk] ShowBanner bottom\n[sdk] PlayVideo\n", played);
            Assert.Contains("[sdk] PlayVideo ended: reward", InProcessGame.Run("wait 1"));
            // The action runs once, only after the video ends with a reward, and by then the panel
            // is hidden.
            Assert.Equal(1, rewarded);
            Assert.False(ADS_Center.Instance._TipPanl.activeSelf);
        }

        [Fact]
        public void TipPanelClosedWithNoThenShownAgainRunsOnlyTheNewActionOnYes()
        {
            int first = 0, second = 0;
            ADS_Center.Instance.TipPanl(() => first++, "First?", false);
            InProcessGame.Run("tap No");
            ADS_Center.Instance.TipPanl(() => second++, "Second?", false);
            InProcessGame.Run("tap Yes");

            // Tapping No drops the first action, so the later Yes runs only the action given with
            // the second panel.
            Assert.Equal((0, 1), (first, second));
        }

        [Fact]
        public void AdCentreAndBackKeyRouterStayOneWhenTheirSceneLoadsAgain()
        {
            ADS_Center center = ADS_Center.Instance;
            EscpaceQuit router = EscpaceQuit.Instace;

            // Loads the first scene again, additively, so its ad centre and back-key router are
            // built a second time; the short wait lets them start.
            SceneManager.LoadScene(Scenes.First, LoadSceneMode.Additive);
            InProcessGame.Run("wait 0.1");

            Assert.Same(center, ADS_Center.Instance);
            Assert.Same(router, EscpaceQuit.Instace);
            // Same instance plus a single object of each type means that the copies from the
            // reloaded scene did not stay.
            Assert.Single(Object.FindObjectsOfType(typeof(ADS_Center)));
            Assert.Single(Object.FindObjectsOfType(typeof(EscpaceQuit)));
        }

        [Fact]
        public void BackKeyRunsTheOpenPanelsActionAndSkipsPanelsDestroyedWithTheirScene()
        {
            var gone = new GameObject("Gone");
            // A panel registers itself with the back-key router. After the 0.6 s wait it is
            // destroyed, so any entry the router took for it now refers to a destroyed object.
            gone.AddComponent<AddPanlToEscpaceQuit>();
            InProcessGame.Run("wait 0.6");
            Object.DestroyImmediate(gone);
            bool acted = false;
            ADS_Center.Instance.TipPanl(() => acted = true, "Sure?", false);

            string output = InProcessGame.Run("key Escape", "wait 0.6");

            Assert.DoesNotContain("[error]", output);
            Assert.False(ADS_Center.Instance._TipPanl.activeSelf);
            // Escape must close the tip panel as No does, without running its action and without
            // logging an error for the destroyed panel.
            Assert.False(acted);
        }

        [Fact]
        public void CameraPermissionGuideAsksGetsTheAnswerAndCloses()
        {
            FlowManager.Instance.TriggerAction("GO_TO_PERMISSIONS_GUIDE", null, null, LoadSceneMode.Additive);

            string asked = InProcessGame.Run("wait 0.1");
            Assert.Contains("[sdk] CloseBanner\n", asked);
            Assert.Contains("[permission] CAMERA asked\n", asked);
            // The top text's collider must be 768 × 16 / 9 ≈ 1365.33 wide, compared to one decimal
            // place.
            Assert.Equal(768f * 16f / 9f, GameObject.Find("TopText").GetComponent<BoxCollider>().size.x, 1);

            // Within 1.5 s the permission is answered GRANTED, the guide scene unloads and the
            // bottom banner returns.
            string answered = InProcessGame.Run("wait 1.5");
            Assert.Contains("[permission] CAMERA GRANTED\n", answered);
            Assert.Contains("[scene] unloaded PermissionsGuide\n", answered);
            Assert.Contains("[sdk] ShowBanner bottom\n", answered);
        }

        [Fact]
        public void InterstitialBannerAndButtonsFollowTheChannel()
        {
            // The channel is set before each call. PANGOLIN from MainMenu is expected to give the
            // timed interstitial, and VIVO from Launch the plain one.
            InProcessGame.SetChannel("PANGOLIN");
            AdvertisementHelper.ShowInterstitial("MainMenu");
            InProcessGame.SetChannel("VIVO");
            AdvertisementHelper.ShowInterstitial("Launch");
            var bottom = new GameObject("Bottom banner").AddComponent<MyBanner>();
            Canvas canvas = Build.Canvas("Channel");
            GameObject more = Build.Button("More", canvas.transform, Vector2.zero, "More").gameObject;
            more.AddComponent<Button_MoreGame>();
            GameObject quit = Build.Button("Quit", canvas.transform, Vector2.zero, "Quit").gameObject;
            quit.AddComponent<Button_QuitGame>();
            string output = InProcessGame.Run("wait 0.1");

            Assert.Contains("[sdk] ShowInterstitial timed\n[sdk] ShowInterstitial\n[sdk] ShowBanner bottom\n", output);
            // On VIVO the MoreGames button must hide itself while the Quit button stays active.
            Assert.False(more.activeSelf);
            Assert.True(quit.activeSelf);
            // Resets the channel and removes the built objects, so later tests start on NONE
            // without them.
            InProcessGame.SetChannel("NONE");
            Object.DestroyImmediate(canvas.gameObject);
            Object.DestroyImmediate(bottom.gameObject);
        }

        [Fact]
        public void BigNativeOnALoadingPanelClosesItselfAfterItsTime()
        {
            var loading = new GameObject("Loading");
            // The object is inactive while the component is added, so LoadTime is already 1 s when
            // SetActive(true) enables it.
            loading.SetActive(false);
            loading.AddComponent<Native_Complete>().LoadTime = 1f;
            loading.SetActive(true);

            // Activation alone mutes the audio, before any frame runs.
            Assert.Equal(0f, AudioListener.volume);
            string output = InProcessGame.Run("wait 1.1");
            Assert.False(loading.activeSelf);
            Assert.Equal(1f, AudioListener.volume);
            // Just after LoadTime the panel hides, the audio comes back and the ad is closed,
            // reloaded and replaced by the bottom banner.
            Assert.Contains("[sdk] CloseBigNative\n[sdk] LoadBigNative\n[sdk] ShowBanner bottom\n", output);
            Object.DestroyImmediate(loading);
        }
    }
}
