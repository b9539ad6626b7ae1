/*
 * Drives the running game's services through their public entry points and checks what they log or
 * store: the privacy prompt, analytics events, interstitial and timed ads, offline time,
 * background music, language choice and the save-and-load round trip. Logged captures every log
 * message raised while an action runs, and Count tallies the lines holding a marker, so most
 * checks compare log counts rather than internal state. All tests share one running game, so most
 * of them change global settings, preferences or save files and put them back in a finally block
 * for the tests that follow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVVANOR;
using RENRINEX;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The services under the screens: privacy, analytics, ads between rooms, server time, sound, language, saves.</summary>
    [Collection("game")]
    public class ServicesTests
    {
        /// <summary>
        /// Only its SaveFolder is used, by the save round-trip test.
        /// </summary>
        readonly GameFixture game;
        public ServicesTests(GameFixture game) { this.game = game; }

        /// <summary>The lines the game logs while the action runs (the stand-ins log every call they get).</summary>
        static List<string> Logged(Action action)
        {
            // Messages are kept in arrival order; stack trace and log type are ignored, so
            // warnings and errors count like plain logs.
            List<string> lines = new List<string>();
            Application.LogCallback log = (msg, trace, type) => lines.Add(msg);
            Application.logMessageReceived += log;
            // Unsubscribing in finally stops a failing action from leaving the handler attached,
            // where it would keep adding later tests' messages to this list.
            try { action(); }
            finally { Application.logMessageReceived -= log; }
            return lines;
        }

        /// <summary>
        /// Substring match per line: a line holding the marker twice counts once, and a marker
        /// inside a longer text still matches.
        /// </summary>
        static int Count(List<string> lines, string part) => lines.Count(l => l.Contains(part));

        [Fact]
        public void PrivacyIsAskedOnceOnAChineseSystemAndNeverOnAnother()
        {
            // System language and the consent flag are global to the running game, so both are
            // changed here and reset in finally.
            SystemLanguage system = Application.systemLanguage;
            // Zero clears any earlier consent so the dialog is allowed to appear.
            PlayerPrefs.SetInt("GamePrivacyOk", 0);
            try
            {
                Application.systemLanguage = SystemLanguage.English;
                List<string> english = Logged(() => { WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start); Program.Wait(1.5f); });
                // On a non-Chinese system no dialog is requested and the consent flag stays 0.
                Assert.Equal(0, Count(english, "ShowPrivacyDialog"));
                Assert.Equal(0, PlayerPrefs.GetInt("GamePrivacyOk"));

                Application.systemLanguage = SystemLanguage.ChineseSimplified;
                List<string> first = Logged(() => { WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start); Program.Wait(1.5f); });
                Assert.Equal(1, Count(first, "ShowPrivacyDialog"));
                // The consent line plus the flag going to 1 show the dialog's accept path ran
                // exactly once.
                Assert.Equal(1, Count(first, "同意了隐私协议"));
                Assert.Equal(1, PlayerPrefs.GetInt("GamePrivacyOk"));

                // With the flag now 1, a second opening asks nothing.
                List<string> second = Logged(() => { WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start); Program.Wait(1.5f); });
                Assert.Equal(0, Count(second, "ShowPrivacyDialog"));
            }
            finally
            {
                Application.systemLanguage = system;
                // The flag is left at 1 rather than its earlier value, so later tests that open
                // the start window see no dialog.
                PlayerPrefs.SetInt("GamePrivacyOk", 1);
            }
        }

        [Fact]
        public void AnalyticsStartTalkingDataAndSendLevelMissionAndPurchaseEvents()
        {
            // Every call runs inside one capture, with a half-second wait so delayed sends are
            // logged too.
            List<string> lines = Logged(() =>
            {
                AnalyzeInit.Init();
                GameAnalysis.SetUserLevel(3);
                GameDataManager.GetMissionDatas(1);
                // Marking these two steps in chapter 1 is expected to begin and complete mission
                // 1002.
                DataMgr.SaveDo("OpenLight");
                DataMgr.SaveDo("OpenBedRoomDoor");
                // The purchase does not succeed, so only the charge request is logged and no
                // success line follows.
                GameAnalysis.IAPBuyProduct_Analysis(1, (ok, id) => { });
                Program.Wait(0.5f);
            });
            // Chapter 1's mission data is cleared so later tests start without it; this runs only
            // if the capture did not throw.
            GameDataManager.ClearMissionDatas(1);

            Assert.Contains("[TalkingData] OnStart RENRINEX-TALKINGDATA-APPID VALDERIX", lines);
            Assert.Contains("[TalkingData] SetLevel 3", lines);
            Assert.Contains("[TalkingData] OnBegin 1002", lines);
            Assert.Contains("[TalkingData] OnCompleted 1002", lines);
            Assert.Equal(1, Count(lines, "[TalkingData] OnChargeRequest"));
            Assert.Equal(0, Count(lines, "[TalkingData] OnChargeSuccess"));
        }

        [Fact]
        public void InterstitialBetweenRoomsShowsOnceWithinItsPauseAndNotWhenAdsAreRemoved()
        {
            // Both room components sit on one throwaway object that is destroyed in finally.
            GameObject rooms = new GameObject("Rooms");
            M4ShowAd boxRoom = rooms.AddComponent<M4ShowAd>();
            MShowAd doorRoom = rooms.AddComponent<MShowAd>();
            GameDataManager.GetMissionDatas(4);
            // Log prefix of a shown interstitial; each matching line counts as one show.
            const string shown = "recieveMessageFromUnity(3,";
            try
            {
                // Six seconds let any pause left by earlier shows run out, so the first round
                // starts unblocked.
                Program.Wait(6);
                // With ads bought, the box room's call shows nothing.
                GameDataManager.IsBuyAd = true;
                Assert.Equal(0, Count(Logged(() => { boxRoom.ShowOpenBoxAd(); Program.Wait(0.5f); }), shown));

                GameDataManager.IsBuyAd = false;
                // Two rooms asking back to back give a single show, credited to the box room; the
                // door room's request falls inside the pause.
                List<string> first = Logged(() => { boxRoom.ShowOpenBoxAd(); doorRoom.ShowM6RoomDoor(); Program.Wait(0.5f); });
                Assert.Equal(1, Count(first, shown));
                Assert.Contains("[TalkingData] OnEvent 插页广告 {触发方式=M4_Room51}", first);

                Program.Wait(6);
                // After another 6 s the pause has passed, and this time the one show comes from
                // the door room.
                List<string> later = Logged(() => { boxRoom.ShowOpenBoxAd(); doorRoom.ShowM6RoomDoor(); Program.Wait(0.5f); });
                Assert.Equal(1, Count(later, shown));
                Assert.Contains("[TalkingData] OnEvent 插页广告 {触发方式=M6_Room0}", later);

                // The timed interstitial waits the ad config's InterstitialAdTime (240 s) between two shows.
                Program.Wait(241);
                Assert.Equal(1, Count(Logged(() => { AdManager.Instance.ShowInterstitialAd_WaitTime(); Program.Wait(0.5f); }), shown));
                // Trace: a show at T, then the next call at T + 230.5 s is still inside the
                // interval, so nothing shows; the call after that, at about T + 241 s, is past it.
                Program.Wait(230);
                Assert.Equal(0, Count(Logged(() => { AdManager.Instance.ShowInterstitialAd_WaitTime(); Program.Wait(0.5f); }), shown));
                Program.Wait(10);
                Assert.Equal(1, Count(Logged(() => { AdManager.Instance.ShowInterstitialAd_WaitTime(); Program.Wait(0.5f); }), shown));
            }
            finally
            {
                // Ads are reset to not bought, and the final 6 s wait lets this test's last pause
                // run out before the next test.
                GameDataManager.IsBuyAd = false;
                GameDataManager.ClearMissionDatas(4);
                UnityEngine.Object.Destroy(rooms);
                Program.Wait(6);
            }
        }

        [Fact]
        public void OfflineServerTimeIsTheLocalClockAndTheLuckyWheelRunsOnIt()
        {
            // A short wait lets the game settle its network state; this run is expected to have no
            // network.
            Program.Wait(0.5f);
            Assert.False(GetServerData.HaveNetWork);
            Assert.False(Tools.IsGetServerTime());
            // Offline, server time must fall between 900 s behind and 1 s ahead of the wall clock.
            Assert.InRange(GetServerData.NTPServerTime, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 900, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1);

            int saved = LuckyModel.LuckyDoubleBuyTime;
            try
            {
                // A deadline 60 s ahead survives FunUpdate; one 1 s in the past is reset to -1.
                LuckyModel.LuckyDoubleBuyTime = LuckyModel.Timestamp() + 60;
                LuckyModel.FunUpdate();
                Assert.True(LuckyModel.LuckyDoubleBuyTime > 0);
                LuckyModel.LuckyDoubleBuyTime = LuckyModel.Timestamp() - 1;
                LuckyModel.FunUpdate();
                Assert.Equal(-1, LuckyModel.LuckyDoubleBuyTime);
            }
            finally { LuckyModel.LuckyDoubleBuyTime = saved; }
        }

        [Fact]
        public void MusicObeysTheSavedSoundSettingAndPausesForAnAd()
        {
            // The background music source is read once, and both halves check its playing state
            // directly.
            AudioSource music = SoundManager.Instance.m_ASBGM;
            try
            {
                GameDataManager.IsOpenSound = true;
                SoundManager.Instance.PlayBGM(SoundName.bgm1);
                Assert.True(music.isPlaying);
                Assert.Equal("bgm1", music.clip.name);
                // A rewarded ad pauses the music at once, before any frame passes, and it plays
                // again after the ad's one-second wait.
                AdManager.Instance.ShowRewardAd(ok => { });
                Assert.False(music.isPlaying);
                Program.Wait(1);
                Assert.True(music.isPlaying);

                GameDataManager.IsOpenSound = false;
                // With sound off, PlayBGM still swaps the clip to bgm2 but does not start it, and
                // the end of an ad does not resume it.
                SoundManager.Instance.PauseBGM();
                SoundManager.Instance.PlayBGM(SoundName.bgm2);
                Assert.False(music.isPlaying);
                Assert.Equal("bgm2", music.clip.name);
                AdManager.Instance.ShowRewardAd(ok => { });
                Program.Wait(1);
                Assert.False(music.isPlaying);
            }
            finally
            {
                // Sound is switched back on and bgm1 restarted for later tests.
                GameDataManager.IsOpenSound = true;
                SoundManager.Instance.PlayBGM(SoundName.bgm1);
            }
        }

        [Fact]
        public void LanguageIsTheSavedOneElseTheChannelsOrTheSystems()
        {
            // Saved language, channel and system language are all restored in finally, then Init
            // reruns so the texts match the restored choice.
            int saved = GameDataManager.Language;
            EVVANOR.ChannelID channel = Tools.GetChannelID();
            SystemLanguage system = Application.systemLanguage;
            try
            {
                // A saved 2 is kept by Init and selects the text set where key 101 reads Settings.
                GameDataManager.Language = 2;
                LanguageManager.Instance.Init();
                Assert.Equal(2, GameDataManager.Language);
                Assert.Equal("Settings", LanguageManager.GetText("101"));

                // With -1 saved, Init picks 1 under this run's own channel and system language and
                // writes it back.
                GameDataManager.Language = -1;
                LanguageManager.Instance.Init();
                Assert.Equal(1, GameDataManager.Language);
                Assert.Equal("设置", LanguageManager.GetText("101"));

                // On this channel the system language decides the choice: Japanese gives 6 and
                // English gives 2.
                Tools.SetChannelID(EVVANOR.ChannelID.C_GooglePlay);
                Application.systemLanguage = SystemLanguage.Japanese;
                GameDataManager.Language = -1;
                LanguageManager.Instance.Init();
                Assert.Equal(6, GameDataManager.Language);
                Application.systemLanguage = SystemLanguage.English;
                GameDataManager.Language = -1;
                LanguageManager.Instance.Init();
                Assert.Equal(2, GameDataManager.Language);
            }
            finally
            {
                Tools.SetChannelID(channel);
                Application.systemLanguage = system;
                GameDataManager.Language = saved;
                LanguageManager.Instance.Init();
            }
        }

        /// <summary>
        /// One game runs per test run, so the second start is the game's own load path over the same save folder:
        /// GameDataManager.Init (settings, badges, books, photos, tips), the achievements' load and the chapter's load.
        /// </summary>
        [Fact]
        public void EverythingSavedIsReadBackByTheNextStartsLoad()
        {
            // The save folder is first copied to a uniquely named temp folder, so the test can
            // overwrite files and put them back afterwards.
            string keep = Path.Combine(Path.GetTempPath(), "renrinex-keep-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(keep);
            foreach (string f in Directory.GetFiles(game.SaveFolder)) File.Copy(f, Path.Combine(keep, Path.GetFileName(f)));
            try
            {
                // Each value below goes through its own save call; the next block then reloads
                // them the way a fresh start would.
                GameDataManager.Gold = 42;
                GameDataManager.Language = 2;
                GameDataManager.IsOpenSound = false;
                GameDataManager.LastMission = 2;
                GameDataManager.GetMissionDatas(2);
                GameDataManager.SaveGetBagData("RENRINEX_M1_Orange");
                DataMgr.SaveDo("TestSavedStep");
                GameDataManager.SaveBadge("TestBadgeRoom");
                GameDataManager.AddBook("TestBook");
                GameDataManager.AddPhoto("TestPhoto");
                TipManager.AddUnLockTip("0_1");
                AchievementMgr.Instance.SaveData("111", 0, 1);

                // Tips are cleared from memory before reloading, so the unlock check can only pass
                // by reading saved data.
                TipManager.Instance.ClearData();
                GameDataManager.Init();
                AchievementMgr.Instance.InitAchievement();
                // Loading the saved last chapter brings back the chapter data checked below.
                GameDataManager.GetMissionDatas(GameDataManager.LastMission);

                Assert.Equal(42, GameDataManager.Gold);
                Assert.Equal(2, GameDataManager.Language);
                Assert.False(GameDataManager.IsOpenSound);
                Assert.Equal(2, GameDataManager.LastMission);
                Assert.Contains("RENRINEX_M1_Orange", GameDataManager.m_BagData);
                Assert.True(DataMgr.IsDo("TestSavedStep"));
                Assert.True(GameDataManager.HaveBadge("TestBadgeRoom"));
                Assert.True(GameDataManager.HaveBookByName("TestBook"));
                Assert.True(GameDataManager.HavePhotoByName("TestPhoto"));
                Assert.True(TipManager.Instance.IsUnLock("0_1"));
                Assert.Equal(2, AchievementMgr.Instance.GetSaveData("111"));
            }
            finally
            {
                // PlayerPrefs.json is skipped on both delete and copy, so preference values
                // written by this test stay, while every other save file returns to its copy.
                foreach (string f in Directory.GetFiles(game.SaveFolder)) if (Path.GetFileName(f) != "PlayerPrefs.json") File.Delete(f);
                foreach (string f in Directory.GetFiles(keep)) if (Path.GetFileName(f) != "PlayerPrefs.json") File.Copy(f, Path.Combine(game.SaveFolder, Path.GetFileName(f)));
                Directory.Delete(keep, true);
                // The same reload sequence then rebuilds memory from the restored files.
                TipManager.Instance.ClearData();
                GameDataManager.Init();
                AchievementMgr.Instance.InitAchievement();
            }
        }
    }
}
