/*
 * Drives the telemetry services in two ways: in process with the engine's output caught in a list,
 * for Flurry's timed events, and through whole host runs, for the store location saved in the
 * player prefs and for a Swrve message that holds back taps.
 */
using System.Collections.Generic;
using TelraTia.Telemetry.Services;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The telemetry services as the game calls them: Flurry's timed events, the store location, Swrve's messages.
    /// </summary>
    public class TelemetryTests : InProcessTest
    {
        /// <summary>
        /// Every line the engine prints goes into the returned list until Engine.Output is set
        /// again.
        /// </summary>
        private static List<string> Capture()
        {
            var lines = new List<string>();
            Engine.Output = lines.Add;
            return lines;
        }

        [Fact]
        public void ATimedEventPrintsItsParametersThenItsDuration()
        {
            var lines = Capture();
            var service = new GameObject("FlurryService").AddComponent<FlurryTelemetryService>();
            service.Initialize("Telemetry");
            service.StartTimedEvent("Grooming", new Dictionary<string, string> { { "Dog", "Rex" } });
            // The end line's 1.5 s rests on these 45 steps adding up to 1.5 s, that is 1/30 s a
            // step.
            for (int i = 0; i < 45; i++)
            {
                Engine.Step();
            }
            service.EndTimedEvent("Grooming");
            // Output goes back to the console so the list stops growing once the event has ended;
            // an exception before this line leaves the capture in place.
            Engine.Output = System.Console.WriteLine;

            Assert.Contains("[flurry] start Grooming {Dog=Rex}", lines);
            Assert.Contains("[flurry] end Grooming after 1.5 s", lines);
        }

        [Fact]
        public void TheStoreLocationIsSavedFromTheStoreCurrencyAtLaunch()
        {
            string data = HostRun.NewDataDir();
            HostRun.Run(new[] { "--locale", "fr_FR" }, data, "wait 1", "quit");

            string prefs = System.IO.File.ReadAllText(System.IO.Path.Combine(data, "PlayerPrefs.json"));
            Assert.Contains("\"TelemetryLocationInfo_StoreLocation_PrePurchase\":{\"string\":\"EUR\"}", prefs);
        }
    
        [Fact]
        public void ASwrveMessageBlocksTouchesUntilDismissed()
        {
            var (_, output) = HostRun.Run(HostRun.NewDataDir(), "wait 3", "tap Accept", "wait 1", "swrve show", "tap Play", "wait 1", "swrve dismiss", "tap Play", "wait 1");

            // The split point: the Play click must appear only after the dismissal. If the line is
            // missing, IndexOf gives -1 and Substring throws, which fails the test.
            int dismissed = output.IndexOf("[swrve] message dismissed");
            Assert.DoesNotContain("Title_Screen_Button_Click_Play", output.Substring(0, dismissed));
            Assert.Contains("Title_Screen_Button_Click_Play", output.Substring(dismissed));
        }
    }
}
