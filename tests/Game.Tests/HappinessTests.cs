/*
 * Tests a puppy's happiness and wishes. Two tests play the start program on saved data where
 * Pupcake wishes for the guitar, strum it, and check the lines played, the payoff and what is
 * saved. The rest drive a HappinessData object directly, calling Update once per frame, and check
 * its rises, cooldown, wish timeout and penalty, pauses, notifications and saving and loading.
 */
using System.Collections.Generic;
using System.IO;
using TelraTia.PackDefinitionModule;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Happiness and wishes (their rules, in the game's data objects, and the grant, payoff and
    /// saving from the start command).
    /// </summary>
    public class HappinessTests : InProcessTest
    {
        private class Listener : IObserver
        {
            /// <summary>
            /// Notification arguments in the order they arrive, so a test can check which sections
            /// changed and in what order.
            /// </summary>
            public readonly List<object> Heard = new List<object>();

            public void OnNotify(ISubject subject, object args)
            {
                Heard.Add(args);
            }
        }

        /// <summary>Pupcake's saved data: last played in grooming, happiness, a wish for the guitar with 60 s left.</summary>
        private static string PupcakeWishingForTheGuitar(string happiness)
        {
            // The wish asks for the guitar among the toys, with 60 s left.
            return MenuTests.SavedDog("PUPCAKE", "GROOMING", "{\"Happiness\":" + happiness + ",\"WishActivity\":\"TOYS\",\"WishType\":\"eToys\",\"WishValue\":\"TOY_GUITAR\",\"WishTimeout\":60}");
        }

        /// <summary>The puppy picked goes to grooming, then to the toys, where its guitar is strummed.</summary>
        private static string StrumTheGuitar(string dir, params string[] lines)
        {
            var toGuitar = new List<string> { "tap PUPCAKEButton", "wait 2", "tap TOYSButton", "wait 3", "tap TOY_GUITAR", "wait 1", "tap Guitar" };
            toGuitar.AddRange(lines);
            // Only the output after strumming is returned, so lines from reaching the toys cannot
            // satisfy the checks.
            return MenuTests.After(MenuTests.Run(dir, toGuitar.ToArray()), "> tap Guitar");
        }

        [Fact]
        public void TheWishedToyGrantsTheWishWithItsLinesAndRaisesHappinessWhichPauseSaves()
        {
            string dir = MenuTests.Data(PupcakeWishingForTheGuitar("0.3"));
            string output = StrumTheGuitar(dir, "wait 4", "pause", "resume");

            Assert.Matches(@"\[audio\] play Audio/VO/Misc/MiscFeedback[3-8] ", output);
            Assert.Contains("[audio] play Audio/VO/Happiness/WishComplete/WishComplete_Toy_Female", output);
            string saved = File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json"));
            // Happiness is stored as JSON inside JSON, so its quote is escaped several times; it
            // must read 0.4 or 0.5 after the granted wish raises it from 0.3, and pause saves
            // every dog.
            Assert.Matches(@"Happiness\\\\\\u0022:0\.[45]\d*", saved);
            foreach (string dog in System.Enum.GetNames(typeof(PuppyPalaceEnums.eDog)))
            {
                Assert.Contains("DogData_" + dog, saved);
            }
        }

        [Fact]
        public void AFullMeterOpensThePayoffWhichReturnsToTheMenu()
        {
            string dir = MenuTests.Data(PupcakeWishingForTheGuitar("0.9"));
            string output = StrumTheGuitar(dir, "wait 4", "screen", "wait 6");

            // With the meter filled, the payoff plays in place of the wish-complete line.
            Assert.DoesNotContain("WishComplete", output);
            Assert.Contains("[scene] loaded Payoff", output);
            Assert.Contains("Character (0, 0) sprite=UI/Payoff/payoff_screen_pupcake", output);
            Assert.Contains("[audio] play Audio/VO/Happiness/Happiness/Happiness_Full_Pupcake", output);
            Assert.Contains("[scene] loaded MainMenu", MenuTests.After(output, "> wait 6"));
            string payoff = MenuTests.After(output, "[scene] loaded Payoff");
            // The native ad is shown and closed within the payoff, with sound muted, and the
            // interstitial comes only once the menu has loaded.
            Assert.Contains("[sdk] ShowBigNative bottom", payoff);
            Assert.Contains("[audio] volume 0", payoff);
            Assert.Contains("[sdk] CloseBigNative", payoff);
            Assert.Contains("[sdk] ShowInterstitial", MenuTests.After(payoff, "[scene] loaded MainMenu"));
            Assert.Contains("\"LEVELCOMPLETE_COUNT\":{\"int\":1}", File.ReadAllText(Path.Combine(dir, "PlayerPrefs.json")));
        }

        [Fact]
        public void AnActionRaisesHappinessOnceWithinItsCooldownAndAWishMoreAndFillsTheMeter()
        {
            // Starting at 0.7, a single successful action raises happiness to 0.75.
            var data = new HappinessData(PuppyPalaceEnums.eDog.PUPCAKE, "{\"Happiness\":0.7}");

            data.AddActionSuccessHappiness(PuppyPalaceEnums.eToys.TOY_BALL);
            Assert.True(data.DidLastActionIncreaseHappiness());
            // The same action within its cooldown adds nothing, so happiness stays 0.75.
            data.AddActionSuccessHappiness(PuppyPalaceEnums.eToys.TOY_BALL);
            Assert.False(data.DidLastActionIncreaseHappiness());
            Assert.Equal(0.75f, data.HappinessValue, 3);
            // From 0.75, only the call given true predicts that the stick would fill the meter.
            Assert.False(data.WillActionTriggerReachFullHappiness(false, PuppyPalaceEnums.eToys.TOY_STICK));
            Assert.True(data.WillActionTriggerReachFullHappiness(true, PuppyPalaceEnums.eToys.TOY_STICK));

            var listener = new Listener();
            data.RegisterObserver(listener);
            // Setting and granting the wish notifies NEW_WISH, then WISH_GRANTED, then HAPPINESS;
            // the grant fills the meter and clears the wish.
            data.SetWish(PuppyPalaceEnums.eActivity.TOYS, PuppyPalaceEnums.eToys.TOY_STICK);
            data.GrantWish(PuppyPalaceEnums.eToys.TOY_STICK);
            Assert.True(data.IsHappinessMeterFull);
            Assert.Null(data.WishActivity);
            Assert.Equal(new object[] { PuppyPalaceEnums.eDogSection.NEW_WISH, PuppyPalaceEnums.eDogSection.WISH_GRANTED, PuppyPalaceEnums.eDogSection.HAPPINESS }, listener.Heard);
        }

        [Fact]
        public void AWishTimesOutWithAPenaltyUnlessItsActivityIsUnderWayAndTheNextComesLater()
        {
            Engine.Step();
            var data = new HappinessData(PuppyPalaceEnums.eDog.PUPCAKE, "{\"Happiness\":0.5}");
            // Drain is paused so only the wish penalty can change happiness.
            data.IsDrainPenaltyPaused = true;
            data.SetWish(PuppyPalaceEnums.eActivity.FOOD, PuppyPalaceEnums.eFoods.BONE);
            data.IsWishPenaltyPaused = true;
            // 61 × 30 updates run past the 60 s wish timeout, but the paused penalty keeps the
            // wish.
            for (int i = 0; i < 61 * 30; i++) data.Update();
            Assert.Equal(PuppyPalaceEnums.eActivity.FOOD, data.WishActivity);

            data.IsWishPenaltyPaused = false;
            for (int i = 0; i < 61 * 30; i++) data.Update();
            Assert.Null(data.WishActivity);
            // Unpaused, the wish times out and costs 0.1: 0.5 becomes 0.4, and a new wish is
            // allowed only some frames later.
            Assert.Equal(0.4f, data.HappinessValue, 3);
            Assert.False(data.CanSetWish);
            for (int i = 0; i < 6 * 30; i++) data.Update();
            Assert.True(data.CanSetWish);
        }

        [Fact]
        public void AFullyPausedDogKeepsItsHappinessAndGetsNoWish()
        {
            Engine.Step();
            // Empty data starts at 0.3 happiness, and full pause keeps it there through updates
            // and the app-close penalty.
            var data = new HappinessData(PuppyPalaceEnums.eDog.SCOUTY, string.Empty) { IsHappinessFullyPaused = true };
            for (int i = 0; i < 600; i++) data.Update();
            data.AddAppClosePenalty();

            Assert.Equal(0.3f, data.HappinessValue, 3);
            Assert.False(data.CanSetWish);
        }

        [Fact]
        public void TheWishAndItsTimeLeftSurviveSavingAndLoading()
        {
            var data = new HappinessData(PuppyPalaceEnums.eDog.HENNA, string.Empty);
            data.SetWish(PuppyPalaceEnums.eActivity.DRESS_UP, PuppyPalaceEnums.eClothing.CROWN);

            // Serialized and read back with no updates between, so the full 60 s of the wish
            // remains.
            var loaded = new HappinessData(PuppyPalaceEnums.eDog.HENNA, data.Serialize());

            Assert.Equal(PuppyPalaceEnums.eActivity.DRESS_UP, loaded.WishActivity);
            Assert.Equal(PuppyPalaceEnums.eClothing.CROWN, loaded.WishValue);
            Assert.Equal(60f, loaded.CurrentWishTimeout, 3);
            Assert.Equal(0.3f, loaded.HappinessValue, 3);
        }

        [Fact]
        public void ResumingReloadsTheSavedDataIntoEveryDogsData()
        {
            UnityEngine.Application.persistentDataPath = HostRun.NewDataDir();
            // Taken before loading, so Assert.Same proves loading updates this object rather than
            // replacing it.
            DogData pupcake = DogManager.Instance.GetDogData(PuppyPalaceEnums.eDog.PUPCAKE);
            SaveManager.Instance.Save("DogData_PUPCAKE", "{\"HappinessData\":\"{\\\"Happiness\\\":0.8}\"}");

            DogManager.Instance.LoadAllDogData();

            Assert.Same(pupcake, DogManager.Instance.GetDogData(PuppyPalaceEnums.eDog.PUPCAKE));
            Assert.Equal(0.8f, pupcake.HappinessData.HappinessValue, 3);
        }
    }
}
