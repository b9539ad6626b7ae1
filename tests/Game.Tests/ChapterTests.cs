/*
 * Drives chapters the way a player would: it presses the start screen's BtnStart, then checks the
 * common bar, the bag, the chat window and the gold dialogs against the saved data. Each test runs
 * inside InChapter. InChapter records gold and LastMission, clears the chapter's saves before and
 * after, and collects logged exceptions while the test body runs. The tests share the "game"
 * collection fixture, whose SaveFolder is where the per-chapter bag files are read back. Gold,
 * LastMission and the chat table are shared by the whole process, so every change a test makes is
 * undone in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>A chapter started from the start screen, and what its windows do for the mission code.</summary>
    [Collection("game")]
    public class ChapterTests
    {
        /// <summary>
        /// Scene path of the UI panels; the windows are found under its Depth0 to Depth3 children
        /// by their "(Clone)" names.
        /// </summary>
        const string Panels = "GameManager/UIRoot(Clone)/Region/Panels/";
        readonly GameFixture game;
        public ChapterTests(GameFixture game) { this.game = game; }

        /// <summary>Starts chapter <paramref name="mission"/> with BtnStart, runs the test, then goes home and clears what the chapter saved.</summary>
        void InChapter(int mission, Action test)
        {
            // Read before anything changes, so the finally block can restore both values whatever
            // the test did.
            int gold = GameDataManager.Gold, last = GameDataManager.LastMission;
            // Clearing before the start makes the chapter open as new, with an empty bag, even if
            // an earlier run left saves behind.
            GameDataManager.ClearMissionDatas(mission);
            // Set before the click, so that BtnStart opens this chapter.
            GameDataManager.LastMission = mission;
            var exceptions = new List<string>();
            // Only LogType.Exception messages are kept; errors and warnings that the game logs are
            // not counted.
            Application.LogCallback log = (message, trace, type) => { if (type == LogType.Exception) exceptions.Add(message); };
            Application.logMessageReceived += log;
            try
            {
                // The assert fails the test if the click on BtnStart does not go through.
                Assert.True(Program.Click(Panels + "Depth0/Window_Start(Clone)/Center/BtnStart"));
                // 1.5 s of play lets the chapter's windows open before the test looks for them.
                Program.Wait(1.5f);
                test();
                // The only exception on the way: the mission scene, an engine scene that is not written here.
                Assert.All(exceptions, e => Assert.Contains("MissionManager.OpenMission", e));
            }
            finally
            {
                // The handler is removed first, so exceptions logged while leaving the chapter are
                // not collected.
                Application.logMessageReceived -= log;
                // Runs even when the test failed, so the next test begins from the start screen.
                GameManager.Instance.BackToStart();
                Program.Wait(0.1f);
                // Cleared again after leaving, so the items and chats that the test saved don't
                // reach other tests.
                GameDataManager.ClearMissionDatas(mission);
                GameDataManager.LastMission = last;
                // Gold is restored last, after the chapter's saves are gone.
                GameDataManager.Gold = gold;
            }
        }

        /// <summary>
        /// Clicks the bag slot that holds the named item; the assert fails when the click does not
        /// go through.
        /// </summary>
        static void ClickItem(Window_Bag bag, string name) => Assert.True(Program.Click(bag.GetChooseItemForName(name).gameObject));

        [Fact]
        public void StartingAChapterOpensTheCommonBarAndTheBagWhoseItemsAreSavedUnderTheChapter()
        {
            // Chapter 2, so the Day text shows 2 and the bag saves to the Mission2 file.
            InChapter(2, () =>
            {
                Window_Common common = Window_Common.GetWindow();
                Window_Bag bag = Window_Bag.GetWindow();
                Assert.True(common.IsOpen && bag.IsOpen);
                Assert.False(WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start).IsOpen);
                // The Day text is language text "New6" formatted with the chapter number, here 2.
                Assert.Equal(string.Format(LanguageManager.GetText("New6"), 2), GameObject.Find(Panels + "Depth0/Window_Common(Clone)/Top/Day").GetComponent<Text>().text);
                Assert.Equal(GameDataManager.Gold.ToString(), GameObject.Find(Panels + "Depth0/Window_Common(Clone)/Top/Gold").GetComponent<Text>().text);

                bag.GetItem("RENRINEX_M1_Orange");
                Program.Wait(0.5f);
                // Each chapter's bag has its own save file under SaveFolder, named with the
                // mission number; the half-second wait above lets the save be written.
                Assert.Contains("RENRINEX_M1_Orange", File.ReadAllText(Path.Combine(game.SaveFolder, "RENRINEX_1_Mission2_Bag")));

                int resets = 0;
                // The callback only counts calls, so the test can check that one click ran it
                // once.
                common.ShowResetBtn(() => resets++);
                Assert.True(Program.Click(Panels + "Depth0/Window_Common(Clone)/Reset"));
                // GameObject.Find returns only active objects, so the null below shows that
                // HideReset switched the button off.
                common.HideReset();
                Assert.Equal(1, resets);
                Assert.Null(GameObject.Find(Panels + "Depth0/Window_Common(Clone)/Reset"));

                // Opened again, the chapter's bag comes back from its save.
                GameManager.Instance.BackToStart();
                // LastMission still holds 2 and nothing was cleared in between, so BtnStart
                // reopens the same chapter and its bag is loaded from the save.
                Assert.True(Program.Click(Panels + "Depth0/Window_Start(Clone)/Center/BtnStart"));
                Program.Wait(1.5f);
                Assert.True(Window_Bag.GetWindow().HasItem("RENRINEX_M1_Orange"));
            });
        }

        /// <summary>The key's head and tail (the data's host and part) combined become the key, whose combine the game records.</summary>
        [Fact]
        public void TwoItemsCombinedBecomeTheCompoundItemAndTheBagSavesIt()
        {
            // Chapter 4's bag starts empty, so after combining, the key must be its only item.
            InChapter(4, () =>
            {
                Window_Bag bag = Window_Bag.GetWindow();
                bag.GetItem("RENRINEX_D4KeyHead");
                bag.GetItem("RENRINEX_D4KeyTail");
                Program.Wait(0.5f);

                // Selecting the head and then pressing BtnCompound puts the bag in compound mode,
                // and the top text asks for the second item (language text 585).
                ClickItem(bag, "RENRINEX_D4KeyHead");
                Assert.True(Program.Click(Panels + "Depth0/Window_Bag(Clone)/Compound/BtnCompound"));
                Assert.Equal(LanguageManager.GetText("585"), bag.m_TopText.text);
                ClickItem(bag, "RENRINEX_D4KeyTail");
                Assert.True(bag.IsSelect("RENRINEX_D4KeyTail"));
                // The second press, with both parts chosen, combines them; the wait covers the
                // compound effect before its close button is pressed.
                Assert.True(Program.Click(Panels + "Depth0/Window_Bag(Clone)/Compound/BtnCompound"));
                Program.Wait(1.5f);
                Assert.True(Program.Click(Panels + "Depth0/Window_Bag(Clone)/CompoundComplete/BtnClose"));

                Assert.True(bag.HasItem("RENRINEX_D4Key"));
                Assert.False(bag.HasItem("RENRINEX_D4KeyHead") || bag.HasItem("RENRINEX_D4KeyTail"));
                // m_BagData holds only the new key, so both parts left the saved bag data as well
                // as the window.
                Assert.Equal(new[] { "RENRINEX_D4Key" }, GameDataManager.m_BagData);
                // The combine is recorded as done under "Combine_" followed by the result's name.
                Assert.True(DataMgr.IsDo("Combine_RENRINEX_D4Key"));
                Assert.Contains("RENRINEX_D4Key", File.ReadAllText(Path.Combine(game.SaveFolder, "RENRINEX_1_Mission4_Bag")));
            });
        }

        [Fact]
        public void ChatAnswerGivesItsItemRunsTheCallbackAndTheSavedChatDoesNotStartAgain()
        {
            // T_Ask has one choice: the answer text L_1003, which leads on to paragraph T_After
            // and gives the item named in ChooseGetSetItem. T_After has no choices.
            var chats = new[]
            {
                new ChatDataItem { ID = "T_Ask", ChatIDS = new[] { "10_1" }, OverChoose = new[] { "L_1003:T_After" }, ChooseLeftTipText = new string[0], ChooseGetSetItem = new[] { "G_RENRINEX_Pills" } },
                new ChatDataItem { ID = "T_After", ChatIDS = new[] { "14_1" }, OverChoose = new string[0], ChooseLeftTipText = new string[0], ChooseGetSetItem = new string[0] },
            };
            // The two paragraphs are added to the game's shared chat table for this test only and
            // removed in the finally block below.
            foreach (var c in chats) GameDataManager.m_ChatParagraphDic.Add(c.ID, c);
            try
            {
                InChapter(4, () =>
                {
                    string chat = Panels + "Depth2/Window_Chat(Clone)/";
                    var ends = new List<string>();
                    // Each end of a paragraph is recorded as its AnswerID, with " last" appended
                    // when it closes the chat.
                    Window_Chat.CanStart("T_Ask", e => ends.Add(e.AnswerID + (e.IsLast ? " last" : "")));
                    Program.Wait(1);
                    Assert.Equal(LanguageManager.GetText("10_1"), GameObject.Find(chat + "Content").GetComponent<Text>().text);
                    // Tapping the mask moves from the paragraph's text to its answers; with one
                    // OverChoose entry, only Answer0 exists.
                    Assert.True(Program.Click(chat + "Mask"));
                    Assert.Equal(LanguageManager.GetText("L_1003"), GameObject.Find(chat + "Answer/Answer0/Text").GetComponent<Text>().text);
                    Assert.Null(GameObject.Find(chat + "Answer/Answer1"));

                    // Choosing the answer gives the item at once and reports the answer before the
                    // next paragraph shows.
                    Assert.True(Program.Click(chat + "Answer/Answer0"));
                    Assert.True(Window_Bag.GetWindow().HasItem("RENRINEX_Pills"));
                    Assert.Equal(new[] { "L_1003" }, ends);
                    Program.Wait(1);
                    Assert.Equal(LanguageManager.GetText("14_1"), GameObject.Find(chat + "Content").GetComponent<Text>().text);
                    Assert.True(Program.Click(chat + "Mask"));

                    // T_After has no choices, so its end adds no answer text and records only "
                    // last".
                    Assert.Equal(new[] { "L_1003", " last" }, ends);
                    Assert.False(Window_Chat.GetWindow().IsOpen);
                    Assert.True(DataMgr.IsDo("T_Ask") && DataMgr.IsDo("L_1003"));
                    // Once saved, the paragraph can't start again: CanStart now returns null.
                    Assert.Null(Window_Chat.CanStart("T_Ask"));
                });
            }
            finally
            {
                // Leaves the chat table as it was, even if the chapter failed.
                foreach (var c in chats) GameDataManager.m_ChatParagraphDic.Remove(c.ID);
            }
        }

        [Fact]
        public void SkipPaysItsPriceAfterTheCallbackAndSkipOrHintWithTooLittleGoldShowGoldNotEnough()
        {
            // Mission 0's tips are cleared so that tip 0_1 starts locked for the purchase at the
            // end.
            TipManager.Instance.ClearDataByMission(0);
            InChapter(0, () =>
            {
                string cw = Panels + "Depth3/Window_CW(Clone)/Dialog/";
                // The gold amounts below are set relative to this skip price: one under it, then
                // one over it.
                int price = GameDataManager.GetSkipGoldByID("T_Skip"), skips = 0;
                Window_Common common = Window_Common.GetWindow();
                // As ComponentSkip shows the bar's skip for its lock.
                common.ShowSkipBtn(price, () => { skips++; common.HideSkipBtn(); });

                // One gold short. The confirm dialog still names the price, but saying yes only
                // brings the gold-not-enough text.
                GameDataManager.Gold = price - 1;
                Assert.True(Program.Click(Panels + "Depth0/Window_Common(Clone)/Skip"));
                Assert.Contains(price.ToString(), GameObject.Find(cw + "Content").GetComponent<Text>().text);
                Assert.True(Program.Click(cw + "YesNo/BtnYes"));
                Assert.Equal(LanguageManager.GetText(((int)TextID.GoldNotEnough).ToString()), GameObject.Find(cw + "Content").GetComponent<Text>().text);
                // Nothing was charged and the callback did not run.
                Assert.Equal((0, price - 1), (skips, GameDataManager.Gold));
                Assert.True(Program.Click(cw + "BtnClose"));

                // With one gold more than the price, yes charges the price and leaves 1; for
                // example, 11 gold with a price of 10 leaves 1.
                GameDataManager.Gold = price + 1;
                Assert.True(Program.Click(Panels + "Depth0/Window_Common(Clone)/Skip"));
                Assert.True(Program.Click(cw + "YesNo/BtnYes"));
                Assert.Equal((1, 1), (skips, GameDataManager.Gold));
                // The callback's HideSkipBtn turned the bar's skip text off.
                Assert.False(common.m_SkipText.enabled);

                // The tip bought with too little gold: gold-not-enough instead, nothing charged or unlocked.
                GameDataManager.Gold = 0;
                Assert.True(Program.Click(Panels + "Depth0/Window_Common(Clone)/Top/BtnHelp"));
                // With no gold, the buy button closes the tip window and shows the gold dialog
                // instead.
                Assert.True(Program.Click(Panels + "Depth1/Window_AlreadyBuyTip(Clone)/FirstBuyPanel/BtnBuy"));
                Assert.False(Window_AlreadyBuyTip.GetWindow().IsOpen);
                Assert.Equal(LanguageManager.GetText(((int)TextID.GoldNotEnough).ToString()), GameObject.Find(cw + "Content").GetComponent<Text>().text);
                Assert.Equal(0, GameDataManager.Gold);
                Assert.False(TipManager.Instance.IsUnLock("0_1"));
                Assert.True(Program.Click(cw + "BtnClose"));
            });
        }
    }
}
