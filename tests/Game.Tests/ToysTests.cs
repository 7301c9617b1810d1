/*
 * Plays the toys activity through MenuTests' runs. Run starts from a saved puppy whose last
 * activity was toys, opens it from the menu, and returns only the output after that tap. Each test
 * then cuts the output at command markers with After and checks the animation, audio and screen
 * lines that follow.
 */
using System.Collections.Generic;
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
            // The saved puppy's name, last activity and happiness are what make the menu button
            // open the toys activity.
            string toys = MenuTests.SavedDog("PUPCAKE", "TOYS", "{\"Happiness\":0.3}");
            // The opening tap and 2 s wait come before the test's own commands, and everything up
            // to the tap is cut off.
            return MenuTests.After(MenuTests.Run(MenuTests.Data(toys), new[] { "tap PUPCAKEButton", "wait 2" }.Concat(lines).ToArray()), "> tap PUPCAKEButton");
        }

        [Fact]
        public void TheTrayTapPutsTheGuitarOutWhichVibratesWhileItsClipSoundsAndStrumsAgainOnceItEnded()
        {
            // "screen" at 0 s and again at 0.1 s catches two frames of the voice-over window's
            // character while the intro plays.
            string output = Run("screen", "wait 0.1", "screen", "tap TOY_GUITAR", "wait 1", "tap Guitar", "wait 0.8", "wait 1.2", "tap Guitar", "wait 1");

            Assert.Contains("[scene] loaded Toys", output);
            Assert.Contains("sprite=UI/Tray/TOY_BALL", output);
            Assert.Contains("[audio] play Audio/VO/Toys/Toys_Intro", output);
            // The voice-over window's character talks while the intro plays.
            MatchCollection talking = Regex.Matches(output, @"Character \([-\d., ]+\) sprite=UI/VOWindow/character_talk(\d)");
            Assert.Equal(2, talking.Count);
            // The two frames must show different talking sprites, so the character is animating
            // and not still.
            Assert.NotEqual(talking[0].Groups[1].Value, talking[1].Groups[1].Value);
            // The strum's clip lasts 1 s: the guitar vibrates until it ends.
            string strum = After(output, "> tap Guitar");
            Assert.Contains("[anim] play vibrate on Guitar", strum);
            // Up to "> wait 1.2", only 0.8 s has passed since the strum, which is less than the
            // clip's 1 s, so no stop may appear yet.
            Assert.DoesNotContain("[anim] stop vibrate", strum.Substring(0, strum.IndexOf("> wait 1.2")));
            Assert.Contains("[anim] stop vibrate on Guitar", After(strum, "> wait 1.2"));
            Assert.Contains("[anim] play reaction on PUPCAKE(Clone)", After(output, "> tap Guitar"));
            // Two guitar sounds are expected: the second tap, after the clip ended, strums again.
            Assert.Equal(2, Regex.Matches(output, @"\[audio\] play Audio/SFX/Toys/PP_SFX_GuitarSfx\d").Count);
        }

        [Fact]
        public void TheRadioChangesChannelAndThePuppyDances()
        {
            string output = After(Run("tap TOY_RADIO", "wait 1", "tap Radio", "wait 3"), "> tap Radio");

            Assert.Contains("[anim] play change_channel on Radio", output);
            Assert.Contains("[anim] play dance on PUPCAKE(Clone)", output);
            // The trailing space makes the match end right after the loop's digit, so any of the
            // three radio loops is accepted.
            Assert.Matches(@"\[audio\] play Audio/SFX/Toys/PP_SFX_Toys_Radio_Loop[123] ", output);
        }

        [Fact]
        public void TheJackInTheBoxTunePlaysWhileCrankedAndPopsAtItsEnd()
        {
            string output = After(Run("tap JACK_IN_THE_BOX", "wait 1", "drag Crank 760 100 1", "wait 1", "drag Crank 700 252 3", "wait 1"), "> drag Crank");

            // The output up to the first "> wait 1" after the first crank drag covers the first
            // drag alone.
            string first = output.Substring(0, output.IndexOf("> wait 1"));
            Assert.Contains("[audio] play Audio/SFX/Toys/PP_SFX_Toys_JackInTheBox", first);
            Assert.Contains("[audio] play Audio/VO/Toys/Toys_JackBox", first);
            Assert.DoesNotContain("stop Audio/SFX/Toys/PP_SFX_Toys_JackInTheBox", first);
            Assert.Contains("[audio] stop Audio/SFX/Toys/PP_SFX_Toys_JackInTheBox", After(output, "> drag Crank 700 252 3"));
            // Only after the longer second crank does the tune stop and the puppy react.
            Assert.Contains("[anim] play reaction on PUPCAKE(Clone)", After(output, "> drag Crank 700 252 3"));
        }

        [Fact]
        public void ASwipeOnTheStickMakesThePuppyRunAndFetchIt()
        {
            string output = After(Run("tap TOY_STICK", "wait 1", "drag TOY_STICK(Clone) 900 300 0.3", "wait 3"), "> drag TOY_STICK");

            Assert.Contains("[audio] play Audio/SFX/Toys/PP_SFX_Toys_Stick_Throw", output);
            Assert.Contains("[audio] play Audio/SFX/Toys/PP_SFX_Toys_Stick_Chase", output);
            // The run away must come before the run back.
            Assert.True(output.IndexOf("play DogRunAway") < output.IndexOf("play DogRunBack"));
            Assert.Contains("[anim] play joy on PUPCAKE(Clone)", After(output, "play DogRunBack"));
        }

        [Fact]
        public void TheThrownBallFliesBouncesAndComesBackIntoPlay()
        {
            string output = After(Run("tap TOY_BALL", "wait 3", "drag Ball 700 600 0.3", "wait 1", "screen", "wait 4", "screen"), "> drag Ball");

            // One second after the throw, the ball's y must be between 3 and 19, so the ball is
            // high in the air.
            Assert.Matches(@"Ball \([-\d.]+, ([3-9]|1\d)\.?\d*\)", After(output, "> screen"));
            Assert.Contains("PP_SFX_Toys_BallBounce_Random_", After(output, "> wait 4"));
            Match ball = Regex.Match(After(output, "> wait 4"), @"Ball \((-?[\d.]+), (-?[\d.]+)\)");
            // After 4 more seconds, the ball must have bounced and be back inside this area.
            Assert.InRange(float.Parse(ball.Groups[1].Value), -8f, 8.9f);
            Assert.InRange(float.Parse(ball.Groups[2].Value), -4.3f, 5f);
        }

        [Fact]
        public void ADroppedStickerPutsItsToyOutAStickerLeftInTheTrayDoesNotAndTheTrayCloses()
        {
            string output = Run("drag TOY_RADIO 50 250 0.3", "wait 1", "screen", "drag TOY_GUITAR 640 430 0.3", "wait 1", "screen", "tap TrayButton", "wait 1", "screen");

            // The radio sticker is dropped where it stays in the tray, so no radio object may ever
            // be drawn.
            Assert.DoesNotContain("Radio (", output);
            Assert.Contains("Guitar (", After(output, "> drag TOY_GUITAR"));
            // The tray is first drawn at x -580; after TrayButton it is at -735.
            Assert.Contains("Tray (-580, 0)", output);
            Assert.Contains("Tray (-735, 0)", After(output, "> tap TrayButton"));
        }

        [Fact]
        public void ALockedToyStaysInTheTrayAndOpensNoStore()
        {
            string output = After(Run("tap TOY_BEACH_BALL", "wait 2", "screen"), "> tap TOY_BEACH_BALL");

            Assert.DoesNotContain("ToyBall", output);
            Assert.DoesNotContain("[scene] loaded Store", output);
        }

        [Fact]
        public void ASwipeBegunOnAStickerScrollsTheListWithTheFingerAndAFlickCarriesItOnToItsEnd()
        {
            // From the guitar (at 430 px) 60 px up, one a frame: the list follows the finger once it
            // has gone past 10 px (at 441). Then a flick of 30 px a frame, whose momentum carries on.
            var script = new List<string> { "touch 0 down 60 430" };
            for (int y = 431; y <= 490; y++) script.Add("touch 0 move 60 " + y);
            script.AddRange(new[] { "touch 0 up 60 490", "wait 3", "screen", "touch 0 down 60 200" });
            for (int y = 230; y <= 500; y += 30) script.Add("touch 0 move 60 " + y);
            script.AddRange(new[] { "touch 0 up 60 500", "wait 2", "screen" });
            string output = Run(script.ToArray());

            // Split on "> screen": screens[1] is the first screen dump and screens[2] the second.
            string[] screens = output.Split("> screen");
            Assert.Contains("Content (-580, 49)", screens[1]);
            Assert.Contains("Sticker (-580, 119) sprite=UI/Tray/TOY_GUITAR", screens[1]);
            Assert.Contains("Content (-580, 410)", screens[2]);
            // No toy sprite may be drawn anywhere: a swipe that begins on a sticker scrolls the
            // list and does not put the toy out.
            Assert.DoesNotContain("sprite=Toys/", output);
        }

        private static string After(string output, string marker)
        {
            // Cuts the output at the marker the same way the menu tests do.
            return MenuTests.After(output, marker);
        }
    }
}
