/*
 * Runs the game through HostRun from a prepared data folder to the main menu, then checks the
 * logged output and screen dumps of the menu and of the activities it opens. Data writes a
 * PlayerPrefs.json with consent already given, SavedDog builds further entries for it, Run
 * prepends the taps that reach the menu, and After cuts the output from a marker onward.
 * PauseTests reuses these helpers.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The main menu: puppies on cushions or asleep under padlocks, prompts and wish bubbles,
    /// picking a puppy, the navigation between activities.
    /// </summary>
    public class MenuTests
    {
        /// <summary>The start, consent already given, to the menu.</summary>
        internal static readonly string[] ToMenu = { "wait 3", "tap Play", "wait 1", "tap SkipButton", "wait 2" };

        /// <summary>A data folder where consent was given, with these saved preferences ("key": {"kind": value}).</summary>
        internal static string Data(string preferences = "")
        {
            string dir = HostRun.NewDataDir();
            // Extra preferences go after the one fixed entry, so each must begin with a comma, as
            // SavedDog's output does; with none, the file holds just that entry.
            File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"YinSi\": {\"int\": 1}" + preferences + "}");
            return dir;
        }

        /// <summary>A saved dog's data as preferences for Data: its fields, the nested JSON ones given as text.</summary>
        internal static string SavedDog(string dog, string activityType, string happinessData)
        {
            // HappinessData is embedded as a JSON string, and the whole dog record is then encoded
            // again as a string value under DogData_ followed by the dog's name.
            string data = "{\"ActivityType\":\"" + activityType + "\",\"ActivityData\":\"{}\",\"HappinessData\":" + JsonSerializer.Serialize(happinessData) + "}";
            return ", \"DogData_" + dog + "\": {\"string\": " + JsonSerializer.Serialize(data) + "}";
        }

        /// <summary>Runs the start to the menu, then the lines.</summary>
        internal static string Run(string dir, params string[] lines)
        {
            // Carriage returns are removed so markers and expected text match regardless of line
            // endings.
            return HostRun.Run(dir, ToMenu.Concat(lines).ToArray()).output.Replace("\r", "");
        }

        internal static string After(string output, string marker)
        {
            // Keeps the marker itself; a marker that is not in the output makes Substring throw.
            return output.Substring(output.IndexOf(marker));
        }

        [Fact]
        public void UnlockedPuppyStandsOnItsCushionLockedOnesSleepUnderAPadlock()
        {
            string output = Run(Data(), "screen");

            Assert.Contains("[audio] play Audio/Music/Main", output);
            Assert.Contains("[audio] play Audio/VO/Menu/Menu_GameTitle", output);
            Assert.Contains("[sdk] ShowInterstitial", output);
            string screen = After(output, "> screen");
            // Cuts the dump between the PUPCAKE and SCOUTY buttons, so the checks see only
            // PUPCAKE's part.
            string pupcake = screen.Substring(screen.IndexOf("PUPCAKEButton"), screen.IndexOf("SCOUTYButton") - screen.IndexOf("PUPCAKEButton"));
            Assert.Contains("Dog(Clone)", pupcake);
            Assert.Contains("sprite=UI/Menu/cushion", pupcake);
            Assert.DoesNotContain("Padlock", pupcake);
            string scouty = After(screen, "SCOUTYButton");
            Assert.Contains("sprite=Dogs/SCOUTY/sleeping", scouty);
            Assert.Contains("Padlock(Clone) (-2, 1.2) sprite=UI/Menu/padlock", scouty);
            // Splitting on the name and subtracting one counts its occurrences: seven sleeping
            // puppies.
            Assert.Equal(7, screen.Split("SleepingDog(Clone)").Length - 1);
        }

        [Fact]
        public void AfterFifteenQuietSecondsAPromptPlaysAndAWishBubbleShows()
        {
            // The menu is reached first; 11 seconds and then 4 more make up the fifteen quiet
            // seconds.
            string output = After(Run(Data(), "wait 11", "screen", "wait 4", "screen"), "> wait 11");

            Assert.DoesNotContain("Menu_WishBubble", output.Substring(0, output.IndexOf("> wait 4")));
            Assert.Contains("[audio] play Audio/VO/Menu/Menu_WishBubble", After(output, "> wait 4"));
            // Any wish icon sprite at any position passes.
            Assert.Matches(@"Icon \([-\d., ]+\) sprite=UI/Wishes/\w+", After(output, "> wait 4"));
        }

        [Fact]
        public void PickingAPuppyBarksSaysItsNameSavesAndOpensItsActivity()
        {
            string dir = Data();
            string output = After(Run(dir, "tap PUPCAKEButton", "wait 2", "screen"), "> tap PUPCAKEButton");

            Assert.Contains("[audio] play Audio/SFX/Ingame/PP_SFX_Female_Bark_Single1", output);
            Assert.Contains("[audio] play Audio/VO/Menu/Menu_Pupcake", output);
            Assert.Contains("[scene] loaded Grooming", output);
            // The pick is saved to PlayerPrefs.json in the data folder.
            Assert.Contains("\"SaveKeyHasPlayedAPuppy\":{\"int\":1}", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
        }

        [Fact]
        public void AnotherActivityOpensWithThePuppyAndTheHomeButtonClosesItToTheMenu()
        {
            // Goes to Grooming, then Photos, then home, then picks the puppy again.
            string output = After(Run(Data(), "tap PUPCAKEButton", "wait 2", "tap PHOTOSButton", "wait 2", "screen", "tap HomeButton", "wait 2", "tap PUPCAKEButton", "wait 2"), "> tap PUPCAKEButton");

            Assert.Contains("[scene] unloaded Grooming", output);
            Assert.Contains("[sdk] ShowBanner bottom", After(output, "[scene] loaded Photos"));
            Assert.Contains("  Dog(Clone) (2.5, -1.5)", After(output, "[scene] loaded Photos"));
            string home = After(output, "> tap HomeButton");
            Assert.Contains("[scene] loaded MainMenu", home);
            Assert.Contains("[sdk] ShowInterstitial", home);
            // Picking the puppy again opens Photos, the last activity, rather than Grooming.
            Assert.Contains("[scene] loaded Photos", After(home, "> tap PUPCAKEButton"));
        }

        [Fact]
        public void AnActivityThatALinkOpensBeforeAPuppyIsPickedGoesHomeToTheMenu()
        {
            // A link opens Photos before any puppy is picked, and no error is logged.
            string output = After(Run(Data(), "url budge://TriggerAction/go_to_photos", "wait 2", "tap HomeButton", "wait 2"), "> url");

            Assert.Contains("[scene] loaded Photos", output);
            Assert.DoesNotContain("[error]", output);
            Assert.Contains("[scene] loaded MainMenu", After(output, "> tap HomeButton"));
        }
    
        [Fact]
        public void TheSettingsButtonOpensTheGateOverTheMenuWhichTakesNoTouch()
        {
            string output = After(Run(Data(), "tap MainMenu/Settings", "wait 2", "tap PUPCAKEButton", "wait 2", "screen"), "> tap MainMenu/Settings");

            Assert.Contains("[flurry] event Homescreen_Settings_Button_Clicked", output);
            Assert.Contains("[scene] loaded AgeGate", output);
            // The gate covers the menu, so the tap on PUPCAKEButton produces no bark.
            Assert.DoesNotContain("Bark", output);
            Assert.Contains("AgeGatePrompt", output);
        }
    }
}
