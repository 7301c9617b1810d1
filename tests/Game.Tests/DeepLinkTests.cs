using System.Collections.Generic;
using System.Linq;
using TelraTia.Utilities.DeepLinks;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Links the OS opens the app with, routed by scheme, host and number of path segments.
    /// </summary>
    public class DeepLinkTests : InProcessTest
    {
        /// <summary>Handlers of test:// links; each records its call.</summary>
        private class TestLinks : IDeepLinkHandler
        {
            /// <summary>
            /// Static and shared by every handler; Open clears it before each batch, so a test sees
            /// only the calls its own links made.
            /// </summary>
            public static readonly List<string> Calls = new List<string>();

            [DeepLink("test://Pet")]
            private static void Pet() { Calls.Add("pet"); }

            [DeepLink("test://Pet")]
            private static void PetNamed(string name) { Calls.Add("pet " + name); }

            [DeepLink("test://Pet")]
            private static void PetTimes(string name, int times) { Calls.Add("pet " + name + " x" + times); }

            [DeepLink("test://Path", true)]
            private static void WholePath(string path) { Calls.Add("path " + path); }

            /// <summary>
            /// Public, unlike the other handlers, and still called, so visibility does not change
            /// the lookup.
            /// </summary>
            [DeepLink("test://Hug")]
            public static void Hug() { Calls.Add("hug"); }
        }

        /// <summary>Opens the links through the game's deep-link manager; returns the lines printed.</summary>
        private static List<string> Open(params string[] links)
        {
            var lines = new List<string>();
            // Output goes to the list only while the links are opened, so only the manager's own
            // lines are returned.
            Engine.Output = lines.Add;
            TestLinks.Calls.Clear();
            foreach (string link in links)
            {
                DeepLinkManager.Instance.OpenUri(link);
            }
            Engine.Output = System.Console.WriteLine;
            return lines;
        }

        [Fact]
        public void TheOsHandsTheGameALinkAndAnUnknownOneIsLogged()
        {
            // "wait 1" lets the game run a second before the link comes in, as it would from the
            // OS.
            var (_, output) = HostRun.Run(HostRun.NewDataDir(), "wait 1", "url nope://open/page", "quit");

            Assert.Contains("[error] Received deep link URI with an unexpected scheme (nope://open/page).", output);
        }

        [Fact]
        public void ALinkGoesToTheHandlerOfItsHostAndSegmentCount()
        {
            var lines = Open("test://pet", "TEST://Pet/Rex", "test://pet/Rex/3", "test://path/a/b/c", "{\"url\": \"test://pet/Max\"}", "test://hug");

            Assert.Equal(new[] { "pet", "pet Rex", "pet Rex x3", "path a/b/c", "pet Max", "hug" }, TestLinks.Calls);
            // None of these valid links prints anything, errors included.
            Assert.Empty(lines);
        }

        [Fact]
        public void AnUnknownSchemeHostOrSegmentCountOrABadSegmentIsLoggedAndCallsNothing()
        {
            // Each link fails differently: unknown scheme, unknown host, three segments with no
            // three-parameter handler, "many" not an int, and a space in the path or host.
            var lines = Open("nope://pet", "test://nowhere", "test://pet/a/2/c", "test://pet/Rex/many", "test://pet/a b", "test://bad host");

            Assert.Empty(TestLinks.Calls);
            string errors = string.Join("\n", lines.Where(l => l.StartsWith("[error]")));
            // The logged link is the parsed form, with a trailing slash added to a link that has
            // no path.
            Assert.Contains("unexpected scheme (nope://pet/)", errors);
            Assert.Contains("unexpected host (test://nowhere/)", errors);
            Assert.Contains("No Handler for test://pet takes 3 parameters!", errors);
            Assert.Contains("parameters do not match signature for Uri: test://pet/Rex/many", errors);
            Assert.Contains("Received malformed deep link URI", errors);
            Assert.Contains("Invalid Uri Format", errors);
        }

        [Fact]
        public void BudgeLinksOpenAPageWithItsPathAndTriggerAFlowAction()
        {
            // After Accept is tapped, OpenURL rebuilds a web address from the path, its first
            // segment giving the scheme, and TriggerAction passes its segment to the flow as an
            // action name.
            var (_, output) = HostRun.Run(HostRun.NewDataDir(), "wait 3", "tap Accept", "wait 1",
                "url budge://OpenURL/https/example.com/help/page", "url budge://OpenURL/ftp/example.com",
                "url budge://TriggerAction/go_to_intro", "wait 1", "quit");

            Assert.Contains("[url] https://example.com/help/page", output);
            // Only https is opened here: the ftp link prints no address.
            Assert.DoesNotContain("ftp:", output);
            Assert.Contains("[scene] loaded IntroMovie", output);
        }
    }
}
