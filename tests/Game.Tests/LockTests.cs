using System;
using System.Collections.Generic;
using RENRINEX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The locks, each built as its scene holds it and started as MissionBase.Init starts it, driven by the taps and
    /// drags a player sends; a "restart" is a new instance built the same way, whose Init reads the saves.
    /// </summary>
    [Collection("game")]
    public class LockTests : IDisposable
    {
        readonly List<string> exceptions = new List<string>();
        readonly List<GameObject> built = new List<GameObject>();
        readonly Window_Bag bag;

        public LockTests(GameFixture game)
        {
            Application.logMessageReceived += OnLog;
            NewChapter();
            Window_Common.OpenWindow();
            bag = Window_Bag.OpenWindow();
            bag.ResetBagInfo();
        }

        void OnLog(string text, string trace, LogType type)
        {
            if (type == LogType.Exception) exceptions.Add(text + "\n" + trace);
        }

        public void Dispose()
        {
            MissionManager.Instance.CloseAllPop();
            foreach (GameObject go in built) UnityEngine.Object.Destroy(go);
            WindowManager.Instance.CloseWindow(WindowName.Window_Common);
            Window_Bag.CloseWindow();
            Program.Wait(0.1f);
            NewChapter();
            Application.logMessageReceived -= OnLog;
        }

        /// <summary>The chapter's saves cleared and loaded, as Window_Start loads them before a chapter opens.</summary>
        static void NewChapter()
        {
            GameDataManager.ClearMissionDatas(GameDataManager.LastMission);
            GameDataManager.GetMissionDatas(GameDataManager.LastMission);
        }

        void NoExceptions() => Assert.Empty(exceptions);

        /// <summary>A UI object with an Image under the parent.</summary>
        static Image Img(string name, Transform parent, params Type[] more)
        {
            GameObject go = Scene.Ui(name, parent, typeof(Image));
            foreach (Type t in more) go.AddComponent(t);
            return go.GetComponent<Image>();
        }

        /// <summary>
        /// The lock's object in the mission panel with n trigger images that carry buttons, its fields set while it is
        /// inactive (as a prefab is read), then started as MissionBase.Init starts it. The previous build goes first.
        /// </summary>
        T Build<T>(string name, int triggers, Action<T> fields = null) where T : LockBase =>
            Place<T>(name, l =>
            {
                l.m_OpreationName = "LockTest" + name;
                l.m_Triggers = new Image[triggers];
                for (int i = 0; i < triggers; i++) l.m_Triggers[i] = Img("Trigger" + i, l.transform, typeof(Button));
                fields?.Invoke(l);
            });

        /// <summary>
        /// A scene object with the component, its fields set while it is inactive; started with Init when it is a
        /// GameBase. A second one of the name is a restart: the first goes and the chapter's saves are read again.
        /// </summary>
        T Place<T>(string name, Action<T> fields) where T : Component
        {
            foreach (GameObject old in built.FindAll(o => o != null && o.name == name))
            {
                UnityEngine.Object.Destroy(old);
                GameDataManager.GetMissionDatas(GameDataManager.LastMission);
            }
            GameObject go = Scene.Ui(name, MissionManager.Instance.m_MissionPanel);
            go.SetActive(false);
            T c = go.AddComponent<T>();
            fields(c);
            go.SetActive(true);
            built.Add(go);
            (c as GameBase)?.Init();
            return c;
        }

        static void Tap(Component c, params int[] triggers)
        {
            if (c is LockBase l)
                foreach (int i in triggers) Program.Click(l.m_Triggers[i].gameObject);
            else Program.Click(c.gameObject);
        }

        /// <summary>Taps the triggers a tenth of a second and more apart, as a player turns a dial.</summary>
        static void Turn(LockBase l, params int[] triggers)
        {
            foreach (int i in triggers)
            {
                Tap(l, i);
                Program.Wait(0.15f);
            }
        }

        /// <summary>A button that calls the method with the inspector's static argument, as the scene binds the lock's keys.</summary>
        static Button Key(Transform parent, string name, UnityEngine.Object target, string method, object argument)
        {
            Button b = Scene.Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            b.onClick.AddPersistentListener(target, method, argument);
            return b;
        }

        /// <summary>Drags the part from where it stands until its anchored position is the target.</summary>
        static void DragTo(Component part, Vector2 target) =>
            Scene.Drag(part.gameObject, part.transform.position, part.transform.parent.TransformPoint(target));

        /// <summary>Puts the item in the bag and selects it with a tap on its slot, as the player does.</summary>
        void Select(string item)
        {
            if (!bag.IsContain(item)) bag.GetItem(item);
            bag.GetItem(item, out BagItem slot);
            if (bag.m_SelectedItem != slot) Program.Click(slot.m_Trigger.gameObject);
            Assert.True(bag.IsSelect(item));
        }

        /// <summary>An opened lock's triggers take no more taps.</summary>
        static void Opened(LockBase l)
        {
            foreach (Image t in l.m_Triggers) Assert.False(t.raycastTarget);
        }

        static float Angle(Component c) => (float)Math.Round(c.transform.localEulerAngles.z) % 360;

        /// <summary>
        /// LockBase's own part through the plainest lock: triggers tapped in order. The pop opens with Btn_Open; a wrong
        /// order flashes the triggers and saves nothing; the right one saves, shows and hides its images, deletes its
        /// items from the bag, calls its follow-up, hides the skip and reset buttons and closes the pop. After a restart
        /// the lock stands open.
        /// </summary>
        [Fact]
        public void ClickLockOpensOnItsOrderAndStaysOpen()
        {
            bag.GetItem("RENRINEX_Pills");
            int followUps = 0;
            Image shown = null, hidden = null;
            Action<LockClickBase> fields = l =>
            {
                l.m_Key = "21";
                l.m_CompleteClose = true;
                l.m_DeleteItemNames = new[] { "RENRINEX_Pills" };
                l.m_ShowImages = new[] { shown = Img("Shown", l.transform) };
                l.m_HideImages = new[] { hidden = Img("Hidden", l.transform) };
                shown.InVisiable();
                l.m_CompleteCall = new RENRINEX.EventTrigger();
                l.m_CompleteCall.m_CallBackEvent.AddListener(() => followUps++);
            };
            LockClickBase lk = Build("Click", 3, fields);
            lk.Btn_Open();
            Program.Wait(0.4f);
            Assert.True(lk.gameObject.activeSelf);
            Assert.Same(MissionManager.Instance.m_PopPanel, lk.transform.parent);

            Tap(lk, 1, 2);
            Assert.False(DataMgr.IsDo("LockTestClick"));
            Assert.False(lk.m_Triggers[0].raycastTarget);
            Program.Wait(0.5f);
            Assert.True(lk.m_Triggers[0].raycastTarget);

            Window_Common common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            common.ShowSkipBtn(10, () => { });
            common.ShowResetBtn(() => { });
            Tap(lk, 2, 1);
            Assert.True(DataMgr.IsDo("LockTestClick"));
            Assert.Equal(1, followUps);
            Assert.False(bag.IsContain("RENRINEX_Pills"));
            Assert.False(common.m_SkipImage.enabled);
            Assert.False(common.m_ResetImage.gameObject.activeSelf);
            Assert.False(lk.m_Triggers[1].raycastTarget);
            Program.Wait(1.2f);
            Assert.True(shown.enabled && shown.color.a > 0.99f);
            Assert.True(hidden.color.a < 0.01f);
            Assert.False(lk.gameObject.activeSelf);

            lk = Build("Click", 3, fields);
            Opened(lk);
            Assert.True(shown.color.a > 0.99f);
            NoExceptions();
        }

        /// <summary>Typed digits: a wrong code blinks and is cleared after a second; the right one opens; a restart shows the code. A dial form turns each digit.</summary>
        [Fact]
        public void TextLockOpensOnItsCodeTypedOrDialled()
        {
            Action<LockTextBase> typed = l =>
            {
                l.m_Key = new[] { 3, 0, 7 };
                l.m_Texts = new Text[3];
                for (int i = 0; i < 3; i++) l.m_Texts[i] = Scene.Ui("Text" + i, l.transform, typeof(Text)).GetComponent<Text>();
            };
            LockTextBase lk = Build("Text", 10, typed);
            Tap(lk, 3, 0, 1);
            Assert.Equal("1", lk.m_Texts[2].text);
            Assert.False(DataMgr.IsDo("LockTestText"));
            Assert.True(UIRoot.Instance.m_GameTouchGo.activeSelf);
            Program.Wait(1.1f);
            Assert.Equal("", lk.m_Texts[0].text);
            Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);
            Tap(lk, 3, 0, 7);
            Assert.True(DataMgr.IsDo("LockTestText"));

            lk = Build("Text", 10, typed);
            Opened(lk);
            Assert.Equal("307", lk.m_Texts[0].text + lk.m_Texts[1].text + lk.m_Texts[2].text);

            Action<LockTextBase> dials = l =>
            {
                l.m_Key = new[] { 2, 1 };
                l.m_MaxKey = 3;
                l.m_KeyStr = "ABC";
                l.m_Texts = new[] { Scene.Ui("Dial0", l.transform, typeof(Text)).GetComponent<Text>(), Scene.Ui("Dial1", l.transform, typeof(Text)).GetComponent<Text>() };
            };
            lk = Build("Dial", 2, dials);
            Tap(lk, 0, 0, 0, 1, 1);
            Assert.Equal("AC", lk.m_Texts[0].text + lk.m_Texts[1].text);
            Assert.False(DataMgr.IsDo("LockTestDial"));
            Tap(lk, 1, 1, 0, 0);
            Assert.True(DataMgr.IsDo("LockTestDial"));
            NoExceptions();
        }

        /// <summary>A keypad whose keys pass their character: a full wrong entry blinks and clears; the right one opens; a restart shows it.</summary>
        [Fact]
        public void PasswordLockOpensOnItsKeyFromTheKeypad()
        {
            var keys = new Dictionary<string, Button>();
            Action<PasswordTextLock> fields = l =>
            {
                l.m_Key = "4a2";
                l.m_maxKey = 3;
                l.m_ContentText = Scene.Ui("Content", l.transform, typeof(Text)).GetComponent<Text>();
                foreach (string k in new[] { "4", "A", "2", "9" }) keys[k] = Key(l.transform, "Key" + k, l, "Btn_TriggerClick", k);
            };
            PasswordTextLock lk = Build("Password", 0, fields);
            foreach (string k in new[] { "4", "9", "2" }) Tap(keys[k]);
            Assert.Equal("492", lk.m_ContentText.text);
            Program.Wait(1.1f);
            Assert.Equal("", lk.m_ContentText.text);
            Assert.False(DataMgr.IsDo("LockTestPassword"));
            foreach (string k in new[] { "4", "A", "2" }) Tap(keys[k]);
            Assert.True(DataMgr.IsDo("LockTestPassword"));

            lk = Build("Password", 0, fields);
            Opened(lk);
            Assert.Equal("4a2", lk.m_ContentText.text);
            NoExceptions();
        }

        /// <summary>Each trigger cycles its sprites from its start; the lock opens when all show the key's; a restart shows the key's sprites.</summary>
        [Fact]
        public void SpriteLockOpensWhenEverySpriteMatches()
        {
            Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite() };
            Action<LockSpriteBase> fields = l =>
            {
                l.m_Sprites = sprites;
                l.m_Key = new[] { 0, 2 };
                l.m_DefaultKey = new[] { 1, 1 };
            };
            LockSpriteBase lk = Build("Sprite", 2, fields);
            Assert.Same(sprites[1], lk.m_Triggers[0].sprite);
            Tap(lk, 0);
            Assert.Same(sprites[2], lk.m_Triggers[0].sprite);
            Assert.False(DataMgr.IsDo("LockTestSprite"));
            Tap(lk, 0, 1);
            Assert.True(DataMgr.IsDo("LockTestSprite"));

            lk = Build("Sprite", 2, fields);
            Opened(lk);
            Assert.Same(sprites[2], lk.m_Triggers[1].sprite);
            NoExceptions();
        }

        /// <summary>Taps toggle a selection; the lock opens when exactly the key's set is selected; a restart greys every trigger.</summary>
        [Fact]
        public void SelectLockOpensOnExactlyItsSet()
        {
            Action<LockSelectBase> fields = l => l.m_Key = new List<int> { 1, 3 };
            LockSelectBase lk = Build("Select", 4, fields);
            Tap(lk, 0, 1);
            Assert.Equal(Color.grey, lk.m_Triggers[0].color);
            Assert.False(DataMgr.IsDo("LockTestSelect"));
            Tap(lk, 0);
            Assert.Equal(Color.white, lk.m_Triggers[0].color);
            Tap(lk, 3);
            Assert.True(DataMgr.IsDo("LockTestSelect"));

            lk = Build("Select", 4, fields);
            Opened(lk);
            Assert.Equal(Color.grey, lk.m_Triggers[2].color);
            NoExceptions();
        }

        /// <summary>
        /// Items from the bag put in their places: nothing happens without a selected item or with one the place does not
        /// take; a placed item is saved and leaves the bag, and comes back when taken out; all in place opens the lock.
        /// </summary>
        [Fact]
        public void SetItemLockOpensWithEveryItemInItsPlace()
        {
            string[] items = { "RENRINEX_D3Book", "RENRINEX_D3Photo" };
            Action<LockSetItemBase> fields = l =>
            {
                l.m_ItemNames = items;
                l.m_CanGet = true;
                l.m_ItemSprites = new[] { new Sprite(), new Sprite() };
                foreach (Image t in l.m_Triggers) t.InVisiable();
            };
            LockSetItemBase lk = Build("SetItem", 2, fields);
            Tap(lk, 0);
            Assert.Equal(-1, DataMgr.GetInt("LockTestSetItemSet0", -1));
            Select("RENRINEX_Pills");
            Tap(lk, 0);
            Assert.True(bag.IsSelect("RENRINEX_Pills"));
            bag.DeleteItem("RENRINEX_Pills");

            Select(items[1]);
            Tap(lk, 0);
            Assert.Equal(1, DataMgr.GetInt("LockTestSetItemSet0", -1));
            Assert.False(bag.IsContain(items[1]));
            Assert.Same(lk.m_ItemSprites[1], lk.m_Triggers[0].sprite);
            Assert.False(DataMgr.IsDo("LockTestSetItem"));
            Tap(lk, 0);
            Assert.True(bag.IsContain(items[1]));
            Assert.Equal(-1, DataMgr.GetInt("LockTestSetItemSet0", -1));

            Select(items[0]);
            Tap(lk, 0);
            lk = Build("SetItem", 2, fields);
            Assert.Same(lk.m_ItemSprites[0], lk.m_Triggers[0].sprite);
            Assert.Equal(1f, lk.m_Triggers[0].color.a);
            Select(items[1]);
            Tap(lk, 1);
            Assert.True(DataMgr.IsDo("LockTestSetItem"));

            lk = Build("SetItem", 2, fields);
            Opened(lk);
            Assert.False(lk.m_Triggers[0].raycastTarget);
            NoExceptions();
        }

        /// <summary>Letters typed in any case: a word past the length is not taken, a cleared entry starts again, the word opens the lock; a restart shows it.</summary>
        [Fact]
        public void EnglishWordLockOpensOnItsWord()
        {
            var keys = new Dictionary<string, Button>();
            Action<LockEnglishWordBase> fields = l =>
            {
                l.m_Key = "Door";
                l.m_ContentText = Scene.Ui("Content", l.transform, typeof(Text)).GetComponent<Text>();
                foreach (string k in new[] { "d", "o", "r", "a" }) keys[k] = Key(l.transform, "Key" + k, l, "Btn_TriggerClick", k);
                Key(l.transform, "Clear", l, "Btn_Clear", null);
            };
            LockEnglishWordBase lk = Build("Word", 0, fields);
            foreach (string k in new[] { "d", "o", "o", "a", "r" }) Tap(keys[k]);
            Assert.Equal("dooa", lk.m_ContentText.text);
            Assert.False(DataMgr.IsDo("LockTestWord"));
            Tap(lk.transform.Find("Clear"));
            Assert.Equal("", lk.m_ContentText.text);
            foreach (string k in new[] { "d", "o", "o", "r" }) Tap(keys[k]);
            Assert.True(DataMgr.IsDo("LockTestWord"));

            lk = Build("Word", 0, fields);
            Opened(lk);
            Assert.Equal("Door", lk.m_ContentText.text);
            NoExceptions();
        }

        /// <summary>Dials turn a step a tap from their start positions; the lock opens at the key and its dials stand at the key, also after a restart.</summary>
        [Fact]
        public void RotateLockOpensWithEveryDialAtItsKey()
        {
            Action<LockRotateBase> fields = l =>
            {
                l.m_MaxKey = 4;
                l.m_Key = new[] { 1, 3 };
                l.m_InitKey = new List<int> { 0, 1 };
            };
            LockRotateBase lk = Build("Rotate", 2, fields);
            Program.Wait(0.2f);
            Assert.Equal(270, Angle(lk.m_Triggers[1]));
            Turn(lk, 1);
            Assert.Equal(180, Angle(lk.m_Triggers[1]));
            Assert.False(DataMgr.IsDo("LockTestRotate"));
            Turn(lk, 1, 0);
            Assert.True(DataMgr.IsDo("LockTestRotate"));
            Assert.Equal(270, Angle(lk.m_Triggers[0]));
            Assert.Equal(90, Angle(lk.m_Triggers[1]));

            lk = Build("Rotate", 2, fields);
            Opened(lk);
            Assert.Equal(270, Angle(lk.m_Triggers[0]));
            Assert.Equal(90, Angle(lk.m_Triggers[1]));
            NoExceptions();
        }

        /// <summary>Three rings of dots turned a step a tap, sharing dots: the lock opens when the dots' values match the true key.</summary>
        [Fact]
        public void RotateCircleLockOpensWhenTheRingsBringTheDotsInPlace()
        {
            Action<LockRotateCircle> fields = l =>
            {
                // Ring 1: dots 0..4; ring 2: dots 5..9 sharing nothing here; ring 3: ten slots, whose 3, 4, 8 and 9 are ring 1's 0
                // and 4 and ring 2's 4 and 0 (as the code ties them).
                l.dot = new Image[16];
                for (int i = 0; i < 16; i++) l.dot[i] = Img("Dot" + i, l.transform);
                l.dotSprite = new[] { new Sprite(), new Sprite(), new Sprite() };
                l.circleDot1 = new[] { 0, 1, 2, 3, 4 };
                l.circleDot2 = new[] { 5, 6, 7, 8, 9 };
                l.circleDot3 = new[] { 10, 11, 12, 0, 4, 13, 14, 15, 9, 5 };
                RectTransform R(int i) => l.dot[i].rectTransform;
                l.circleDotRotate1 = new[] { R(0), R(1), R(2), R(3), R(4) };
                l.circleDotRotate2 = new[] { R(5), R(6), R(7), R(8), R(9) };
                l.circleDotRotate3 = new[] { R(10), R(11), R(12), R(0), R(4), R(13), R(14), R(15), R(9), R(5) };
                l.ResetDotRotate1 = new RectTransform[5];
                l.ResetDotRotate2 = new RectTransform[5];
                l.ResetDotRotate3 = new RectTransform[10];
                for (int i = 0; i < 16; i++) l.dot[i].rectTransform.anchoredPosition = new Vector2(i * 10, 0);
                // The true key is the start turned once by ring 1; ring 2 comes back after five turns.
                l.FirstKey = new List<int> { 1, 0, 0, 0, 0, 2, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0 };
                l.ResetKey = new List<int>(l.FirstKey);
                l.TrueKey = new List<int> { 0, 1, 0, 0, 0, 2, 1, 1, 1, 1, 0, 0, 0, 0, 0, 0 };
            };
            LockRotateCircle lk = Build("Circle", 3, fields);
            Program.Wait(0.1f);
            Assert.Same(lk.dotSprite[1], lk.dot[0].sprite);
            Tap(lk, 1);
            Assert.Equal(2, lk.FirstKey[6]);
            Assert.False(DataMgr.IsDo("LockTestCircle"));
            // The reset button resets it through its LockBase.
            ((LockBase)lk).LockReset();
            Assert.Equal(lk.ResetKey, lk.FirstKey);
            Tap(lk, 1);
            Tap(lk, 1, 1, 1, 1, 0);
            Assert.Equal(lk.TrueKey, lk.FirstKey);
            Assert.True(DataMgr.IsDo("LockTestCircle"));

            lk = Build("Circle", 3, fields);
            Program.Wait(0.1f);
            Opened(lk);
            Assert.False(lk.m_Triggers[0].raycastTarget);
            NoExceptions();
        }

        /// <summary>Columns scroll a step a tap and wrap back; the lock opens once the last column has scrolled to the key; a restart shows the key.</summary>
        [Fact]
        public void SliderLockOpensAfterItsColumnsScrollToTheKey()
        {
            Action<LockSliderText> fields = l =>
            {
                l.m_Key = new[] { 2, 1 };
                l.m_MaxKey = 3;
                l.m_ItemSpace = 50;
                l.m_ContentTrans = new[] { (RectTransform)Scene.Ui("Column0", l.transform).transform, (RectTransform)Scene.Ui("Column1", l.transform).transform };
            };
            LockSliderText lk = Build("Slider", 2, fields);
            Tap(lk, 0, 0, 0, 1);
            Program.Wait(0.2f);
            Assert.Equal(0, lk.m_ContentTrans[0].anchoredPosition.y);
            Assert.Equal(50, lk.m_ContentTrans[1].anchoredPosition.y);
            Assert.False(DataMgr.IsDo("LockTestSlider"));
            Tap(lk, 0, 0);
            Assert.False(DataMgr.IsDo("LockTestSlider"));
            Program.Wait(0.2f);
            Assert.True(DataMgr.IsDo("LockTestSlider"));

            lk = Build("Slider", 2, fields);
            Opened(lk);
            Assert.Equal(100, lk.m_ContentTrans[0].anchoredPosition.y);
            NoExceptions();
        }

        /// <summary>Parts slide a step a tap from where they stand and wrap back; all at the key open the lock; a restart stands them at the key.</summary>
        [Fact]
        public void MoveLockOpensWithEveryPartAtItsStep()
        {
            Action<LockMoveBase> fields = l =>
            {
                l.m_Key = new[] { 1, 2 };
                l.m_MaxKey = 3;
                l.m_Distance = new Vector2(0, 30);
                l.m_MoveTrans = new[] { (RectTransform)Scene.Ui("Part0", l.transform).transform, (RectTransform)Scene.Ui("Part1", l.transform).transform };
                l.m_MoveTrans[1].anchoredPosition = new Vector2(100, 0);
            };
            LockMoveBase lk = Build("Move", 2, fields);
            Tap(lk, 0, 0);
            Program.Wait(0.2f);
            Assert.Equal(new Vector2(0, 60), lk.m_MoveTrans[0].anchoredPosition);
            Tap(lk, 0, 0, 1);
            Program.Wait(0.2f);
            Assert.Equal(new Vector2(0, 30), lk.m_MoveTrans[0].anchoredPosition);
            Assert.False(DataMgr.IsDo("LockTestMove"));
            Tap(lk, 1);
            Assert.True(DataMgr.IsDo("LockTestMove"));

            lk = Build("Move", 2, fields);
            Opened(lk);
            Assert.Equal(new Vector2(0, 30), lk.m_MoveTrans[0].anchoredPosition);
            Assert.Equal(new Vector2(100, 60), lk.m_MoveTrans[1].anchoredPosition);
            NoExceptions();
        }

        /// <summary>Tiles slide into the empty cell beside or below/above them; the lock opens when every cell holds its tile; a restart puts each tile in its cell.</summary>
        [Fact]
        public void ChessMoveLockOpensWhenTheTilesAreInPlace()
        {
            Action<LockChessMoveBase> fields = l =>
            {
                l.m_ColCount = 2;
                l.m_MyKey = new[] { 1, 2, 0, 3 };
                l.m_Key = new[] { 1, 2, 3, 0 };
                l.m_Distance = new Vector2(100, 100);
                l.m_MoveTrans = new RectTransform[3];
                Vector2[] at = { new Vector2(0, 0), new Vector2(100, 0), new Vector2(100, -100) };
                for (int i = 0; i < 3; i++)
                {
                    l.m_MoveTrans[i] = (RectTransform)Scene.Ui("Tile" + i, l.transform).transform;
                    l.m_MoveTrans[i].anchoredPosition = at[i];
                }
            };
            LockChessMoveBase lk = Build("Chess", 4, fields);
            Tap(lk, 0);
            Program.Wait(0.2f);
            Assert.Equal(new Vector2(0, -100), lk.m_MoveTrans[0].anchoredPosition);
            Assert.Equal(new[] { 0, 2, 1, 3 }, lk.m_MyKey);
            Tap(lk, 2);
            Assert.False(DataMgr.IsDo("LockTestChess"));
            Tap(lk, 3);
            Program.Wait(0.2f);
            Assert.True(DataMgr.IsDo("LockTestChess"));
            Assert.Equal(new Vector2(0, -100), lk.m_MoveTrans[2].anchoredPosition);

            lk = Build("Chess", 4, fields);
            Opened(lk);
            Assert.Equal(new Vector2(0, 0), lk.m_MoveTrans[0].anchoredPosition);
            Assert.Equal(new Vector2(100, 0), lk.m_MoveTrans[1].anchoredPosition);
            Assert.Equal(new Vector2(0, -100), lk.m_MoveTrans[2].anchoredPosition);
            NoExceptions();
        }

        /// <summary>Two taps swap two digits; a wrong order stays shut, one of the keys opens the lock and its digits fade; a restart hides them.</summary>
        [Fact]
        public void SwapLockOpensWhenTheDigitsReadAKey()
        {
            Action<LockSwapBase> fields = l =>
            {
                l.m_MyKey = new[] { 3, 1, 2 };
                l.m_Keys = new[] { "321", "123" };
                l.m_Texts = new Text[3];
                for (int i = 0; i < 3; i++) (l.m_Texts[i] = Scene.Ui("Digit" + i, l.transform, typeof(Text)).GetComponent<Text>()).text = l.m_MyKey[i].ToString();
            };
            LockSwapBase lk = Build("Swap", 3, fields);
            Tap(lk, 0);
            Assert.Equal(Color.gray, lk.m_Triggers[0].color);
            Tap(lk, 1);
            Assert.Equal("132", lk.m_Texts[0].text + lk.m_Texts[1].text + lk.m_Texts[2].text);
            Assert.Equal(Color.white, lk.m_Triggers[0].color);
            Assert.False(DataMgr.IsDo("LockTestSwap"));
            Tap(lk, 2, 1);
            Assert.True(DataMgr.IsDo("LockTestSwap"));
            Program.Wait(1.1f);
            Assert.True(lk.m_Texts[0].color.a < 0.01f);

            lk = Build("Swap", 3, fields);
            Opened(lk);
            Assert.True(lk.m_Texts[2].color.a < 0.01f);
            NoExceptions();
        }

        /// <summary>A swap tile's button reports the tile to its owner, and the tile shows its selection by its size.</summary>
        [Fact]
        public void SwapTileReportsItsTapAndShowsItsSelection()
        {
            M6LockSwapItem tile = Place<M6LockSwapItem>("SwapTile", t => { t.gameObject.AddComponent<Image>(); t.gameObject.AddComponent<Button>(); t.index = 4; });
            tile.GetComponent<Button>().onClick.AddListener(tile.OnClick);
            Tap(tile);
            var tapped = new List<int>();
            tile.OnClickCall = t => { tapped.Add(t.index); t.Select(); };
            Tap(tile);
            Assert.Equal(new[] { 4 }, tapped);
            Assert.Equal(1.1f, tile.transform.localScale.x, 3);
            tile.UnSelect();
            Assert.Equal(Vector3.one, tile.transform.localScale);
            NoExceptions();
        }

        /// <summary>
        /// Discs dragged from peg to peg: a peg holding the right discs in the wrong order stays shut; the key's order
        /// opens the lock and its discs take no more drags; a restart stands the discs on their pegs.
        /// </summary>
        [Fact]
        public void HanoiLockOpensWithTheDiscsInTheKeysOrder()
        {
            Action<LockHanoiTowerBase> fields = l =>
            {
                l.m_Infos = new LockHaoiTowerInfo[3];
                for (int i = 0; i < 3; i++)
                {
                    RectTransform peg = (RectTransform)Scene.Ui("Peg" + i, l.transform).transform;
                    peg.anchoredPosition = new Vector2(-200 + 200 * i, 0);
                    peg.sizeDelta = new Vector2(100, 200);
                    l.m_Infos[i] = new LockHaoiTowerInfo { m_VerticalLayout = peg, m_Key = i == 2 ? new[] { 0, 1 } : new int[0], m_MyKey = new List<HanoiTowerPart>() };
                }
                l.m_Parts = new HanoiTowerPart[2];
                for (int i = 0; i < 2; i++)
                {
                    HanoiTowerPart part = Img("Disc" + i, l.m_Infos[0].m_VerticalLayout, typeof(LayoutElement), typeof(HanoiTowerPart)).GetComponent<HanoiTowerPart>();
                    part.m_Key = i;
                    part.m_Lock = l;
                    l.m_Parts[i] = part;
                    l.m_Infos[0].m_MyKey.Add(part);
                }
            };
            LockHanoiTowerBase lk = Build("Hanoi", 0, fields);
            void Move(int disc, int peg) => Scene.Drag(lk.m_Parts[disc].gameObject, lk.m_Parts[disc].transform.position, lk.m_Infos[peg].m_VerticalLayout.position);
            Move(1, 2);
            Move(0, 2);
            Assert.Equal(2, lk.m_Infos[2].m_MyKey.Count);
            Assert.False(lk.m_Parts[1].GetComponent<Image>().raycastTarget);
            Assert.False(DataMgr.IsDo("LockTestHanoi"));
            Move(0, 1);
            Assert.True(lk.m_Parts[1].GetComponent<Image>().raycastTarget);
            Move(1, 0);
            Move(0, 2);
            Move(1, 2);
            Assert.True(DataMgr.IsDo("LockTestHanoi"));
            Assert.False(lk.m_Parts[1].GetComponent<Image>().raycastTarget);

            lk = Build("Hanoi", 0, fields);
            Opened(lk);
            Assert.Same(lk.m_Infos[2].m_VerticalLayout, lk.m_Parts[0].transform.parent);
            Assert.Same(lk.m_Infos[2].m_VerticalLayout, lk.m_Parts[1].transform.parent);
            Assert.False(lk.m_Parts[0].GetComponent<Image>().raycastTarget);
            NoExceptions();
        }

        /// <summary>
        /// Jigsaw pieces, one of them put in from the bag: a piece dropped off its place stays loose and keeps where it
        /// lies; the piece put in is saved under the key the piece reads back, so it is there after a restart; every
        /// piece in place opens the lock, and after a restart they stand fixed in place.
        /// </summary>
        [Fact]
        public void JigsawLockOpensWithEveryPieceInPlace()
        {
            Vector2 Place(int i) => new Vector2(100 * i, 100);
            Action<LockJigsawBase> fields = l =>
            {
                l.m_PartName = "RENRINEX_M2_CookedFly";
                l.m_NeedSetAll = true;
                l.m_Parts = new JigsawPart[3];
                for (int i = 0; i < 3; i++)
                {
                    l.m_Parts[i] = Img("Piece" + i, l.transform, typeof(JigsawPart)).GetComponent<JigsawPart>();
                    l.m_Parts[i].m_Controller = l;
                    l.m_Parts[i].m_RegionPos = Place(i);
                }
                l.m_Parts[2].GetComponent<Image>().InVisiable(false);
                Key(l.transform, "SetPiece", l, "Btn_SetPart", null);
            };
            LockJigsawBase lk = Build("Jigsaw", 0, fields);
            Tap(lk.transform.Find("SetPiece"));
            Assert.Equal(0f, lk.m_Parts[2].GetComponent<Image>().color.a);
            Select("RENRINEX_M2_CookedFly3");
            Tap(lk.transform.Find("SetPiece"));
            Assert.False(bag.IsContain("RENRINEX_M2_CookedFly3"));
            Assert.True(lk.m_Parts[2].GetComponent<Image>().raycastTarget);
            DragTo(lk.m_Parts[2], new Vector2(50, 40));
            Assert.False(lk.m_Parts[2].m_Complete);

            lk = Build("Jigsaw", 0, fields);
            Assert.Equal(1f, lk.m_Parts[2].GetComponent<Image>().color.a);
            Assert.True(lk.m_Parts[2].GetComponent<Image>().raycastTarget);
            Assert.Equal(new Vector2(50, 40), lk.m_Parts[2].m_trans.anchoredPosition);
            for (int i = 0; i < 3; i++) DragTo(lk.m_Parts[i], Place(i) + new Vector2(5, -5));
            Assert.True(DataMgr.IsDo("LockTestJigsaw"));

            lk = Build("Jigsaw", 0, fields);
            Opened(lk);
            for (int i = 0; i < 3; i++) Assert.True(lk.m_Parts[i].m_Complete && !lk.m_Parts[i].GetComponent<Image>().raycastTarget);
            for (int i = 0; i < 3; i++) Assert.Equal(Place(i), lk.m_Parts[i].m_trans.anchoredPosition);
            NoExceptions();
        }

        /// <summary>
        /// A maze whose piece is put in from the bag first: without the item a tip shows; the piece moves only through
        /// open ways and its cell is saved; the finish cell opens the lock; a restart stands the piece at the finish.
        /// </summary>
        [Fact]
        public void MazeLockOpensAtTheFinishCell()
        {
            Action<LockMazeBase> fields = l =>
            {
                l.m_ColDount = 2;
                l.m_FinishIndex = 3;
                l.m_OffsetDis = new Vector2(100, 100);
                l.m_MazeInfos = new[]
                {
                    new MazePointInfo { m_CanMove = new[] { false, false, false, true } },
                    new MazePointInfo { m_CanMove = new[] { false, true, true, false } },
                    new MazePointInfo(), new MazePointInfo(),
                };
                l.m_ItemImage = Img("Piece", l.transform);
                l.m_ItemImage.InVisiable();
                l.m_NeedToSet = true;
                l.m_SetTrigger = Img("SetPiece", l.transform, typeof(Button));
                l.m_SetItemName = "RENRINEX_D4Drive";
                l.m_SetFloatingTextId = "586";
            };
            LockMazeBase lk = Build("Maze", 4, fields);
            Tap(lk.m_SetTrigger);
            Assert.Equal(LanguageManager.GetText("586"), UIRoot.Instance.m_TopText.text);
            Select("RENRINEX_D4Drive");
            Tap(lk.m_SetTrigger);
            Assert.False(bag.IsContain("RENRINEX_D4Drive"));
            Assert.True(DataMgr.IsDo("LockTestMazeSetItem"));
            Tap(lk, 0, 1, 3);
            Program.Wait(0.2f);
            Assert.Equal(new Vector2(100, 0), lk.m_ItemImage.rectTransform.anchoredPosition);
            Assert.False(DataMgr.IsDo("LockTestMaze"));

            lk = Build("Maze", 4, fields);
            Assert.Equal(new Vector2(100, 0), lk.m_ItemImage.rectTransform.anchoredPosition);
            Assert.Equal(1f, lk.m_ItemImage.color.a);
            Tap(lk, 1);
            Assert.True(DataMgr.IsDo("LockTestMaze"));

            lk = Build("Maze", 4, fields);
            Opened(lk);
            Assert.Equal(new Vector2(100, -100), lk.m_ItemImage.rectTransform.anchoredPosition);
            Assert.False(lk.m_SetTrigger.raycastTarget);

            // A maze without a piece to put in (no set trigger) also stands open after a restart.
            lk = Build<LockMazeBase>("Maze", 4, l => { fields(l); l.m_NeedToSet = false; l.m_SetTrigger = null; });
            Opened(lk);
            NoExceptions();
        }

        /// <summary>
        /// A lever pushed a cell at a time on a 3×3 grid: a wrong sequence of cells clears and the lever goes back to its
        /// start; the key's sequence opens the lock; after a restart the lever takes no more drags.
        /// </summary>
        [Fact]
        public void RockerLockOpensOnItsSequenceOfCells()
        {
            Action<LockRockerBase> fields = l =>
            {
                l.m_Key = "52";
                l.m_Rocker = Img("Lever", l.transform, typeof(RockerPart)).GetComponent<RockerPart>();
                l.m_Rocker.m_Lock = l;
            };
            LockRockerBase lk = Build("Rocker", 0, fields);
            RockerPart lever = lk.m_Rocker;
            void Push(float x, float y)
            {
                DragTo(lever, lever.m_trans.anchoredPosition + new Vector2(x, y));
                Program.Wait(0.1f);
            }
            Push(100, 0);
            Assert.Equal(2, lever.m_NowColIndex);
            Push(0, -100);
            Assert.False(DataMgr.IsDo("LockTestRocker"));
            Assert.Equal(Vector2.zero, lever.m_trans.anchoredPosition);
            Assert.Equal(1, lever.m_NowRowIndex);
            Assert.True(lever.GetComponent<Image>().raycastTarget);
            Push(-100, 0);
            Assert.Equal(0, lever.m_NowColIndex);
            Push(100, 0);
            Assert.False(DataMgr.IsDo("LockTestRocker"));
            Push(100, 0);
            Push(0, 100);
            Assert.True(DataMgr.IsDo("LockTestRocker"));

            lk = Build("Rocker", 0, fields);
            Opened(lk);
            Assert.False(lk.m_Rocker.GetComponent<Image>().raycastTarget);

            // On four columns and two rows, the cell right of the start (row 1, column 1) is 6.
            lk = Build<LockRockerBase>("Rocker4x2", 0, l => { fields(l); l.m_Key = "6"; l.m_Rocker.m_ColCount = 4; l.m_Rocker.m_RowCount = 2; });
            lever = lk.m_Rocker;
            Push(100, 0);
            Assert.True(DataMgr.IsDo("LockTestRocker4x2"));
            NoExceptions();
        }

        /// <summary>A pop that unlocks when opened: shut until it is opened, open then and after a restart.</summary>
        [Fact]
        public void PopOpenSaveLockOpensWhenItsPopOpens()
        {
            LockPopOpenSave lk = Build<LockPopOpenSave>("PopOpen", 1);
            Program.Wait(0.1f);
            Assert.False(DataMgr.IsDo("LockTestPopOpen"));
            lk.Btn_Open();
            Assert.True(DataMgr.IsDo("LockTestPopOpen"));
            Assert.True(lk.gameObject.activeSelf);

            lk = Build<LockPopOpenSave>("PopOpen", 1);
            Opened(lk);
            Assert.False(lk.m_Triggers[0].raycastTarget);
            NoExceptions();
        }

        /// <summary>
        /// Rings turned a step a tap (the pointer lock of the globe): the rings at the key hide the ball and then open the
        /// lock; a restart turns the rings to the key.
        /// </summary>
        [Fact]
        public void PointerRotateLockOpensAfterTheBallHides()
        {
            Action<LockRointerRoate> fields = l =>
            {
                l.m_MaxKey = 4;
                l.m_Key = new[] { 1, 2 };
                l.m_Trans = new[] { l.m_Triggers[0].rectTransform, l.m_Triggers[1].rectTransform };
                l.m_Gear = new[] { (RectTransform)Scene.Ui("Gear", l.transform).transform };
                l.m_ballImage = Img("Ball", l.transform);
            };
            LockRointerRoate lk = Build("Pointer", 2, fields);
            Turn(lk, 1, 1, 1);
            Assert.Equal(90, Angle(lk.m_Trans[1]));
            Turn(lk, 1, 0, 1, 1);
            Assert.False(DataMgr.IsDo("LockTestPointer"));
            Program.Wait(1f);
            Assert.True(DataMgr.IsDo("LockTestPointer"));
            Assert.True(lk.m_ballImage.color.a < 0.01f);
            Assert.Equal(180, Angle(lk.m_Trans[1]));

            lk = Build("Pointer", 2, fields);
            Opened(lk);
            Assert.Equal(270, Angle(lk.m_Trans[0]));
            Assert.Equal(180, Angle(lk.m_Trans[1]));
            NoExceptions();
        }

        /// <summary>Held a while, dragged from its press and released.</summary>
        static void Hold(GameObject go, Vector2 delta, float seconds)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { position = go.transform.position };
            ExecuteEvents.Execute(go, data, ExecuteEvents.beginDragHandler);
            data.delta = delta;
            ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
            Program.Wait(seconds);
            ExecuteEvents.Execute(go, data, ExecuteEvents.endDragHandler);
        }

        /// <summary>
        /// The key turned by a dragged handle (PeristeleItemLock) and confirmed at each number: a confirm at the wrong
        /// angle does not count; the heart line changes at the right angle; the three numbers call the follow-up.
        /// </summary>
        [Fact]
        public void UnlockingRoomOpensOnItsThreeAngles()
        {
            int followUps = 0;
            Sprite flat = new Sprite(), beat = new Sprite();
            LockUnlockingRoom lk = Place<LockUnlockingRoom>("Unlocking", l =>
            {
                l.m_electrocardiogramImage = new[] { Img("Ecg0", l.transform), Img("Ecg1", l.transform) };
                l.m_bottonImage = new[] { Img("Dot0", l.transform), Img("Dot1", l.transform), Img("Dot2", l.transform) };
                l.m_keyImage = Img("Key", l.transform);
                l.m_angleCount = 18;
                l.m_Key = new[] { -2, -4, -6 };
                l.m_electrocardiogramSprite = new[] { flat, beat };
                l.m_CompleteCall = new RENRINEX.EventTrigger();
                l.m_CompleteCall.m_CallBackEvent.AddListener(() => followUps++);
                Img("Handle", l.transform, typeof(PeristeleItemLock)).GetComponent<PeristeleItemLock>().m_Lock = l;
                Key(l.transform, "Confirm", l, "Btn_RightDownClick", null);
            });
            Program.Wait(0.1f);
            GameObject handle = lk.transform.Find("Handle").gameObject, confirm = lk.transform.Find("Confirm").gameObject;
            Assert.Same(flat, lk.m_electrocardiogramImage[0].sprite);
            Program.Click(confirm);
            Assert.Equal(1f, lk.m_bottonImage[0].color.a);

            Hold(handle, new Vector2(20, 0), 0.8f);
            Assert.Equal(new Vector2(10, 0), handle.GetComponent<RectTransform>().anchoredPosition);
            Assert.Same(beat, lk.m_electrocardiogramImage[1].sprite);
            Program.Click(confirm);
            Program.Wait(1.1f);
            Assert.True(lk.m_bottonImage[0].color.a < 0.01f);
            Assert.Equal(0, followUps);
            Hold(handle, Vector2.zero, 0.67f);
            Program.Click(confirm);
            Hold(handle, Vector2.zero, 0.67f);
            Program.Click(confirm);
            Assert.Equal(1, followUps);
            NoExceptions();
        }

        /// <summary>The safe's buttons report their press and release to the safe.</summary>
        [Fact]
        public void SafeBoxButtonReportsPressAndRelease()
        {
            SafeBoxTouch button = Place<SafeBoxTouch>("SafeButton", b => b.gameObject.AddComponent<Image>());
            var data = new PointerEventData(EventSystem.current);
            ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerDownHandler);
            var touches = new List<bool>();
            button.OnTouch = touches.Add;
            ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(button.gameObject, data, ExecuteEvents.pointerUpHandler);
            Assert.Equal(new[] { true, false }, touches);
            NoExceptions();
        }

        /// <summary>The magnifier follows its drag with its window, the big picture slides the other way scaled, and it stops where the picture ends.</summary>
        [Fact]
        public void MagnifierShowsThePartOfThePictureUnderIt()
        {
            GameObject root = Scene.Ui("Magnifier", MissionManager.Instance.m_MissionPanel);
            built.Add(root);
            RectTransform mask = (RectTransform)Scene.Ui("Mask", root.transform).transform, pic = (RectTransform)Scene.Ui("Picture", mask).transform;
            mask.sizeDelta = new Vector2(200, 200);
            pic.sizeDelta = new Vector2(800, 400);
            GameObject go = Scene.Ui("Glass", root.transform);
            go.SetActive(false);
            MagnifierBase glass = go.AddComponent<MagnifierBase>();
            glass.m_MaskTrans = mask;
            glass.m_BigPicTrans = pic;
            glass.m_PixelRate = new Vector2(3, 3);
            go.SetActive(true);

            DragTo(glass, new Vector2(50, -20));
            Assert.Equal(new Vector2(50, -20), mask.anchoredPosition);
            Assert.Equal(new Vector2(-150, 60), pic.anchoredPosition);
            DragTo(glass, new Vector2(250, 0));
            Assert.Equal(new Vector2(100, 0), glass.m_trans.anchoredPosition);
            Assert.Equal(new Vector2(-300, 0), pic.anchoredPosition);
            NoExceptions();
        }

        /// <summary>
        /// Plates from the bag put on the seesaw's sides: uneven weights tip it and a plate can be taken back; even ones
        /// level it, give the key and fix the plates; a restart puts the plates back on their sides, fixed.
        /// </summary>
        [Fact]
        public void SeesawGivesTheKeyWhenBothSidesWeighTheSame()
        {
            Action<Pop2Seesaw> fields = s =>
            {
                s.m_SeesawTrans = (RectTransform)Scene.Ui("Seesaw", s.transform).transform;
                s.m_PointerTrans = (RectTransform)Scene.Ui("Pointer", s.transform).transform;
                s.m_HorizontalTrans = new[] { (RectTransform)Scene.Ui("Left", s.m_SeesawTrans).transform, (RectTransform)Scene.Ui("Right", s.m_SeesawTrans).transform };
                s.m_TriggerImages = new[] { Key(s.transform, "SideLeft", s, "Btn_SetPlate", 0).GetComponent<Image>(), Key(s.transform, "SideRight", s, "Btn_SetPlate", 1).GetComponent<Image>() };
                s.m_PlateImages = new Image[4];
                for (int i = 0; i < 4; i++) (s.m_PlateImages[i] = Key(s.transform, "Plate" + i, s, "Btn_GetPlate", i).GetComponent<Image>()).InVisiable(false);
            };
            Pop2Seesaw seesaw = Place("Seesaw", fields);
            void Put(int plate, int side)
            {
                Select("M2Plate" + plate);
                Tap(seesaw.m_TriggerImages[side]);
            }
            Put(0, 0);
            Put(3, 1);
            Program.Wait(0.3f);
            Assert.Equal(348, Angle(seesaw.m_SeesawTrans));
            Assert.Same(seesaw.m_HorizontalTrans[1], seesaw.m_PlateImages[3].transform.parent);
            Assert.False(bag.IsContain("M2Plate3"));
            Tap(seesaw.m_PlateImages[3]);
            Assert.True(bag.IsContain("M2Plate3"));
            Assert.Equal(-1, DataMgr.GetInt("SetM2Plate3", -1));
            Put(3, 0);
            Put(1, 1);
            Assert.False(DataMgr.IsDo("OpenM2Seesaw"));
            seesaw = Place("Seesaw", fields);
            Assert.Equal(10, Angle(seesaw.m_SeesawTrans));
            Put(2, 1);
            Program.Wait(0.3f);
            Assert.Equal(0, Angle(seesaw.m_SeesawTrans));
            Assert.True(DataMgr.IsDo("OpenM2Seesaw"));
            Assert.True(bag.IsContain("M2Key"));
            Assert.False(seesaw.m_TriggerImages[0].raycastTarget || seesaw.m_PlateImages[2].raycastTarget);

            seesaw = Place("Seesaw", fields);
            Assert.Same(seesaw.m_HorizontalTrans[0], seesaw.m_PlateImages[3].transform.parent);
            Assert.Same(seesaw.m_HorizontalTrans[1], seesaw.m_PlateImages[2].transform.parent);
            Assert.Equal(1f, seesaw.m_PlateImages[2].color.a);
            Assert.Equal(0, Angle(seesaw.m_SeesawTrans));
            Assert.False(seesaw.m_PlateImages[0].raycastTarget);
            NoExceptions();
        }

        /// <summary>A tap on the press button opens its pop; once its operation is done the tap shows the no-more-clues tip instead.</summary>
        [Fact]
        public void PressButtonOpensItsPopUntilItsOperationIsDone()
        {
            PopBase pop = Place<PopBase>("PressPop", p => { });
            pop.gameObject.SetActive(false);
            PressBtn press = Place<PressBtn>("Press", b =>
            {
                b.gameObject.AddComponent<Image>();
                b.m_OpenGameObj = pop;
                b.m_OperationName = "LockTestPressDone";
                b.m_NoCluesTipID = "589";
            });
            Tap(press);
            Assert.True(pop.gameObject.activeSelf);
            Assert.Same(MissionManager.Instance.m_PopPanel, pop.transform.parent);
            Program.Wait(0.4f);
            MissionManager.Instance.ClosePop();
            Assert.False(pop.gameObject.activeSelf);

            DataMgr.SaveDo("LockTestPressDone");
            Tap(press);
            Assert.False(pop.gameObject.activeSelf);
            Assert.Equal(LanguageManager.GetText("589"), UIRoot.Instance.m_TopText.text);
            NoExceptions();
        }
    }
}
