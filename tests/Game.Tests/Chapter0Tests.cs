using System;
using System.Collections.Generic;
using System.Linq;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// A chapter's part built as its mission prefab holds it (objects, components, inspector fields), handed to
    /// MissionManager as its preload hands a loaded prefab, and played through the game's windows.
    /// </summary>
    public static class ChapterPlay
    {
        static GameObject s_Shelf;
        static readonly List<string> s_Errors = new List<string>();
        static bool s_Playing;

        static ChapterPlay()
        {
            Application.logMessageReceived += (message, trace, type) => { if (s_Playing && type == LogType.Exception) s_Errors.Add(message + "\n" + trace); };
        }

        /// <summary>No script threw since the chapter began (the frame loop logs what a script throws and goes on).</summary>
        public static void NoErrors() => Assert.Empty(s_Errors);

        /// <summary>The root of the named mission prefab: kept under an inactive shelf, as a prefab stands outside the scene.</summary>
        public static T Prefab<T>(string name) where T : MissionBase
        {
            if (s_Shelf == null) { s_Shelf = new GameObject("Prefabs"); s_Shelf.SetActive(false); }
            T mission = Chapter.Add<T>(name, s_Shelf.transform);
            Chapter.Ship(mission.gameObject);
            return mission;
        }

        /// <summary>The prefab's badge shower.</summary>
        public static void Badge(Component mission) => Chapter.Add<GetBadge>("GetBadge", mission);

        /// <summary>The next chapter's prefab, plain: its mission opening its main panel.</summary>
        public static void NextChapter(int n)
        {
            MissionBase next = n == 1 ? Prefab<Mission1>("Mission1") : n == 4 ? Prefab<Mission4>("Mission4") : Prefab<Mission2>("Mission" + n);
            MissionSceneBase scene = Chapter.Add<MissionSceneBase>("MainPanel", next);
            next.GetType().GetField("m_UIScene").SetValue(next, scene);
        }

        public static Image[] Images(Component parent, string name, int count, bool button = false)
        {
            return Enumerable.Range(0, count).Select(i => button ? Chapter.Add<Image>(name + i, parent, typeof(Button)) : Chapter.Add<Image>(name + i, parent)).ToArray();
        }

        /// <summary>
        /// Chapter n begun with the start window's start button: from a clean save (its earlier chapters' saves cleared
        /// too), with what prepare saves first. Returns the opened mission.
        /// </summary>
        public static MissionBase Begin(int n, Action prepare = null, bool clean = true)
        {
            for (int i = 0; clean && i <= n; i++) GameDataManager.ClearMissionDatas(i);
            GameDataManager.LastMission = n;
            GameDataManager.GetMissionDatas(n);
            prepare?.Invoke();
            s_Playing = true;
            Assert.True(Program.Click(Chapter.StartButton));
            Program.Wait(1.1f);
            return MissionManager.Instance.m_MissionNow;
        }

        /// <summary>Back to the start window, as the game goes back: the chapter closed, the chat put away, the screen cleared.</summary>
        public static void Leave()
        {
            Window_Chat chat = Window_Chat.GetWindow();
            if (chat != null && chat.IsOpen) chat.Close();
            GameManager.Instance.BackToStart();
            Window_Common.GetWindow()?.m_TipBtnRt.gameObject.SetActive(true);
            GameDataManager.LastMission = 0;
            UIRoot.Instance.HideBlack(0);
            UIRoot.Instance.m_GameTouchGo.SetActive(false);
            UIRoot.Instance.m_UITouchGo.SetActive(false);
            UIRoot.Instance.m_Guide.gameObject.SetActive(false);
            Program.Wait(0.1f);
            s_Playing = false;
            s_Errors.Clear();
            foreach (Transform t in s_Shelf.transform.Cast<Transform>().ToArray()) UnityEngine.Object.Destroy(t.gameObject);
        }

        /// <summary>Taps the open chat's text until it ends or shows its answers, then taps the next of the given answers.</summary>
        public static void Read(params int[] answers)
        {
            int next = 0;
            for (int i = 0; i < 200; i++)
            {
                Window_Chat chat = Window_Chat.GetWindow();
                if (chat == null || !chat.IsOpen) return;
                if (chat.m_AnswerObj.activeSelf)
                {
                    if (next == answers.Length) return;
                    chat.Btn_Answer(answers[next++]);
                }
                else chat.Btn_ContentClick();
                Program.Wait(0.05f);
            }
        }

        /// <summary>The chapter's end flag and badge not yet saved (both outlive the chapter's save).</summary>
        public static void Unfinished(int chapter)
        {
            GameDataManager.m_BadgeData.Remove((chapter + 1).ToString());
            GameDataManager.SaveSetting("EndPuzzle" + chapter, "0");
        }

        public static void Give(string item) => Window_Bag.GetWindow().GetItem(item);
    }

    /// <summary>Chapter 0: the start animation, the elevator with its code lock, the bedroom's first-run guide and its bed.</summary>
    [Collection("game")]
    public class Chapter0Tests
    {
        public Chapter0Tests(GameFixture game) { }

        /// <summary>Mission0 as its prefab holds it: the start animation, the elevator with its role, door and code lock, the bedroom.</summary>
        static Mission0 Build()
        {
            Mission0 m = ChapterPlay.Prefab<Mission0>("Mission0");
            ChapterPlay.Badge(m);
            m.m_StartAnim = Chapter.Add<M0StartAnim>("StartAnim", m);
            m.m_StartAnim.m_Anim = Chapter.Add<AnimBase>("Anim", m.m_StartAnim, typeof(Animation));
            m.m_StartAnim.m_Anim.GetComponent<Animation>().clip = new AnimationClip { length = 2, events = new[] { new UnityEngine.AnimationEvent { functionName = "AnimEnd", time = 2 } } };
            m.m_StartAnim.m_Text = Chapter.Add<Text>("Text", m.m_StartAnim);
            m.m_StartAnim.gameObject.SetActive(false);

            Elevator e = Chapter.Add<Elevator>("Elevator", m);
            m.m_Elevator = e;
            e.m_Role1001 = Chapter.Add<Image>("Role1001", e);
            e.m_Door = Chapter.Add<Image>("Door", e, typeof(Button));
            e.m_Door.GetComponent<Button>().onClick.AddPersistentListener(e, "Btn_DoorClick");
            e.m_GoCorridorBtn = Chapter.Button("BtnGoCorridor", e, e, "Btn_GoCorridor").gameObject;
            e.m_GoCorridorBtn.SetActive(false);
            M0LockTextSprClick code = Chapter.Add<M0LockTextSprClick>("LockPass", e);
            e.m_LockPass = code;
            code.m_Elevator = e;
            code.m_Key = "1379";
            code.m_TextImgs = ChapterPlay.Images(code, "Digit", 4);
            foreach (Image digit in code.m_TextImgs) digit.enabled = false;
            code.m_TextSprs = Enumerable.Range(1, 9).Select(i => new Sprite { name = "num" + i }).ToArray();
            code.m_Triggers = ChapterPlay.Images(code, "Key", 9, true);

            M0MainPanel bedroom = Chapter.Add<M0MainPanel>("MainPanel", m);
            Chapter.Add<Image>("TransitionImg", bedroom);
            Chapter.Button("Bed", bedroom, bedroom, "Btn_BedClick");

            // The long bedroom picture and the first-run guide's spots on it, each tagged with its guide steps.
            RectTransform view = Chapter.Add<RectTransform>("ScrollView", bedroom);
            view.anchoredPosition = new Vector2(-568, 0);
            bedroom.m_ScrollViewContent = Chapter.Add<RectTransform>("Content", view);
            RectTransform Spot(string name, float x, string operation, string[] steps, string get = null, string use = null)
            {
                OperationGetSet op = Chapter.Add<OperationGetSet>(name, bedroom.m_ScrollViewContent, typeof(Image), typeof(GuideStep));
                op.m_OperationName = operation;
                op.GetComponent<GuideStep>().StepID = steps;
                if (get != null) op.m_GetItemNames = new[] { get };
                if (use != null) { op.m_NeedSelectItem.m_NeedSelectItemName = use; op.m_DeleteItemNames = new[] { use }; }
                var rt = (RectTransform)op.transform;
                rt.anchoredPosition = new Vector2(x, 0);
                return rt;
            }
            bedroom.m_Chair = Spot("Chair", 200, "GetChair", new[] { "Guide1" }, get: "RENRINEX_RoomItem_Chair");
            bedroom.m_Closet = Spot("Closet", 700, "SetChair", new[] { "Guide3" }, use: "RENRINEX_RoomItem_Chair");
            bedroom.m_WaterBottle = Spot("Bottle", 900, "touchbottleImage", new[] { "Guide4" });
            bedroom.m_Key = Spot("Key", 1000, "GettouchKey", new[] { "Guide5" }, get: "RENRINEX_RoomItem_DoorKey3");
            bedroom.m_DoorUseKey = Spot("Door", 1200, "SetDoorKey3", new[] { "Guide7", "Guide8" }, use: "RENRINEX_RoomItem_DoorKey3");
            bedroom.m_DoorUseKey.sizeDelta = new Vector2(200, 300);
            bedroom.m_RoomOpenRun = new[] { SceneMoveTests.Run("", "SayChat1019", "1019", "", bedroom.m_ScrollViewContent.gameObject) };
            return m;
        }

        /// <summary>The start animation plays to its end, then behind a black fade the windows come back and the elevator opens with the role's chat; played on, the saved scene opens.</summary>
        [Fact]
        public void OpeningPlaysTheStartAnimationThenTheElevatorAndItsChatOrTheSavedScene()
        {
            Build();
            GameDataManager.IsGuidOK = false;
            Mission0 m = (Mission0)ChapterPlay.Begin(0);
            try
            {
                Assert.True(m.m_StartAnim.gameObject.activeSelf);
                Assert.False(Window_Common.GetWindow().IsOpen);
                Assert.False(Window_Bag.GetWindow().IsOpen);
                Assert.Equal(new[] { "RENRINEX_BadgeGroup" }, GameDataManager.m_BagData);
                Assert.Same(m, MissionManager.Instance.m_MissionNow);

                Program.Wait(1.7f);
                Assert.False(DataMgr.IsDo("GameStartAnim"));
                Program.Wait(1.5f);
                Assert.False(m.m_StartAnim.gameObject.activeSelf);
                Assert.True(DataMgr.IsDo("GameStartAnim"));
                Assert.True(Window_Common.GetWindow().IsOpen && Window_Bag.GetWindow().IsOpen);
                Assert.Same(m.m_Elevator, MissionManager.Instance.NowOpenScene);
                Assert.True(m.m_Elevator.gameObject.activeSelf);
                Assert.False(Window_Common.GetWindow().m_TipBtnRt.gameObject.activeSelf);
                Assert.True(DataMgr.GetBool("RENRINEX_2"));
                ChapterPlay.Read(0);
                Assert.True(DataMgr.IsDo("1001"));
                Assert.True(DataMgr.IsDo("1004"));
                Assert.False(((Elevator)m.m_Elevator).m_Role1001.raycastTarget);
                Assert.True(((Elevator)m.m_Elevator).m_Door.raycastTarget);
                ChapterPlay.NoErrors();
                ChapterPlay.Leave();

                // Played on: no animation, the saved scene opens, the badge group is not given twice.
                m = Build();
                m = (Mission0)ChapterPlay.Begin(0, () => DataMgr.ExitSceneName = "MainPanel", clean: false);
                Assert.False(m.m_StartAnim.gameObject.activeSelf);
                Assert.Equal("MainPanel", MissionManager.Instance.NowOpenScene.name);
                Assert.False(m.m_Elevator.gameObject.activeSelf);
                Assert.Equal(new[] { "RENRINEX_BadgeGroup" }, GameDataManager.m_BagData);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The code lock takes digits once the role asks for the code; four digits, whichever, get the role's reply and open the way.</summary>
        [Fact]
        public void ElevatorCodeLockTakesACodeOnlyWhenAskedAndTheReplyOpensTheDoor()
        {
            Build();
            Mission0 m = (Mission0)ChapterPlay.Begin(0, () => DataMgr.SaveDo("GameStartAnim"));
            try
            {
                Elevator e = (Elevator)m.m_Elevator;
                M0LockTextSprClick code = e.m_LockPass;
                Program.Click(code.m_Triggers[0].gameObject);
                Assert.False(code.m_TextImgs[0].enabled);

                ChapterPlay.Read(1);
                Assert.True(DataMgr.IsDo("1007"));
                Assert.True(code.m_IsInput);
                foreach (int key in new[] { 8, 8, 2 }) Program.Click(code.m_Triggers[key].gameObject);
                Assert.Equal(new[] { "num9", "num9", "num3" }, code.m_TextImgs.Take(3).Select(i => i.sprite.name));
                Assert.True(code.m_TextImgs[2].enabled && !code.m_TextImgs[3].enabled);
                Program.Click(code.m_Triggers[0].gameObject);
                Assert.True(UIRoot.Instance.m_GameTouchGo.activeSelf);
                Program.Wait(0.35f);
                Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);
                Assert.All(code.m_TextImgs, i => Assert.False(i.enabled));
                ChapterPlay.Read(0);
                Assert.True(DataMgr.IsDo("1008") && DataMgr.IsDo("1009"));
                Assert.False(code.m_IsInput);
                Assert.True(e.m_Door.raycastTarget);

                Program.Click(e.m_Door.gameObject);
                Program.Wait(0.9f);
                Assert.Equal(0, e.m_Door.rectTransform.sizeDelta.x);
                Assert.True(e.m_GoCorridorBtn.activeSelf);
                Program.Click(e.m_GoCorridorBtn);
                Assert.True(DataMgr.IsDo("电梯结束"));
                Assert.True(Window_Common.GetWindow().m_TipBtnRt.gameObject.activeSelf);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>
        /// A new save's first-run guide through the shipped windows: each step waits for a tap inside its circle on the spot
        /// that names it (help button, first hint bought, bag items, the bedroom's spots), its chats in between; the last step saves it done.
        /// </summary>
        [Fact]
        public void FirstRunGuideLeadsEachStepByATapInsideItsCircleAndIsSavedDone()
        {
            Build();
            GameDataManager.IsGuidOK = false;
            int gold = GameDataManager.Gold;
            ChapterPlay.Begin(0, () => { DataMgr.SaveDo("GameStartAnim"); DataMgr.ExitSceneName = "MainPanel"; GameDataManager.Gold = 5; });
            Guide guide = UIRoot.Instance.m_Guide;
            M0MainPanel bedroom = (M0MainPanel)MissionManager.Instance.NowOpenScene;
            void Tap(Component spot, Vector2 offset = default)
            {
                Assert.True(guide.gameObject.activeSelf);
                Chapter.Tap((Vector2)spot.transform.position + offset);
            }
            Transform BagItem(string name) { Assert.True(Window_Bag.GetWindow().GetItem(name, out BagItem item), name); return item.transform; }
            try
            {
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("SayChat1019"));
                Program.Wait(0.6f);
                ChapterPlay.Read();
                Tap(Window_Common.GetWindow().m_TipBtnRt, new Vector2(0, 80));
                Assert.False(Window_AlreadyBuyTip.GetWindow()?.IsOpen == true);
                Tap(Window_Common.GetWindow().m_TipBtnRt);
                Window_AlreadyBuyTip tips = Window_AlreadyBuyTip.GetWindow();
                Assert.True(tips.IsOpen);
                Tap(tips.m_FirstBuyRt);
                Assert.False(guide.gameObject.activeSelf);
                Assert.True(TipManager.Instance.IsUnLock("0_1"));
                Assert.True(Program.Click(Chapter.Panels + "Depth1/Window_AlreadyBuyTip(Clone)/Mask"));
                ChapterPlay.Read();
                Program.Wait(1.1f);

                Tap(bedroom.m_Chair);
                Program.Wait(1.1f);
                Tap(BagItem("RENRINEX_RoomItem_Chair"));
                ChapterPlay.Read();
                Tap(bedroom.m_Closet);
                Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_RoomItem_Chair"));
                Tap(bedroom.m_WaterBottle);
                ChapterPlay.Read();
                Program.Wait(0.2f);
                Tap(bedroom.m_Key);
                Program.Wait(1.1f);
                ChapterPlay.Read();
                Tap(BagItem("RENRINEX_RoomItem_DoorKey3"));
                Tap(bedroom.m_DoorUseKey);
                Assert.False(GameDataManager.IsGuidOK);
                Tap(bedroom.m_DoorUseKey, new Vector2(-40, -103));
                Assert.False(guide.gameObject.activeSelf);
                Assert.True(GameDataManager.IsGuidOK);
                Assert.True(DataMgr.IsDo("SetDoorKey3"));
                ChapterPlay.NoErrors();
            }
            finally
            {
                GameDataManager.Gold = gold;
                ChapterPlay.Leave();
            }
        }

        /// <summary>The bed ends the chapter: the next day's text (day 1: a chapter's day is its number), the chapter raised and saved, chapter 1 opened with the windows.</summary>
        [Fact]
        public void BedEndsTheChapterAndOpensChapterOne()
        {
            Mission0 m = Build();
            ChapterPlay.NextChapter(1);
            GameDataManager.IsGuidOK = true;
            m = (Mission0)ChapterPlay.Begin(0, () => { DataMgr.SaveDo("GameStartAnim"); DataMgr.ExitSceneName = "MainPanel"; });
            try
            {
                Program.Click(MissionManager.Instance.NowOpenScene.transform.Find("Bed").gameObject);
                Program.Wait(1.6f);
                Assert.False(Window_Common.GetWindow().IsOpen);
                Assert.Equal("Transition0", MissionManager.Instance.NowOpenScene.transform.Find("TransitionImg").GetComponent<Image>().sprite.name);
                Program.Wait(6f);
                Assert.Equal(LanguageManager.GetText("day1"), UIRoot.Instance.m_LoadText.text);
                Program.Wait(3.1f);
                Assert.Equal(1, GameDataManager.LastMission);
                Assert.Equal(MissionName.Mission1, MissionManager.Instance.m_MissionNow.m_MissionName);
                Assert.Equal("MainPanel", MissionManager.Instance.NowOpenScene.name);
                Assert.True(Window_Common.GetWindow().IsOpen && Window_Bag.GetWindow().IsOpen);
                Assert.Equal(0, UIRoot.Instance.m_LoadingBg.color.a);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }
    }
}
