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
    /// <summary>Chapters 6 to 8 built as their mission prefabs hold them, entered and played as the player does.</summary>
    public static class LateChapter
    {
        const string ChatWindow = Chapter.Panels + "Depth2/Window_Chat(Clone)/";

        /// <summary>A mission prefab's root with its mission class and the badge shower its scene holds; inactive, as a prefab is.</summary>
        public static GameObject Prefab(string name, Type mission)
        {
            GameObject root = new GameObject(name, typeof(RectTransform), mission);
            root.SetActive(false);
            Scene.Ui("GetBadge", root.transform, typeof(GetBadge));
            return root;
        }

        /// <summary>
        /// Starts chapter <paramref name="mission"/> from the start screen's BtnStart, the built prefabs standing where the
        /// preload puts the mission prefabs (they are engine scenes, not written here); runs the test; then goes back to the
        /// start and puts the saves (files, settings, badges, achievements) back as they were. No exception may be logged on the way.
        /// </summary>
        public static void Play(int mission, Action test, params GameObject[] prefabs)
        {
            int last = GameDataManager.LastMission, gold = GameDataManager.Gold;
            string dir = Application.persistentDataPath;
            var files = Directory.GetFiles(dir).ToDictionary(Path.GetFileName, File.ReadAllBytes);
            var settings = GameDataManager.m_SettingDic.ToList();
            var badges = GameDataManager.m_BadgeData.ToList();
            foreach (GameObject p in prefabs) Chapter.Ship(p);
            for (int i = mission; i < 9; i++) GameDataManager.ClearMissionDatas(i);
            GameDataManager.LastMission = mission;
            try
            {
                List<string> exceptions = Chapter.Exceptions(() =>
                {
                    Assert.True(Program.Click(Chapter.StartButton));
                    Program.Wait(1.5f);
                });
                Assert.True(MissionManager.Instance.m_MissionNow != null, string.Join("\n", exceptions));
                exceptions.AddRange(Chapter.Exceptions(test));
                Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
            }
            finally
            {
                Chapter.CloseChat();
                GameManager.Instance.BackToStart();
                Chapter.Drop(prefabs);
                Program.Wait(0.1f);
                foreach (string f in Directory.GetFiles(dir)) File.Delete(f);
                foreach (var f in files) File.WriteAllBytes(Path.Combine(dir, f.Key), f.Value);
                GameDataManager.m_SettingDic.Clear();
                foreach (var kv in settings) GameDataManager.m_SettingDic[kv.Key] = kv.Value;
                GameDataManager.m_BadgeData.Clear();
                foreach (var kv in badges) GameDataManager.m_BadgeData[kv.Key] = kv.Value;
                GameDataManager.m_BadgeDataTemp.Clear();
                AchievementMgr.Instance.InitAchievement();
                GameDataManager.LastMission = last;
                GameDataManager.Gold = gold;
                GameDataManager.GetMissionDatas(last);
            }
        }

        /// <summary>Reads the chat on screen to its end as the player taps through it, taking the answers (text ids) in turn when answers show.</summary>
        public static void Chat(params string[] answers)
        {
            int next = 0;
            for (int i = 0; i < 40; i++)
            {
                Program.Wait(0.2f);
                if (!Chapter.Chatting) return;
                if (GameObject.Find(ChatWindow + "Answer") == null) { Program.Click(ChatWindow + "Mask"); continue; }
                Assert.True(next < answers.Length, "an answer is asked for");
                string text = LanguageManager.GetText(answers[next++]);
                int n = 0;
                while (GameObject.Find(ChatWindow + "Answer/Answer" + n + "/Text").GetComponent<Text>().text != text) n++;
                Program.Click(ChatWindow + "Answer/Answer" + n);
            }
            Assert.Fail("the chat does not end");
        }

        /// <summary>Whether the chat on screen, its first line typed out, is the paragraph <paramref name="chat"/>.</summary>
        public static bool Shows(string chat)
        {
            Program.Wait(0.5f);
            return Chapter.Chatting && GameObject.Find(ChatWindow + "Content").GetComponent<Text>().text == LanguageManager.GetText(chat + "_1");
        }
    }

    /// <summary>Chapter 6: its opening, its puzzles, its flowers' end and the bed that opens chapter 7.</summary>
    [Collection("game")]
    public class Chapter6Tests
    {
        public Chapter6Tests(GameFixture game) { }

        static GameObject Mission6(out M6BedRoom bedroom)
        {
            GameObject prefab = LateChapter.Prefab("Mission6", typeof(Mission6));
            bedroom = Chapter.Add<M6BedRoom>("MainPanel", prefab.transform);
            Scene.Ui("TransitionImg", bedroom.transform, typeof(Image)).SetActive(false);
            prefab.GetComponent<Mission6>().m_UIScene = bedroom;
            return prefab;
        }

        /// <summary>The flowers' room: the role, the hand shown when it dies, the bars and the shield.</summary>
        static M6Room7 Room7(GameObject prefab)
        {
            M6Room7 room = Chapter.Add<M6Room7>("Room7", prefab.transform);
            room.m_RoleGo = Scene.Ui("Role", room.transform);
            room.m_HandGo = Scene.Ui("Hand", room.transform);
            room.m_BarredGo = Scene.Ui("Barred", room.transform);
            room.m_ShieldGo = Scene.Ui("Shield", room.transform);
            room.m_HandGo.SetActive(false);
            room.m_BarredGo.SetActive(false);
            room.m_ShieldGo.SetActive(false);
            room.gameObject.SetActive(false);
            return room;
        }

        [Fact]
        public void ChapterOpensInTheBedroomAndLaterInTheSceneItWasLeftIn()
        {
            GameObject prefab = Mission6(out _);
            Room7(prefab);
            LateChapter.Play(6, () =>
            {
                MissionBase mission = MissionManager.Instance.m_MissionNow;
                Assert.IsType<Mission6>(mission);
                Assert.Same(Chapter.Part<M6BedRoom>("MainPanel"), MissionManager.Instance.NowOpenScene);
                Assert.True(MissionManager.Instance.NowOpenScene.IsOpen);
                Assert.Equal(6, GameDataManager.LastMission);
                Assert.True(DataMgr.GetBool("RENRINEX_8"));

                MissionManager.Instance.OpenMissionSceneByName("Room7", false);
                GameManager.Instance.BackToStart();
                Assert.True(Program.Click(Chapter.Panels + "Depth0/Window_Start(Clone)/Center/BtnStart"));
                Program.Wait(1.5f);
                Assert.Same(Chapter.Part<M6Room7>("Room7"), MissionManager.Instance.NowOpenScene);
                Assert.False(Chapter.Part<M6BedRoom>("MainPanel").IsOpen);
            }, prefab);
        }

        static void Tap(string path) => Assert.True(Program.Click(Chapter.Part<Transform>(path).gameObject));

        static string TopText() => UIRoot.Instance.m_TopText.text;

        [Fact]
        public void PrinterPrintsOnlyWithItsPartsInAndItsLockSolvedAndOnlyOnce()
        {
            GameObject prefab = Mission6(out M6BedRoom bedroom);
            M63DPrint printer = Chapter.Add<M63DPrint>("Printer", bedroom.transform);
            OperationBase resin = Chapter.Add<OperationBase>("Resin", printer.transform);
            resin.m_OperationName = "PutResin";
            LockTextBase code = Chapter.Add<LockTextBase>("Code", printer.transform);
            code.m_OpreationName = "PrinterCode";
            code.gameObject.SetActive(false);
            OperationGroup group = Chapter.Add<OperationGroup>("Group", printer.transform);
            group.m_OperationName = "Printed";
            printer.m_OperationBase = group.m_OperationBase = new[] { resin };
            printer.m_LockBase = group.m_LockBase = new LockBase[] { code };
            printer.m_Group = group;
            printer.m_PrintLine = Chapter.Add<Image>("Line", printer.transform);
            printer.m_PrintLine.color = Color.clear;
            printer.m_PrintPen = Chapter.Add<Image>("Pen", printer.transform);
            Chapter.Button("BtnPrint", printer.transform, printer, "Btn_StartPrint");
            LateChapter.Play(6, () =>
            {
                M63DPrint p = Chapter.Part<M63DPrint>("MainPanel/Printer");
                string nothing = LanguageManager.GetText("Top6007");
                Tap("MainPanel/Printer/BtnPrint");
                Assert.Equal(nothing, TopText());

                // The resin in but the lock still shut: nothing yet.
                UIRoot.Instance.m_TopText.text = "";
                p.m_OperationBase[0].DoCompleteTween();
                Program.Wait(0.1f);
                Tap("MainPanel/Printer/BtnPrint");
                Assert.Equal(nothing, TopText());
                Program.Wait(1);
                Assert.False(DataMgr.IsDo("Printed"));

                // Both done: the pen runs over the line for two seconds, touch blocked, then the print is saved.
                UIRoot.Instance.m_TopText.text = "";
                ((LockBase)p.m_LockBase[0]).LockOpen();
                Tap("MainPanel/Printer/BtnPrint");
                Assert.Equal("", TopText());
                Program.Wait(1);
                Assert.True(UIRoot.Instance.m_GameTouchGo.activeSelf);
                Assert.Equal(1f, p.m_PrintLine.color.a);
                Program.Wait(1.2f);
                Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);
                Assert.True(DataMgr.IsDo("Printed"));

                Tap("MainPanel/Printer/BtnPrint");
                Assert.Equal(nothing, TopText());
            }, prefab);
        }

        [Fact]
        public void SwappedTilesOpenTheLockOnlyInTheKeysOrder()
        {
            GameObject prefab = Mission6(out M6BedRoom bedroom);
            M6LockSwap swap = Chapter.Add<M6LockSwap>("Swap", bedroom.transform);
            swap.m_OperationName = "TilesSwapped";
            swap.m_StrKey = "123";
            foreach (int index in new[] { 2, 1, 3 })
            {
                M6LockSwapItem item = Chapter.Add<M6LockSwapItem>("Tile" + index, swap.transform, typeof(Image), typeof(Button));
                item.index = index;
                ((RectTransform)item.transform).anchoredPosition = new Vector2(100 * swap.items.Count, 0);
                swap.items.Add(item);
            }
            LateChapter.Play(6, () =>
            {
                M6LockSwap s = Chapter.Part<M6LockSwap>("MainPanel/Swap");
                Tap("MainPanel/Swap/Tile2");
                Assert.Equal(1.1f, s.transform.Find("Tile2").localScale.x, 3);
                Tap("MainPanel/Swap/Tile3");
                Assert.Equal(Vector3.one, s.transform.Find("Tile2").localScale);
                Assert.Equal(new Vector2(200, 0), ((RectTransform)s.transform.Find("Tile2")).anchoredPosition);
                Program.Wait(0.5f);
                Assert.Equal(0, s.m_Value);

                Tap("MainPanel/Swap/Tile3");
                Tap("MainPanel/Swap/Tile1");
                Tap("MainPanel/Swap/Tile3");
                Tap("MainPanel/Swap/Tile2");
                Program.Wait(0.5f);
                Assert.Equal(new[] { 1, 2, 3 }, s.items.Select(i => i.index));
                Assert.Equal(1, s.m_Value);
                Assert.All(s.items, i => Assert.False(i.GetComponent<Image>().raycastTarget));
            }, prefab);
        }

        [Fact]
        public void SlateTurnsOnlyWithItsBallsInAndOpensWhenEveryTableMatches()
        {
            GameObject prefab = Mission6(out M6BedRoom bedroom);
            M6SlateLock slate = Chapter.Add<M6SlateLock>("Slate", bedroom.transform);
            slate.m_OpreationName = "SlateOpened";
            slate.m_angle = 90;
            slate.m_ballSprite = Enumerable.Range(0, 4).Select(i => new Sprite { name = "Ball" + i }).ToArray();
            int[][] mine = { new[] { 0, 3, 0, 0 }, new[] { 0, 1, 2, 3 }, new[] { 1, 1, 1, 1 } };
            int[][] keys = { new[] { 0, 0, 0, 0 }, new[] { 1, 2, 3, 0 }, new[] { 1, 1, 1, 2 } };
            slate.m_Triggers = new Image[3];
            slate.m_slateBallInfo = new SlateBallInfo[3];
            for (int t = 0; t < 3; t++)
            {
                slate.m_Triggers[t] = Chapter.Add<Image>("Table" + t, slate.transform, typeof(Button));
                slate.m_slateBallInfo[t] = new SlateBallInfo
                {
                    m_MyKey = mine[t], m_Key = keys[t], m_turntableImage = slate.m_Triggers[t],
                    m_ballImage = Enumerable.Range(0, 4).Select(b => Chapter.Add<Image>("Ball" + b, slate.m_Triggers[t].transform)).ToArray(),
                };
            }
            slate.gameObject.SetActive(false);
            LateChapter.Play(6, () =>
            {
                M6SlateLock s = Chapter.Part<M6SlateLock>("MainPanel/Slate");
                s.Btn_Open();
                Assert.Same(s.transform.parent, MissionManager.Instance.m_PopPanel);
                Assert.Equal("Ball3", s.m_slateBallInfo[0].m_ballImage[1].sprite.name);

                // No balls placed yet: the tables do not turn.
                Assert.True(Program.Click(s.m_Triggers[1].gameObject));
                Program.Wait(0.6f);
                Assert.Equal(new[] { 0, 1, 2, 3 }, s.m_slateBallInfo[1].m_MyKey);

                // A wrong turn passes the shared ball to the next table and leaves the lock shut.
                DataMgr.SaveDo("M7UseBall");
                Assert.True(Program.Click(s.m_Triggers[0].gameObject));
                Program.Wait(0.6f);
                Assert.Equal(new[] { 3, 0, 0, 0 }, s.m_slateBallInfo[0].m_MyKey);
                Assert.Equal(new[] { 0, 1, 2, 0 }, s.m_slateBallInfo[1].m_MyKey);
                Assert.False(DataMgr.IsDo("SlateOpened"));

                s.LockReset();
                Assert.Equal(new[] { 0, 3, 0, 0 }, s.m_slateBallInfo[0].m_MyKey);
                Assert.True(Program.Click(s.m_Triggers[1].gameObject));
                Program.Wait(0.6f);
                Assert.True(DataMgr.IsDo("SlateOpened"));
                Assert.Equal(new[] { 1, 1, 1, 2 }, s.m_slateBallInfo[2].m_MyKey);
                Assert.All(s.m_Triggers, t => Assert.False(t.raycastTarget));
            }, prefab);
        }

        [Fact]
        public void AlarmClickOpensTheDoorRingsAndBringsTheRoleAfterItsChat()
        {
            GameObject prefab = Mission6(out M6BedRoom bedroom);
            M6ClickControl alarm = Chapter.Add<M6ClickControl>("Alarm", bedroom.transform);
            alarm.m_DoorGo = Scene.Ui("Door", alarm.transform);
            alarm.m_RoleGo = Scene.Ui("Role", alarm.transform);
            alarm.m_DoorGo.SetActive(false);
            alarm.m_RoleGo.SetActive(false);
            alarm.m_AlarmImg = Chapter.Add<Image>("Clock", alarm.transform);
            alarm.m_OperationBase = Chapter.Add<OperationBase>("Rang", alarm.transform);
            alarm.m_OperationBase.m_OperationName = "AlarmRang";
            Chapter.Button("Btn", alarm.transform, alarm, "Btn_Click");
            LateChapter.Play(6, () =>
            {
                M6ClickControl a = Chapter.Part<M6ClickControl>("MainPanel/Alarm");
                Tap("MainPanel/Alarm/Btn");
                Assert.True(a.m_DoorGo.activeSelf);
                Assert.NotNull(a.m_AlarmImg.GetComponent<Blink>());
                Assert.True(UIRoot.Instance.m_GameTouchGo.activeSelf);
                Program.Wait(0.5f);
                Assert.True(LateChapter.Shows("6022"));
                Assert.False(a.m_RoleGo.activeSelf);

                LateChapter.Chat();
                Program.Wait(0.4f);
                Assert.True(a.m_RoleGo.activeSelf);
                Assert.Equal(1, a.m_OperationBase.m_Value);
                Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);
            }, prefab);
        }

        /// <summary>Room 7 with its end tap on the role, the flowers' bag pop, and chapter 7's prefab for the bed to open.</summary>
        static GameObject[] FlowersEnd(out GameObject pop)
        {
            GameObject prefab = Mission6(out M6BedRoom bedroom);
            Chapter.Button("Bed", bedroom.transform, bedroom, "Btn_BedClick");
            M6Room7 room = Room7(prefab);
            EndClickTip tip = Chapter.Add<EndClickTip>("TouchEnd", room.m_RoleGo.transform, typeof(Image));
            tip.m_Room = room;
            tip.m_IsMainRoom = true;
            tip.GetComponent<Image>().raycastTarget = false;
            pop = Scene.Ui("M6GetFlowerPop", null, typeof(M6GetFlowerPop));
            Chapter.Button("Flower", pop.transform, pop.GetComponent<M6GetFlowerPop>(), "GetFlower");
            return new[] { prefab, Chapter7Tests.Mission7(out _) };
        }

        static void PetalsInTheBag()
        {
            Window_Bag.GetWindow().GetItem("RENRINEX_D6PetalRed");
            Window_Bag.GetWindow().GetItem("RENRINEX_D6PetalYellew");
            Program.Wait(0.5f);
        }

        [Fact]
        public void FlowersLeftKeepTheRoleAliveAndFlowersTakenKillItForBadge7ThenTheBedOpensChapter7()
        {
            GameObject[] prefabs = FlowersEnd(out GameObject pop);
            try
            {
                LateChapter.Play(6, () =>
                {
                    PetalsInTheBag();
                    // The flowers picked up outside room 7: the pop starts nothing there; room 7 asks on entering.
                    DataMgr.SaveDo("GetFlowers");
                    Assert.True(Program.Click(pop.transform.Find("Flower").gameObject));
                    Assert.False(Chapter.Chatting);
                    MissionManager.Instance.OpenMissionSceneByName("Room7", false);
                    M6Room7 room = Chapter.Part<M6Room7>("Room7");
                    Program.Wait(0.5f);
                    Assert.True(LateChapter.Shows("60091"));
                    Assert.True(room.m_ShieldGo.activeSelf && room.m_BarredGo.activeSelf);

                    LateChapter.Chat("L_6007");
                    Assert.True(room.m_RoleGo.activeSelf);
                    Assert.True(DataMgr.IsDo("D6PetalRed") && room.IsEndPuzzle());
                    Assert.Equal("1", GameDataManager.GetSetttingData("EndPuzzle6", ""));
                    Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_D6PetalRed") || Window_Bag.GetWindow().HasItem("RENRINEX_D6PetalYellew"));
                    Assert.DoesNotContain("7", GameDataManager.GetAllBadge());
                    Assert.True(room.transform.Find("Role/TouchEnd").GetComponent<Image>().raycastTarget);
                }, prefabs);

                prefabs = FlowersEnd(out GameObject pop2);
                UnityEngine.Object.Destroy(pop);
                pop = pop2;
                LateChapter.Play(6, () =>
                {
                    PetalsInTheBag();
                    MissionManager.Instance.OpenMissionSceneByName("Room7", false);
                    M6Room7 room = Chapter.Part<M6Room7>("Room7");
                    Assert.False(Chapter.Chatting);
                    DataMgr.SaveDo("GetFlowers");
                    Assert.True(Program.Click(pop.transform.Find("Flower").gameObject));
                    Program.Wait(0.5f);
                    Assert.True(LateChapter.Shows("60091"));

                    LateChapter.Chat("L_6008");
                    Assert.False(room.m_RoleGo.activeSelf);
                    Assert.True(room.m_HandGo.activeSelf && room.IsEndPuzzle() && room.GetRoleDie());
                    Assert.Contains("7", GameDataManager.GetAllBadge());
                    Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_D6PetalRed") || Window_Bag.GetWindow().HasItem("RENRINEX_D6PetalYellew"));
                    Assert.True(WindowManager.Instance.GetWindow<Window_GetBadge>(WindowName.Window_GetBadge).IsOpen);
                    Chapter.TakeBadge();
                    Assert.True(LateChapter.Shows("C6"));
                    LateChapter.Chat();

                    // The bed: the night's transition, then the next day is chapter 7, opened in its first scene.
                    MissionManager.Instance.OpenMissionSceneByName("MainPanel", false);
                    Tap("MainPanel/Bed");
                    Program.Wait(5);
                    Assert.Equal("Transition6", Chapter.Part<Image>("MainPanel/TransitionImg").sprite.name);
                    Program.Wait(5);
                    Assert.Equal(7, GameDataManager.LastMission);
                    Assert.Equal("Mission7(Clone)", MissionManager.Instance.m_MissionNow.name);
                    Assert.Same(Chapter.Part<BedRoomBase>("MainPanel"), MissionManager.Instance.NowOpenScene);
                    Assert.True(Window_Common.GetWindow().IsOpen && Window_Bag.GetWindow().IsOpen);
                }, prefabs);
            }
            finally { UnityEngine.Object.Destroy(pop); }
        }
    }
}
