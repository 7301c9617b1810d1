/*
 * Tests the in-app store against a billing simulation that declines a purchase unless the test
 * marks the product paid. Each test object gets a new data folder and captures engine output, and
 * its constructor starts a run: the old Store and SaveManager are destroyed, a new store is made,
 * and each purchase and restore event is recorded as a line. The billing answers only as frames
 * are stepped. Tests therefore queue requests, call AnswerBilling, then assert on the recorded
 * events and output lines. Dispose puts back the output sink and the store locale.
 */
using System;
using System.Collections.Generic;
using TelraTia.StoreFront.Views;
using TelraTia.UnityIAP;
using TelraTia.UnityIAP.Configurations;
using TelraTia.UnityIAP.Localization;
using TelraTia.UnityIAP.Products;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The store as the game calls it, on a fresh device (data folder) each test: the billing
    /// answers unpaid unless the test marks a product paid; a run ends with the managers destroyed.
    /// </summary>
    public class StoreTests : InProcessTest
    {
        /// <summary>
        /// Holds the output sink that was in place when the test object was made, so Dispose can
        /// restore it for later tests.
        /// </summary>
        private readonly Action<string> m_Output = Engine.Output;
        /// <summary>
        /// Holds every engine output line during the test, such as the billing logs the tests
        /// check.
        /// </summary>
        private readonly List<string> m_Lines = new List<string>();
        /// <summary>
        /// Holds one entry per store event, in the order the events fired.
        /// </summary>
        private readonly List<string> m_Events = new List<string>();

        public StoreTests()
        {
            Application.persistentDataPath = HostRun.NewDataDir();
            Engine.Output = m_Lines.Add;
            StartRun();
        }

        public override void Dispose()
        {
            Engine.Output = m_Output;
            // Resets the static store locale, which the price test sets to fr_FR, so the change
            // does not leak into later tests.
            BillingService.StoreLocale = "en_US";
            base.Dispose();
        }

        /// <summary>Fresh save manager and store on the current data folder, their events recorded.</summary>
        private void StartRun()
        {
            // Store is destroyed before SaveManager, and handlers are attached only to the new
            // store. A later call therefore models a restart in which ownership must be read back
            // from the save.
            if (!Store.IsInstanceNull)
            {
                UnityEngine.Object.DestroyImmediate(Store.Instance.gameObject);
            }
            if (!SaveManager.IsInstanceNull)
            {
                UnityEngine.Object.DestroyImmediate(SaveManager.Instance.gameObject);
            }
            Store store = Store.Instance;
            // The ?. operator turns a null product into an empty ID. This happens for restores and
            // for requests that name no listed product.
            store.PurchaseTransactionStarted += p => m_Events.Add("started " + p?.ID);
            store.PurchaseTransactionEnded += p => m_Events.Add("ended " + p?.ID);
            store.PurchaseSucceeded += p => m_Events.Add("succeeded " + p.ID);
            store.PurchaseFailed += (p, reason) => m_Events.Add("failed " + p?.ID + " " + reason);
            store.PurchaseRestoreSucceeded += () => m_Events.Add("restored");
            store.PurchaseRestoreFailed += () => m_Events.Add("restore failed");
        }

        /// <summary>Runs the second of frames after which the billing answers.</summary>
        private static void AnswerBilling()
        {
            // Steps 31 frames so the billing's delayed answer is delivered before the test
            // asserts.
            for (int i = 0; i < 31; i++)
            {
                Engine.Step();
            }
        }

        [Fact]
        public void APurchasePaidByTheTestSucceedsAndIsRememberedInTheSecureFileNextRun()
        {
            // Marking the product paid makes the billing approve it. The events then arrive as
            // started, ended and succeeded, in that order.
            Billing.MarkPaidForTest("ActivitiesPack");
            Store.Instance.Purchase("ActivitiesPack");
            AnswerBilling();
            Assert.Equal(new[] { "started ActivitiesPack", "ended ActivitiesPack", "succeeded ActivitiesPack" }, m_Events);

            // After the restart, ownership must come back from the encrypted key
            // UnityIAP_Purchased_ActivitiesPack. Other products stay locked, and exactly one
            // counts as purchased.
            StartRun();
            Assert.True(Store.Instance.GetProduct("ActivitiesPack").IsPurchased);
            Assert.True(SaveManager.Instance.ContainsEncryptedKey("UnityIAP_Purchased_ActivitiesPack"));
            Assert.True(StoreUtility.IsAnyProductLocked());
            Assert.Equal(1, StoreUtility.ProductsPurchased());
        }

        [Fact]
        public void ARestoreGivesBackAPaidPackThatTheSaveLost()
        {
            Billing.MarkPaidForTest("PuppiesPack");
            // The restore must log the paid pack and mark it purchased, even though the save never
            // recorded it. The purchased count then differs from the count taken before the
            // transaction.
            Store.Instance.RestorePurchases();
            AnswerBilling();

            Assert.Contains("[billing] restore: PuppiesPack", m_Lines);
            Assert.True(Store.Instance.GetProduct("PuppiesPack").IsPurchased);
            Assert.NotEqual(Store.Instance.ProductsPurchasedBeforeTransaction, StoreUtility.ProductsPurchased());
        }

        [Fact]
        public void RequestsDuringATransactionAndUnlistedProductsFailWithoutAskingTheBilling()
        {
            // Only the first request reaches the billing. While it is pending, the second purchase
            // fails with ExistingPurchasePending and the restore fails. The unlisted UnlockAll
            // fails with MissingStoreProduct and an empty ID, which explains the double space.
            // Once the billing answers, the pending purchase ends and fails as PaymentDeclined
            // because it was not marked paid. A single purchase line in the output confirms that
            // nothing else reached the billing.
            Store.Instance.Purchase("PuppiesPack");
            Store.Instance.Purchase("ActivitiesPack");
            Store.Instance.RestorePurchases();
            Store.Instance.Purchase("UnlockAll");
            AnswerBilling();

            Assert.Equal(new[] { "started PuppiesPack", "failed ActivitiesPack ExistingPurchasePending", "restore failed", "failed  MissingStoreProduct", "ended PuppiesPack", "failed PuppiesPack PaymentDeclined" }, m_Events);
            Assert.Single(m_Lines, line => line.StartsWith("[billing] purchase"));
        }

        [Fact]
        public void TheStoreListsItsPricesInTheAccountsCurrencyAndReadsThem()
        {
            // fr_FR is set before StartRun so the new store fetches its prices in that locale. The
            // LocaleChanged handler is attached only around the start and captures the locale it
            // reports.
            BillingService.StoreLocale = "fr_FR";
            StoreLocale changed = null;
            Action<StoreLocale> onChanged = locale => changed = locale;
            StoreLocalization.LocaleChanged += onChanged;
            StartRun();
            StoreLocalization.LocaleChanged -= onChanged;

            StoreProduct product = Store.Instance.GetProduct("PuppiesPack");
            // The French price string has a comma decimal and a trailing euro sign, and it must
            // still read as 2.99.
            Assert.Equal("2,99 €", product.PriceString);
            Assert.Equal(2.99m, product.Price);
            Assert.Equal("EUR", product.Locale.CurrencyCode);
            Assert.Equal("FR", changed.CountryCode);
        }

        /// <summary>
        /// Each row pairs a price string with the store's country, whose separators decide how the
        /// string parses. For DE the dot groups thousands and the comma marks decimals, so
        /// "1.234,50 €" gives 1234.50. For FR the groups are split by a narrow no-break space. The
        /// row "abc" expects 0, and the null row expects 0.01.
        /// </summary>
        [Theory]
        [InlineData("$1,234.50", "US", "1234.50")]
        [InlineData("1.234,50 €", "DE", "1234.50")]
        [InlineData("1\u202f234,50\u00a0€", "FR", "1234.50")]
        [InlineData("CHF 1’234.50", "CH", "1234.50")]
        [InlineData("R$ 12,90", "BR", "12.90")]
        [InlineData("abc", "US", "0")]
        [InlineData(null, "US", "0.01")]
        public void PriceStringsParseWithTheStoreCountrysSeparators(string price, string country, string expected)
        {
            // The expected values are parsed as decimals with the invariant culture, so the
            // comparison is exact.
            Assert.Equal(decimal.Parse(expected, System.Globalization.CultureInfo.InvariantCulture), CurrencyUtility.ParseCurrencyWithSymbol(price, country));
        }

        /// <summary>
        /// Product IDs carry their terms. "club.3months.trial7" expects 90 days with a 7-day trial,
        /// "club.1month" 30 days with none, and a pack ID gives zero for both.
        /// </summary>
        [Theory]
        [InlineData("club.3months.trial7", 90, 7)]
        [InlineData("club.1month", 30, 0)]
        [InlineData("PuppiesPack", 0, 0)]
        public void SubscriptionIdsGiveTheirDurationAndTrial(string productId, int days, int trialDays)
        {
            var subscriptions = new SubscriptionsConfiguration();
            Assert.Equal(TimeSpan.FromDays(days), subscriptions.ParseDuration(productId));
            Assert.Equal(TimeSpan.FromDays(trialDays), subscriptions.ParseTrialDuration(productId));
        }

        [Fact]
        public void TheStoreScreenPricesAndHidesBoughtPacksAndAFailedOrCancelledAgeGateAsksNoBilling()
        {
            // ActivitiesPack is restored as owned first, so the view must hide its button.
            Billing.MarkPaidForTest("ActivitiesPack");
            Store.Instance.RestorePurchases();
            AnswerBilling();
            var view = new GameObject("Store").AddComponent<StoreView>();
            UIButton puppies = AddButton(view, "PuppiesPack");
            UIButton activities = AddButton(view, "ActivitiesPack");
            UIButton restore = AddButton(view, "RestoreButton");

            // The buttons are children of the view before OnViewLoaded runs, each with a Text
            // child that receives its price.
            view.OnViewLoaded(new Dictionary<string, object>());
            view.OnNotify(puppies, ButtonComponent.ButtonState.ButtonFire);
            // Two wrong answers, each read from a fresh screen dump, fail the gate for
            // PuppiesPack. The restore button's gate is then closed instead of answered, so
            // neither attempt reaches the billing.
            Gate.Type(Gate.Wrong(Gate.Answer(InProcessGame.Run("wait 0.1", "screen"))));
            Gate.Type(Gate.Wrong(Gate.Answer(InProcessGame.Run("wait 1.1", "screen"))));
            string failed = InProcessGame.Run("wait 1.1");
            view.OnNotify(restore, ButtonComponent.ButtonState.ButtonFire);
            string cancelled = InProcessGame.Run("wait 0.1", "tap AgeGateClose", "wait 2");

            Assert.Equal("$2.99", puppies.GetComponentInChildren<Text>().text);
            Assert.False(activities.gameObject.activeSelf);
            Assert.Contains("Result=FAILED, Attempts=2}", failed);
            Assert.Contains("Result=CANCELLED, Attempts=0}", cancelled);
            // These are only the earlier restore's events, and its empty IDs show that the restore
            // reports no product.
            Assert.Equal(new[] { "started ", "ended ", "restored" }, m_Events);
            Assert.True(view.gameObject.activeSelf);
            UnityEngine.Object.DestroyImmediate(view.gameObject);
        }

        [Fact]
        public void APlainPreferenceOfAPacksKeyDoesNotOwnThePack()
        {
            // A plain PlayerPrefs entry under the purchase key must not grant the pack. Ownership
            // comes from the encrypted key checked in the first purchase test.
            PlayerPrefs.SetInt("UnityIAP_Purchased_PuppiesPack", 1);
            StartRun();

            Assert.False(Store.Instance.GetProduct("PuppiesPack").IsPurchased);
        }

        private static UIButton AddButton(StoreView view, string name)
        {
            // Builds a button named after a product, with a Text child where the view writes the
            // price.
            var button = new GameObject(name).AddComponent<UIButton>();
            button.transform.SetParent(view.transform, false);
            new GameObject("Label").AddComponent<Text>().transform.SetParent(button.transform, false);
            return button;
        }
    
        [Fact]
        public void StoreOpensFromTheMenuAndFromALockedPuppy()
        {
            // Runs the full game: open the store from the menu, close it, then tap a locked puppy.
            // The puppy tap must also open the store, with its own voiceover and without loading
            // the grooming scene.
            string output = MenuTests.Run(MenuTests.Data(), "tap MainMenu/Store", "wait 2", "tap CloseButton", "wait 1", "tap SCOUTYButton", "wait 3", "screen");

            Assert.Contains("[flurry] event Homescreen_Store_Button_Clicked\n", output);
            Assert.Contains("[audio] play Audio/VO/Store/Store_UnlockAll1", output);
            string fromPuppy = MenuTests.After(output, "> tap SCOUTYButton");
            Assert.Contains("[scene] loaded Store", fromPuppy);
            Assert.Contains("[audio] play Audio/VO/Store/Store_Scouty", fromPuppy);
            Assert.Contains("  PuppiesPack (", fromPuppy);
            Assert.DoesNotContain("[scene] loaded Grooming", output);
        }

        [Fact]
        public void WithoutTheAgeGateBuyingShowsTheSpinnerThenThePurchaseFailedDialogAndRestoringTheNothingRestoredDialog()
        {
            string data = MenuTests.Data();
            // Turning off the age gate through the remote resources file lets a tap go straight to
            // the billing. The second tap, made while the spinner is up, must not start another
            // purchase.
            System.IO.File.WriteAllText(System.IO.Path.Combine(data, "SwrveResources.json"), "{\"StoreFront\": {\"StoreFront.ShouldDisplayAgeGate\": \"false\"}}");
            string output = MenuTests.Run(data, "tap MainMenu/Store", "wait 2", "tap PuppiesPack", "wait 0.5", "tap ActivitiesPack",
                "wait 1", "screen", "tap DialogConfirm", "wait 1", "tap RestoreButton", "wait 2", "screen", "tap DialogClose", "wait 1",
                "tap CloseButton", "wait 1", "screen");

            string bought = MenuTests.After(output, "> tap PuppiesPack");
            // The exact sequence shows the spinner stays up through the ActivitiesPack tap and the
            // billing's decline, then hides.
            Assert.Contains("[spinner] shown\n> wait 0.5\n> tap ActivitiesPack\n> wait 1\n[billing] purchase PuppiesPack: failed (PaymentDeclined)\n[spinner] hidden\n", bought);
            Assert.Equal("Purchase failed", Gate.Text(bought, "DialogTitle"));
            Assert.Equal("The purchase did not go through. Please try again later.", Gate.Text(bought, "DialogMessage"));
            string restored = MenuTests.After(output, "> tap DialogConfirm");
            Assert.Contains("[scene] unloaded Dialog\n> tap RestoreButton\n[spinner] shown\n", restored);
            Assert.Equal("There are no purchases to restore.", Gate.Text(restored, "DialogMessage"));
            string closed = MenuTests.After(output, "> tap DialogClose");
            Assert.Contains("[scene] unloaded Dialog\n> tap CloseButton\n> wait 1\n[scene] unloaded Store\n", closed);
            // After the store closes, the puppy button still shows its padlock because nothing was
            // bought.
            Assert.Contains("Padlock(Clone)", MenuTests.After(closed, "SCOUTYButton"));
            Assert.DoesNotContain("Store_Buy_Clicked_ActivitiesPack", output);
        }

        /// <summary>In the in-process game on this test's fresh device (store, save).</summary>
        [Fact]
        public void APaidPurchaseThanksThePlayerClosesTheStoreAfterTheDialogAndWakesTheLockedPuppy()
        {
            // Opens the main menu additively in the in-process game, then the store. PuppiesPack
            // is marked paid before it is tapped.
            FlowManager.Instance.TriggerAction("GO_TO_MAIN_MENU", null, null, LoadSceneMode.Additive);
            InProcessGame.Run("wait 3", "tap MainMenu/Store", "wait 2");
            Billing.MarkPaidForTest("PuppiesPack");

            Assert.Contains("[scene] loaded AgeGate (additive)", InProcessGame.Run("tap PuppiesPack", "wait 0.1"));
            // The spinner appears just before the gate unloads, so the purchase starts as soon as
            // the gate is passed.
            Assert.Contains("[spinner] shown\n[scene] unloaded AgeGate\n", Gate.Pass());
            string bought = InProcessGame.Run("wait 1.5", "screen");
            Assert.Contains("[billing] purchase PuppiesPack: paid\n[spinner] hidden\n", bought);
            Assert.Equal("Thank you!", Gate.Text(bought, "DialogTitle"));
            // The store stays open while the thank-you dialog is up and unloads only after the
            // dialog is confirmed.
            Assert.DoesNotContain("[scene] unloaded Store", bought);
            string closed = InProcessGame.Run("tap DialogConfirm", "wait 1", "screen");

            Assert.Contains("[scene] unloaded Dialog\n[scene] unloaded Store\n", closed);
            string scouty = MenuTests.After(closed, "SCOUTYButton");
            // The puppy button now holds the dog, and the text up to the next button must hold no
            // padlock.
            Assert.StartsWith("SCOUTYButton (-2, 1.2)\n    Dog(Clone)", scouty);
            Assert.DoesNotContain("Padlock", scouty.Substring(0, scouty.IndexOf("CINNAPUPButton")));
        }
    }
}
