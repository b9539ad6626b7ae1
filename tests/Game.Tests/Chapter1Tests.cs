/*
 * Tests for chapter 1 build a Mission1 prefab with a bedroom and room 2 through Build, attach the
 * puzzle parts each case needs, and start the chapter with ChapterPlay.Begin. Begin can take a
 * callback that sets saved data first. The tests then drive clicks and simulated time through
 * Program and check the saved flags, the bag and the open scene. After Begin, the references made
 * during setup are replaced by the live panels and scenes looked up from the managers. Each test
 * checks ChapterPlay.NoErrors and calls ChapterPlay.Leave in a finally block, so the next test
 * begins from a fresh build.
 */
using System.Linq;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chapter 1: the grill, the wok and its spices, the ice and its password, the phonograph, room 2's end and the bed.</summary>
    [Collection("game")]
    public class Chapter1Tests
    {
        /// <summary>
        /// Taking the fixture makes xUnit supply the instance shared by the "game" collection;
        /// nothing from it is kept.
        /// </summary>
        public Chapter1Tests(GameFixture game) { }

        /// <summary>
        /// Builds the part every test shares: a badged Mission1 whose bedroom MainPanel holds a
        /// transition image and a Bed button wired to Btn_BedClick, plus an empty Room2. The
        /// mission is returned so a test can add parts before Begin.
        /// </summary>
        static Mission1 Build()
        {
            Mission1 m = ChapterPlay.Prefab<Mission1>("Mission1");
            ChapterPlay.Badge(m);
            M1MainPanel bedroom = Chapter.Add<M1MainPanel>("MainPanel", m);
            Chapter.Add<Image>("TransitionImg", bedroom);
            Chapter.Button("Bed", bedroom, bedroom, "Btn_BedClick");
            // The opening test expects this panel to be the scene that Begin opens when no room is
            // saved.
            m.m_UIScene = bedroom;
            Chapter.Add<M1Room2>("Room2", m);
            return m;
        }

        /// <summary>
        /// Finds the live panel by its name in the manager's panel dictionary and casts it to the
        /// panel type the test expects.
        /// </summary>
        static T Panel<T>(string name) where T : PanelBase => (T)MissionManagerEx.Instance.m_PanelDic[name];

        [Fact]
        public void OpeningGivesTheOrangeOnceAndOpensTheBedroomOrTheSavedRoom()
        {
            Build();
            Mission1 m = (Mission1)ChapterPlay.Begin(1);
            try
            {
                // On a fresh start the bedroom from m_UIScene is the open scene, and it is open.
                Assert.Same(m.m_UIScene, MissionManager.Instance.NowOpenScene);
                Assert.True(m.m_UIScene.IsOpen);
                // After the first opening the bag holds exactly one item, the orange.
                Assert.Equal(new[] { "RENRINEX_M1_Orange" }, GameDataManager.m_BagData);
                Assert.True(Window_Bag.GetWindow().HasItem("RENRINEX_M1_Orange"));
                Assert.True(DataMgr.GetBool("RENRINEX_3"));
                Assert.Equal("MainPanel", DataMgr.ExitSceneName);
                ChapterPlay.NoErrors();
                // The first run is left before the mission is rebuilt, so the second Begin starts
                // on a new prefab.
                ChapterPlay.Leave();

                Build();
                // With clean: false the saved data from the first run stays, and the callback sets
                // Room2 as the exit scene. Room2 opens, and the bag still holds a single orange,
                // so the orange is not given again.
                ChapterPlay.Begin(1, () => DataMgr.ExitSceneName = "Room2", clean: false);
                Assert.Equal("Room2", MissionManager.Instance.NowOpenScene.name);
                Assert.Equal(new[] { "RENRINEX_M1_Orange" }, GameDataManager.m_BagData);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The grill: every fly turned in time for ten seconds gives the cooked fly; one left burning fails the game for all.</summary>
        [Fact]
        public void GrillGivesTheCookedFlyOnlyWhenEveryFlyIsTurnedInTime()
        {
            Mission1 m = Build();
            M1BBQPanel grill = Chapter.Add<M1BBQPanel>("BBQPanel", m);
            // The grill operation's completion call is wired to StartGame, so clicking the
            // operation starts the fly game.
            grill.m_OperItem = Chapter.Add<OperationItem>("Grill", grill, typeof(Image));
            grill.m_OperItem.m_OperationName = "Oper_烤苍蝇";
            grill.m_OperItem.m_CompleteCall.m_CallBackEvent.AddPersistentListener(grill, "StartGame");
            // Two flies are made. Each starts hidden, and its button calls Btn_Click, which turns
            // the fly.
            grill.m_Images = Enumerable.Range(0, 2).Select(i =>
            {
                M1BBQItem fly = Chapter.Add<M1BBQItem>("Fly" + i, grill, typeof(Image), typeof(Animator), typeof(Button));
                fly.m_Image = fly.GetComponent<Image>();
                fly.m_animator = fly.GetComponent<Animator>();
                fly.GetComponent<Button>().onClick.AddPersistentListener(fly, "Btn_Click");
                fly.gameObject.SetActive(false);
                return fly;
            }).ToArray();
            ChapterPlay.Begin(1);
            try
            {
                grill = Panel<M1BBQPanel>("BBQPanel");
                grill.Btn_Open();
                // The first click starts a round: the operation value becomes 1 and both flies are
                // shown.
                Program.Click(grill.m_OperItem.gameObject);
                Assert.Equal(1, grill.m_OperItem.m_Value);
                Assert.All(grill.m_Images, f => Assert.True(f.gameObject.activeSelf));
                // The flies are left alone for 5.5 s. The operation falls back to 0, the flies are
                // hidden, no cooked fly is given, and chat 1057 is read out.
                Program.Wait(5.5f);
                Assert.Equal(0, grill.m_OperItem.m_Value);
                Assert.All(grill.m_Images, f => Assert.False(f.gameObject.activeSelf));
                Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_M2_CookedFly3"));
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("1057"));

                // In the second round, each frame for 660 frames of 1/60 s (11 s in all) clicks
                // any shown fly whose sprite name contains "Cooked". That keeps every fly turned
                // beyond the ten-second span.
                Program.Click(grill.m_OperItem.gameObject);
                for (int frame = 0; frame < 660; frame++)
                {
                    foreach (M1BBQItem fly in grill.m_Images)
                        if (fly.gameObject.activeSelf && fly.m_Image.sprite.name.Contains("Cooked")) Program.Click(fly.gameObject);
                    Program.Wait(1 / 60f);
                }
                // The success flag and the cooked fly both appear, and the flies are hidden again.
                Assert.True(DataMgr.IsDo("完成烤苍蝇"));
                Assert.True(Window_Bag.GetWindow().HasItem("RENRINEX_M2_CookedFly3"));
                Assert.All(grill.m_Images, f => Assert.False(f.gameObject.activeSelf));
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The wok takes five spices, each after its pour: the wrong five give a burnt dish that resets it after the chat, the right five the dish.</summary>
        [Fact]
        public void WokMakesTheDishOnlyFromTheRightSpicesInOrder()
        {
            Mission1 m = Build();
            M1PanPanel wok = Chapter.Add<M1PanPanel>("PanPanel", m);
            wok.m_Food = Chapter.Add<Image>("Food", wok, typeof(Button));
            wok.m_Food.GetComponent<Button>().onClick.AddPersistentListener(wok, "Btn_GetGoodFood");
            wok.m_FailedFood = Chapter.Add<Image>("FailedFood", wok, typeof(Button));
            wok.m_FailedFood.GetComponent<Button>().onClick.AddPersistentListener(wok, "Btn_GetFailedFood");
            wok.m_Text = Chapter.Add<Text>("Count", wok);
            // Spice buttons 1 to 4 each call Btn_UseSpices with their own number t, so
            // m_SpicesGo[t - 1] is spice t.
            wok.m_SpicesGo = Enumerable.Range(1, 4).Select(t => Chapter.Button("Spice" + t, wok, wok, "Btn_UseSpices", t).gameObject).ToArray();
            wok.m_UseSpices = Chapter.Add<M2UseSpices>("Pour", wok, typeof(Image), typeof(Animation));
            wok.m_UseSpices.m_Image = wok.m_UseSpices.GetComponent<Image>();
            wok.m_UseSpices.m_anim = wok.m_UseSpices.GetComponent<Animation>();
            // The pour animation is 0.5 s long and ends with an AnimEnd event, which is what lets
            // another spice be poured.
            wok.m_UseSpices.m_anim.clip = new AnimationClip { length = 0.5f, events = new[] { new UnityEngine.AnimationEvent { functionName = "AnimEnd", time = 0.5f } } };
            wok.m_OperItem = Chapter.Add<OperationItem>("Wok", wok, typeof(Image));
            wok.m_OperItem.m_OperationName = "M2锅";
            wok.m_OperItem2 = Chapter.Add<OperationItem>("Dish", wok, typeof(Image));
            wok.m_OperItem2.m_OperationName = "M2work苍蝇";
            // Before start, the setup callback saves the name of m_OperItem as done. The burnt
            // dish later puts its value back to 0.
            ChapterPlay.Begin(1, () => DataMgr.SaveDo("M2锅"));
            try
            {
                wok = Panel<M1PanPanel>("PanPanel");
                wok.Btn_Open();
                // Pour clicks spice type and expects that spice hidden while it pours. It then
                // clicks spice 1, which must not start a second pour, and waits 0.55 s, just past
                // the 0.5 s clip, until the spice shows again.
                void Pour(int type)
                {
                    Program.Click(wok.m_SpicesGo[type - 1]);
                    Assert.False(wok.m_SpicesGo[type - 1].activeSelf);
                    Program.Click(wok.m_SpicesGo[0]);
                    Program.Wait(0.55f);
                    Assert.True(wok.m_SpicesGo[type - 1].activeSelf);
                }
                // The wrong order 3, 1, 1, 4, 1 still counts to 5 even with the extra clicks
                // inside Pour, and the wok shows the red sprite. Only the failed food can be
                // clicked.
                foreach (int t in new[] { 3, 1, 1, 4, 1 }) Pour(t);
                Assert.Equal("5", wok.m_Text.text);
                Assert.Equal("RENRINEX_R2_snWoksRed2", wok.m_UseSpices.m_Image.sprite.name);
                Assert.True(wok.m_FailedFood.raycastTarget && !wok.m_Food.raycastTarget);
                // At a count of 5 a further spice click is ignored.
                Program.Click(wok.m_SpicesGo[0]);
                Assert.Equal("5", wok.m_Text.text);
                // Taking the burnt dish resets the wok operation to 0 and starts chat 1056.
                Program.Click(wok.m_FailedFood.gameObject);
                Assert.Equal(0, wok.m_OperItem.m_Value);
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("1056"));

                // The right order differs only in its last spice, 2. A short wait lets the wok
                // make the dish clickable and set OperValue to 1.
                foreach (int t in new[] { 3, 1, 1, 4, 2 }) Pour(t);
                Program.Wait(0.1f);
                Assert.True(wok.m_Food.raycastTarget && !wok.m_FailedFood.raycastTarget);
                Assert.Equal(1, wok.OperValue);
                // Once the dish is made, a spice click starts no pour, so the spice stays shown.
                Program.Click(wok.m_SpicesGo[0]);
                Assert.True(wok.m_SpicesGo[0].activeSelf);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The ice panel shows its clue until the password under the ice has been zoomed on; then it only says so.</summary>
        [Fact]
        public void IcePanelClosesWithItsTipOnceThePasswordWasRead()
        {
            Mission1 m = Build();
            M1IcePanel ice = Chapter.Add<M1IcePanel>("IcePanel", m);
            ice.m_OperationName = "M1冰面";
            // The tip Tips1001 is set to replace opening once the operation BigPassword is saved.
            ice.m_CompleteOpenTip = new CompleteClickTip { m_TipID = "Tips1001", m_Operation = new OperationBase[0], m_LockBase = new LockBase[0], m_OperationName = new[] { "BigPassword" } };
            // The clue starts hidden; opening the panel should show it.
            ice.m_ObjActiveTrue = new[] { Chapter.Add<Image>("Clue", ice).gameObject };
            ice.m_ObjActiveTrue[0].SetActive(false);
            M1IcePop pop = Chapter.Add<M1IcePop>("IcePop", ice);
            pop.m_RootBg = Chapter.Add<Image>("Bg", pop).rectTransform;
            // BtnPop on the ice opens the pop, and BtnZoom inside the pop calls Btn_PassScaleBig,
            // which zooms in and then back out.
            Chapter.Button("BtnPop", ice, pop, "Btn_Open");
            Chapter.Button("BtnZoom", pop, pop, "Btn_PassScaleBig");
            pop.gameObject.SetActive(false);
            ChapterPlay.Begin(1);
            try
            {
                ice = Panel<M1IcePanel>("IcePanel");
                ice.Btn_Open();
                Assert.True(ice.IsOpen);
                Assert.Equal("1", ice.m_Value);
                Assert.True(ice.transform.Find("Clue").gameObject.activeSelf);

                // The pop starts inactive, so it is found with GetComponentsInChildren(true) under
                // the live panel.
                pop = ice.GetComponentsInChildren<M1IcePop>(true)[0];
                Program.Click(ice.transform.Find("BtnPop").gameObject);
                Assert.True(pop.gameObject.activeSelf);
                Program.Click(pop.transform.Find("BtnZoom").gameObject);
                // The zoom takes under 1.1 s. It ends at scale 9 at the expected anchored position
                // and saves BigPassword.
                Program.Wait(1.1f);
                Assert.Equal(9, pop.m_RootBg.localScale.x, 2);
                Assert.Equal(-393.3f, pop.m_RootBg.anchoredPosition.x, 1);
                Assert.Equal(-889.2f, pop.m_RootBg.anchoredPosition.y, 1);
                Assert.True(DataMgr.IsDo("BigPassword"));
                // A second zoom click returns the background to scale 1.
                Program.Click(pop.transform.Find("BtnZoom").gameObject);
                Program.Wait(1.1f);
                Assert.Equal(1, pop.m_RootBg.localScale.x, 2);
                MissionManager.Instance.ClosePop();
                ice.Btn_Close();

                // With BigPassword saved, Btn_Open leaves the panel closed and shows the tip text
                // at the top instead.
                ice.Btn_Open();
                Assert.False(ice.IsOpen);
                Assert.Equal(LanguageManager.GetText("Tips1001"), UIRoot.Instance.m_TopText.text);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The phonograph plays once: it spins three seconds, then its room's cover fades and the chat starts; played again it skips to that.</summary>
        [Fact]
        public void PhonographPlaysOnceThenSkipsStraightToTheRoom()
        {
            Mission1 m = Build();
            M1Room3 room = Chapter.Add<M1Room3>("Room3", m);
            room.m_BackImage = Chapter.Add<Image>("Back", room);
            room.m_LiuShengJi = Chapter.Add<Image>("Phonograph", room);
            // The panel gets the room's own back image and phonograph image, so the test can watch
            // the room's images from the panel.
            M2PhonographPanel panel = Chapter.Add<M2PhonographPanel>("PhonographPanel", room);
            panel.m_pPanel = room;
            panel.m_IsDrakOpenClose = new[] { false, true };
            panel.m_BackImage = room.m_BackImage;
            panel.m_LiuShengJi = room.m_LiuShengJi;
            panel.m_image = Chapter.Add<Image>("Record", panel);
            panel.m_RockerTr = Chapter.Add<Image>("Rocker", panel).transform;
            panel.m_BackObj = Chapter.Add<Image>("BackObj", panel).gameObject;
            panel.m_Particle = Chapter.Add<ParticleSystem>("Notes", panel);
            Chapter.Button("BtnPlay", panel, panel, "Btn_Play");
            // The setup callback saves Room3 as the exit scene, so Begin opens room 3 rather than
            // the bedroom.
            ChapterPlay.Begin(1, () => DataMgr.ExitSceneName = "Room3");
            try
            {
                room = (M1Room3)MissionManager.Instance.NowOpenScene;
                panel = Panel<M2PhonographPanel>("PhonographPanel");
                Assert.True(room.m_BackImage.gameObject.activeSelf);
                panel.Btn_Open();
                // Opening the panel hides the room's back image.
                Assert.False(room.m_BackImage.gameObject.activeSelf);
                Program.Click(panel.transform.Find("BtnPlay").gameObject);
                // At 2.9 s the notes are playing but the play flag is not yet saved. By 3.1 s it
                // is saved, so the spin lasts about three seconds.
                Program.Wait(2.9f);
                Assert.True(panel.m_Particle.isPlaying);
                Assert.False(DataMgr.IsDo("M2留声机_Panel_Play"));
                Program.Wait(0.2f);
                Assert.True(DataMgr.IsDo("M2留声机_Panel_Play"));
                // Four seconds later the panel has closed, the back image stays hidden and a chat
                // is open, which is read out to 1039.
                Program.Wait(4f);
                Assert.False(panel.IsOpen);
                Assert.False(room.m_BackImage.gameObject.activeSelf);
                Assert.True(Window_Chat.GetWindow().IsOpen);
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("1039"));

                // Played again, the panel shows BackObj, and within 1.1 s of Play it goes straight
                // to the chat without the spin.
                panel.Btn_Open();
                Assert.True(panel.m_BackObj.activeSelf);
                Program.Click(panel.transform.Find("BtnPlay").gameObject);
                Program.Wait(1.1f);
                Assert.False(room.m_BackImage.gameObject.activeSelf);
                Assert.True(Window_Chat.GetWindow().IsOpen);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>Room 2's end: the role's last operation ends the puzzle and kills the role; the badge is shown and saved, its chat leads to the corridor at room 2's door, the bed opens chapter 2.</summary>
        [Fact]
        public void RoomTwoEndsWithTheBadgeAndTheBedOpensChapterTwo()
        {
            // Chapter 2 is readied first, because the test ends by moving there from the bed.
            ChapterPlay.NextChapter(2);
            Mission1 m = Build();
            M1Corridor corridor = Chapter.Add<M1Corridor>("过道Corridor", m);
            Chapter.Add<DoorClass>("DoorClass", corridor);
            // The scroll view is built as Viewport, Content with a size-fitted BgGroup, and
            // FgGroup, the structure the corridor scrolls.
            ScrollRect scroll = Chapter.Add<ScrollRect>("Scroll View", corridor, typeof(CorridorScrollView));
            Transform viewport = Scene.Ui("Viewport", scroll.transform).transform;
            scroll.content = (RectTransform)Scene.Ui("Content", viewport).transform;
            Scene.Ui("BgGroup", scroll.content, typeof(ContentSizeFitter), typeof(ContentImmediate));
            Scene.Ui("FgGroup", viewport);
            M1Room2 room = m.GetComponentsInChildren<M1Room2>(true)[0];
            room.m_RoleState.m_RoleGo = Chapter.Add<Image>("Role", room).gameObject;
            EndPuzzle1 end = Chapter.Add<EndPuzzle1>("End", room);
            end.m_Room = room;
            end.m_OperationName = "Room2End";
            // Feeding needs the cooked fly chosen in the bag and deletes it. Its completion call
            // ends the puzzle through OnSetEndPuzzleByRoleDie.
            OperationItem feed = Chapter.Add<OperationItem>("Feed", room.m_RoleState.m_RoleGo.transform, typeof(Image));
            feed.m_OperationName = "喂苍蝇";
            feed.m_NeedSelectItem.m_NeedSelectItemName = "RENRINEX_M2_CookedFly3";
            feed.m_DeleteItemNames = new[] { "RENRINEX_M2_CookedFly3" };
            feed.m_CompleteCall.m_CallBackEvent.AddPersistentListener(end, "OnSetEndPuzzleByRoleDie");
            ChapterPlay.Unfinished(1);
            ChapterPlay.Begin(1, () => DataMgr.ExitSceneName = "Room2");
            try
            {
                room = (M1Room2)MissionManager.Instance.NowOpenScene;
                feed = room.GetComponentInChildren<OperationItem>();
                // Without the fly chosen the click does nothing, so the operation value stays 0.
                Program.Click(feed.gameObject);
                Assert.Equal(0, feed.m_Value);
                ChapterPlay.Give("RENRINEX_M2_CookedFly3");
                Chapter.Select("RENRINEX_M2_CookedFly3");
                Program.Click(feed.gameObject);
                // A short wait after feeding shows the whole end at once: the EndPuzzle flag,
                // EndPuzzle1 set to "1", RoleDie2, badge "2", and the fly gone from the bag.
                Program.Wait(0.1f);
                Assert.True(DataMgr.IsDo("EndPuzzle"));
                Assert.Equal("1", GameDataManager.GetSetttingData("EndPuzzle1", ""));
                Assert.True(GameDataManager.GetData_Original("RoleDie2"));
                Assert.Contains("2", GameDataManager.GetAllBadge());
                Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_M2_CookedFly3"));
                // After a further 1.6 s the role object is hidden.
                Program.Wait(1.6f);
                Assert.False(room.m_RoleState.m_RoleGo.activeSelf);
                // Taking the badge starts chat C1. Once it is read, 1.3 s later the corridor is
                // the open scene, its content scrolled to x = -1280.
                Chapter.TakeBadge();
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("C1"));
                Program.Wait(1.3f);
                Assert.IsType<M1Corridor>(MissionManager.Instance.NowOpenScene);
                Assert.Equal(-1280, MissionManager.Instance.NowOpenScene.GetComponentInChildren<ScrollRect>().content.anchoredPosition.x);

                // Clicking the bed in the bedroom and waiting 10 s saves 2 as the last mission and
                // makes Mission2 the current mission.
                MissionManager.Instance.OpenMissionSceneByName("MainPanel", false);
                Program.Click(MissionManager.Instance.NowOpenScene.transform.Find("Bed").gameObject);
                Program.Wait(10f);
                Assert.Equal(2, GameDataManager.LastMission);
                Assert.Equal(MissionName.Mission2, MissionManager.Instance.m_MissionNow.m_MissionName);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }
    }
}
