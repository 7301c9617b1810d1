using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The toys activity: the tray, and each toy with the puppy's reaction.
    /// </summary>
    public class ToysTests
    {
        /// <summary>From the menu, the puppy last played with toys picked.</summary>
        private static string Run(params string[] lines)
        {
            string toys = MenuTests.SavedDog("PUPCAKE", "TOYS", "{\"Happiness\":0.3}");
            return MenuTests.After(MenuTests.Run(MenuTests.Data(toys), new[] { "tap PUPCAKEButton", "wait 2" }.Concat(lines).ToArray()), "> tap PUPCAKEButton");
        }

        [Fact]
        public void TheTrayTapPutsTheGuitarOutWhichStrumsAgainOnceItsClipEnded()
        {
            string output = Run("screen", "tap TOY_GUITAR", "wait 1", "tap Guitar", "wait 2", "tap Guitar", "wait 1");

            Assert.Contains("[scene] loaded Toys", output);
            Assert.Contains("sprite=UI/Tray/TOY_BALL", output);
            Assert.Contains("[audio] play Audio/VO/Toys/Toys_Intro", output);
            Assert.Contains("[anim] play vibrate on Guitar", output);
            Assert.Contains("[anim] play reaction on PUPCAKE(Clone)", After(output, "> tap Guitar"));
            Assert.Equal(2, Regex.Matches(output, @"\[audio\] play Audio/SFX/Toys/PP_SFX_GuitarSfx\d").Count);
        }

        [Fact]
        public void TheRadioChangesChannelAndThePuppyDances()
        {
            string output = After(Run("tap TOY_RADIO", "wait 1", "tap Radio", "wait 3"), "> tap Radio");

            Assert.Contains("[anim] play change_channel on Radio", output);
            Assert.Contains("[anim] play dance on PUPCAKE(Clone)", output);
            Assert.Matches(@"\[audio\] play Audio/SFX/Toys/PP_SFX_Toys_Radio_Loop[123] ", output);
        }

        [Fact]
        public void TheJackInTheBoxTunePlaysWhileCrankedAndPopsAtItsEnd()
        {
            string output = After(Run("tap JACK_IN_THE_BOX", "wait 1", "drag Crank 760 100 1", "wait 1", "drag Crank 700 252 3", "wait 1"), "> drag Crank");

            string first = output.Substring(0, output.IndexOf("> wait 1"));
            Assert.Contains("[audio] play Audio/SFX/Toys/PP_SFX_Toys_JackInTheBox", first);
            Assert.Contains("[audio] play Audio/VO/Toys/Toys_JackBox", first);
            Assert.DoesNotContain("stop Audio/SFX/Toys/PP_SFX_Toys_JackInTheBox", first);
            Assert.Contains("[audio] stop Audio/SFX/Toys/PP_SFX_Toys_JackInTheBox", After(output, "> drag Crank 700 252 3"));
            Assert.Contains("[anim] play reaction on PUPCAKE(Clone)", After(output, "> drag Crank 700 252 3"));
        }

        [Fact]
        public void ASwipeOnTheStickMakesThePuppyRunAndFetchIt()
        {
            string output = After(Run("tap TOY_STICK", "wait 1", "drag TOY_STICK(Clone) 900 300 0.3", "wait 3"), "> drag TOY_STICK");

            Assert.Contains("[audio] play Audio/SFX/Toys/PP_SFX_Toys_Stick_Throw", output);
            Assert.Contains("[audio] play Audio/SFX/Toys/PP_SFX_Toys_Stick_Chase", output);
            Assert.True(output.IndexOf("play DogRunAway") < output.IndexOf("play DogRunBack"));
            Assert.Contains("[anim] play joy on PUPCAKE(Clone)", After(output, "play DogRunBack"));
        }

        [Fact]
        public void TheThrownBallFliesBouncesAndComesBackIntoPlay()
        {
            string output = After(Run("tap TOY_BALL", "wait 3", "drag Ball 700 600 0.3", "wait 1", "screen", "wait 4", "screen"), "> drag Ball");

            Assert.Matches(@"Ball \([-\d.]+, ([3-9]|1\d)\.?\d*\)", After(output, "> screen"));
            Assert.Contains("PP_SFX_Toys_BallBounce_Random_", After(output, "> wait 4"));
            Match ball = Regex.Match(After(output, "> wait 4"), @"Ball \((-?[\d.]+), (-?[\d.]+)\)");
            Assert.InRange(float.Parse(ball.Groups[1].Value), -8f, 8.9f);
            Assert.InRange(float.Parse(ball.Groups[2].Value), -4.3f, 5f);
        }

        [Fact]
        public void ADroppedStickerPutsItsToyOutAStickerLeftInTheTrayDoesNotAndTheTrayCloses()
        {
            string output = Run("drag TOY_RADIO 50 250 0.3", "wait 1", "screen", "drag TOY_GUITAR 640 360 0.3", "wait 1", "screen", "tap TrayButton", "wait 1", "screen");

            Assert.DoesNotContain("Radio (", output);
            Assert.Contains("Guitar (", After(output, "> drag TOY_GUITAR"));
            Assert.Contains("Tray (-8.1, 0)", output);
            Assert.Contains("Tray (-10.2, 0)", After(output, "> tap TrayButton"));
        }

        [Fact]
        public void ALockedToyStaysInTheTrayAndOpensNoStore()
        {
            string output = After(Run("tap TOY_BEACH_BALL", "wait 2", "screen"), "> tap TOY_BEACH_BALL");

            Assert.DoesNotContain("ToyBall", output);
            Assert.DoesNotContain("[scene] loaded Store", output);
        }

        [Fact]
        public void TheTrayListStopsWhereASlowFingerLeftItAndAFlickCarriesItOnToItsEnd()
        {
            // Below the last toy, inside the list: 2 px at 1 px a frame, then 2 px in one frame.
            string output = Run("touch 0 down 57 25", "touch 0 move 57 37", "touch 0 move 57 38", "touch 0 move 57 39", "touch 0 up 57 39", "wait 1", "screen",
                "touch 0 down 57 25", "touch 0 move 57 37", "touch 0 move 57 39", "touch 0 up 57 39", "wait 1", "screen");

            string[] screens = output.Split("> screen");
            Assert.Contains("Content (-8.1, 2)", screens[1]);
            Assert.Contains("Content (-8.1, 6.4)", screens[2]);
        }

        private static string After(string output, string marker)
        {
            return MenuTests.After(output, marker);
        }
    }
}
