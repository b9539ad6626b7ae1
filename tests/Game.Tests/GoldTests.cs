/*
 * Drives the gold economy through the running game's UI and static managers: it clicks store,
 * offer, wheel and bar buttons by hierarchy path, plays the channel's pay answers by hand, and
 * checks gold totals, texts and saved flags. Every test runs in turn on the one shared game, so
 * each test sets the statics it reads (gold, first-buy flags, offer time, ad and spin counts)
 * before it starts and restores them in a finally block. Logs records Unity log lines during an
 * action so a test can check for SDK calls and exceptions. ForgetPurchases clears what a paid
 * answer saves, so later tests see an unpaid player.
 */
using System;
using System.Collections.Generic;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Gold: the store, the 1+1 offer, pending purchases, the lucky wheel, free gold for an ad.</summary>
    [Collection("game")]
    public class GoldTests
    {
        /// <summary>
        /// Windows are found with GameObject.Find on full hierarchy paths, so renaming the UI root
        /// or a depth node breaks every lookup built from these prefixes.
        /// </summary>
        const string Panels = "GameManager/UIRoot(Clone)/Region/Panels/";
        const string Store = Panels + "Depth2/Window_Store(Clone)/";
        const string Lucky = Panels + "Depth2/Window_Lucky(Clone)/";

        /// <summary>
        /// The fixture is taken only so xUnit starts the shared game before this class runs; the
        /// instance is not kept.
        /// </summary>
        public GoldTests(GameFixture game) { }

        /// <summary>
        /// Throws if the path is missing or has no Text, which fails the test at that lookup.
        /// </summary>
        static string TextAt(string path) => GameObject.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// Each entry is the log type, a space, then the text, for example "Log [QuickSDK] pay 1".
        /// The StartsWith("Exception") checks depend on this format.
        /// </summary>
        static List<string> Logs(Action act)
        {
            var logs = new List<string>();
            Application.LogCallback cb = (text, trace, type) => logs.Add(type + " " + text);
            Application.logMessageReceived += cb;
            // Removing the callback in finally keeps a failed action from leaving it attached for
            // later tests.
            try { act(); } finally { Application.logMessageReceived -= cb; }
            return logs;
        }

        /// <summary>Purchase flags a paid answer saves, put back so that other tests see an unpaid player.</summary>
        static void ForgetPurchases()
        {
            // The store is closed before the flags are reset, and the short wait below lets that
            // frame run.
            WindowManager.Instance.CloseWindow(WindowName.Window_Store, true);
            IAPManager.SaveIAPSetting("IAPBuy", "0");
            GameDataManager.SaveSetting("BuyItem", "0");
            // -1 is the offer time the code sets once the 1+1 offer is used, so this ends any
            // running offer.
            GameDataManager.LuckyDoubleBuyTime = -1;
            Program.Wait(0.1f);
        }

        [Fact]
        public void StoreBuyIsAnsweredUnpaidAndAPaidAnswerAddsTheGoldWithEachBonusOnce()
        {
            // Gold starts at 5, item 1's first-buy bonus is still open, and no offer is running.
            GameDataManager.Gold = 5;
            GameDataManager.SaveSetting("FirstBuy1", "");
            GameDataManager.LuckyDoubleBuyTime = -1;
            Text floating = UIRoot.Instance.m_FloatingText;
            try
            {
                Assert.True(Program.Click(Panels + "Depth0/Window_Start(Clone)/BtnStore"));
                Assert.Equal(("6金币", "¥6.00", "70金币", "¥50.00", "5"), (TextAt(Store + "Items/Item1/Title"), TextAt(Store + "Items/Item1/Price"),
                    TextAt(Store + "Items/Item4/Title"), TextAt(Store + "Items/Item4/Price"), TextAt(Store + "Gold/Count")));
                Assert.Equal("首次购买加送3个", TextAt(Store + "Items/Item1/FirstBuy/Text"));

                // Two rounds check that a repeated buy with only the unpaid answer shows the
                // unpaid text each time and leaves gold at 5.
                for (int i = 0; i < 2; i++)
                {
                    // Clearing the text first ensures the assertion sees only the text set in this
                    // round.
                    floating.text = "";
                    var logs = Logs(() => { Program.Click(Store + "Items/Item1"); Program.Wait(0.2f); });
                    Assert.Contains("Log [QuickSDK] pay 1", logs);
                    Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
                    Assert.Equal(LanguageManager.GetText("103"), floating.text);
                    Assert.Equal(5, GameDataManager.Gold);
                }
                // Changing gold while the store is open must update its count at once.
                GameDataManager.Gold = 7;
                Assert.Equal("7", TextAt(Store + "Gold/Count"));
                Program.Click(Store + "BtnClose");

                // The offer ends 7200 s from now. The timer reads 02:00:00, or 01:59:5x if a
                // second has passed, and the pattern accepts both.
                GameDataManager.LuckyDoubleBuyTime = LuckyModel.Timestamp() + 7200;
                LuckyModel.Open1Buy1();
                Assert.Matches("^(02:00:00|01:59:5)", TextAt(Panels + "Depth2/Window_1Buy1(Clone)/Offer/Time"));
                Program.Click(Panels + "Depth2/Window_1Buy1(Clone)/Offer/BtnGoShop");
                Window_Store store = Window_Store.GetWindow();
                Assert.False(WindowManager.Instance.GetWindow<Window_1Buy1>(WindowName.Window_1Buy1).IsOpen);
                Assert.True(store.IsOpen && store.m_OneBuyOneObj.activeSelf);
                Assert.Matches("^(02:00:00|01:59:5)", store.m_OneBuyOneTxt.text);
                Assert.Equal("限时特惠加送3个", TextAt(Store + "Items/Item1/Double/Text"));

                // Item 2 during the offer gives 7 + 14 + 14 = 35, its gold counted twice. That
                // purchase uses up the offer, so item 1 then gives 35 + 6 + 3, with only its
                // first-buy 3.
                foreach (var (item, gold) in new[] { (2, 7 + 14 + 14), (1, 35 + 6 + 3) })
                {
                    store.m_StoreItems[item - 1].GetComponent<Button>().onClick.Invoke();
                    // The channel's paid answer, given by the test before the stand-in's unpaid one comes a frame later.
                    VALDERIXQuickAdapter.Adapter.onPayResult(0, item.ToString(), "test-order");
                    // The wait lets the later unpaid answer run too. The total must not change, so
                    // each order adds gold once.
                    Program.Wait(0.2f);
                    Assert.Equal(gold, GameDataManager.Gold);
                    Assert.Equal(gold.ToString(), store.m_GoldCount.text);
                }
                // 9 is the 6 + 3 of the last purchase.
                Assert.Equal(LanguageManager.GetText("110").Replace("[num]", "9"), floating.text);
                Assert.Equal((-1, "1"), (GameDataManager.LuckyDoubleBuyTime, GameDataManager.GetSetttingData("FirstBuy1", "")));
                Assert.False(store.m_OneBuyOneObj.activeSelf || store.m_StoreItems[0].gameObject.activeSelf);
                Assert.True(IAPManager.Instance.IsIAPBuy);
            }
            finally
            {
                // Runs even when an assertion fails, so later tests never inherit a paid state.
                ForgetPurchases();
            }
        }

        [Fact]
        public void PendingPurchaseIsDeliveredThroughTheClosedStoreAndGiftRewardsTakeEachBonusOnce()
        {
            // Reset at the start as well, in case an earlier test left purchase flags behind.
            ForgetPurchases();
            GameDataManager.Gold = 5;
            // Item 2's first-buy bonus counts as already taken, so the order below adds only 14: 5
            // + 14 = 19.
            GameDataManager.SaveSetting("FirstBuy2", "1");
            try
            {
                // The channel hands on an order paid while no buy was waiting for it.
                VALDERIXQuickAdapter.Adapter.OnExtraGameData(false, "2");
                Window_Store store = Window_Store.GetWindow();
                // The order is delivered although the store window exists closed and inactive.
                Assert.False(store == null || store.IsOpen || store.gameObject.activeSelf);
                Assert.Equal(19, GameDataManager.Gold);
                Assert.Equal(LanguageManager.GetText("110").Replace("[num]", "14"), UIRoot.Instance.m_FloatingText.text);

                GameDataManager.SaveSetting("FirstBuy1", "");
                GameDataManager.LuckyDoubleBuyTime = LuckyModel.Timestamp() + 60;
                // With first-buy and the offer both open, the first item-1 result gives 6 + 3 + 3
                // and uses up both bonuses; the second gives a plain 6, for a total of 37.
                StoreFactory.UpdateData(new IAPResult(1));
                StoreFactory.UpdateData(new IAPResult(1));
                Assert.Equal(19 + 6 + 3 + 3 + 6, GameDataManager.Gold);
                Assert.Equal(-1, GameDataManager.LuckyDoubleBuyTime);
            }
            finally
            {
                ForgetPurchases();
            }
        }

        [Fact]
        public void LuckySpinAfterTheVideoUnlockGivesItsPrizeAndUsesTheLastCount()
        {
            // One spin is left, so the wheel first shows the video unlock instead of the start
            // button.
            GameDataManager.Gold = 5;
            GameDataManager.LuckyCount = 1;
            Text floating = UIRoot.Instance.m_FloatingText;
            Window_Common.OpenWindow();
            Assert.True(Program.Click(Panels + "Depth0/Window_Common(Clone)/Top/BtnLucky"));
            Window_Lucky lucky = WindowManager.Instance.GetWindow<Window_Lucky>(WindowName.Window_Lucky);
            Assert.True(lucky.m_LockVidoBtn.gameObject.activeSelf && !lucky.m_BtnStart.gameObject.activeSelf);
            Assert.Equal("剩余抽奖次数:1", lucky.m_SyCountText.text);

            Program.Click(Lucky + "BtnLockVideo");
            // The wait lets the ad answer arrive, which swaps the unlock button for start.
            Program.Wait(0.2f);
            Assert.True(lucky.m_BtnStart.gameObject.activeSelf && !lucky.m_LockVidoBtn.gameObject.activeSelf);

            var logs = Logs(() =>
            {
                Program.Click(Lucky + "BtnStart");
                // The spin count drops to 0 and both buttons hide as soon as start is clicked,
                // before the spin ends.
                Assert.False(lucky.m_BtnStart.gameObject.activeSelf || lucky.m_CloseBtn.gameObject.activeSelf);
                Assert.Equal(0, GameDataManager.LuckyCount);
                // Twelve seconds covers the whole spin. The wait runs inside Logs so exceptions
                // raised during the spin are caught.
                Program.Wait(12);
            });
            Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
            // The prize is read from the gold difference and must be one of the wheel's four
            // amounts.
            int prize = GameDataManager.Gold - 5;
            Assert.Contains(prize, new[] { 1, 2, 5, 10 });
            Assert.Equal("获得" + prize + "金币", floating.text);
            Assert.True(lucky.m_CloseBtn.gameObject.activeSelf);
            // With no spins left, start, unlock and the count text are hidden, and only the
            // out-of-spins text stays.
            Assert.False(lucky.m_BtnStart.gameObject.activeSelf || lucky.m_LockVidoBtn.gameObject.activeSelf || lucky.m_SyCountText.gameObject.activeSelf);
            Assert.Equal("抽奖次数已用完（每日0点刷新）", lucky.m_NotCountText.text);

            Program.Click(Lucky + "BtnClose");
            Assert.False(lucky.IsOpen);
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
        }

        [Fact]
        public void FreeGoldAdAddsTheGoldItNamesAndWithNoFreeAdsLeftShowsTheCooldownOrTheConnectionFailure()
        {
            const string Dialog = Panels + "Depth3/Window_CW(Clone)/Dialog/";
            // The bar's free-gold button, as it is bound (shown on Google Play and iOS builds in place of the lucky wheel's).
            Button freeGold = Window_Common.OpenWindow().m_FreeGoldGo.GetComponent<Button>();
            // Saved so the finally block can restore the server-time flag that this test flips.
            bool serverTime = EVVANOR.GetServerData.IsGetServerTime;
            GameDataManager.Gold = 5;
            // One free ad is left, so the first click offers it.
            GameDataManager.FreeAdCount = 1;
            try
            {
                freeGold.onClick.Invoke();
                Window_CW cw = WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW);
                Assert.Equal(string.Format(LanguageManager.GetText("New13"), 1), cw.m_CWContent.text);
                Assert.Equal((LanguageManager.GetText("205"), LanguageManager.GetText("215")), (cw.m_CWTitleText.text, cw.m_CWYesText.text));
                var logs = Logs(() => { Program.Click(Dialog + "YesNo/BtnYes"); Program.Wait(0.2f); });
                Assert.DoesNotContain(logs, l => l.StartsWith("Exception"));
                // Confirms the ad request reached the platform call, whose log line holds this
                // prefix.
                Assert.Contains(logs, l => l.Contains("recieveMessageFromUnity(2,"));
                // The ad adds 1 gold and uses the last free ad.
                Assert.Equal((6, 0), (GameDataManager.Gold, GameDataManager.FreeAdCount));
                Assert.Equal(LanguageManager.GetText("110").Replace("[num]", "1"), UIRoot.Instance.m_FloatingText.text);
                // The next free ad is set 12 h ahead, and the range allows one second to pass
                // between setting and checking.
                Assert.InRange(GameDataManager.LastWatchAdTime - LuckyModel.Timestamp(), 12 * 3600 - 1, 12 * 3600);

                // With no free ads left and no server time, the dialog shows the failure title
                // instead of a cooldown.
                EVVANOR.GetServerData.IsGetServerTime = false;
                freeGold.onClick.Invoke();
                Assert.Equal(LanguageManager.GetText("112"), cw.m_CWTitleText.text);
                Program.Click(Dialog + "BtnClose");
                EVVANOR.GetServerData.IsGetServerTime = true;
                freeGold.onClick.Invoke();
                // With server time back, the cooldown dialog shows the remaining wait, close to
                // 12:00:00.
                Program.Wait(0.1f);
                Assert.Equal(LanguageManager.GetText("126"), cw.m_CWTitleText.text);
                Assert.Matches("^(11:59:5|12:00:00)", cw.m_CWContent.text);
                Program.Click(Dialog + "BtnClose");
                // Neither failure path adds gold.
                Assert.Equal(6, GameDataManager.Gold);
            }
            finally
            {
                EVVANOR.GetServerData.IsGetServerTime = serverTime;
                GameDataManager.ResetFreeAdCount();
                WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            }
        }
    }
}
