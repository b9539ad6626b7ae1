/*
 * Builds chapter 8 scenes in code and drives them through LateChapter.Play with clicks, chosen
 * chat answers and timed waits, then checks saved flags, badges, achievements and UI state. Each
 * builder starts from Mission8, adds its parts under the prefab or the corridor, leaves them
 * inactive where the chapter should show them later, and returns the prefab that Play takes as its
 * last argument. Badges and Restart let one test replay the opening under a different saved badge
 * set. The waits sit around the chapter's timed steps, so assertions on each side of a wait check
 * the state before and after a step.
 */
using System;
using System.Linq;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chapter 8, the last: its opening in the corridor, the badges' door, the rooms' shots, door 9 and the end.</summary>
    [Collection("game")]
    public class Chapter8Tests
    {
        /// <summary>
        /// The fixture is taken only so xunit hands this class the "game" collection's shared
        /// fixture; nothing is stored.
        /// </summary>
        public Chapter8Tests(GameFixture game) { }

        /// <summary>Chapter 8's prefab: its first scene is the corridor, with the parts a corridor reads.</summary>
        public static GameObject Mission8(out M8Corridor corridor)
        {
            GameObject prefab = LateChapter.Prefab("Mission8", typeof(Mission8));
            // The corridor is handed back through out so a test can hang extra parts, such as door
            // 9, under the first scene.
            corridor = Chapter.Add<M8Corridor>("过道Corridor", prefab.transform);
            Chapter.Add<DoorClass>("DoorClass", corridor.transform);
            // Viewport holds FgGroup and Content, and Content holds BgGroup, which a
            // ContentSizeFitter sizes.
            ScrollRect scroll = Chapter.Add<ScrollRect>("Scroll View", corridor.transform, typeof(CorridorScrollView));
            Transform viewport = Scene.Ui("Viewport", scroll.transform).transform;
            Scene.Ui("FgGroup", viewport);
            // scroll.content has to be set here because BgGroup on the next line is parented to
            // it.
            scroll.content = (RectTransform)Scene.Ui("Content", viewport).transform;
            Scene.Ui("BgGroup", scroll.content, typeof(ContentSizeFitter), typeof(ContentImmediate));
            // Setting m_UIScene is what makes the corridor the scene opened first, which the
            // opening test reads through NowOpenScene.
            prefab.GetComponent<Mission8>().m_UIScene = corridor;
            return prefab;
        }

        static void Badges(params string[] ids)
        {
            // Clearing first makes the saved set exactly the given ids, so a call with no ids
            // leaves the player with no badges.
            GameDataManager.m_BadgeData.Clear();
            foreach (string id in ids) GameDataManager.SaveBadge(id);
        }

        /// <summary>The chapter started again from the start screen, its saves cleared first when asked.</summary>
        static void Restart(bool fresh)
        {
            GameManager.Instance.BackToStart();
            // The saves are cleared before Start is clicked, so the chapter opens as if new; with
            // fresh false the opening's progress is kept.
            if (fresh) GameDataManager.ClearMissionDatas(8);
            Assert.True(Program.Click(Chapter.Panels + "Depth0/Window_Start(Clone)/Center/BtnStart"));
            // Gives the chapter time to load before the caller looks at its chat.
            Program.Wait(1.5f);
        }

        /// <summary>
        /// The seven badge ids, one per room from 2 to 8 and one per place on each side of the
        /// badge panel.
        /// </summary>
        static readonly string[] All = { "2", "3", "4", "5", "6", "7", "8" };

        [Fact]
        public void ChapterOpensInTheCorridorToTheLastDaysMusicAndItsFirstWordsCountTheBadges()
        {
            LateChapter.Play(8, () =>
            {
                Assert.IsType<Mission8>(MissionManager.Instance.m_MissionNow);
                Assert.IsType<M8Corridor>(MissionManager.Instance.NowOpenScene);
                Assert.Equal("lastday_bgm", SoundManager.Instance.m_ASBGM.clip.name);
                Assert.True(DataMgr.GetBool("RENRINEX_10"));
                // Either opening line is accepted here because no badges are set by the test
                // before this first run.
                Assert.True(LateChapter.Shows("8001") || LateChapter.Shows("8002"));
                LateChapter.Chat();

                Badges("2", "3", "4");
                Restart(true);
                LateChapter.Chat();
                Assert.True(DataMgr.IsDo("8001") && !DataMgr.IsDo("8002"));

                Badges(All);
                Restart(true);
                LateChapter.Chat();
                Assert.True(DataMgr.IsDo("8002") && !DataMgr.IsDo("8001"));

                // Restarting without clearing keeps the opening marked as done, so no chat starts
                // again.
                Restart(false);
                Assert.False(Chapter.Chatting);
            }, Mission8(out _));
        }

        /// <summary>The badges' panel: seven badge places on each side, the two doors and their buttons, as the prefab holds them.</summary>
        static GameObject BadgeDoor()
        {
            GameObject prefab = Mission8(out _);
            M8PutBadgePanel panel = Chapter.Add<M8PutBadgePanel>("BadgePanel", prefab.transform);
            panel.m_OperationName = "BadgePanelSeen";
            panel.m_OperBase = Chapter.Add<OperationBase>("Put", panel.transform);
            panel.m_OperBase.m_OperationName = "BadgesPut";
            Image Hidden(string name) { Image i = Chapter.Add<Image>(name, panel.transform); i.color = Color.clear; return i; }
            // Range(2, 7) yields 2 to 8, so place k holds badge k + 2; every place starts fully
            // transparent so a test can read which ones the panel showed.
            panel.m_ImgBadges = Enumerable.Range(2, 7).Select(i => Hidden("Badge" + i)).ToArray();
            panel.m_ImgBadges2 = Enumerable.Range(2, 7).Select(i => Hidden("BadgeB" + i)).ToArray();
            panel.m_DoorLeft = Chapter.Add<Image>("DoorLeft", panel.transform);
            panel.m_DoorRight = Chapter.Add<Image>("DoorRight", panel.transform);
            // Both doors start unclickable, and Open needs raycastTarget true, so the panel itself
            // has to turn it on.
            panel.m_DoorLeft.raycastTarget = panel.m_DoorRight.raycastTarget = false;
            panel.m_DoorBtnLeftGo = Scene.Ui("GoLeft", panel.transform);
            panel.m_DoorBtnRightGo = Scene.Ui("GoRight", panel.transform);
            panel.m_DoorBtnLeftGo.SetActive(false);
            panel.m_DoorBtnRightGo.SetActive(false);
            Chapter.Button("BtnPut", panel.transform, panel, "Btn_PutBadge");
            // The panel stays inactive until Btn_Open is called on it.
            panel.gameObject.SetActive(false);
            return prefab;
        }

        /// <summary>
        /// Finishes the opening chat, sets the badges, opens the panel and clicks Put; the touch
        /// blocker is up while the put plays, and after 1.1 seconds the blocker is down, the panel
        /// closed and the operation's value 1.
        /// </summary>
        static M8PutBadgePanel PutBadges(params string[] badges)
        {
            LateChapter.Chat();
            Badges(badges);
            MissionManager.Instance.GetPanelByName("BadgePanel").Btn_Open();
            M8PutBadgePanel panel = Chapter.Part<M8PutBadgePanel>("BadgePanel");
            Assert.True(Program.Click(panel.transform.Find("BtnPut").gameObject));
            Assert.True(UIRoot.Instance.m_UITouchGo.activeSelf);
            Program.Wait(1.1f);
            Assert.False(UIRoot.Instance.m_UITouchGo.activeSelf || panel.IsOpen);
            Assert.Equal(1, panel.m_OperBase.m_Value);
            return panel;
        }

        /// <summary>
        /// A door counts as open only when its image is fully transparent, takes clicks and its
        /// go-button is shown.
        /// </summary>
        static bool Open(Image door, GameObject go) => door.color.a == 0 && door.raycastTarget && go.activeSelf;

        [Fact]
        public void BadgesPutOpenTheLeftDoorAndTellOfEachBadgeAndNoneOpensTheRightOne()
        {
            LateChapter.Play(8, () =>
            {
                M8PutBadgePanel panel = PutBadges(All);
                // With all seven badges every place on both sides is fully opaque.
                Assert.All(panel.m_ImgBadges.Concat(panel.m_ImgBadges2), i => Assert.Equal(1f, i.color.a));
                Assert.True(Open(panel.m_DoorLeft, panel.m_DoorBtnLeftGo) && !panel.m_DoorBtnRightGo.activeSelf);
                LateChapter.Chat();
                Assert.All(new[] { "8011", "8012", "8015", "8018", "8019", "8022" }, c => Assert.True(DataMgr.IsDo(c), c));
            }, BadgeDoor());

            LateChapter.Play(8, () =>
            {
                M8PutBadgePanel panel = PutBadges("3", "5");
                // Badges "3" and "5" light places 1 and 3, since a place's index is the id minus
                // 2.
                Assert.Equal(new[] { 0f, 1f, 0f, 1f, 0f, 0f, 0f }, panel.m_ImgBadges.Select(i => i.color.a));
                Assert.True(Open(panel.m_DoorLeft, panel.m_DoorBtnLeftGo) && !panel.m_DoorBtnRightGo.activeSelf);
                LateChapter.Chat();
                Assert.True(DataMgr.IsDo("8013") && DataMgr.IsDo("8015") && DataMgr.IsDo("8022"));
                Assert.False(DataMgr.IsDo("8012") || DataMgr.IsDo("8020"));

                // Back in the chapter, the badges stand where they were put and the same door is open.
                Restart(false);
                panel = Chapter.Part<M8PutBadgePanel>("BadgePanel");
                // After the restart the second row of places shows the same two badges, read back
                // from the saved state.
                Assert.Equal(new[] { 0f, 1f, 0f, 1f, 0f, 0f, 0f }, panel.m_ImgBadges2.Select(i => i.color.a));
                Assert.True(Open(panel.m_DoorLeft, panel.m_DoorBtnLeftGo) && !panel.m_DoorBtnRightGo.activeSelf);
            }, BadgeDoor());

            LateChapter.Play(8, () =>
            {
                // The achievement store is cleared first so the 2 read below can only come from
                // this empty put.
                AchievementMgr.Instance.Clear();
                M8PutBadgePanel panel = PutBadges();
                Assert.True(Open(panel.m_DoorRight, panel.m_DoorBtnRightGo) && !panel.m_DoorBtnLeftGo.activeSelf);
                Assert.Equal(2, AchievementMgr.Instance.GetSaveData("114"));
                LateChapter.Chat();
                Assert.True(DataMgr.IsDo("8020") && !DataMgr.IsDo("8011"));
            }, BadgeDoor());
        }

        [Fact]
        public void Door9OpensOnlyOnTheFirstAnswer()
        {
            // Door 9 is put under the corridor, the scene open after the opening, so its button
            // can be clicked once the first chat ends.
            GameObject prefab = Mission8(out M8Corridor corridor);
            M8Doo9Click door = Chapter.Add<M8Doo9Click>("Door9", corridor.transform);
            door.m_Oper = Chapter.Add<OperationBase>("Open", door.transform);
            door.m_Oper.m_OperationName = "Door9Opened";
            Chapter.Button("Btn", door.transform, door, "Btn_Click");
            LateChapter.Play(8, () =>
            {
                LateChapter.Chat();
                GameObject btn = Chapter.Part<Transform>("过道Corridor/Door9/Btn").gameObject;
                Assert.True(Program.Click(btn));
                // Answering E2 leaves the operation at 0, so the same button can be clicked and
                // asked again.
                LateChapter.Chat("E2");
                Program.Wait(0.5f);
                Assert.Equal(0, Chapter.Part<OperationBase>("过道Corridor/Door9/Open").m_Value);
                Assert.True(Program.Click(btn));
                // Only the E1 answer sets the operation's value to 1.
                LateChapter.Chat("E1");
                Program.Wait(0.5f);
                Assert.Equal(1, Chapter.Part<OperationBase>("过道Corridor/Door9/Open").m_Value);
            }, prefab);
        }

        /// <summary>
        /// A clip of the given length whose only event calls AnimEnd at its last instant, so a gun
        /// shot of length 1 ends after one second.
        /// </summary>
        static AnimationClip Clip(float length) => new AnimationClip { length = length, events = new[] { new UnityEngine.AnimationEvent { functionName = "AnimEnd", time = length } } };

        /// <summary>
        /// Index n - 2 holds the room type for room n, so rooms 2 to 8 map to the seven entries.
        /// </summary>
        static readonly Type[] RoomClasses = { typeof(M8Room2), typeof(M8Room3), typeof(M8Room4), typeof(M8Room5), typeof(M8Room6), typeof(M8Room7), typeof(M8Room8) };

        /// <summary>Rooms 2 to 8, each with its role and its tip, and the gun whose shot plays in them.</summary>
        static GameObject ShotRooms()
        {
            GameObject prefab = Mission8(out _);
            M8Gun gun = Chapter.Add<M8Gun>("Gun", prefab.transform);
            gun.m_anim = Chapter.Add<AnimBase>("Shot", gun.transform, typeof(Animation));
            gun.m_anim.GetComponent<Animation>().clip = Clip(1);
            gun.m_anim.gameObject.SetActive(false);
            for (int n = 2; n <= 8; n++)
            {
                // Scene.Ui adds the room type to a new UI object, and GetComponent fetches it back
                // as the shared base.
                NormalRoomBase room = (NormalRoomBase)Scene.Ui("Room" + n, prefab.transform, RoomClasses[n - 2]).GetComponent(RoomClasses[n - 2]);
                room.m_RoleState.m_RoleGo = Scene.Ui("Role", room.transform);
                GameObject tip = Scene.Ui("Tip", room.transform);
                tip.SetActive(false);
                // m_Tip is set by name through reflection on each room's own type rather than
                // through the base.
                RoomClasses[n - 2].GetField("m_Tip").SetValue(room, tip);
                room.gameObject.SetActive(false);
            }
            return prefab;
        }

        static Transform Room(int n) => Chapter.Part<Transform>("Room" + n);

        [Fact]
        public void EachRoomAsksOnceAndHoldingFireShowsTheTipWhileShootingKillsTheRoleForItsBadgeAndAchievement()
        {
            LateChapter.Play(8, () =>
            {
                LateChapter.Chat();
                Badges();
                for (int n = 2; n <= 8; n++)
                {
                    MissionManager.Instance.OpenMissionSceneByName("Room" + n, false);
                    Assert.True(LateChapter.Shows((8002 + n).ToString()));
                    // Answering L_N shows the room's tip and leaves its role standing.
                    LateChapter.Chat("L_N");
                    Assert.True(Room(n).Find("Tip").gameObject.activeSelf, "room " + n);
                    Assert.True(Room(n).Find("Role").gameObject.activeSelf);
                }
                // Holding fire in every room gives no badge.
                Assert.Empty(GameDataManager.GetAllBadge());
                MissionManager.Instance.OpenMissionSceneByName("Room2", false);
                // Each room asks only once, so entering room 2 again starts no chat.
                Assert.False(Chapter.Chatting);
            }, ShotRooms());

            LateChapter.Play(8, () =>
            {
                LateChapter.Chat();
                Badges();
                AchievementMgr.Instance.Clear();
                for (int n = 2; n <= 8; n++)
                {
                    MissionManager.Instance.OpenMissionSceneByName("Room" + n, false);
                    // L_S fires the gun; the common window stays closed at 1.2 seconds and is open
                    // again with the bag one second later.
                    LateChapter.Chat("L_S");
                    Program.Wait(1.2f);
                    Assert.False(Window_Common.GetWindow().IsOpen);
                    Program.Wait(1);
                    Assert.True(Window_Common.GetWindow().IsOpen && Window_Bag.GetWindow().IsOpen);
                    Assert.False(Room(n).Find("Role").gameObject.activeSelf, "room " + n);
                    Assert.False(Room(n).Find("Tip").gameObject.activeSelf);
                    // Taking the badge has to end the room's chat before the badge can be read as
                    // saved.
                    Chapter.TakeBadge();
                    Assert.False(Chapter.Chatting);
                    Assert.Contains(n.ToString(), GameDataManager.GetAllBadge());
                    // Room n saves achievement 113 + n, so room 2 writes "115" and room 8 writes
                    // "121", each with the value 2.
                    Assert.Equal(2, AchievementMgr.Instance.GetSaveData((113 + n).ToString()));
                }
                MissionManager.Instance.OpenMissionSceneByName("Room5", false);
                Assert.False(Chapter.Chatting || Room(5).Find("Tip").gameObject.activeSelf);
            }, ShotRooms());
        }

        /// <summary>Room 9 with its two end doors, the end's text, animation, tint and the mask over the scene.</summary>
        static GameObject EndRoom()
        {
            GameObject prefab = Mission8(out _);
            M8Room9 room = Chapter.Add<M8Room9>("Room9", prefab.transform);
            room.m_EndGo = Scene.Ui("End", room.transform);
            room.m_Text = Chapter.Add<Text>("Text", room.m_EndGo.transform);
            room.m_Text.color = new Color(1, 1, 1, 0);
            room.m_Img = Chapter.Add<Image>("Tint", room.m_EndGo.transform);
            room.m_Animator = room.m_EndGo.AddComponent<Animator>();
            room.m_animBase = Chapter.Add<AnimBase>("Anim", room.m_EndGo.transform, typeof(Animation));
            room.m_animBase.GetComponent<Animation>().clip = Clip(2);
            room.m_animBase.gameObject.SetActive(false);
            room.m_EndGo.SetActive(false);
            room.m_MaskImg = Chapter.Add<Image>("Mask", room.transform);
            room.m_MaskImg.raycastTarget = false;
            room.m_MaskImg.gameObject.SetActive(false);
            for (int i = 0; i < 2; i++)
            {
                GameObject door = Scene.Ui("Door" + i, room.transform, typeof(Image), typeof(Button));
                // Each door's click calls Btn_GoDoor with its own index, 0 or 1.
                door.GetComponent<Button>().onClick.AddPersistentListener(room, "Btn_GoDoor", i);
            }
            room.gameObject.SetActive(false);
            return prefab;
        }

        [Fact]
        public void EitherEndDoorPlaysItsEndingAndOpensTheEndScreen()
        {
            // Door 0 must give text E4 and a tint whose green is 80/255; door 1 gives E3 and full
            // green, with red 1 either way.
            foreach (var (door, text, green) in new[] { (0, "E4", 80 / 255f), (1, "E3", 1f) })
                LateChapter.Play(8, () =>
                {
                    LateChapter.Chat();
                    Window_Bag.GetWindow().GetItem("RENRINEX_GunItem");
                    Program.Wait(0.5f);
                    MissionManager.Instance.OpenMissionSceneByName("Room9", false);
                    // Entering room 9 takes away the gun item given just before.
                    Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_GunItem"));
                    M8Room9 room = Chapter.Part<M8Room9>("Room9");

                    Assert.True(Program.Click(room.transform.Find("Door" + door).gameObject));
                    Assert.True(DataMgr.IsDo("M8Room9GoEndDoor") && DataMgr.GetBool("RENRINEX_11"));
                    Program.Wait(1.1f);
                    // Within 1.1 seconds of the click both windows are closed, and the mask blocks
                    // clicks over the shown end.
                    Assert.False(Window_Common.GetWindow().IsOpen || Window_Bag.GetWindow().IsOpen);
                    Assert.True(room.m_MaskImg.gameObject.activeSelf && room.m_MaskImg.raycastTarget && room.m_EndGo.activeSelf);
                    Program.Wait(1.1f);
                    Assert.Equal(LanguageManager.GetText(text), room.m_Text.text);
                    Assert.Equal((1f, green), (room.m_Img.color.r, room.m_Img.color.g));
                    Program.Wait(1.5f);
                    Assert.True(room.m_animBase.gameObject.activeSelf);
                    Program.Wait(4.1f);
                    Assert.Equal(1f, room.m_Text.color.a);
                    // The end puzzle is not yet marked after the text fades in; it is marked 1.1
                    // seconds later, when the end closes and the end window opens.
                    Assert.False(room.IsEndPuzzle());
                    Program.Wait(1.1f);
                    Assert.True(room.IsEndPuzzle());
                    Assert.Equal("1", GameDataManager.GetSetttingData("EndPuzzle8", ""));
                    Assert.False(room.m_EndGo.activeSelf);
                    Assert.True(WindowManager.Instance.GetWindow<Window_End>(WindowName.Window_End).IsOpen);
                    // Closing the end window lets the second door's run start without it.
                    Window_End.CloseWindow();
                }, EndRoom());
        }
    }
}
