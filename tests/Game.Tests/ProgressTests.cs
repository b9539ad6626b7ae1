/*
 * Runs end-to-end checks against the live game held by the shared "game" fixture: each test drives
 * real windows by clicking hierarchy paths and waiting between clicks, then asserts on window
 * fields, GameDataManager state and save files. Every test first takes a Saves snapshot in a using
 * declaration, so whatever it writes or clears is rolled back when the method returns, even after
 * a failed assert. OpenArchive and CloseArchive bracket the tests that reach the archive viewers
 * through the start screen's collection button. Tests in one xUnit collection don't run in
 * parallel, which lets them share this global state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Progress: replaying chapters, achievements, the book and photo viewers, badges and the end screen.</summary>
    [Collection("game")]
    public class ProgressTests
    {
        /// <summary>
        /// Hierarchy paths passed to Program.Click; Start and Setting prefix the cloned start and
        /// settings windows and each test appends child names.
        /// </summary>
        const string Panels = "GameManager/UIRoot(Clone)/Region/Panels/";
        const string Start = Panels + "Depth0/Window_Start(Clone)/";
        const string Setting = Panels + "Depth1/Window_Setting(Clone)/";

        readonly GameFixture game;
        public ProgressTests(GameFixture game) { this.game = game; }

        /// <summary>Keeps the saves (files, settings, badges, books, photos, achievements) and puts them back when disposed.</summary>
        sealed class Saves : IDisposable
        {
            readonly string dir;
            readonly Dictionary<string, byte[]> files;
            /// <summary>
            /// Field initializers run before the constructor body, and ToList copies the entries,
            /// so later Clear calls on the live collections leave these snapshots intact.
            /// </summary>
            readonly List<KeyValuePair<string, string>> settings = GameDataManager.m_SettingDic.ToList();
            readonly List<KeyValuePair<string, string>> badges = GameDataManager.m_BadgeData.ToList();
            readonly List<BookItemData> books = GameDataManager.GetBooks().ToList(), photos = GameDataManager.GetPhotos().ToList();

            public Saves(GameFixture game)
            {
                dir = game.SaveFolder;
                // Reads each file directly in the save folder into memory, keyed by file name;
                // subfolders are not included.
                files = Directory.GetFiles(dir).ToDictionary(Path.GetFileName, File.ReadAllBytes);
            }

            public void Dispose()
            {
                // Deleting first removes any file the test created, such as a review save, before
                // the snapshot is written back byte for byte.
                foreach (string f in Directory.GetFiles(dir)) File.Delete(f);
                foreach (var f in files) File.WriteAllBytes(Path.Combine(dir, f.Key), f.Value);
                GameDataManager.m_SettingDic.Clear();
                foreach (var kv in settings) GameDataManager.m_SettingDic[kv.Key] = kv.Value;
                GameDataManager.m_BadgeData.Clear();
                foreach (var kv in badges) GameDataManager.m_BadgeData[kv.Key] = kv.Value;
                // Books and photos are refilled into the lists GetBooks and GetPhotos return, the
                // same lists the tests clear.
                GameDataManager.GetBooks().Clear();
                GameDataManager.GetBooks().AddRange(books);
                GameDataManager.GetPhotos().Clear();
                GameDataManager.GetPhotos().AddRange(photos);
                // Runs last, once files and in-memory data are back to their snapshot.
                AchievementMgr.Instance.InitAchievement();
            }
        }

        static T Window<T>(WindowName name) where T : WindowBase => WindowManager.Instance.GetWindow<T>(name);

        static void OpenArchive()
        {
            // The 0.4 s wait lets the settings window open before its archive button is clicked;
            // each click is asserted so a missing path fails here.
            Assert.True(Program.Click(Start + "Center/BtnCollection"));
            Program.Wait(0.4f);
            Assert.True(Program.Click(Setting + "Right/BtnArchive"));
        }

        static void CloseArchive()
        {
            // These clicks are not asserted, so it can run from finally blocks whatever state the
            // test stopped in; the 1.1 s wait lets the windows close before the next step.
            Program.Click(Setting + "Archive/BtnClose");
            Program.Click(Setting + "Right/BtnClose");
            Program.Wait(1.1f);
        }

        [Fact]
        public void ReviewReplaysAFinishedChapterOnly()
        {
            using var saves = new Saves(game);
            // Writes a finished chapter 5 save and an identical review copy; the test shows the
            // copy is removed when review starts and rebuilt by a save, while the main file stays
            // unchanged.
            FileManager.WriteFile("RENRINEX_1_Mission5", "{\"keys\":[\"M5_EndPuzzle\"],\"values\":[\"1\"]}");
            FileManager.WriteFile("Review_RENRINEX_1_Mission5", "{\"keys\":[\"M5_EndPuzzle\"],\"values\":[\"1\"]}");
            int last = GameDataManager.LastMission;
            const string review = Panels + "Depth1/Window_Review(Clone)/";
            try
            {
                Program.Click(Start + "Center/BtnReview");
                Window_Review window = Window<Window_Review>(WindowName.Window_Review);
                // Chapter 5's image is shown and chapter 6's is not, so only chapter 5 counts as
                // finished.
                Assert.True(window.m_Images[5].gameObject.activeSelf);
                Assert.False(window.m_Images[6].gameObject.activeSelf);

                // Tapping the unfinished chapter must not enter review and shows the New2 floating
                // text instead.
                Program.Click(review + "Chapters/Lv6");
                Assert.False(GameDataManager.IsReview);
                Assert.Equal(LanguageManager.GetText("New2"), UIRoot.Instance.m_FloatingText.text);

                // A pending temporary badge is planted to show that starting a review empties
                // m_BadgeDataTemp.
                GameDataManager.m_BadgeDataTemp["4"] = "1";
                Program.Click(review + "Chapters/Lv5");
                Assert.True(GameDataManager.IsReview);
                Assert.Equal(5, GameDataManager.LastMission);
                Assert.Empty(GameDataManager.m_BadgeDataTemp);
                Assert.False(File.Exists(Path.Combine(game.SaveFolder, "Review_RENRINEX_1_Mission5")));
                DataMgr.SaveDo("Door");
                Assert.True(File.Exists(Path.Combine(game.SaveFolder, "Review_RENRINEX_1_Mission5")));
                Assert.Equal("{\"keys\":[\"M5_EndPuzzle\"],\"values\":[\"1\"]}", FileManager.ReadFile("RENRINEX_1_Mission5"));

                // After 1.1 s the start and review windows are closed and chapter 5 runs in
                // review, its day label formatted from 5.
                Program.Wait(1.1f);
                Assert.False(Window<Window_Start>(WindowName.Window_Start).IsOpen || window.IsOpen);
                Assert.True(Window_Common.GetWindow().IsOpen && Window_Bag.GetWindow().IsOpen);
                Assert.Equal(string.Format(LanguageManager.GetText("New6"), 5), Window_Common.GetWindow().m_DayText.text);
                Assert.Equal(MissionName.Mission5, MissionManager.Instance.m_NowMissionName);
            }
            finally
            {
                // Returns to the start screen and hides the black overlay at once, then checks
                // review mode ended and LastMission is back to its earlier value.
                GameManager.Instance.BackToStart();
                UIRoot.Instance.HideBlack(0);
                Program.Wait(0.1f);
                Assert.False(GameDataManager.IsReview);
                Assert.Equal(last, GameDataManager.LastMission);
            }
        }

        [Fact]
        public void AchievementIsEarnedOnceAndListedWithItsHint()
        {
            using var saves = new Saves(game);
            AchievementMgr mgr = AchievementMgr.Instance;
            mgr.Clear();
            GameDataManager.AchievementDot = 0;

            // Showing the same achievement twice raises the dot count only once; the save file
            // holds 2 as the value for key 116.
            mgr.ShowAchievement("116");
            mgr.ShowAchievement("116");
            Assert.Equal(1, GameDataManager.AchievementDot);
            Assert.Contains("\"116\"],\"values\":[2]", FileManager.ReadFile("RENRINEX_SaveAchievement"));
            string banner = LanguageManager.GetText("A1") + LanguageManager.GetText("Ach116");
            // Polls at most 100 times at 0.1 s, about 10 s, for the banner text, then allows 0.6 s
            // more so it has settled at y 256.
            for (int i = 0; i < 100 && mgr.m_AchievementText.text != banner; i++) Program.Wait(0.1f);
            Program.Wait(0.6f);
            Assert.Equal(banner, mgr.m_AchievementText.text);
            Assert.Equal(256f, mgr.m_AchievementRt.anchoredPosition.y, 1);

            OpenArchive();
            GameObject dot = Window<Window_Setting>(WindowName.Window_Setting).m_AchievementDot;
            Assert.True(dot.activeSelf);
            Program.Click(Setting + "Archive/BtnAchievement");
            Window_Achievement window = Window<Window_Achievement>(WindowName.Window_Achievement);
            // Opening the list shows one of 11 earned and resets the dot count, which also hides
            // the settings window's dot.
            Assert.Equal("(1/11)", window.m_NumText.text);
            Assert.Equal(0, GameDataManager.AchievementDot);
            Assert.False(dot.activeSelf);
            AchievementItem[] rows = window.m_Content.GetComponentsInChildren<AchievementItem>();
            Assert.Equal(11, rows.Length);
            // The earned achievement is the last of the 11 rows and shows its name, description
            // and OK mark.
            AchievementItem earned = rows.Last();
            Assert.Equal((LanguageManager.GetText("Ach116"), LanguageManager.GetText("Ach116Des")), (earned.m_NameText.text, earned.m_DesText.text));
            Assert.True(earned.m_AchieveOKGo.activeSelf);

            AchievementItem hidden = rows[0];
            Assert.Equal(("? ? ?", "? ? ? ? ? ?"), (hidden.m_NameText.text, hidden.m_DesText.text));
            // The first row's ad button reveals only its description, Ach111Des, keeps the name
            // hidden, and saves 1 under key 111 without marking it earned.
            Program.Click(hidden.m_ADBtnGo);
            Program.Wait(0.5f);
            Assert.Equal(("? ? ?", LanguageManager.GetText("Ach111Des")), (hidden.m_NameText.text, hidden.m_DesText.text));
            Assert.False(hidden.m_TipGo.activeSelf || hidden.m_AchieveOKGo.activeSelf);
            Assert.Equal(1, mgr.GetSaveData("111"));

            Program.Click(Panels + "Depth2/Window_Achievement(Clone)/BtnClose");
            Assert.False(window.IsOpen);
            CloseArchive();
            // With the archive closed, the 3 s wait lets the banner reach y 425.
            Program.Wait(3f);
            Assert.Equal(425f, mgr.m_AchievementRt.anchoredPosition.y, 1);
        }

        /// <summary>A book page found in a chapter through OperationGetBook, built as its scene holds it, then read in Window_Book.</summary>
        [Fact]
        public void FoundBookPageIsShownInTheBookViewer()
        {
            using var saves = new Saves(game);
            // Starts with no books and a zero diary dot, loads the current chapter's data and
            // opens the bag before building a clickable spot under the mission panel.
            GameDataManager.GetBooks().Clear();
            GameDataManager.DiaryDot = 0;
            GameDataManager.GetMissionDatas(GameDataManager.LastMission);
            Window_Bag.OpenWindow();
            GameObject spot = Scene.Ui("BookSpot", UIRoot.Instance.m_MissionPanel);
            OperationGetBook op = spot.AddComponent<OperationGetBook>();
            op.m_OperationName = "TestGetReport";
            op.m_BookName = "RENRINEX_Report";
            op.m_NoCluesTipID = "Top1001";
            try
            {
                op.Init();
                // The first click stores the report and writes it to the RENRINEX_GetBook save; by
                // the second, the diary dot is 1 and the top text shows the m_NoCluesTipID tip.
                Program.Click(spot);
                Program.Wait(0.1f);
                Assert.True(GameDataManager.HaveBookByName("RENRINEX_Report"));
                Assert.Contains("RENRINEX_Report", FileManager.ReadFile("RENRINEX_GetBook"));
                Program.Click(spot);
                Assert.Equal(1, GameDataManager.DiaryDot);
                Assert.Equal(LanguageManager.GetText("Top1001"), UIRoot.Instance.m_TopText.text);

                OpenArchive();
                Window_Setting setting = Window<Window_Setting>(WindowName.Window_Setting);
                Assert.True(setting.m_DiaryDot.activeSelf);
                Program.Click(Setting + "Archive/BtnBook");
                const string book = Panels + "Depth2/Window_Book(Clone)/";
                Window_Book window = Window<Window_Book>(WindowName.Window_Book);
                // Opening the book viewer resets the diary dot and hides the settings window's
                // dot.
                Assert.Equal(0, GameDataManager.DiaryDot);
                Assert.False(setting.m_DiaryDot.activeSelf);
                // Six steps back then five forward leave the viewer five pages in from where the
                // backward steps stop, where m_BooksGo[5] is expected to be the report.
                for (int i = 0; i < 6; i++) Program.Click(book + "BtnPre");
                for (int i = 0; i < 5; i++) Program.Click(book + "BtnNext");
                Program.Wait(0.4f);
                Assert.False(window.m_TipGo.activeSelf || window.m_WatchBtn.activeSelf);
                BookItem report = window.m_BooksGo[5];
                // The found page shows its sprite in full white with its caption hidden, while
                // page 4, not owned, keeps its caption; tapping the report opens the text mask
                // with its localized text.
                Assert.Equal(("RENRINEX_Report", Color.white), (report.m_Img.sprite.name, report.m_Img.color));
                Assert.False(report.m_Text.gameObject.activeSelf);
                Assert.True(window.m_BooksGo[4].m_Text.gameObject.activeSelf);
                Program.Click(report.gameObject);
                Assert.Equal(LanguageManager.GetText("RENRINEX_Report"), window.m_Text.text);
                Assert.True(window.m_TextMask.gameObject.activeSelf);

                // The page before is not owned, so its hint tip shows; closing hides both the
                // window and the text mask.
                Program.Click(book + "BtnPre");
                Program.Wait(0.4f);
                Assert.True(window.m_TipGo.activeSelf);
                Program.Click(book + "BtnClose");
                Assert.False(window.IsOpen || window.m_TextMask.gameObject.activeSelf);
            }
            finally
            {
                CloseArchive();
                Window_Bag.CloseWindow();
                UnityEngine.Object.Destroy(spot);
            }
        }

        /// <summary>In each viewer a hint bought by ad for one locked page is offered on that page only, and its panel closes on a tap.</summary>
        [Fact]
        public void BoughtHintIsOfferedOnItsOwnPageOnlyAndItsPanelClosesOnATap()
        {
            using var saves = new Saves(game);
            GameDataManager.GetBooks().Clear();
            GameDataManager.GetPhotos().Clear();
            // The same steps run for the book and photo viewers; each window name is both a
            // WindowName member and a hierarchy segment.
            foreach (var (button, name, first) in new[] { ("BtnBook", "Window_Book", "RENRINEX_Paper1"), ("BtnPhoto", "Window_Photo", "RENRINEX_Photo1") })
            {
                OpenArchive();
                Program.Click(Setting + "Archive/" + button);
                string view = Panels + "Depth2/" + name + "(Clone)/";
                WindowBase window = Window<WindowBase>((WindowName)Enum.Parse(typeof(WindowName), name));
                // dynamic defers lookups such as m_TipGo to run time, since those fields belong to
                // the concrete window types, not WindowBase.
                dynamic w = window;
                try
                {
                    for (int i = 0; i < 6; i++) Program.Click(view + "BtnPre");
                    Program.Wait(0.4f);
                    Assert.True(w.m_TipGo.activeSelf);
                    // Buying the hint by ad on the first page swaps its tip for the watch button.
                    Program.Click(view + "Tip/BtnAd");
                    Program.Wait(0.5f);
                    Assert.True(w.m_WatchBtn.activeSelf && !w.m_TipGo.activeSelf);

                    // On the next page the tip is back with no watch button, so the bought hint
                    // holds for the first page only.
                    Program.Click(view + "BtnNext");
                    Program.Wait(0.4f);
                    Assert.True(w.m_TipGo.activeSelf);
                    Assert.False(w.m_WatchBtn.activeSelf);

                    Program.Click(view + "BtnPre");
                    Program.Wait(0.4f);
                    // Back on the first page, the watch button shows that page's _tip text, and a
                    // tap on WatchTip closes the panel.
                    Assert.True(Program.Click(view + "BtnWatch"));
                    Assert.Equal(LanguageManager.GetText(first + "_tip"), w.m_watchText.text);
                    Assert.True(Program.Click(view + "WatchTip"));
                    Assert.False(w.m_WatchTipGo.activeSelf);
                    Transform pages = ((Component)w.m_PageView).transform.GetChild(0);
                    // The first two pages sit 800 units apart in world x.
                    Assert.Equal(800f, pages.GetChild(1).position.x - pages.GetChild(0).position.x, 1);
                }
                finally
                {
                    Program.Click(view + "BtnClose");
                    CloseArchive();
                }
            }
        }

        [Fact]
        public void BadgeIsShownInItsSlotAfterItsAnimationAndTheTap()
        {
            using var saves = new Saves(game);
            // Badge 3 is saved before the window opens; the ShowBadge callback counts how often it
            // runs.
            GameDataManager.SaveBadge("3");
            int closed = 0;
            Window_GetBadge window = Window_GetBadge.OpenWindow();
            window.ShowBadge(3, () => closed++);
            const string mask = Panels + "Depth2/Window_GetBadge(Clone)/Mask";
            Assert.Equal("Badge3", window.m_BadgeImg.sprite.name);
            Assert.False(window.m_BadgeGos[1].activeSelf);

            // Two taps with waits leave the callback unrun and slot 1 hidden; only the third tap,
            // 3.6 s later, shows slot 1, hides the large image, runs the callback once and closes
            // the window.
            Program.Click(mask);
            Program.Wait(0.8f);
            Program.Click(mask);
            Program.Wait(3.6f);
            Assert.Equal(0, closed);
            Assert.False(window.m_BadgeGos[1].activeSelf);

            Program.Click(mask);
            Program.Wait(3.6f);
            Assert.True(window.m_BadgeGos[1].activeSelf);
            Assert.False(window.m_BadgeImg.gameObject.activeSelf);
            Assert.Equal(1, closed);
            Assert.False(window.IsOpen);
            Assert.Contains("3", GameDataManager.GetAllBadge());
        }

        [Fact]
        public void EndScreenCountsTheSavedBadgesAchievementsPhotosAndBooks()
        {
            using var saves = new Saves(game);
            // Clears saved data, then saves 2 badges, 3 photo entries, 2 book entries and
            // achievement 119 so each count on the end screen can be traced.
            GameDataManager.m_BadgeData.Clear();
            GameDataManager.GetBooks().Clear();
            GameDataManager.GetPhotos().Clear();
            AchievementMgr.Instance.Clear();
            GameDataManager.SaveBadge("2");
            GameDataManager.SaveBadge("5");
            GameDataManager.AddPhoto("RENRINEX_Photo1");
            GameDataManager.AddPhoto("RENRINEX_Photo4");
            GameDataManager.SavePhoto("RENRINEX_Photo3", 1);
            GameDataManager.AddBook("RENRINEX_Case");
            GameDataManager.SaveBook("RENRINEX_Paper1", 1);
            AchievementMgr.Instance.SaveData("119", 0, 1);
            int last = GameDataManager.LastMission;

            Window_End end = Window_End.OpenWindow();
            // Only the two AddPhoto entries count (2/5) and only the AddBook entry counts (1/7);
            // opening the window also raises LastMission by one.
            Assert.Equal(LanguageManager.GetText("New21") + "(2/7)", end.m_Text1.text);
            Assert.Equal(LanguageManager.GetText("New22") + "(1/11)", end.m_Text2.text);
            Assert.Equal(LanguageManager.GetText("New23") + "(2/5)", end.m_Text3.text);
            Assert.Equal(LanguageManager.GetText("New24") + "(1/7)", end.m_Text4.text);
            Assert.Equal(last + 1, GameDataManager.LastMission);
            Assert.False(end.m_MedalGo.activeSelf);

            // After 1.1 s medals show: slot 3 holds Badge5, and slot 2 doesn't hold Badge4, which
            // was never saved.
            Program.Wait(1.1f);
            Assert.True(end.m_MedalGo.activeSelf);
            Assert.Equal("Badge5", end.m_MedalImgs[3].sprite?.name);
            Assert.NotEqual("Badge4", end.m_MedalImgs[2].sprite?.name);
            Program.Wait(2.5f);
            Assert.True(end.m_AchievementGo.activeSelf);
            // The scrollbar size is the earned share of achievements, 1/11.
            Assert.Equal(1f / 11, end.m_ScrollBar.size, 3);
            Program.Wait(2f);
            // Photo4, added, is drawn with red 225/255 at full alpha; Photo3, saved with 1, is
            // dimmed to red 0.2.
            Color found = end.transform.Find("Photos/RENRINEX_Photo4").GetComponent<Image>().color;
            Assert.Equal((225 / 255f, 1f), (found.r, found.a));
            Assert.Equal(0.2f, end.transform.Find("Photos/RENRINEX_Photo3").GetComponent<Image>().color.r, 2);

            Program.Click(Panels + "Depth2/Window_End(Clone)/BtnBackStart");
            Program.Wait(1.1f);
            Assert.True(Window<Window_Start>(WindowName.Window_Start).IsOpen);
            // The end window is destroyed on the way back, and Unity's overloaded == treats a
            // destroyed object as null.
            Assert.True(end == null);
            Program.Wait(1f);
        }
    }
}
