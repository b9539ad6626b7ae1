/*
 * Tests for chapter 2 build a badged Mission2 with only its bedroom through Build, and each test
 * adds the room or puzzle it checks. They start the chapter with ChapterPlay.Begin, optionally
 * after a callback that sets saved data. Part finds the live component by name anywhere in the
 * current mission, including inactive objects. Hidden makes fully transparent images, so the
 * juicer test can see which ones fade in. Every test checks for errors and leaves the chapter in a
 * finally block.
 */
using System.Linq;
using RENRINEX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chapter 2: the juicer, the app's code lock, the tears, the ball game in room 4, room 3's drink and the bed.</summary>
    [Collection("game")]
    public class Chapter2Tests
    {
        /// <summary>
        /// Taking the fixture makes xUnit supply the instance shared by the "game" collection;
        /// nothing from it is kept.
        /// </summary>
        public Chapter2Tests(GameFixture game) { }

        /// <summary>
        /// Builds only the bedroom, with its transition image and a Bed button wired to
        /// Btn_BedClick, and sets it as m_UIScene; tests add rooms themselves.
        /// </summary>
        static Mission2 Build()
        {
            Mission2 m = ChapterPlay.Prefab<Mission2>("Mission2");
            ChapterPlay.Badge(m);
            M2BedRoom bedroom = Chapter.Add<M2BedRoom>("MainPanel", m);
            Chapter.Add<Image>("TransitionImg", bedroom);
            Chapter.Button("Bed", bedroom, bedroom, "Btn_BedClick");
            m.m_UIScene = bedroom;
            return m;
        }

        /// <summary>
        /// Looks up the first component of type T named name under the current mission, including
        /// inactive ones. LINQ's First throws if no such component exists.
        /// </summary>
        static T Part<T>(string name) where T : Component => MissionManager.Instance.m_MissionNow.GetComponentsInChildren<T>(true).First(c => c.name == name);

        /// <summary>
        /// Alpha starts at 0, so a later alpha of 1 shows that the code faded the image in, and an
        /// alpha of 0 shows it did not.
        /// </summary>
        static Image Hidden(Component parent, string name)
        {
            Image image = Chapter.Add<Image>(name, parent);
            image.color = new Color(1, 1, 1, 0);
            return image;
        }

        [Fact]
        public void OpeningOpensTheBedroomOrTheSavedRoom()
        {
            // Room2 is added so the second start has a saved room to open.
            Chapter.Add<M2Room2>("Room2", Build());
            Mission2 m = (Mission2)ChapterPlay.Begin(2);
            try
            {
                Assert.Same(m.m_UIScene, MissionManager.Instance.NowOpenScene);
                Assert.True(m.m_UIScene.IsOpen);
                Assert.True(DataMgr.GetBool("RENRINEX_4"));
                ChapterPlay.NoErrors();
                ChapterPlay.Leave();

                Chapter.Add<M2Room2>("Room2", Build());
                // Keeping the first run's data and saving Room2 as the exit scene opens that room,
                // and the bedroom stays closed.
                m = (Mission2)ChapterPlay.Begin(2, () => DataMgr.ExitSceneName = "Room2", clean: false);
                Assert.Equal("Room2", MissionManager.Instance.NowOpenScene.name);
                Assert.False(m.m_UIScene.IsOpen);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The juicer fills the cup only once the cup stands in it and is chosen in the bag.</summary>
        [Fact]
        public void JuicerFillsOnlyThePlacedCupChosenInTheBag()
        {
            Mission2 m = Build();
            M2JuicerPop pop = Chapter.Add<M2JuicerPop>("JuicerPop", m);
            M2JuicerPanel juicer = Chapter.Add<M2JuicerPanel>("JuicerPanel", pop);
            pop.m_JuicerPanel = juicer;
            juicer.m_cupImage = Hidden(juicer, "Cup");
            juicer.m_liquorImage = Hidden(juicer, "Liquor");
            juicer.m_fullLiquorImage = Hidden(juicer, "Full");
            // The press button calls JoinLiquor on the juicer panel.
            Chapter.Button("BtnJuice", juicer, juicer, "JoinLiquor");
            // The pop starts hidden, so Part is used to find it after Begin.
            pop.gameObject.SetActive(false);
            ChapterPlay.Begin(2);
            try
            {
                pop = Part<M2JuicerPop>("JuicerPop");
                juicer = pop.m_JuicerPanel;
                GameObject press = juicer.transform.Find("BtnJuice").gameObject;
                pop.Btn_Open();
                Assert.True(juicer.IsOpen);
                // With the cup chosen but the placement flag not saved, pressing makes no juice.
                ChapterPlay.Give("RENRINEX_Room3Item_Cup");
                Chapter.Select("RENRINEX_Room3Item_Cup");
                Program.Click(press);
                Assert.False(DataMgr.IsDo("M3JoinLiquor"));

                // Once PutItemCupOk is saved, the first press with the cup chosen only shows the
                // Top2018 tip and still makes no juice.
                DataMgr.SaveDo("PutItemCupOk");
                Chapter.Select("RENRINEX_Room3Item_Cup");
                Program.Click(press);
                Assert.Equal(LanguageManager.GetText("Top2018"), UIRoot.Instance.m_TopText.text);
                Assert.False(DataMgr.IsDo("M3JoinLiquor"));

                // Choosing the cup and pressing again fills it: M3JoinLiquor is saved and the cup
                // leaves the bag.
                Chapter.Select("RENRINEX_Room3Item_Cup");
                Program.Click(press);
                Assert.True(DataMgr.IsDo("M3JoinLiquor"));
                Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_Room3Item_Cup"));
                // After 5.2 s the cup and full liquor are opaque, the pouring liquor is
                // transparent again, and the cup can be clicked.
                Program.Wait(5.2f);
                Assert.Equal(1, juicer.m_cupImage.color.a, 2);
                Assert.Equal(1, juicer.m_fullLiquorImage.color.a, 2);
                Assert.Equal(0, juicer.m_liquorImage.color.a, 2);
                Assert.True(juicer.m_cupImage.raycastTarget);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The app's code lock: a wrong code shakes and clears, ignoring keys meanwhile; the right one opens and saves it.</summary>
        [Fact]
        public void AppLockOpensOnlyOnItsCode()
        {
            Mission2 m = Build();
            M2LockTextSprClick app = Chapter.Add<M2LockTextSprClick>("LockApp", m);
            app.m_OpreationName = "M2LockApp";
            app.m_Key = "0523";
            app.m_Text = Chapter.Add<Text>("Code", app);
            // Type indexes the keys by c - '0', so m_Triggers[d] is the key for digit d.
            app.m_Triggers = ChapterPlay.Images(app, "Key", 10, true);
            app.m_ObjActiveTrue = new[] { Chapter.Add<Image>("Desktop", app).gameObject };
            app.m_ObjActiveTrue[0].SetActive(false);
            // Completion calls DoSaveLockApp, seen in the test as the LockApp flag beside the
            // lock's own operation flag.
            app.m_CompleteCall.m_CallBackEvent.AddPersistentListener(app, "DoSaveLockApp");
            ChapterPlay.Begin(2);
            try
            {
                app = Part<M2LockTextSprClick>("LockApp");
                void Type(string code) { foreach (char c in code) Program.Click(app.m_Triggers[c - '0'].gameObject); }
                Type("052");
                Assert.Equal("052", app.m_Text.text);
                // The fourth digit makes "0524", a wrong code. The fifth key, pressed while it
                // shakes, is ignored, so the text stays "0524".
                Type("4");
                Type("1");
                Assert.Equal("0524", app.m_Text.text);
                // After 0.6 s the wrong code is cleared and nothing is saved.
                Program.Wait(0.6f);
                Assert.Equal("", app.m_Text.text);
                Assert.False(DataMgr.IsDo("M2LockApp"));

                // The right code saves both flags, shows the desktop and stops every key from
                // taking raycasts.
                Type("0523");
                Assert.True(DataMgr.IsDo("M2LockApp"));
                Assert.True(DataMgr.IsDo("LockApp"));
                Assert.True(app.m_ObjActiveTrue[0].activeSelf);
                Assert.All(app.m_Triggers, t => Assert.False(t.raycastTarget));
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The tears are caught only in the empty cup: without a cup, or with a filled one, a tip says why.</summary>
        [Fact]
        public void TearsAreCaughtOnlyInTheEmptyCup()
        {
            Mission2 m = Build();
            M2TearOperationItem tears = Chapter.Add<M2TearOperationItem>("Tears", m, typeof(Image));
            tears.m_OperationName = "M2Tears";
            // Catching the tears needs the empty cup chosen, gives the tear cup and deletes the
            // empty cup.
            tears.m_NeedSelectItem.m_NeedSelectItemName = "RENRINEX_Room3Item_Cup";
            tears.m_GetItemNames = new[] { "RENRINEX_Room3Item_TearCup" };
            tears.m_DeleteItemNames = new[] { "RENRINEX_Room3Item_Cup" };
            ChapterPlay.Begin(2);
            try
            {
                tears = Part<M2TearOperationItem>("Tears");
                // With nothing chosen, the top text says a vessel is needed.
                Program.Click(tears.gameObject);
                Assert.Equal(LanguageManager.GetText("需要一个收集的器材"), UIRoot.Instance.m_TopText.text);
                // With the filled nosebleed cup chosen, the Top2004 tip shows and the operation
                // stays at 0.
                ChapterPlay.Give("RENRINEX_Room3Item_NosebleedCup");
                Chapter.Select("RENRINEX_Room3Item_NosebleedCup");
                Program.Click(tears.gameObject);
                Assert.Equal(LanguageManager.GetText("Top2004"), UIRoot.Instance.m_TopText.text);
                Assert.Equal(0, tears.m_Value);

                // With the empty cup chosen, a short wait completes the operation and swaps the
                // cup for the tear cup.
                ChapterPlay.Give("RENRINEX_Room3Item_Cup");
                Chapter.Select("RENRINEX_Room3Item_Cup");
                Program.Click(tears.gameObject);
                Program.Wait(0.1f);
                Assert.Equal(1, tears.m_Value);
                Assert.True(Window_Bag.GetWindow().HasItem("RENRINEX_Room3Item_TearCup"));
                Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_Room3Item_Cup"));
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>
        /// Room 4: the man takes the liquor cup and starts the ball game; the small ball pushed right past the big one wins,
        /// a hit asks to retry, three hits or giving up lose. Without the cup he only talks.
        /// </summary>
        [Fact]
        public void BallGameInRoomFourIsWonByReachingTheRightWithoutThreeHits()
        {
            Mission2 m = Build();
            M2Room4 room = Chapter.Add<M2Room4>("Room4", m);
            Chapter.Button("Man", room, room, "Btn_ManClick");
            room.m_ClickRoleGo = Chapter.Add<Image>("ClickRole", room).gameObject;
            room.m_SetCup = Chapter.Add<OperationItem>("TableCup", room, typeof(Image));
            room.m_SetCup.m_OperationName = "M2TableCup";
            room.m_RoomGame = Chapter.Add<M2Room4Game>("Game", room, typeof(Image));
            // Both balls carry colliders. The big ball uses M2Room4GameItem1 and the small ball
            // M2Room4GameItem.
            room.m_RoomGame.m_BallBig = Chapter.Add<Image>("BallBig", room.m_RoomGame, typeof(M2Room4GameItem1), typeof(Collider2D));
            room.m_RoomGame.m_BallSmall = Chapter.Add<Image>("BallSmall", room.m_RoomGame, typeof(M2Room4GameItem), typeof(Collider2D));
            // Left is a wall the big ball can bounce from; LeftDir and RightDir are only press
            // targets.
            Chapter.Add<Image>("Left", room.m_RoomGame, typeof(Collider2D));
            Chapter.Add<Image>("LeftDir", room.m_RoomGame);
            Chapter.Add<Image>("RightDir", room.m_RoomGame);
            room.m_RoomGame.gameObject.SetActive(false);
            ChapterPlay.Begin(2, () => DataMgr.ExitSceneName = "Room4");
            try
            {
                room = (M2Room4)MissionManager.Instance.NowOpenScene;
                M2Room4Game game = room.m_RoomGame;
                GameObject man = room.transform.Find("Man").gameObject;
                // Press builds a pointer-down event at the target's position, with its raycast hit
                // set to that target, and sends it to the game object.
                void Press(string dir)
                {
                    GameObject go = game.transform.Find(dir).gameObject;
                    PointerEventData data = new PointerEventData(EventSystem.current) { position = go.transform.position };
                    data.pointerCurrentRaycast.gameObject = go;
                    ExecuteEvents.Execute(game.gameObject, data, ExecuteEvents.pointerDownHandler);
                }
                // Hit calls the small ball's trigger callback with the big ball's collider, so a
                // hit happens without physics.
                void Hit() => game.m_BallSmall.gameObject.SendMessage("OnTriggerEnter2D", game.m_BallBig.GetComponent<Collider2D>());

                // Without the liquor cup, tapping the man starts chat 20593 and the game stays
                // hidden.
                Program.Click(man);
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("20593"));
                Assert.False(game.gameObject.activeSelf);

                // With the liquor cup chosen, tapping the man and taking chat option 0 shows the
                // game, places the cup on the table and removes it from the bag.
                ChapterPlay.Give("RENRINEX_Room3Item_LiquorCup");
                Chapter.Select("RENRINEX_Room3Item_LiquorCup");
                Program.Click(man);
                ChapterPlay.Read(0);
                Assert.True(game.gameObject.activeSelf);
                Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_Room3Item_LiquorCup"));
                Assert.Equal(1, room.m_SetCup.m_Value);
                Program.Wait(0.1f);
                RectTransform big = (RectTransform)game.m_BallBig.transform;
                // The big ball starts below and to the left of centre, and a bounce off the Left
                // wall sends it right.
                Assert.True(big.anchoredPosition.x < 0 && big.anchoredPosition.y < 0);
                game.m_BallBig.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = game.transform.Find("Left").GetComponent<Collider2D>() });
                float x = big.anchoredPosition.x;
                Program.Wait(0.1f);
                Assert.True(big.anchoredPosition.x > x);
                Press("RightDir");
                Program.Wait(0.5f);
                // A hit puts the big ball at the centre and opens the retry window with New28.
                // Choosing No closes the game, and chat 20597 follows.
                Hit();
                Assert.Equal(new Vector2(0, 0), big.anchoredPosition);
                Window_CW cw = WindowManager.Instance.GetWindow<Window_CW>(WindowName.Window_CW);
                Assert.True(cw.IsOpen);
                Assert.Equal(LanguageManager.GetText("New28"), cw.m_CWContent.text);
                Program.Click("GameManager/UIRoot(Clone)/Region/Panels/Depth3/Window_CW(Clone)/Dialog/YesNo/BtnNo");
                Program.Wait(0.1f);
                Assert.False(game.gameObject.activeSelf);
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("20597"));

                // The game starts again with the small ball back at x = -381. Holding right for
                // 2.2 s without a hit ends the game, with chat 20598.
                ChapterPlay.Give("RENRINEX_Room3Item_LiquorCup");
                Chapter.Select("RENRINEX_Room3Item_LiquorCup");
                Program.Click(man);
                ChapterPlay.Read(0);
                Assert.Equal(-381, game.m_BallSmall.rectTransform.anchoredPosition.x);
                Press("RightDir");
                Program.Wait(2.2f);
                Assert.False(game.gameObject.activeSelf);
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("20598"));
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>
        /// Room 3's end: the drink's chat; the bad pill makes the role drunk and kills it, with the badge; otherwise the puzzle
        /// just ends, and the end tip then passes taps to the living role, which says its room's chat. The end flag is saved
        /// either way and the bed opens chapter 3.
        /// </summary>
        [Fact]
        public void RoomThreeDrinkEndsThePuzzleAndTheBadPillGivesTheBadge()
        {
            _ = Chapter.Camera;
            // Room3 readies chapter 3 and builds room 3 with its Top1017 image, its role and a
            // main-room end tip that starts with no raycast. It runs before each of the two
            // starts, because Leave ends the previous build.
            void Room3()
            {
                ChapterPlay.NextChapter(3);
                M2Room3 built = Chapter.Add<M2Room3>("Room3", Build());
                built.m_Top1017 = Chapter.Add<Image>("Top1017", built);
                built.m_RoleState.m_RoleGo = Chapter.Add<Image>("Role", built).gameObject;
                EndClickTip tip = Chapter.Add<EndClickTip>("EndTip", built, typeof(Image));
                tip.m_Room = built;
                tip.m_IsMainRoom = true;
                tip.GetComponent<Image>().raycastTarget = false;
            }
            Room3();
            // Prepare runs inside Begin. It opens room 3 with the second-liquor flag saved and the
            // liquor cup and pills in the bag, so both runs differ only in the chat option chosen.
            void Prepare()
            {
                ChapterPlay.Unfinished(2);
                DataMgr.ExitSceneName = "Room3";
                DataMgr.SaveDo("第二次接酒");
                GameDataManager.SaveGetBagData("RENRINEX_Room3Item_LiquorCup");
                GameDataManager.SaveGetBagData("RENRINEX_Pills");
            }
            ChapterPlay.Begin(2, Prepare);
            try
            {
                M2Room3 room = (M2Room3)MissionManager.Instance.NowOpenScene;
                // Option 1 ends the puzzle without the pill. EndPuzzle2 is saved, the liquor cup
                // is taken, the pills stay, the role lives and badge 3 is not given.
                ChapterPlay.Read(1);
                Assert.True(DataMgr.IsDo("EndPuzzle"));
                Assert.Equal("1", GameDataManager.GetSetttingData("EndPuzzle2", ""));
                Assert.False(room.m_Top1017.raycastTarget);
                Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_Room3Item_LiquorCup"));
                Assert.True(Window_Bag.GetWindow().HasItem("RENRINEX_Pills"));
                Assert.False(room.GetRoleDie());
                Assert.DoesNotContain("3", GameDataManager.GetAllBadge());
                // Only once the puzzle has ended does the end tip take raycasts. Tapping it starts
                // the living role's chat, whose test text contains "2_1" and which is read out to
                // 2901.
                GameObject endTip = room.transform.Find("EndTip").gameObject;
                Assert.True(endTip.GetComponent<Image>().raycastTarget);
                Program.Click(endTip);
                Assert.True(Chapter.Chatting);
                Assert.Contains("2_1", Window_Common.GetWindow().m_TestText.text);
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("2901"));
                ChapterPlay.NoErrors();
                ChapterPlay.Leave();

                Room3();
                ChapterPlay.Begin(2, Prepare);
                room = (M2Room3)MissionManager.Instance.NowOpenScene;
                // Option 0 takes the pills. The game touch object stays active until about 4.1 s,
                // when the role dies and badge 3 is given.
                ChapterPlay.Read(0);
                Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_Pills"));
                Assert.True(UIRoot.Instance.m_GameTouchGo.activeSelf);
                Program.Wait(4.1f);
                Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);
                Assert.True(room.GetRoleDie());
                Assert.Contains("3", GameDataManager.GetAllBadge());
                // The text is cleared first, so an unchanged empty text proves that tapping the
                // end tip over the dead role starts no chat.
                Window_Common.GetWindow().m_TestText.text = "";
                Program.Click(room.transform.Find("EndTip").gameObject);
                Assert.Equal("", Window_Common.GetWindow().m_TestText.text);
                // Taking the badge starts chat C2. The bed then saves 3 as the last mission and
                // loads Mission3.
                Chapter.TakeBadge();
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("C2"));

                MissionManager.Instance.OpenMissionSceneByName("MainPanel", false);
                Program.Click(MissionManager.Instance.NowOpenScene.transform.Find("Bed").gameObject);
                Program.Wait(10f);
                Assert.Equal(3, GameDataManager.LastMission);
                Assert.Equal(MissionName.Mission3, MissionManager.Instance.m_MissionNow.m_MissionName);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }
    }
}
