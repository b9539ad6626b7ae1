using System;
using System.Collections.Generic;
using System.Reflection;
using RENRINEX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The parts of a chapter's scene built as its prefab holds them, and the chapter data they save into.</summary>
    public static class Chapter
    {
        /// <summary>A mission prefab's root: built inactive, as a prefab stands outside the scene until it is instantiated.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.SetActive(false);
            return go;
        }

        /// <summary>A UI object under the parent (a transform or any component on it) with the component T (and the others).</summary>
        public static T Add<T>(string name, Component parent, params Type[] more) where T : Component
        {
            GameObject go = Scene.Ui(name, parent?.transform, more);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>Chapter <paramref name="mission"/> made the last one, its saves emptied and loaded, as the start button loads them.</summary>
        public static void Fresh(int mission)
        {
            GameDataManager.LastMission = mission;
            GameDataManager.ClearMissionDatas(mission);
            GameDataManager.GetMissionDatas(mission);
        }

        /// <summary>The game restarted as far as the chapter's saves go: read back from their files.</summary>
        public static void Reload(int mission) => GameDataManager.GetMissionDatas(mission);

        static Dictionary<string, GameObject> Prefabs => (Dictionary<string, GameObject>)typeof(MissionManager)
            .GetField("m_MissionPrefabDic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MissionManager.Instance);

        /// <summary>MissionManager holds the built "MissionN" prefab as its preload would hold the chapter's.</summary>
        public static void Ship(GameObject prefab)
        {
            lock (Prefabs) Prefabs[prefab.name] = prefab;
        }

        /// <summary>
        /// Opens the built mission as the game opens a chapter: MissionManager holds the prefab its preload would have
        /// loaded (the Mission prefabs are engine scenes, not written here) and OpenMission instantiates, inits and opens it.
        /// </summary>
        public static MissionBase Open(MissionName name, GameObject prefab)
        {
            Ship(prefab);
            MissionManager.Instance.OpenMission(name);
            return MissionManager.Instance.m_MissionNow;
        }

        /// <summary>The chapter of the built "MissionN" prefab started with the start screen's button, from emptied saves unless it is a restart.</summary>
        public static MissionBase Start(GameObject prefab, bool fresh = true)
        {
            int mission = int.Parse(prefab.name.Substring("Mission".Length));
            if (fresh) GameDataManager.ClearMissionDatas(mission);
            GameDataManager.LastMission = mission;
            Ship(prefab);
            Assert.True(Program.Click(StartButton));
            Program.Wait(1.5f);
            return MissionManager.Instance.m_MissionNow;
        }

        /// <summary>The game restarted: back to the start screen, the chapter started again from its saves.</summary>
        public static MissionBase Restart(GameObject prefab)
        {
            GameManager.Instance.BackToStart();
            Program.Wait(0.1f);
            return Start(prefab, false);
        }

        /// <summary>Back to the start screen; the built prefabs and the chapters' saves dropped, LastMission put back.</summary>
        public static void Leave(int lastMission, params GameObject[] prefabs)
        {
            GameManager.Instance.BackToStart();
            MissionManagerEx.Instance.ClearAll();
            Drop(prefabs);
            Program.Wait(0.1f);
            for (int i = 0; i < 9; i++) GameDataManager.ClearMissionDatas(i);
            GameDataManager.LastMission = lastMission;
            GameDataManager.GetMissionDatas(lastMission);
        }

        /// <summary>The built prefabs taken out of MissionManager's preload and destroyed.</summary>
        public static void Drop(params GameObject[] prefabs)
        {
            foreach (GameObject prefab in prefabs)
            {
                lock (Prefabs) Prefabs.Remove(prefab.name);
                UnityEngine.Object.Destroy(prefab);
            }
        }

        /// <summary>Chapter <paramref name="mission"/> built with the scene's objects, started from the start screen, with no exception logged; the test gets the restart.</summary>
        public static void Play(Action<Transform> build, Action<Func<MissionBase>> test, int mission = 3)
        {
            int last = GameDataManager.LastMission;
            GameObject prefab = Prefab("Mission" + mission);
            prefab.AddComponent<MissionBase>();
            build(prefab.transform);
            var errors = Exceptions(() =>
            {
                try
                {
                    Start(prefab);
                    test(() => Restart(prefab));
                }
                finally { Leave(last, prefab); }
            });
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        /// <summary>The prefab bundle holds the built prefab under its name, as the game's bundle holds a bag pop's (an engine scene, not written here); null takes it out.</summary>
        public static void ShipToBundle(string name, GameObject prefab)
        {
            AssetBundleManager.Instance.GetLoadedAssetBundle(AssetBundleNames.renrinex_prefabs, out LoadedAssetBundle loaded);
            const BindingFlags f = BindingFlags.NonPublic | BindingFlags.Instance;
            var cache = (Dictionary<string, UnityEngine.Object>)typeof(AssetBundle).GetField("m_Cache", f).GetValue(loaded.m_AssetBundle);
            string key = typeof(AssetBundle).GetField("m_Dir", f).GetValue(loaded.m_AssetBundle) + "|" + name.ToLowerInvariant() + "|" + typeof(GameObject).FullName;
            if (prefab == null) cache.Remove(key); else cache[key] = prefab;
        }

        /// <summary>Reads the open chat to its end, a tap at a time.</summary>
        public static void ReadChat()
        {
            for (int i = 0; i < 20 && Window_Chat.GetWindow() != null && Window_Chat.GetWindow().IsOpen; i++)
            {
                Program.Wait(0.5f);
                Program.Click(ChatMask);
            }
            Assert.False(Window_Chat.GetWindow().IsOpen);
        }

        /// <summary>Taps the bag's item, which must be in the bag: it is selected (a tap on the selected one lets it go).</summary>
        public static void Select(string item)
        {
            Assert.True(Window_Bag.GetWindow().GetItem(item, out BagItem slot), item);
            Assert.True(Program.Click(slot.gameObject));
        }

        /// <summary>Whether a chat is on screen.</summary>
        public static bool Chatting => Window_Chat.GetWindow()?.IsOpen == true;

        /// <summary>The object at the path inside the open mission.</summary>
        public static GameObject Obj(string path) => MissionManager.Instance.m_MissionNow.transform.Find(path).gameObject;

        /// <summary>A follow-up call as the inspector binds it: the target's method, with its static argument.</summary>
        public static EventTrigger Calls(UnityEngine.Object target, string method, object argument = null)
        {
            var trigger = new EventTrigger();
            trigger.m_CallBackEvent.AddPersistentListener(target, method, argument);
            return trigger;
        }

        /// <summary>The Android side's interstitial requests logged while act runs.</summary>
        public static int AdsAsked(Action act)
        {
            int n = 0;
            Application.LogCallback cb = (text, trace, type) => { if (text.Contains("recieveMessageFromUnity(3,")) n++; };
            Application.logMessageReceived += cb;
            try { act(); Program.Wait(0.5f); } finally { Application.logMessageReceived -= cb; }
            return n;
        }

        /// <summary>An open chat put away when a test leaves, its answers too (the game's chat takes no other way out while they show).</summary>
        public static void CloseChat()
        {
            if (!Chatting) return;
            Window_Chat chat = Window_Chat.GetWindow();
            chat.m_AnswerObj.SetActive(false);
            chat.answerMask.SetActive(false);
            chat.Close();
        }

        /// <summary>The component at the path inside the open mission.</summary>
        public static T Part<T>(string path) => MissionManager.Instance.m_MissionNow.transform.Find(path).GetComponent<T>();

        /// <summary>The start scene's camera with its effects (CameraFx), which no view holds; made once.</summary>
        public static GameObject Camera
        {
            get
            {
                if (CameraFx.Instance == null)
                    new GameObject("Main Camera", typeof(UnityEngine.Camera), typeof(CameraFilterPack_TV_Old_Movie_2), typeof(CameraFilterPack_FX_Drunk),
                        typeof(CameraFilterPack_TV_Distorted), typeof(CameraFilterPack_TV_VHS_Rewind), typeof(CameraFx));
                return CameraFx.Instance.gameObject;
            }
        }

        public static Window_GetBadge Badge => WindowManager.Instance.GetWindow<Window_GetBadge>(WindowName.Window_GetBadge);

        /// <summary>The badge window shown: the badge taken with a tap once its animation has played, then flown home.</summary>
        public static void TakeBadge()
        {
            Assert.True(Badge.IsOpen);
            Program.Wait(2);
            Assert.True(Program.Click(Panels + "Depth2/Window_GetBadge(Clone)/Mask"));
            Program.Wait(4);
            Assert.False(Badge.IsOpen);
        }

        public const string Panels = "GameManager/UIRoot(Clone)/Region/Panels/";
        public const string StartButton = Panels + "Depth0/Window_Start(Clone)/Center/BtnStart";
        public const string ChatMask = Panels + "Depth2/Window_Chat(Clone)/Mask";

        /// <summary>The button calls target's public method (with its static argument, if any), as the inspector binds it.</summary>
        public static Button Bind(GameObject go, UnityEngine.Object target, string method, object argument = null)
        {
            Button b = go.GetComponent<Button>() ?? go.AddComponent<Button>();
            b.onClick.AddPersistentListener(target, method, argument);
            return b;
        }

        /// <summary>A button (with its image) under the parent, bound in the inspector's way to target's public method.</summary>
        public static Button Button(string name, Component parent, UnityEngine.Object target, string method, object argument = null)
            => Bind(Scene.Ui(name, parent.transform, typeof(Image)), target, method, argument);

        /// <summary>The exceptions logged while act runs.</summary>
        public static List<string> Exceptions(Action act)
        {
            var list = new List<string>();
            Application.LogCallback cb = (text, trace, type) => { if (type == LogType.Exception) list.Add(text + "\n" + trace); };
            Application.logMessageReceived += cb;
            try { act(); } finally { Application.logMessageReceived -= cb; }
            return list;
        }

        /// <summary>A tap at a screen point as the input module sends it: to the top raycast hit.</summary>
        public static GameObject Tap(Vector2 point)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { position = point };
            var hits = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, hits);
            if (hits.Count == 0) return null;
            data.pointerCurrentRaycast = hits[0];
            ExecuteEvents.Execute(hits[0].gameObject, data, ExecuteEvents.pointerClickHandler);
            Program.Wait(0.02f);
            return hits[0].gameObject;
        }
    }

    /// <summary>Moves between a chapter's scenes, panels and pops through MissionManager; the corridor; the chapter's end; the guide.</summary>
    [Collection("game")]
    public class SceneMoveTests
    {
        const string Region = "GameManager/UIRoot(Clone)/Region/";

        public SceneMoveTests(GameFixture game) { }

        /// <summary>Mission 2 with its first scene, a room, two panels and two pops, as its prefab holds them.</summary>
        static GameObject BuildMission2()
        {
            GameObject prefab = Chapter.Prefab("Mission2");
            Mission2 mission = prefab.AddComponent<Mission2>();
            mission.m_UIScene = Chapter.Add<MissionSceneBase>("Hall", prefab.transform);
            Chapter.Add<NormalRoomBase>("Room3", prefab.transform).m_OperationName = "Room3Visited";
            Chapter.Add<PanelBase>("Drawer", prefab.transform);
            Chapter.Add<PanelBase>("Closet", prefab.transform).m_IsDrakOpenClose = new[] { true, true };
            MPanelBase safe = Chapter.Add<MPanelBase>("Safe", prefab.transform);
            safe.m_OperationName = "SafeSeen";
            safe.m_ObjActiveTrue = new[] { Scene.Ui("Inside", safe.transform) };
            safe.m_ObjActiveTrue[0].SetActive(false);
            safe.m_CompleteOpenTip.m_OperationName = new[] { "SafeEmptied" };
            safe.m_CompleteOpenTip.m_TipID = "Top1001";
            Chapter.Add<PopBase>("Note", prefab.transform).m_OpenName = "ReadNote";
            PopBase box = Chapter.Add<PopBase>("Box", prefab.transform);
            box.m_CompleteOpenTip.m_OperationName = new[] { "BoxEmptied" };
            box.m_CompleteOpenTip.m_TipID = "Top1001";
            foreach (Transform t in prefab.transform) if (t.name != "Hall") t.gameObject.SetActive(false);
            return prefab;
        }

        static T Part<T>(string name) where T : Component => MissionManager.Instance.m_MissionNow.transform.Find(name)?.GetComponent<T>()
            ?? GameObject.Find(Region + "Pop/" + name).GetComponent<T>();

        [Fact]
        public void ScenesChangeUnderTheFadeAndTheMissionResumesTheSceneItWasLeftIn()
        {
            int last = GameDataManager.LastMission;
            GameObject prefab = BuildMission2();
            var errors = Chapter.Exceptions(() =>
            {
                try
                {
                    MissionBase mission = Chapter.Start(prefab);
                    MissionSceneBase hall = Part<MissionSceneBase>("Hall"), room = Part<NormalRoomBase>("Room3");
                    Assert.Same(GameObject.Find(Region + "MissionPanel/Mission2(Clone)"), mission.gameObject);
                    Assert.Equal(2, GameDataManager.LastMission);
                    Assert.Same(hall, MissionManager.Instance.NowOpenScene);
                    Assert.True(hall.IsOpen && !room.gameObject.activeSelf);
                    Assert.Equal("Hall", DataMgr.ExitSceneName);

                    // A room opens behind the black: the old scene closes while the screen is dark, the new one opens as it clears.
                    Assert.Same(room, MissionManager.Instance.OpenMissionSceneByName("Room3"));
                    Program.Wait(0.5f);
                    Assert.True(hall.IsOpen);
                    Program.Wait(0.3f);
                    Assert.False(hall.gameObject.activeSelf);
                    Assert.True(room.gameObject.activeSelf && !room.IsOpen);
                    Program.Wait(0.6f);
                    Assert.True(room.IsOpen);
                    Assert.Equal("Room3", DataMgr.ExitSceneName);
                    Assert.True(DataMgr.IsDo("Room3Visited"));

                    // No scene by that name: nothing moves.
                    Assert.Null(MissionManager.Instance.OpenMissionSceneByName("Attic"));
                    Program.Wait(1.5f);
                    Assert.Same(room, MissionManager.Instance.NowOpenScene);

                    // Closed and opened again, the cached mission comes back in the room it was left in.
                    MissionManager.Instance.CloseMissionNow();
                    Assert.False(mission.gameObject.activeSelf);
                    Assert.Same(mission, Chapter.Open(MissionName.Mission2, prefab));
                    Assert.True(room.IsOpen && !hall.IsOpen);

                    // A mission destroyed on close is made again from its prefab after a restart, and resumes from the save.
                    mission.m_CloseDestroy = true;
                    MissionManager.Instance.CloseMissionNow();
                    Assert.True(mission == null);
                    Chapter.Reload(2);
                    MissionBase again = Chapter.Open(MissionName.Mission2, prefab);
                    Assert.NotSame(mission, again);
                    Assert.True(Part<NormalRoomBase>("Room3").IsOpen);
                    Assert.False(Part<MissionSceneBase>("Hall").IsOpen);
                }
                finally { Chapter.Leave(last, prefab); }
            });
            Assert.Empty(errors);
        }

        [Fact]
        public void PanelsStackAndCloseTheTopOneFirst()
        {
            int last = GameDataManager.LastMission;
            GameObject prefab = BuildMission2();
            var errors = Chapter.Exceptions(() =>
            {
                try
                {
                    Chapter.Start(prefab);
                    PanelBase drawer = Part<PanelBase>("Drawer"), closet = Part<PanelBase>("Closet");

                    // Without a fade a panel opens at once; with one it opens once the screen is black.
                    drawer.Btn_Open();
                    Assert.True(drawer.IsOpen && drawer.gameObject.activeSelf);
                    closet.Btn_Open();
                    Assert.False(closet.IsOpen);
                    Program.Wait(0.8f);
                    Assert.True(closet.IsOpen && drawer.IsOpen);

                    // The close button shuts the top panel (behind its fade), then the one under it; an empty stack is left alone.
                    MissionManager.Instance.m_MissionNow.Btn_ClosePanel();
                    Program.Wait(0.8f);
                    Assert.False(closet.IsOpen || closet.gameObject.activeSelf);
                    Assert.True(drawer.IsOpen);
                    MissionManager.Instance.ClosePanel();
                    Assert.False(drawer.IsOpen || drawer.gameObject.activeSelf);
                    MissionManager.Instance.ClosePanel();

                    // Closed with a follow-up, a panel without a fade runs it at once.
                    bool followed = false;
                    drawer.Btn_Open();
                    drawer.Btn_Close(() => followed = true);
                    Assert.True(followed && !drawer.IsOpen);

                    // Opened by name, a panel replaces the stacked ones; an unknown name changes nothing.
                    drawer.Btn_Open();
                    MissionManager.Instance.OpenPanelByName("Closet");
                    Assert.True(drawer.IsOpen);
                    Program.Wait(0.8f);
                    Assert.True(closet.IsOpen && !drawer.IsOpen);
                    MissionManager.Instance.OpenPanelByName("Attic");
                    Assert.True(closet.IsOpen);

                    // A scene change closes every panel.
                    MissionManager.Instance.OpenMissionSceneByName("Room3");
                    Program.Wait(0.8f);
                    Assert.False(closet.IsOpen || closet.gameObject.activeSelf);

                    // A mission panel sets its finished state when it first opens, and holds it after a restart before it opens.
                    MPanelBase safe = Part<MPanelBase>("Safe");
                    GameObject inside = safe.transform.Find("Inside").gameObject;
                    Assert.False(inside.activeSelf);
                    safe.Btn_Open();
                    Assert.True(safe.IsOpen && inside.activeSelf);
                    Assert.Equal("1", DataMgr.GetString("SafeSeen"));
                    MissionManager.Instance.m_MissionNow.m_CloseDestroy = true;
                    MissionManager.Instance.CloseMissionNow();
                    Chapter.Reload(2);
                    Chapter.Open(MissionName.Mission2, prefab);
                    safe = Part<MPanelBase>("Safe");
                    Assert.True(!safe.IsOpen && safe.transform.Find("Inside").gameObject.activeSelf);

                    // Once what it holds is done, the panel doesn't open again: it says so instead.
                    DataMgr.SaveDo("SafeEmptied");
                    safe.Btn_Open();
                    Assert.False(safe.IsOpen || safe.gameObject.activeSelf);
                    Assert.Equal(LanguageManager.GetText("Top1001"), UIRoot.Instance.m_TopText.text);
                }
                finally { Chapter.Leave(last, prefab); }
            });
            Assert.Empty(errors);
        }

        [Fact]
        public void PopsOpenOverTheSceneAndTheMaskClosesTheNewestOne()
        {
            int last = GameDataManager.LastMission;
            GameObject prefab = BuildMission2();
            var errors = Chapter.Exceptions(() =>
            {
                try
                {
                    Chapter.Start(prefab);
                    PopBase note = Part<PopBase>("Note"), box = Part<PopBase>("Box");
                    Image mask = GameObject.Find(Region + "Pop/CloseMask").GetComponent<Image>();

                    note.Btn_Open();
                    Assert.True(note.gameObject.activeSelf && mask.enabled);
                    Assert.Same(UIRoot.Instance.m_PopPanel, note.transform.parent);
                    Assert.True(DataMgr.IsDo("ReadNote"));
                    box.Btn_Open();
                    Assert.True(box.gameObject.activeSelf);

                    // The mask takes no tap while a pop scales in; then each tap closes the newest pop.
                    Program.Click(mask.gameObject);
                    Assert.True(box.gameObject.activeSelf);
                    Program.Wait(0.4f);
                    Program.Click(mask.gameObject);
                    Assert.False(box.gameObject.activeSelf);
                    Assert.True(note.gameObject.activeSelf && mask.enabled);
                    Program.Click(mask.gameObject);
                    Assert.False(note.gameObject.activeSelf || mask.enabled);

                    // A pop whose contents are all taken doesn't open: it shows its tip.
                    DataMgr.SaveDo("BoxEmptied");
                    box.Btn_Open();
                    Assert.False(box.gameObject.activeSelf);
                    Assert.Equal(LanguageManager.GetText("Top1001"), UIRoot.Instance.m_TopText.text);
                }
                finally { Chapter.Leave(last, prefab); }
            });
            Assert.Empty(errors);
        }

        /// <summary>Mission 2 with its hall, two rooms and the corridor whose doors lead to them, as the prefab holds them.</summary>
        static GameObject BuildCorridorMission()
        {
            GameObject prefab = Chapter.Prefab("Mission2");
            prefab.AddComponent<Mission2>().m_UIScene = Chapter.Add<MissionSceneBase>("MainPanel", prefab.transform);
            Chapter.Add<NormalRoomBase>("Room2", prefab.transform);
            Chapter.Add<NormalRoomBase>("Room3", prefab.transform);
            CorridorBase corridor = Chapter.Add<CorridorBase>("过道Corridor", prefab.transform);
            corridor.m_NextDoorShowOperName = "NextDoorShown";
            DoorClass doors = Chapter.Add<DoorClass>("DoorClass", corridor.transform);
            doors.m_DoorItems = new DoorItem[3];
            for (int i = 0; i < 3; i++)
            {
                DoorItem door = Chapter.Add<DoorItem>("Door" + (i + 1), doors.transform, typeof(Image), typeof(OperationBase));
                door.index = i;
                door.m_Operation = door.GetComponent<OperationBase>();
                door.m_Operation.m_OperationName = "Door" + (i + 1) + "Opened";
                Chapter.Bind(door.gameObject, door, "Btn_GoRoom");
                doors.m_DoorItems[i] = door;
            }
            ScrollRect scroll = Chapter.Add<ScrollRect>("Scroll View", corridor.transform, typeof(CorridorScrollView));
            Transform viewport = Scene.Ui("Viewport", scroll.transform).transform;
            Scene.Ui("FgGroup", viewport);
            scroll.content = (RectTransform)Scene.Ui("Content", viewport).transform;
            ((RectTransform)Scene.Ui("BgGroup", scroll.content, typeof(ContentSizeFitter), typeof(ContentImmediate)).transform).sizeDelta = new Vector2(3840, 640);
            GameObject lamp = Scene.Ui("Lamp", corridor.transform);
            lamp.SetActive(false);
            corridor.m_CorridorRun = new[]
            {
                new CorridorRun { m_Name = "doors", m_InitRun = true, m_DoorState = new[]
                {
                    new DoorState { doorID = 2, canOpen = true, OpenCondition = "Room2Key", ConditionChatID = "", tipID = "Top1002" },
                    new DoorState { doorID = 3, canOpen = false, tipID = "Top2004" },
                } },
                new CorridorRun { m_Name = "lit", m_RunOperationName = "Room2Key", m_OperationName = "CorridorLit", m_BeginChatID = "", m_EndChatID = "",
                    m_ObjActiveTrue = new[] { lamp }, m_ObjActiveFalse = new GameObject[0],
                    m_DoorState = new[] { new DoorState { doorID = 3, defaultOpen = true } } },
            };
            corridor.m_CorridorRun[0].m_ObjActiveTrue = corridor.m_CorridorRun[0].m_ObjActiveFalse = new GameObject[0];
            corridor.m_CorridorRun[0].m_RunOperationName = corridor.m_CorridorRun[0].m_OperationName = "";
            foreach (Transform t in prefab.transform) t.gameObject.SetActive(false);
            return prefab;
        }

        static GameObject Door(int n) => GameObject.Find(Region + "MissionPanel/Mission2(Clone)/过道Corridor/DoorClass/Door" + n);

        [Fact]
        public void CorridorDoorsLeadToTheirRoomsOnceTheirConditionIsMet()
        {
            int last = GameDataManager.LastMission;
            GameObject prefab = BuildCorridorMission();
            var errors = Chapter.Exceptions(() =>
            {
                try
                {
                    Chapter.Start(prefab);
                    CorridorBase corridor = Part<CorridorBase>("过道Corridor");
                    RectTransform content = corridor.transform.Find("Scroll View/Viewport/Content") as RectTransform;

                    // Gone out of room 3, the corridor opens scrolled to room 3's door; it is as long as the chapter's rooms.
                    MissionManager.Instance.OpenMissionSceneByName("Room3", false);
                    Part<MissionSceneBase>("Room3").Btn_GoCorridor();
                    Program.Wait(1.5f);
                    Assert.Same(corridor, MissionManager.Instance.NowOpenScene);
                    Assert.Equal(new Vector2(-2560, 320), content.anchoredPosition);
                    Assert.Equal(-2560 * 1.3f, ((RectTransform)corridor.transform.Find("Scroll View/Viewport/FgGroup")).anchoredPosition.x, 1);
                    Assert.Equal(1280 * 3, content.sizeDelta.x);

                    // A door that can't open, and one whose key isn't found yet, only say so.
                    Program.Click(Door(3));
                    Assert.Equal(LanguageManager.GetText("Top2004"), UIRoot.Instance.m_TopText.text);
                    Program.Click(Door(2));
                    Assert.Equal(LanguageManager.GetText("Top1002"), UIRoot.Instance.m_TopText.text);
                    Program.Wait(1.5f);
                    Assert.Same(corridor, MissionManager.Instance.NowOpenScene);
                    Assert.False(DataMgr.IsDo("Door2Opened"));

                    // The first door leads to the hall.
                    Program.Click(Door(1));
                    Program.Wait(1.5f);
                    Assert.Equal("MainPanel", MissionManager.Instance.NowOpenScene.name);

                    // With the key found, the corridor's entry runs once: the lamp lit, door 3 open, the next door's way shown.
                    DataMgr.SaveDo("Room2Key");
                    DataMgr.SaveDo("NextDoorShown");
                    MissionManager.Instance.GoCorridor();
                    Program.Wait(1.5f);
                    Assert.True(corridor.transform.Find("Lamp").gameObject.activeSelf);
                    Assert.True(DataMgr.IsDo("CorridorLit") && DataMgr.IsDo("Door3Opened") && DataMgr.IsDo("NextDoorMove"));
                    Assert.Equal(1280 * 4, content.sizeDelta.x);
                    Program.Wait(6f);
                    Assert.Equal(-1280 * 3, content.anchoredPosition.x, 1);
                    Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);

                    // Door 2 opens on the first tap and leads in on the next.
                    Program.Click(Door(2));
                    Program.Wait(1.5f);
                    Assert.True(DataMgr.IsDo("Door2Opened"));
                    Assert.Same(corridor, MissionManager.Instance.NowOpenScene);
                    Program.Click(Door(2));
                    Program.Wait(1.5f);
                    Assert.Equal("Room2", MissionManager.Instance.NowOpenScene.name);
                    MissionManager.Instance.GoCorridor();
                    Program.Wait(1.5f);
                    Program.Click(Door(3));
                    Program.Wait(1.5f);
                    Assert.Equal("Room3", MissionManager.Instance.NowOpenScene.name);

                    // After a restart the corridor is built lit, with the opened doors leading in at once.
                    MissionManager.Instance.m_MissionNow.m_CloseDestroy = true;
                    MissionManager.Instance.CloseMissionNow();
                    Chapter.Reload(2);
                    Chapter.Open(MissionName.Mission2, prefab);
                    Assert.True(Part<CorridorBase>("过道Corridor").transform.Find("Lamp").gameObject.activeSelf);
                    MissionManager.Instance.GoCorridor();
                    Program.Wait(1.5f);
                    Program.Click(Door(2));
                    Program.Wait(1.5f);
                    Assert.Equal("Room2", MissionManager.Instance.NowOpenScene.name);
                }
                finally { Chapter.Leave(last, prefab); }
            });
            Assert.Empty(errors);
        }


        internal static RoomOpenRun Run(string condition, string operation, string beginChat, string endChat, GameObject shows) => new RoomOpenRun
        {
            m_Name = operation, m_RunOperationName = condition, m_OperationName = operation, m_BeginChatID = beginChat, m_EndChatID = endChat,
            m_ObjActiveTrue = new[] { shows }, m_ObjActiveFalse = new GameObject[0], m_ShowImages = new Image[0], m_HideImages = new Image[0],
            m_RayCastTrueImages = new Image[0], m_RayCastFalseImages = new Image[0],
        };

        /// <summary>
        /// A room as its scene holds it: what runs on entering (the first entry due, with its chats, one a visit; what is due at
        /// once), its role (a tap asks the chapter's line for the room; dead, it is gone), the end tip waiting for the end puzzle.
        /// </summary>
        [Fact]
        public void RoomRunsWhatIsDueOnEnteringAndItsRoleTalksUntilItDies()
        {
            bool hadBadge = GameDataManager.HaveBadge("4");
            try
            {
                Chapter.Play(root =>
                {
                    Chapter.Add<MissionSceneBase>("Hall", root);
                    NormalRoomBase room = Chapter.Add<NormalRoomBase>("Room4", root);
                    room.m_OperationName = "Room4Seen";
                    GameObject role = Scene.Ui("Role", room.transform, typeof(CanvasGroup));
                    Scene.Ui("TouchRole", role.transform, typeof(Image), typeof(Button));
                    Scene.Ui("RoleBubble", role.transform, typeof(Image), typeof(Button));
                    room.m_RoleState.m_RoleGo = role;
                    GameObject Off(string name) { GameObject go = Scene.Ui(name, room.transform); go.SetActive(false); return go; }
                    room.m_RoomOpenRun = new[] { Run("", "Greeted", "10", "", Off("Candle")), Run("Greeted", "Warned", "", "14", Off("Note")) };
                    room.m_RoomOpenOper = new[] { new RoomOpenOper { m_Name = "", m_RunOperationName = "FuseIn", m_OperationName = "LightsOn", m_ObjActiveTrue = new[] { Off("Lamp") }, m_ObjActiveFalse = new GameObject[0] } };
                    EndClickTip tip = Chapter.Add<EndClickTip>("EndTip", room.transform, typeof(Image));
                    tip.GetComponent<Image>().raycastTarget = false;
                    tip.m_Room = room;
                    tip.m_IsMainRoom = true;
                    foreach (Transform t in root) t.gameObject.SetActive(false);
                }, restart =>
                {
                    Transform room = MissionManager.Instance.m_MissionNow.transform.Find("Room4");
                    void Enter(string scene) { MissionManager.Instance.OpenMissionSceneByName(scene); Program.Wait(1.5f); }

                    // The first visit: the greeting, then the candle; the second: the note, then the warning.
                    Enter("Room4");
                    Assert.True(Chapter.Chatting);
                    Assert.False(room.Find("Candle").gameObject.activeSelf);
                    Chapter.ReadChat();
                    Assert.True(room.Find("Candle").gameObject.activeSelf && DataMgr.IsDo("Greeted") && DataMgr.IsDo("Room4Seen"));
                    Assert.False(DataMgr.IsDo("Warned") || room.Find("Note").gameObject.activeSelf);
                    Enter("Hall");
                    Enter("Room4");
                    Assert.True(room.Find("Note").gameObject.activeSelf && Chapter.Chatting);
                    Chapter.ReadChat();
                    Assert.True(DataMgr.IsDo("Warned"));
                    Enter("Hall");
                    Enter("Room4");
                    Assert.False(Chapter.Chatting);

                    // With the fuse in, the lamp is lit as the room is entered.
                    Assert.False(room.Find("Lamp").gameObject.activeSelf);
                    DataMgr.SaveDo("FuseIn");
                    Enter("Hall");
                    MissionManager.Instance.OpenMissionSceneByName("Room4");
                    Program.Wait(0.75f);
                    Assert.True(room.Find("Lamp").gameObject.activeSelf && DataMgr.IsDo("LightsOn"));
                    Program.Wait(1f);

                    // The role says the chapter's line for the room once the end puzzle is done; so does the end tip, taking taps from then on.
                    Image endTip = room.Find("EndTip").GetComponent<Image>();
                    Assert.True(Program.Click(room.Find("Role/TouchRole").gameObject));
                    Assert.False(endTip.raycastTarget || Chapter.Chatting);
                    room.GetComponent<NormalRoomBase>().EndPuzzle();
                    Assert.True(endTip.raycastTarget);
                    Assert.True(Program.Click(room.Find("Role/TouchRole").gameObject));
                    Assert.True(Chapter.Chatting);
                    Assert.Contains("3_1", Window_Common.GetWindow().m_TestText.text);
                    Chapter.ReadChat();
                    Assert.True(Program.Click(endTip.gameObject));
                    Assert.True(Chapter.Chatting);
                    Chapter.ReadChat();

                    // Dead, the role is gone with its badge saved, and the end tip says nothing.
                    room.GetComponent<NormalRoomBase>().SetRoleDie(true);
                    Program.Wait(1.6f);
                    Assert.False(room.Find("Role").gameObject.activeSelf);
                    Assert.True(GameDataManager.HaveBadge("4"));
                    Program.Click(endTip.gameObject);
                    Assert.False(Chapter.Chatting);

                    // After a restart the room comes back as it was left.
                    restart();
                    MissionManager.Instance.OpenMissionSceneByName("Room4");
                    Program.Wait(1.5f);
                    room = MissionManager.Instance.m_MissionNow.transform.Find("Room4");
                    Assert.True(room.Find("Candle").gameObject.activeSelf && room.Find("Note").gameObject.activeSelf && room.Find("Lamp").gameObject.activeSelf);
                    Assert.False(room.Find("Role").gameObject.activeSelf || Chapter.Chatting);
                    Assert.True(room.Find("EndTip").GetComponent<Image>().raycastTarget);
                });
            }
            finally
            {
                GameDataManager.SaveSetting("EndPuzzle3", "0");
                if (!hadBadge) GameDataManager.m_BadgeData.Remove("4");
                GameDataManager.m_BadgeDataTemp.Remove("4");
            }
        }

        /// <summary>A mission panel plays its opening chats in turn the first time, then completes; opened again it completes at once.</summary>
        [Fact]
        public void MissionPanelPlaysItsOpeningChatsOnceThenCompletes()
        {
            Chapter.Play(root =>
            {
                MPanelBase letter = Chapter.Add<MPanelBase>("Letter", root);
                letter.m_OperationName = "LetterRead";
                letter.m_OpenChatID = new[] { "10", "14" };
                letter.m_ObjActiveTrue = new[] { Scene.Ui("Signature", letter.transform) };
                letter.m_ObjActiveTrue[0].SetActive(false);
                letter.gameObject.SetActive(false);
            }, restart =>
            {
                PanelBase letter = MissionManager.Instance.GetPanelByName("Letter");
                letter.Btn_Open();
                Program.Wait(0.5f);
                Assert.True(Chapter.Chatting);
                Assert.False(letter.transform.Find("Signature").gameObject.activeSelf);
                Program.Click(Chapter.ChatMask);
                Program.Click(Chapter.ChatMask);
                Program.Wait(0.5f);
                Assert.True(Chapter.Chatting && DataMgr.IsDo("10"));
                Assert.False(letter.transform.Find("Signature").gameObject.activeSelf);
                Chapter.ReadChat();
                Assert.True(DataMgr.IsDo("14") && letter.transform.Find("Signature").gameObject.activeSelf);
                Assert.Equal("1", DataMgr.GetString("LetterRead"));
                letter.Btn_Close();

                letter.Btn_Open();
                Program.Wait(0.5f);
                Assert.False(Chapter.Chatting);
                Assert.True(letter.IsOpen);
            });
        }

        /// <summary>The bed at the chapter's end: behind the black, the day's transition, then the next chapter saved as the last one and opened.</summary>
        [Fact]
        public void BedEndsTheChapterAndOpensTheNextOne()
        {
            int last = GameDataManager.LastMission;
            GameObject day2 = Chapter.Prefab("Mission2"), day3 = Chapter.Prefab("Mission3");
            BedRoomBase bedroom = Chapter.Add<BedRoomBase>("MainPanel", day2.transform);
            day2.AddComponent<Mission2>().m_UIScene = bedroom;
            Scene.Ui("TransitionImg", bedroom.transform, typeof(Image)).SetActive(false);
            bedroom.m_BackMaskGo = Scene.Ui("WakeMask", bedroom.transform, typeof(CanvasGroup));
            bedroom.m_BackMaskGo.GetComponent<CanvasGroup>().alpha = 0;
            Scene.Ui("BedRoomContent", bedroom.transform);
            Chapter.Add<MissionSceneBase>("Hall", day2.transform);
            day3.AddComponent<MissionBase>();
            var errors = Chapter.Exceptions(() =>
            {
                try
                {
                    GameDataManager.ClearMissionDatas(3);
                    Chapter.Ship(day3);
                    Chapter.Start(day2);
                    Transform room = MissionManager.Instance.m_MissionNow.transform.Find("MainPanel");
                    Assert.Equal(1f, room.Find("WakeMask").GetComponent<CanvasGroup>().alpha);

                    // Left and entered again, the bedroom is scrolled where it was.
                    ((RectTransform)room.Find("BedRoomContent")).anchoredPosition = new Vector2(420, 0);
                    MissionManager.Instance.OpenMissionSceneByName("Hall", false);
                    ((RectTransform)room.Find("BedRoomContent")).anchoredPosition = Vector2.zero;
                    MissionManager.Instance.OpenMissionSceneByName("MainPanel", false);
                    Assert.Equal(420f, ((RectTransform)room.Find("BedRoomContent")).anchoredPosition.x);

                    room.GetComponent<BedRoomBase>().Btn_BedClick();
                    Program.Wait(1.6f);
                    Assert.False(Window_Common.GetWindow().IsOpen || Window_Bag.GetWindow().IsOpen);
                    Assert.True(room.Find("TransitionImg").gameObject.activeSelf);
                    Assert.Equal("Transition2", room.Find("TransitionImg").GetComponent<Image>().sprite.name);
                    Assert.Equal(2, GameDataManager.LastMission);
                    Program.Wait(9f);
                    Assert.Equal(3, GameDataManager.LastMission);
                    Assert.Equal(MissionName.Mission3, MissionManager.Instance.m_MissionNow.m_MissionName);
                    Assert.True(Window_Common.GetWindow().IsOpen && Window_Bag.GetWindow().IsOpen);

                    // Started again, the game goes on in the next chapter.
                    GameManager.Instance.BackToStart();
                    Assert.True(Program.Click(Chapter.StartButton));
                    Program.Wait(1.5f);
                    Assert.Equal(MissionName.Mission3, MissionManager.Instance.m_MissionNow.m_MissionName);
                }
                finally
                {
                    DataMgr.BedRoomPosY = 0;
                    Chapter.Leave(last, day2, day3);
                }
            });
            Assert.True(errors.Count == 0, string.Join("\n", errors));
        }

        /// <summary>The bedroom asks for the day's interstitial when it first opens (not on day 0); chapter 7's back room likewise. The ad's own rules are the ad manager's.</summary>
        [Fact]
        public void RoomsAskForTheirInterstitialOnceWhenTheyOpen()
        {
            int last = GameDataManager.LastMission;
            GameObject day2 = Chapter.Prefab("Mission2"), day0 = Chapter.Prefab("Mission0"), day7 = Chapter.Prefab("Mission7");
            day2.AddComponent<Mission2>().m_UIScene = Chapter.Add<BedRoomBase>("MainPanel", day2.transform);
            day0.AddComponent<MissionBase>();
            Chapter.Add<BedRoomBase>("MainPanel", day0.transform);
            day7.AddComponent<MissionBase>();
            Chapter.Add<MPanelBase>("BackRoom", day7.transform).m_OperationName = "里屋";
            var errors = Chapter.Exceptions(() =>
            {
                try
                {
                    Program.Wait(6);
                    Chapter.Fresh(2);
                    Assert.Equal(1, Chapter.AdsAsked(() => Chapter.Open(MissionName.Mission2, day2)));
                    Assert.True(DataMgr.GetBool("BedRoomInterstitialAd_Day2"));
                    Program.Wait(6);
                    Assert.Equal(0, Chapter.AdsAsked(() => { MissionManager.Instance.OpenMissionSceneByName("MainPanel", false); }));

                    Chapter.Fresh(0);
                    Assert.Equal(0, Chapter.AdsAsked(() => { Chapter.Open(MissionName.Mission0, day0); MissionManager.Instance.OpenMissionSceneByName("MainPanel", false); }));

                    Chapter.Fresh(7);
                    Chapter.Open(MissionName.Mission7, day7);
                    PanelBase backRoom = MissionManager.Instance.GetPanelByName("BackRoom");
                    Assert.Equal(1, Chapter.AdsAsked(() => backRoom.Btn_Open()));
                    backRoom.Btn_Close();
                    Program.Wait(6);
                    Assert.Equal(0, Chapter.AdsAsked(() => backRoom.Btn_Open()));

                    // Chapter 5's other room asks once two of its group's operations are done.
                    Chapter.Fresh(5);
                    Transform others = Scene.Ui("Others", UIRoot.Instance.m_MissionPanel, typeof(OperationGroup), typeof(MShowAd)).transform;
                    OperationGroup group = others.GetComponent<OperationGroup>();
                    group.m_OperationBase = new OperationBase[3];
                    for (int i = 0; i < 3; i++) (group.m_OperationBase[i] = Chapter.Add<OperationBase>("Op" + i, others)).m_OperationName = "Other" + i;
                    group.m_OperationBase[0].m_Value = 1;
                    Assert.Equal(0, Chapter.AdsAsked(() => others.GetComponent<MShowAd>().ShowOpenOtherAd(others.gameObject)));
                    group.m_OperationBase[2].m_Value = 1;
                    Assert.Equal(1, Chapter.AdsAsked(() => others.GetComponent<MShowAd>().ShowOpenOtherAd(others.gameObject)));
                    UnityEngine.Object.Destroy(others.gameObject);
                }
                finally { Chapter.Leave(last, day2, day0, day7); }
            });
            Assert.Empty(errors);
        }

        /// <summary>
        /// The elevator: its lift-boy's chat either steps aside (the door can be opened) or lets the code be typed, and
        /// a typed code has him step aside too; the opened door shows the way out to the corridor.
        /// </summary>
        [Fact]
        public void ElevatorChatLetsTheCodeBeTypedOrTheDoorOpened()
        {
            ChatDataItem Chat(string id, string line, params string[] choose) => new ChatDataItem { ID = id, ChatIDS = new[] { line }, OverChoose = choose, ChooseLeftTipText = new string[0], ChooseGetSetItem = new string[0], EndGetSetBagItem = "", AchievementID = "" };
            var chats = new[] { Chat("1001", "10_1", "L_1003:1004", "L_4002:1007"), Chat("1004", "14_1"), Chat("1007", "1007_1"), Chat("1008", "1008_1", "L_1003:1009"), Chat("1009", "14_1") };
            var saved = new Dictionary<string, ChatDataItem>();
            foreach (ChatDataItem c in chats)
            {
                if (GameDataManager.m_ChatParagraphDic.TryGetValue(c.ID, out ChatDataItem old)) saved[c.ID] = old;
                GameDataManager.m_ChatParagraphDic[c.ID] = c;
            }
            string answers = Chapter.Panels + "Depth2/Window_Chat(Clone)/Answer/";
            try
            {
                Chapter.Play(root =>
                {
                    Elevator lift = Chapter.Add<Elevator>("Elevator", root);
                    lift.m_Role1001 = Scene.Ui("Role1001", lift.transform, typeof(Image)).GetComponent<Image>();
                    lift.m_Door = Scene.Ui("Door", lift.transform, typeof(Image)).GetComponent<Image>();
                    lift.m_Door.raycastTarget = false;
                    ((RectTransform)lift.m_Door.transform).sizeDelta = new Vector2(300, 640);
                    lift.m_GoCorridorBtn = Scene.Ui("GoCorridor", lift.transform, typeof(Image));
                    Chapter.Bind(lift.m_GoCorridorBtn, lift, "Btn_GoCorridor");
                    lift.m_GoCorridorBtn.SetActive(false);
                    M0LockTextSprClick pad = Chapter.Add<M0LockTextSprClick>("Keypad", lift.transform);
                    pad.m_OpreationName = "KeypadOpen";
                    pad.m_Key = "12";
                    pad.m_Elevator = lift;
                    pad.m_TextSprs = new[] { new Sprite(), new Sprite() };
                    pad.m_TextImgs = new[] { Scene.Ui("Digit0", pad.transform, typeof(Image)).GetComponent<Image>(), Scene.Ui("Digit1", pad.transform, typeof(Image)).GetComponent<Image>() };
                    pad.m_Triggers = new[] { Scene.Ui("Key1", pad.transform, typeof(Image), typeof(Button)).GetComponent<Image>(), Scene.Ui("Key2", pad.transform, typeof(Image), typeof(Button)).GetComponent<Image>() };
                    lift.m_LockPass = pad;
                    lift.gameObject.SetActive(false);
                }, restart =>
                {
                    Transform lift = MissionManager.Instance.m_MissionNow.transform.Find("Elevator");
                    Image role = lift.Find("Role1001").GetComponent<Image>(), door = lift.Find("Door").GetComponent<Image>();
                    M0LockTextSprClick pad = lift.Find("Keypad").GetComponent<M0LockTextSprClick>();
                    void Answer(int i) { Program.Wait(1f); Program.Click(Chapter.ChatMask); Assert.True(Program.Click(answers + "Answer" + i)); Chapter.ReadChat(); }

                    // In the elevator the hint button goes; the second answer lets the code be typed.
                    MissionManager.Instance.OpenMissionSceneByName("Elevator", false);
                    Assert.False(Window_Common.GetWindow().m_TipBtnRt.gameObject.activeSelf);
                    Answer(1);
                    Assert.True(pad.m_IsInput && role.raycastTarget);
                    Assert.False(door.raycastTarget);

                    // A code typed in: the lift-boy speaks, then steps aside; the door takes taps, the keypad none.
                    Program.Click(pad.m_Triggers[0].gameObject);
                    Program.Click(pad.m_Triggers[1].gameObject);
                    Program.Wait(0.4f);
                    Answer(0);
                    Program.Wait(0.6f);
                    Assert.Equal(0f, role.color.a, 2);
                    Assert.True(door.raycastTarget && !role.raycastTarget && !pad.m_IsInput);

                    // The door slides open and shows the way out; out, the hint button is back and the ride is saved.
                    MissionManager.Instance.m_MissionNow.transform.Find("Elevator").GetComponent<Elevator>().Btn_DoorClick();
                    Program.Wait(0.9f);
                    Assert.Equal(0f, door.rectTransform.sizeDelta.x);
                    Assert.True(Program.Click(lift.Find("GoCorridor").gameObject));
                    Assert.True(DataMgr.IsDo("电梯结束"));
                    Assert.True(Window_Common.GetWindow().m_TipBtnRt.gameObject.activeSelf);

                    // Entered again, the first answer has him step aside at once.
                    MissionManager.Instance.OpenMissionSceneByName("Elevator", false);
                    role.color = Color.white;
                    role.raycastTarget = true;
                    door.raycastTarget = false;
                    Answer(0);
                    Program.Wait(0.6f);
                    Assert.True(door.raycastTarget && !role.raycastTarget);
                    Assert.Equal(0f, role.color.a, 2);
                    Assert.True(Program.Click(lift.Find("GoCorridor").gameObject));
                });
            }
            finally
            {
                foreach (ChatDataItem c in chats) GameDataManager.m_ChatParagraphDic.Remove(c.ID);
                foreach (var c in saved) GameDataManager.m_ChatParagraphDic[c.Key] = c.Value;
            }
        }

        /// <summary>
        /// The photo in the bag opens its big picture; the thermometer opens as its pop, closing the picture. Closed, the pop's
        /// item stays in the bag until what is in the pop has been done, then it goes.
        /// </summary>
        [Fact]
        public void BagPopOpensFromItsItemAndTakesTheItemAwayOnceDone()
        {
            const string item = "RENRINEX_D4Thermometer";
            GameObject pop = Chapter.Prefab(item);
            BagPopBase bagPop = pop.AddComponent<BagPopBase>();
            bagPop.m_Operations = new OperationBase[] { Chapter.Add<OperationItem>("Lid", pop.transform, typeof(Image)) };
            bagPop.m_Operations[0].m_OperationName = "BoxLidOpen";
            Chapter.ShipToBundle(item, pop);
            string mask = Region + "Pop/CloseMask";
            try
            {
                Chapter.Play(root => { }, restart =>
                {
                    Window_Bag bag = Window_Bag.GetWindow();
                    bag.GetItem("RENRINEX_D3Photo");
                    bag.GetItem(item);
                    Program.Wait(0.2f);
                    Chapter.Select("RENRINEX_D3Photo");
                    Assert.True(bag.m_CSIcon.enabled);
                    Assert.Equal("RENRINEX_D3Photo", bag.m_CSIcon.sprite.name);
                    Chapter.Select(item);
                    Assert.False(bag.m_CSIcon.enabled);
                    GameObject opened = GameObject.Find(Region + "Pop/" + item + "(Clone)");
                    Assert.NotNull(opened);
                    Assert.True(bag.IsSelect(item));
                    Program.Wait(0.4f);
                    Assert.True(Program.Click(mask));
                    Assert.False(opened.activeSelf || bag.IsSelectItem());
                    Assert.True(bag.HasItem(item));

                    // Opened again, its lid taken off: closed, the item leaves the bag.
                    Chapter.Select(item);
                    Assert.True(opened.activeSelf);
                    Assert.True(Program.Click(opened.transform.Find("Lid").gameObject));
                    Program.Wait(0.4f);
                    Assert.True(Program.Click(mask));
                    Program.Wait(0.1f);
                    Assert.False(bag.HasItem(item));
                    Assert.True(opened == null);

                    restart();
                    Assert.False(Window_Bag.GetWindow().HasItem(item));
                });
            }
            finally
            {
                Chapter.ShipToBundle(item, null);
                UnityEngine.Object.Destroy(pop);
            }
        }

        /// <summary>The guide as M0MainPanel uses it: a hole over the target, whose GuideStep names the step.</summary>
        [Fact]
        public void GuidePassesATapInsideItsCircleToTheStepAndFinishesIt()
        {
            GameObject target = Scene.Ui("GuideTarget", UIRoot.Instance.m_MissionPanel, typeof(Image), typeof(Button), typeof(GuideStep));
            var rt = (RectTransform)target.transform;
            rt.anchoredPosition = new Vector2(200, 100);
            rt.sizeDelta = new Vector2(100, 100);
            target.GetComponent<GuideStep>().StepID = new[] { "GuideTest" };
            int clicks = 0, finished = 0;
            target.GetComponent<Button>().onClick.AddListener(() => clicks++);
            Guide guide = UIRoot.Instance.m_Guide;
            try
            {
                guide.InitClick(GameBase.UIPointConvert(target.transform), 60, "GuideTest", () => finished++);
                Program.Wait(0.6f);
                Vector2 centre = target.transform.position;

                // Outside the circle (on the target, but beyond the radius, or elsewhere) the tap stays on the mask.
                Assert.Same(guide.gameObject, Chapter.Tap(centre + new Vector2(45, 45)));
                Assert.Same(guide.gameObject, Chapter.Tap(centre + new Vector2(-300, 0)));
                Assert.Equal(0, clicks + finished);
                Assert.True(guide.gameObject.activeSelf);

                // Inside it the step finishes and the tap goes on to the target.
                Assert.Same(guide.gameObject, Chapter.Tap(centre + new Vector2(20, -20)));
                Assert.Equal(1, finished);
                Assert.Equal(1, clicks);
                Assert.False(guide.gameObject.activeSelf);

                // A target that doesn't name the step gets no tap, and the step stays.
                guide.InitClick(GameBase.UIPointConvert(target.transform), 60, "GuideOther", () => finished++);
                Chapter.Tap(centre);
                Assert.Equal(1, finished);
                Assert.Equal(1, clicks);
                Assert.True(guide.gameObject.activeSelf);
            }
            finally
            {
                guide.gameObject.SetActive(false);
                UnityEngine.Object.Destroy(target);
                Program.Wait(0.1f);
            }
        }
    }
}
