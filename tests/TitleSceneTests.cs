/*
 * Drives the title screen with Session commands, tapping as a player would, then checks the
 * panels, texts, preferences and device log lines that result. Each test starts from Play.Title, a
 * fresh engine with preferences in memory. The language, the store account, its listeners and the
 * ads outlive a test, so tests that change them undo the change in a finally block through
 * FirstLanguage or ClearStore. The private helpers read which title buttons are shown and which
 * message boxes are open, and write ranking records under the preference keys that play uses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meow2048.Plugins;
using Player;
using SyreVik.IAP;
using SyreVik.Localization;
using SyreVik.UUI;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The title screen's features (language, ranking, tutorial, credits, rating, ad removal, restore,
    /// reminder, test button), tapped as the player taps them, and the rules under them.
    /// </summary>
    public class TitleSceneTests
    {
        /// <summary>
        /// Background colours of the ranking rows: Gold for first place, Orange for third, Grey for
        /// fourth and fifth; second place is white.
        /// </summary>
        private static readonly Color Gold = new Color(1f, 0.8f, 0f);
        private static readonly Color Orange = new Color(0.97f, 0.49f, 0.18f);
        private static readonly Color Grey = new Color(0.52f, 0.52f, 0.52f);

        /// <summary>
        /// The language is process-wide: back to the first (English) for the next test.
        /// </summary>
        private static void FirstLanguage()
        {
            // Advances at most twice, so the loop ends even if no language ever localizes
            // BUTTON_OK as "OK".
            for (int i = 0; i < 2 && WelviraLocalization.Localize("BUTTON_OK") != "OK"; i++)
                WelviraLocalization.instance.ChangeToNextLanguage();
        }

        /// <summary>
        /// The store account, its listeners and the ads are process-wide: unpaid, owning nothing,
        /// no listener left on this test's buttons, ads back.
        /// </summary>
        private static void ClearStore()
        {
            // Clears the static callbacks so a later test's buttons don't fire listeners hooked up
            // by this one.
            UnityPurchaser.OnPurchaseCompleted = null;
            UnityPurchaser.OnTransactionFailed = null;
            UnityPurchaser.OnRestoreFailed = null;
            // Unpaid is the state the first test relies on when its Buy click is expected to fail.
            StandInStore.PayNextPurchase = false;
            StandInStore.OwnedProducts.Clear();
            Play.RestoreAds();
        }

        /// <summary>
        /// Whether the title's button of that name is shown.
        /// </summary>
        private static bool Shown(string name)
        {
            // Passing true includes inactive buttons, so a hidden button is still found and
            // reports false; First throws if no button has the name.
            return Play.Panel<TitlePanel>().GetComponentsInChildren<Button>(true).First(b => b.name == name).gameObject.activeSelf;
        }

        /// <summary>
        /// The texts of the open message boxes, topmost first.
        /// </summary>
        private static string[] Messages()
        {
            return Session.OpenPanels().OfType<MessageBox>().Select(m => m.Message.text).ToArray();
        }

        /// <summary>
        /// Ranking records as play would leave them: slot i gets the score and the date 2024/01/(i+1).
        /// </summary>
        private static void StoreScores(int firstSlot, params int[] scores)
        {
            // Example: StoreScores(2, 20, 300) writes score 20 with day 03 to slot 2 and score 300
            // with day 04 to slot 3, so each date matches its slot.
            for (int i = 0; i < scores.Length; i++)
            {
                int slot = firstSlot + i;
                PlayerPrefs.SetString("date_0_0_" + slot, string.Format("2024/01/{0:00}", slot + 1));
                PlayerPrefs.SetInt("score_0_0_" + slot, scores[i]);
            }
        }

        [Fact]
        public void LanguageButtonMovesRatingMessageAndBingoTextsToTheNextLanguageInTurn()
        {
            Session session = Play.Title();
            try
            {
                // One click moves to the next language; every later text check is in that
                // language.
                session.Execute("click LanguageButton");
                session.Execute("click RateButton");
                Assert.Equal("喜歡貓咪方塊嗎？請花一點時間為我們評分，謝謝！", Play.Panel<RequestRatePanel>().DescLabel.text);
                session.Execute("click LaterButton");
                // The store is unpaid here, so Buy fails, and the failure message is also shown in
                // the new language.
                session.Execute("click NoAdsButton");
                session.Execute("click BuyButton");
                MessageBox box = Play.Panel<MessageBox>();
                Assert.Equal("移除廣告失敗：付款遭到拒絕。", box.Message.text);
                session.Execute("click OkButton");

                // A second click returns to English.
                session.Execute("click LanguageButton");
                Assert.Equal("OK", WelviraLocalization.Localize("BUTTON_OK"));

                // A third click leaves English again, so the game scene's texts start in that
                // language.
                session.Execute("click LanguageButton");
                session.Execute("click StartButton");
                session.Execute("wait 1");
                // Two 256 blocks at the left of the top row; swiping left merges them into 512,
                // which opens the Bingo panel.
                Play.SetBoard(new[] { 256, 256, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 }, new[] { 0, 0, 0, 0 });
                session.Execute("swipe left");
                Assert.Equal("達成 512！貓咪們對你刮目相看。", Play.Panel<BingoPanel>().BingoText.text);
            }
            finally
            {
                // Runs even when an assert fails, because the next test expects English.
                FirstLanguage();
            }
        }

        [Fact]
        public void RankingShowsTheBestFiveOfTheStoredScoresWithRankDateAndPlaceColourEmptySlotsBlank()
        {
            Session session = Play.Title();
            // Fills slots 0 and 1; the panel still lists five rows and leaves the unused ones
            // blank.
            StoreScores(0, 900, 40);
            session.Execute("click RankingButton");
            LocalRankingItemUI[] rows = Play.Panel<LocalRankingPanel>().ContentRoot.GetComponentsInChildren<LocalRankingItemUI>();
            Assert.Equal(new[] { "1", "2", "3", "4", "5" }, rows.Select(r => r.RankingLabel.text));
            Assert.Equal(new[] { "900", "40", "", "", "" }, rows.Select(r => r.ScoreLabel.text));
            Assert.Equal(new[] { "2024/01/01", "2024/01/02", "", "", "" }, rows.Select(r => r.DateLabel.text));
            session.Execute("click CloseButton");
            Assert.Null(Play.Panel<LocalRankingPanel>());

            // Adds slots 2 to 9, ten scores in all. The panel keeps the best five in descending
            // order, and each date follows its score: 5000 sits in slot 5, so it shows day 06.
            StoreScores(2, 20, 300, 70, 5000, 10, 60, 1200, 30);
            session.Execute("click RankingButton");
            rows = Play.Panel<LocalRankingPanel>().ContentRoot.GetComponentsInChildren<LocalRankingItemUI>();
            Assert.Equal(new[] { "5000", "1200", "900", "300", "70" }, rows.Select(r => r.ScoreLabel.text));
            Assert.Equal(new[] { "2024/01/06", "2024/01/09", "2024/01/01", "2024/01/04", "2024/01/05" }, rows.Select(r => r.DateLabel.text));
            Assert.Equal(new[] { Gold, Color.white, Orange, Grey, Grey }, rows.Select(r => r.BgImage.color));
        }

        [Fact]
        public void TutorialDotFollowsThePageShownAndKeepsItAfterClosing()
        {
            Session session = Play.Title();
            session.Execute("click HelpButton");
            TutorialPanel tutorial = Play.Panel<TutorialPanel>();
            // Reads which page dot has its check image active, in dot order.
            Func<bool[]> checks = () => tutorial.PageDots.Select(d => d.CheckImage.gameObject.activeSelf).ToArray();
            Assert.Equal(new[] { true, false, false }, checks());

            session.Execute("swipe left");
            Assert.Equal(new[] { false, true, false }, checks());
            session.Execute("swipe left");
            Assert.Equal(new[] { false, false, true }, checks());
            // The third swipe left is already on the last page, so the page stays put.
            session.Execute("swipe left");
            Assert.Equal(new[] { false, false, true }, checks());
            session.Execute("swipe right");
            Assert.Equal(new[] { false, true, false }, checks());
            session.Execute("click CloseButton");
            Assert.Null(Play.Panel<TutorialPanel>());
            session.Execute("click HelpButton");
            // This still reads the captured tutorial, so the reopened panel must be the same
            // instance, still on the second page.
            Assert.Equal(new[] { false, true, false }, checks());
        }

        [Fact]
        public void CreditsOpenAndAClickClosesThem()
        {
            Session session = Play.Title();
            session.Execute("click CreditButton");
            Assert.Contains("Thank you for playing!", Play.Panel<CreditPanel>().GetComponentInChildren<Text>().text);
            // The panel closes from a click on its CloseArea, not from a button.
            session.Execute("click CloseArea");
            Assert.Null(Play.Panel<CreditPanel>());
        }

        [Fact]
        public void RateButtonAsksWithTheAppNameAndOkOpensTheStorePageAndHidesTheButton()
        {
            Session session = Play.Title();
            session.Execute("click RateButton");
            Assert.Equal("Enjoying Cat Tiles? Please take a moment to rate it. Thank you!", Play.Panel<RequestRatePanel>().DescLabel.text);

            session.Execute("click OkButton");
            Assert.Null(Play.Panel<RequestRatePanel>());
            // The store page is opened through the device, which shows up as a log line.
            Assert.True(Play.Logged("Device: OpenURL market://details?id="));
            Assert.False(Shown("RateButton"));
        }

        [Fact]
        public void EveryThirdResultAsksForARatingUntilOkOrLaterIsChosen()
        {
            // Only the fresh engine and preferences are needed; the rating requests are called
            // directly.
            Play.Title();
            List<int> asked = new List<int>();
            for (int result = 1; result <= 9; result++)
            {
                // Returns true when the call opens the rating panel; here that happens on every
                // third result.
                if (!RatingHelper.RequestResultRating())
                    continue;
                asked.Add(result);
                // Closing the panel without answering keeps the request schedule running.
                Play.Panel<RequestRatePanel>().ClosePanel();
            }
            Assert.Equal(new[] { 3, 6, 9 }, asked);

            foreach (string answer in new[] { "OkButton", "LaterButton" })
            {
                Session session = Play.Title();
                // Sets the counter to 2, so the next request is the third and asks.
                PlayerPrefs.SetInt("RC", 2);
                Assert.True(RatingHelper.RequestResultRating());
                session.Execute("click " + answer);
                // After OK or Later, six more results never ask, and the counter stays at 3.
                Assert.DoesNotContain(Enumerable.Range(0, 6), _ => RatingHelper.RequestResultRating());
                Assert.Null(Play.Panel<RequestRatePanel>());
                Assert.Equal(3, PlayerPrefs.GetInt("RC"));
            }
        }

        [Fact]
        public void NoAdsButtonBuysAfterTheLoadingPanelUnpaidFailsPaidRemovesAdsForGood()
        {
            Session session = Play.Title();
            try
            {
                session.Execute("click NoAdsButton");
                Assert.Equal("$0.99", Play.Panel<ConfirmBuyNoAdsPanel>().PriceLabel.text);
                session.Click("BuyButton");
                EngineHost.Step();
                Assert.IsType<LoadingPanel>(Session.OpenPanels()[0]);
                Assert.Null(Play.Panel<ConfirmBuyNoAdsPanel>());
                // Lets the purchase finish; the unpaid store declines it.
                session.Execute("wait 1");
                Assert.Equal(new[] { "Could not remove ads: The payment was declined." }, Messages());
                Assert.Null(Play.Panel<LoadingPanel>());
                Assert.True(PlatformPlugins.IsPlayerAdsEnabled());
                Assert.True(Shown("NoAdsButton"));
                session.Execute("click OkButton");

                // Only this next purchase succeeds.
                StandInStore.PayNextPurchase = true;
                session.Execute("click NoAdsButton");
                session.Execute("click BuyButton");
                Assert.Equal(new[] { "Ads have been removed. Thank you for your support!" }, Messages());
                Assert.False(PlatformPlugins.IsPlayerAdsEnabled());
                Assert.True(PlayerInfo.IsContinueFreeEnable());
                Assert.False(Shown("NoAdsButton"));

                // Counts the log lines so far; after ads are removed, the banner and interstitial
                // calls must add no device line.
                int seen = EngineHost.Logs.Count;
                PlatformPlugins.ShowBanner();
                PlatformPlugins.RequestInterstitialAd();
                PlatformPlugins.ShowInterstitialAd();
                Assert.DoesNotContain(EngineHost.Logs.Skip(seen), line => line.StartsWith("Device:"));
            }
            finally
            {
                // Puts back the unpaid store, the ads and the cleared listeners for the next test.
                ClearStore();
            }
        }

        [Fact]
        public void RestoreWithNothingOwnedShowsTheLocalizedReasonAndKeepsTheAds()
        {
            Session session = Play.Title();
            try
            {
                session.Execute("click NoAdsButton");
                // Nothing is owned, so restore fails and the localized reason is shown.
                session.Execute("click RestoreButton");
                Assert.Equal(new[] { "Could not restore purchases: No products are available." }, Messages());
                Assert.Null(Play.Panel<LoadingPanel>());
                Assert.True(PlatformPlugins.IsPlayerAdsEnabled());
                session.Execute("click OkButton");
                Assert.Empty(Messages());
                session.Execute("click CloseButton");
                // After OK and Close, only the title panel remains open.
                Assert.IsType<TitlePanel>(Session.OpenPanels().Single());
            }
            finally
            {
                ClearStore();
            }
        }

        [Fact]
        public void ARestoredAdRemovalTurnsAdsOffWithOneMessageAndClosesTheConfirmPanel()
        {
            Session session = Play.Title();
            try
            {
                // Owning the ad-removal product makes the restore find it.
                StandInStore.OwnedProducts.Add(UnityIAPSettings.kProductIDRemoveAdsExtra);
                session.Execute("click NoAdsButton");
                session.Execute("click RestoreButton");
                // Exactly one message, the restore notice, with no separate ad-removal message.
                Assert.Equal(new[] { "Your purchases have been restored." }, Messages());
                Assert.Null(Play.Panel<LoadingPanel>());
                Assert.Null(Play.Panel<ConfirmBuyNoAdsPanel>());
                Assert.False(PlatformPlugins.IsPlayerAdsEnabled());
                Assert.False(Shown("NoAdsButton"));
                Assert.True(PlayerInfo.IsContinueFreeEnable());
            }
            finally
            {
                ClearStore();
            }
        }

        [Fact]
        public void GoingToTheBackgroundSchedulesTheLocalizedReminder48HoursAhead()
        {
            Play.Title();
            // Going to the background schedules the reminder; 172800 seconds is 48 × 3600, that
            // is, 48 hours.
            EngineHost.ApplicationPause(true);
            Assert.Single(EngineHost.Logs, line => line ==
                "Device: com.syrevik.androidplugin.NotificationHelper.startNotification(172800, The cats miss you! Come back and merge some more.)");
        }

        [Fact]
        public void TestButtonShowsALoadedInterstitialOnlyWhileAdsAreOn()
        {
            Session session = Play.Title();
            // Loads an interstitial first, so only the ads flag decides whether the button shows
            // it.
            PlatformPlugins.RequestInterstitialAd();
            // Ads off: the click must show nothing.
            PlayerPrefs.SetInt("IS_ADS_ENABLED", 0);
            session.Execute("click TestButton");
            Assert.False(Play.Logged("Interstitial shown"));

            PlayerPrefs.SetInt("IS_ADS_ENABLED", 1);
            session.Execute("click TestButton");
            // With ads back on, the same click shows the interstitial exactly once.
            Assert.Single(EngineHost.Logs, line => line.StartsWith("Device: Interstitial shown"));
        }
    }
}
