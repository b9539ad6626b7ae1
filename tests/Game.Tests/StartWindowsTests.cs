/*
 * Drives the start screen's windows through clicks on scene paths and checks the saved settings,
 * the widgets and the gold that result. Each test opens what it needs from Window_Start and closes
 * it again, since the windows and the game data are shared by every test in the "game" collection.
 * Settings are read back from the saved file, and log messages are captured to see calls that
 * leave no other trace. Tests that change gold, language, channel or save files put the old values
 * back, most of them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The start screen's windows: settings, more games, the confirm dialog, the gift code, the debug panel.</summary>
    [Collection("game")]
    public class StartWindowsTests
    {
        /// <summary>
        /// Hierarchy paths under the UI root; the DepthN folder is the layer each window opens on.
        /// </summary>
        const string Panels = "GameManager/UIRoot(Clone)/Region/Panels/";
        const string Start = Panels + "Depth0/Window_Start(Clone)/";
        const string Setting = Panels + "Depth1/Window_Setting(Clone)/";
        const string Dialog = Panels + "Depth3/Window_CW(Clone)/Dialog/";

        readonly GameFixture game;
        public StartWindowsTests(GameFixture game) { this.game = game; }

        /// <summary>
        /// The start screen's BtnCollection opens the settings window; the wait gives its opening
        /// time to run before the window is looked up.
        /// </summary>
        static Window_Setting OpenSetting()
        {
            Assert.True(Program.Click(Start + "Center/BtnCollection"));
            Program.Wait(0.4f);
            return WindowManager.Instance.GetWindow<Window_Setting>(WindowName.Window_Setting);
        }

        /// <summary>
        /// The 1.1 second wait is long enough for the window to end up inactive, as the sound test
        /// checks after calling this.
        /// </summary>
        static void CloseSetting()
        {
            Program.Click(Setting + "Right/BtnClose");
            Program.Wait(1.1f);
        }

        /// <summary>
        /// Reads the setting file from disk instead of GameDataManager.m_SettingDic, so a match
        /// proves the value was written, not only changed in memory.
        /// </summary>
        static string Saved(string key) =>
            JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("RENRINEX_Setting")).ToDictionary()[key];

        /// <summary>The messages logged while act runs, with their type.</summary>
        static List<(LogType type, string text)> Logs(Action act)
        {
            var logs = new List<(LogType, string)>();
            Application.LogCallback cb = (text, trace, type) => logs.Add((type, text));
            // The handler is removed in finally, so an exception from act still propagates and
            // leaves no callback attached to later tests.
            Application.logMessageReceived += cb;
            try { act(); } finally { Application.logMessageReceived -= cb; }
            return logs;
        }

        [Fact]
        public void SoundClickFlipsTheSavedSettingTheIconAndTheMusic()
        {
            // Sound starts on and background music is playing, so the first click has something to
            // switch off.
            GameDataManager.IsOpenSound = true;
            Window_Setting setting = OpenSetting();
            SoundManager.Instance.PlayBGM(SoundName.bgm1);

            var logs = Logs(() => { Program.Click(Setting + "Left/BtnSound"); Program.Wait(0.3f); });
            // A failing click could still leave the later checks true, so logged exceptions are
            // checked separately.
            Assert.DoesNotContain(logs, l => l.type == LogType.Exception);
            Assert.Equal("False", Saved("OpenSound"));
            Assert.Equal("set_sound_off", setting.m_SoundIcon.sprite.name);
            // The icon is dimmed to half alpha when sound is off and back to full when on,
            // compared to two decimal places.
            Assert.Equal(0.5f, setting.m_SoundIcon.color.a, 2);
            Assert.False(SoundManager.Instance.m_ASBGM.isPlaying);

            // A second click restores every effect of the first: saved "True", the on sprite and
            // the music playing again.
            Program.Click(Setting + "Left/BtnSound");
            Program.Wait(0.3f);
            Assert.Equal("True", Saved("OpenSound"));
            Assert.Equal("set_sound_on", setting.m_SoundIcon.sprite.name);
            Assert.Equal(1f, setting.m_SoundIcon.color.a, 2);
            Assert.True(SoundManager.Instance.m_ASBGM.isPlaying);
            CloseSetting();
            Assert.False(setting.gameObject.activeSelf);
        }

        /// <summary>The language cycles on Google Play and iOS builds (the channel is set here as such a build finds it).</summary>
        [Fact]
        public void LanguageClickChangesTheOpenWindowsTextsAndIsSaved()
        {
            // channelID is a private static field, set by reflection and restored in finally so
            // later tests see the build's own value.
            FieldInfo channel = typeof(EVVANOR.Tools).GetField("channelID", BindingFlags.NonPublic | BindingFlags.Static);
            object built = channel.GetValue(null);
            channel.SetValue(null, EVVANOR.ChannelID.C_GooglePlay);
            try
            {
                // Language 2 with the texts reloaded makes the window open in English before any
                // click.
                GameDataManager.Language = 2;
                LanguageManager.Instance.GetLanguageInfo();
                Window_Setting setting = OpenSetting();
                Window_Start start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
                Text title = GameObject.Find(Setting + "Left/Title").GetComponent<Text>();
                Assert.Equal("English", setting.m_LanguageText.text);
                Assert.Equal("Settings", title.text);

                // Each click moves to the next language and saves it: from 2 it goes to 6, shown
                // as 日本語, then to 1, shown as 中文.
                Program.Click(Setting + "Left/BtnLanguage");
                Assert.Equal("6", Saved("Language"));
                Assert.Equal("日本語", setting.m_LanguageText.text);
                // The start window's button image switches too, its sprite name ending with the
                // language number, so windows already open follow the change.
                Assert.Equal("playIos_btn_start_6", start.m_BtnTextImg[0].sprite.name);

                Program.Click(Setting + "Left/BtnLanguage");
                Assert.Equal("1", Saved("Language"));
                Assert.Equal("中文", setting.m_LanguageText.text);
                Assert.Equal("设置", title.text);
                Assert.Equal("playIos_btn_start_1", start.m_BtnTextImg[0].sprite.name);
            }
            finally
            {
                channel.SetValue(null, built);
                // Language 1 is reloaded before closing, so the other tests find the texts they
                // compare against.
                GameDataManager.Language = 1;
                LanguageManager.Instance.GetLanguageInfo();
                CloseSetting();
            }
        }

        [Fact]
        public void PrivacyAndTermsOpenTheirOwnPages()
        {
            OpenSetting();
            // The buttons open no page the test can see, so each is checked by the ShowWeb call it
            // logs, which names a different page per button.
            Assert.Contains(Logs(() => Program.Click(Setting + "Right/Privacy/BtnPrivacy")), l => l.text.Contains("ShowWeb(http://legal.example/privacy_cn.html)"));
            Assert.Contains(Logs(() => Program.Click(Setting + "Right/Privacy/BtnTerms")), l => l.text.Contains("ShowWeb(http://legal.example/terms_cn.html)"));
            CloseSetting();
        }

        [Fact]
        public void MoreGamesMovesItsCursorToTheChosenGameAndCloses()
        {
            Window_Start start = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            // The button's onClick is invoked directly instead of going through Program.Click with
            // a path.
            start.m_MoreGameImg.GetComponent<Button>().onClick.Invoke();
            Program.Wait(0.1f);
            const string more = Panels + "Depth1/Window_MoreGame(Clone)/";
            Window_MoreGame window = WindowManager.Instance.GetWindow<Window_MoreGame>(WindowName.Window_MoreGame);
            Assert.Equal("#2", GameObject.Find(more + "Items/IOS/Item2/Text").GetComponent<Text>().text);

            Program.Click(more + "Items/IOS/Item2");
            Program.Wait(0.6f);
            // The cursor steps 64 units down per item from 222.5263: item 2 puts it at 158.5263,
            // Btn3 at 94.5263, with a matching background sprite.
            Assert.Equal(222.5263f - 64, window.m_CursorTran.anchoredPosition.y, 2);
            Assert.Equal("game2", window.m_BgImage1.sprite.name);
            Program.Click(more + "Select/Btn3");
            Program.Wait(0.6f);
            Assert.Equal(222.5263f - 128, window.m_CursorTran.anchoredPosition.y, 2);
            Assert.Equal("game3", window.m_BgImage1.sprite.name);

            Program.Click(more + "BtnClose");
            Program.Wait(0.1f);
            // Unity's overloaded == reports a destroyed object as null, so this shows that closing
            // destroys the window.
            Assert.True(window == null);
        }

        [Fact]
        public void ConfirmDialogRunsItsCallbacksAndChecksTheGold()
        {
            int gold = GameDataManager.Gold, used = 0, finished = 0;
            // 5 gold against a cost of 10 shows only the OK panel with text 111; closing it must
            // not run the callback.
            GameDataManager.Gold = 5;
            Window_CW cw = Window_CW.OpenWindow();
            cw.ShowUseGoldConfirm(10, () => used++);
            Assert.True(cw.m_CWOkGo.activeSelf && !cw.m_CWYNGo.activeSelf);
            Assert.Equal(LanguageManager.GetText("111"), cw.m_CWContent.text);
            Assert.Equal(LanguageManager.GetText("206"), cw.m_CWOKText.text);
            Program.Click(Dialog + "BtnClose");
            Assert.False(cw.IsOpen);

            // OpenWindow hands back the same Window_CW, so cw is still checked. With 3 gold out of
            // 5, Yes runs the callback once and takes the cost: (used, gold) = (1, 2).
            Window_CW.OpenWindow().ShowUseGoldConfirm(3, () => used++);
            Assert.Equal("确定花费3个金币吗？", cw.m_CWContent.text);
            Assert.Equal(LanguageManager.GetText("203"), cw.m_CWNoText.text);
            Program.Click(Dialog + "YesNo/BtnYes");
            Assert.Equal((1, 2), (used, GameDataManager.Gold));
            Assert.False(cw.IsOpen);

            Window_CW.OpenWindow().ShowCongratulation(() => finished++);
            Assert.Equal(LanguageManager.GetText("114"), cw.m_CWTitleText.text);
            // A mask click only closes the dialog while IsClickMaskClose is true, and closing that
            // way runs the congratulation callback once.
            cw.IsClickMaskClose = false;
            Program.Click(Panels + "Depth3/Window_CW(Clone)/Mask");
            Assert.True(cw.IsOpen);
            cw.IsClickMaskClose = true;
            Program.Click(Panels + "Depth3/Window_CW(Clone)/Mask");
            Assert.Equal(1, finished);
            Assert.False(cw.IsOpen);

            GameDataManager.Gold = 10;
            Window_CW.OpenWindow().ShowSkipConfirm(8, () => used++);
            Assert.Equal(LanguageManager.GetText("208"), cw.m_CWYesText.text);
            // Gold drops from 10 to 5 after the dialog is shown, so Yes finds too little for 8:
            // the callback does not run, gold stays 5 and the dialog stays open with text 111.
            GameDataManager.Gold = 5;
            Program.Click(Dialog + "YesNo/BtnYes");
            Assert.Equal((1, 5), (used, GameDataManager.Gold));
            Assert.True(cw.IsOpen);
            Assert.Equal(LanguageManager.GetText("111"), cw.m_CWContent.text);
            Program.Click(Dialog + "BtnClose");
            GameDataManager.Gold = gold;

            int adTime = GameDataManager.LastWatchAdTime;
            // The last ad watch is set 600 seconds ahead, so the lock dialog counts down from
            // 10:00.
            GameDataManager.LastWatchAdTime = (int)EVVANOR.Tools.GetNowTimeStamp() + 600;
            cw.EndTimeLockAd();
            Assert.Equal((LanguageManager.GetText("126"), LanguageManager.GetText("206")), (cw.m_CWTitleText.text, cw.m_CWOKText.text));
            // Content is blanked so the check after the wait only passes if the window wrote the
            // countdown again, a time from 09:5x to 10:00 in front of New29's text without its
            // placeholder.
            cw.m_CWContent.text = "";
            Program.Wait(0.1f);
            Assert.EndsWith(LanguageManager.GetText("New29").Replace("{0}", ""), cw.m_CWContent.text);
            Assert.Matches("^(09:5\\d|10:00)", cw.m_CWContent.text);
            Program.Click(Dialog + "BtnClose");
            Assert.False(cw.IsOpen);
            GameDataManager.LastWatchAdTime = adTime;
        }

        [Fact]
        public void GiftCodeListedGivesItsGoldOthersAndEmptyAreRefused()
        {
            // 21 clicks on the hidden trigger reveal the gift button; Click returning true shows
            // it was found.
            for (int i = 0; i < 21; i++) Program.Click(Start + "Gift/BtnGiftTrigger");
            Assert.True(Program.Click(Start + "IosGoogleGift/BtnGift"));
            const string gift = Panels + "Depth1/Window_GiftKey(Clone)/";
            InputField input = GameObject.Find(gift + "Input").GetComponent<InputField>();
            Text floating = UIRoot.Instance.m_FloatingText;
            int before = GameDataManager.Gold, gold = before;

            // Each case gives the code and the gold it should add; gold carries over between
            // rounds, so a refused code must leave the total where the last round left it.
            foreach (var (code, golds) in new[] { ("TESTGIFT", 50), ("wrongone", 0), ("", 0) })
            {
                // The floating text is cleared each round, so Contains only sees the message from
                // this click.
                floating.text = "";
                input.text = code;
                Program.Click(gift + "BtnOk");
                Program.Wait(0.2f);
                Assert.Equal(gold + golds, GameDataManager.Gold);
                // A listed code shows New30's text with " 50"; a wrong or empty one shows New31's.
                Assert.Contains(golds > 0 ? LanguageManager.GetText("New30") + " 50" : LanguageManager.GetText("New31"), floating.text);
                gold = GameDataManager.Gold;
            }
            Program.Click(gift + "BtnClose");
            Assert.False(WindowManager.Instance.GetWindow<Window_GiftKey>(WindowName.Window_GiftKey).IsOpen);
            GameDataManager.Gold = before;
        }

        [Fact]
        public void DebugPanelDeletesTheSavesItNames()
        {
            string dir = game.SaveFolder;
            // Every save file and the in-memory settings are copied first, because the debug
            // buttons delete saves the other tests rely on.
            var files = Directory.GetFiles(dir).ToDictionary(Path.GetFileName, File.ReadAllBytes);
            var settings = GameDataManager.m_SettingDic.ToList();
            Func<string, bool> has = name => File.Exists(Path.Combine(dir, name));
            Action<int> writeMission = i => { FileManager.WriteFile("RENRINEX_1_Mission" + i, "{}"); FileManager.WriteFile("RENRINEX_1_Mission" + i + "_Bag", "{}"); };
            try
            {
                // 51 clicks on the background reveal the debug panel.
                for (int i = 0; i < 51; i++) Program.Click(Start + "CnBg");
                Assert.True(GameObject.Find(Start + "Debug").activeInHierarchy);

                writeMission(0);
                writeMission(3);
                GameDataManager.LastMission = 3;
                // With LastMission at 3, answering Yes keeps mission 3's files and answering No
                // deletes both of them, while mission 0's files stay.
                Program.Click(Start + "Debug/BtnDeleteNowMission");
                Program.Click(Dialog + "YesNo/BtnYes");
                Assert.True(has("RENRINEX_1_Mission3"));
                Program.Click(Start + "Debug/BtnDeleteNowMission");
                Program.Click(Dialog + "YesNo/BtnNo");
                Assert.False(has("RENRINEX_1_Mission3") || has("RENRINEX_1_Mission3_Bag"));
                Assert.True(has("RENRINEX_1_Mission0"));

                // This one, answered Yes, deletes mission 0's files and resets LastMission to 0.
                Program.Click(Start + "Debug/BtnDeleteMissionInfo");
                Program.Click(Dialog + "YesNo/BtnYes");
                Assert.False(has("RENRINEX_1_Mission0") || has("RENRINEX_1_Mission0_Bag"));
                Assert.Equal(0, GameDataManager.LastMission);

                int gold = GameDataManager.Gold;
                Program.Click(Start + "Debug/BtnAddGold");
                Program.Click(Start + "Debug/BtnUnlockAllReview");
                Program.Click(Start + "Debug/BtnClearAdCount");
                // The three buttons add 1000 gold, mark puzzles 0 and 8 as ended, and set the free
                // ad count to 10.
                Assert.Equal((gold + 1000, "1", "1", 10), (GameDataManager.Gold, Saved("EndPuzzle0"), Saved("EndPuzzle8"), GameDataManager.FreeAdCount));

                writeMission(5);
                GameDataManager.IsOpenSound = false;
                // Deleting infos removes mission files and the Gold key but keeps Mission0 at "1",
                // LastMission at "0" and the sound setting already in place.
                Program.Click(Start + "Debug/BtnDeleteInfos");
                Assert.False(has("RENRINEX_1_Mission5") || has("RENRINEX_1_Mission5_Bag"));
                Assert.False(GameDataManager.m_SettingDic.ContainsKey("Gold"));
                Assert.Equal(("1", "0", "False"), (Saved("Mission0"), Saved("LastMission"), Saved("OpenSound")));

                writeMission(8);
                FileManager.WriteFile("RENRINEX_SaveAchievement", "{}");
                FileManager.WriteFile("RENRINEX_Badge", "{}");
                // Clearing everything leaves only the setting file and PlayerPrefs.json, drops
                // Mission0 from the settings and keeps the language.
                Program.Click(Start + "Debug/BtnClearAll");
                Assert.DoesNotContain(Directory.GetFiles(dir).Select(Path.GetFileName), f => f != "RENRINEX_Setting" && f != "PlayerPrefs.json");
                Assert.False(GameDataManager.m_SettingDic.ContainsKey("Mission0"));
                Assert.Equal("1", Saved("Language"));
            }
            finally
            {
                // Files the test created are deleted before the copies are written back, so the
                // folder ends as it began.
                foreach (string f in Directory.GetFiles(dir)) File.Delete(f);
                foreach (var f in files) File.WriteAllBytes(Path.Combine(dir, f.Key), f.Value);
                GameDataManager.m_SettingDic.Clear();
                foreach (var kv in settings) GameDataManager.m_SettingDic[kv.Key] = kv.Value;
                // The tip and achievement managers are initialised again so they load from the
                // restored files.
                TipManager.Instance.Init("TipConfig", "Tipsword", "RENRINEX_GameTips");
                AchievementMgr.Instance.InitAchievement();
            }
        }
    }
}
