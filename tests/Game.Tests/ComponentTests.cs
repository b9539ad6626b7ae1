/*
 * Builds small scenes in code under the mission panel and checks the game's scene components:
 * skips, resets, chat and tip triggers, animations that gate an operation's completion, and visual
 * effects. Most tests run in InScene, which prepares chapter 3's saves, hands the test a new root
 * and fails on any caught exception. The skip, reset and chat tests go through Chapter.Play
 * instead, with one lambda that builds the objects and one that plays them. Components are made
 * inactive through Sleeping or Hidden so their fields can be set first, and are shown when the
 * test needs them. Progress is read from DataMgr's saved operations, UI texts and UIRoot's
 * touch-blocking objects, with Program.Wait letting frames run in between.
 */
using System;
using System.Collections.Generic;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The components put on scene objects, and the scene pieces with a rule of their own.</summary>
    [Collection("game")]
    public class ComponentTests
    {
        /// <summary>
        /// The fixture is accepted but not stored; these tests reach the game only through its
        /// static managers.
        /// </summary>
        public ComponentTests(GameFixture game) { }

        /// <summary>Runs the test in chapter 3's emptied saves, with no exception logged, and destroys the built roots after.</summary>
        static void InScene(Action<Transform> test)
        {
            // Read before the chapter is prepared, so Chapter.Leave can restore it.
            int last = GameDataManager.LastMission;
            // Built under the mission panel, so the test's objects sit where a mission scene's UI
            // would.
            GameObject root = Scene.Ui("Scene", UIRoot.Instance.m_MissionPanel);
            // The whole body runs inside Chapter.Exceptions, cleanup included, and the assertion
            // after it fails the test on any entry returned.
            var errors = Chapter.Exceptions(() =>
            {
                try
                {
                    Chapter.Fresh(3);
                    test(root.transform);
                }
                finally
                {
                    // Destroyed whether the test passed or not, so no object from one test stays
                    // under the mission panel.
                    UnityEngine.Object.Destroy(root);
                    Chapter.Leave(last);
                }
            });
            Assert.Empty(errors);
        }

        /// <summary>An object built inactive under the parent with component T, whose fields are set before it wakes.</summary>
        static T Sleeping<T>(string name, Transform parent, params Type[] more) where T : Component
        {
            GameObject go = Scene.Ui(name, parent);
            // Deactivated before any component is added, so Unity holds back Awake and OnEnable of
            // the added components until the caller activates the object.
            go.SetActive(false);
            // The extra types come first, for example an Image for components that draw or take
            // taps.
            foreach (Type t in more) go.AddComponent(t);
            // If one of the extra types already gave the object a T, that one is returned and no
            // second T is added.
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>
        /// UIRoot's top line, where tips and floating texts appear.
        /// </summary>
        static string TopText => UIRoot.Instance.m_TopText.text;

        const string Region = "GameManager/UIRoot(Clone)/Region/";
        /// <summary>
        /// Path of the common bar, whose Skip and Reset buttons serve scene components.
        /// </summary>
        const string Common = Chapter.Panels + "Depth0/Window_Common(Clone)/";
        /// <summary>
        /// Path of the dialog that confirms a skip or says there is too little gold.
        /// </summary>
        const string Dialog = Chapter.Panels + "Depth3/Window_CW(Clone)/Dialog/";


        /// <summary>A closed lock of the scene, opened by its one trigger.</summary>
        static LockClickBase Lock(string name, Transform parent)
        {
            LockClickBase l = Chapter.Add<LockClickBase>(name, parent);
            // The operation is named after the lock plus "Open", so DataMgr.IsDo("BarOpen") and
            // the like show which lock opened.
            l.m_OpreationName = name + "Open";
            l.m_Key = "0";
            return l;
        }

        /// <summary>A component's object, shown later as its panel would be.</summary>
        static T Hidden<T>(string name, Transform parent) where T : Component
        {
            T c = Chapter.Add<T>(name, parent);
            // Switched off right after being added; the test turns it on when the component should
            // start.
            c.gameObject.SetActive(false);
            return c;
        }


        /// <summary>Skips in each of their forms: UIRoot's button (SkipType.UICommon), the common bar's (WindowCommon), a custom one, one that waits for its lock to be found, a skip button of its own.</summary>
        [Fact]
        public void SkipOpensItsLockForItsPriceThroughTheButtonOfItsForm()
        {
            // Saved here and restored in finally, since the test sets gold several times.
            int gold = GameDataManager.Gold;
            int price = GameDataManager.GetSkipGoldByID("T_Skip");
            try
            {
                Chapter.Play(root =>
                {
                    // Three skips built alike, each with its own lock named Bar, Common or Later.
                    foreach (var (name, type) in new[] { ("Bar", SkipType.UICommon), ("Common", SkipType.WindowCommon), ("Later", SkipType.UICommon) })
                    {
                        ComponentSkip skip = Hidden<ComponentSkip>("Skip" + name, root);
                        skip.m_Lock = Lock(name, root);
                        skip.m_SkipType = type;
                        skip.m_SkipID = "T_Skip";
                    }
                    // As a scene holds UIRoot's skip: the value 0, Pop, which ComponentSkip reads as UICommon.
                    root.Find("SkipLater").GetComponent<ComponentSkip>().m_SkipType = SkipType.Pop;
                    // This skip stays hidden until LaterFound is saved as done.
                    root.Find("SkipLater").GetComponent<ComponentSkip>().m_NeedPreOperation = "LaterFound";
                    ComponentSkip custom = Hidden<ComponentSkip>("SkipCustom", root);
                    custom.m_SkipType = SkipType.UICommon;
                    // The custom function activates Solved, which starts inactive, so Solved's
                    // state shows whether it ran.
                    custom.m_CustomSkipFuc = Chapter.Calls(Child("Solved", root, false), "SetActive", true);
                    CustomSkipBtn own = Hidden<CustomSkipBtn>("SkipOwn", root);
                    Scene.Ui("Button", own.transform, typeof(Image), typeof(Button));
                    own.m_GoldText = Scene.Ui("Gold", own.transform, typeof(Text)).GetComponent<Text>();
                    own.m_Lock = Lock("Own", root);
                }, restart =>
                {
                    // No skip is shown yet, so Find gives null and the ?. leaves barPrice null
                    // instead of throwing.
                    Text barPrice = GameObject.Find(Region + "Skip/Text")?.GetComponent<Text>();
                    Assert.Null(barPrice);

                    // UIRoot's skip: too little gold asks for more; enough opens the lock and charges it.
                    Chapter.Obj("SkipBar").SetActive(true);
                    // UIRoot's price text is "x" followed by the skip price.
                    Assert.Equal("x" + price, GameObject.Find(Region + "Skip/Text").GetComponent<Text>().text);
                    GameDataManager.Gold = price - 1;
                    Assert.True(Program.Click(Region + "Skip"));
                    Assert.Equal(LanguageManager.GetText(((int)TextID.GoldNotEnough).ToString()), GameObject.Find(Dialog + "Content").GetComponent<Text>().text);
                    Assert.True(Program.Click(Dialog + "BtnClose"));
                    Assert.False(DataMgr.IsDo("BarOpen"));
                    // One over the price. After the charge, 1 gold is left.
                    GameDataManager.Gold = price + 1;
                    Assert.True(Program.Click(Region + "Skip"));
                    Assert.True(DataMgr.IsDo("BarOpen"));
                    Assert.Equal(1, GameDataManager.Gold);
                    // Once the lock is open, UIRoot's skip button goes.
                    Assert.Null(GameObject.Find(Region + "Skip"));
                    // Shown again over an open lock, it offers nothing.
                    Chapter.Obj("SkipBar").SetActive(false);
                    // Switched off and on again over an opened lock, the skip shows no button and
                    // disables its own component.
                    Chapter.Obj("SkipBar").SetActive(true);
                    Assert.Null(GameObject.Find(Region + "Skip"));
                    Assert.False(Chapter.Obj("SkipBar").GetComponent<ComponentSkip>().enabled);

                    // The common bar's skip asks first, then opens the lock; hidden with its panel, the button goes.
                    GameDataManager.Gold = price;
                    Chapter.Obj("SkipCommon").SetActive(true);
                    // Shown with WindowCommon, the skip appears as the common bar's skip text.
                    Assert.True(Window_Common.GetWindow().m_SkipText.enabled);
                    Assert.True(Program.Click(Common + "Skip"));
                    Assert.True(Program.Click(Dialog + "YesNo/BtnYes"));
                    Assert.True(DataMgr.IsDo("CommonOpen"));
                    // Exactly the price was held, so the charge leaves 0.
                    Assert.Equal(0, GameDataManager.Gold);
                    Assert.False(Window_Common.GetWindow().m_SkipText.enabled);

                    // A custom skip runs its own function.
                    GameDataManager.Gold = price;
                    Chapter.Obj("SkipCustom").SetActive(true);
                    // The custom skip is offered on UIRoot's button too.
                    Assert.True(Program.Click(Region + "Skip"));
                    Assert.True(Chapter.Obj("Solved").activeSelf);
                    Assert.Null(GameObject.Find(Region + "Skip"));
                    Chapter.Obj("SkipCustom").SetActive(false);

                    // One that waits for its lock to be found shows once it is.
                    GameDataManager.Gold = price;
                    Chapter.Obj("SkipLater").SetActive(true);
                    // 0.1 s of frames with LaterFound not yet done leaves the button hidden; the
                    // same wait after saving it brings the button.
                    Program.Wait(0.1f);
                    Assert.Null(GameObject.Find(Region + "Skip"));
                    DataMgr.SaveDo("LaterFound");
                    Program.Wait(0.1f);
                    Assert.True(Program.Click(Region + "Skip"));
                    Assert.True(DataMgr.IsDo("LaterOpen"));
                    Chapter.Obj("SkipLater").SetActive(false);

                    // A skip button of its own shows its price and charges it once.
                    Chapter.Obj("SkipOwn").SetActive(true);
                    // The skip's own Gold text shows "x" followed by the price.
                    Assert.Equal("x" + price, Chapter.Obj("SkipOwn/Gold").GetComponent<Text>().text);
                    GameDataManager.Gold = price - 1;
                    // One short: the gold dialog opens, is closed, and OwnOpen stays undone.
                    Assert.True(Program.Click(Chapter.Obj("SkipOwn/Button")));
                    Assert.True(Program.Click(Dialog + "BtnClose"));
                    Assert.False(DataMgr.IsDo("OwnOpen"));
                    GameDataManager.Gold = price;
                    Assert.True(Program.Click(Chapter.Obj("SkipOwn/Button")));
                    // Two clicks with exactly the price leave 0 gold, not less, so only one of the
                    // two clicks charged it.
                    Assert.True(Program.Click(Chapter.Obj("SkipOwn/Button")));
                    Assert.True(DataMgr.IsDo("OwnOpen"));
                    Assert.Equal(0, GameDataManager.Gold);
                });
            }
            finally { GameDataManager.Gold = gold; }
        }

        /// <summary>Reset buttons: UIRoot's over a pop, the common bar's over a scene; shown while their lock is closed, running the custom reset.</summary>
        [Fact]
        public void ResetShowsWhileItsLockIsClosedAndRunsItsReset()
        {
            Chapter.Play(root =>
            {
                // Left as a pop, this reset uses UIRoot's button under Region.
                ComponentReset pop = Hidden<ComponentReset>("ResetPop", root);
                pop.m_Lock = Lock("Dial", root);
                pop.m_CustomResetFuc = Chapter.Calls(Child("Scrambled", root, false), "SetActive", true);
                ComponentReset scene = Hidden<ComponentReset>("ResetScene", root);
                // isPop false moves the reset onto the common bar's button.
                scene.isPop = false;
                scene.m_Lock = Lock("Wheel", root);
                scene.m_NeedPreOperation = "WheelFound";
                // With no lock to watch, the component switches itself off when shown.
                Hidden<ComponentReset>("ResetNothing", root).m_Lock = null;
            }, restart =>
            {
                Chapter.Obj("ResetPop").SetActive(true);
                // The click runs the custom reset, which activates Scrambled.
                Assert.True(Program.Click(Region + "Reset"));
                Assert.True(Chapter.Obj("Scrambled").activeSelf);
                Chapter.Obj("ResetPop").SetActive(false);
                // Hiding the component takes UIRoot's reset button away.
                Assert.Null(GameObject.Find(Region + "Reset"));

                Chapter.Obj("ResetScene").SetActive(true);
                // Until WheelFound is saved as done, the common bar offers no reset.
                Program.Wait(0.1f);
                Assert.Null(GameObject.Find(Common + "Reset"));
                DataMgr.SaveDo("WheelFound");
                Program.Wait(0.1f);
                Assert.NotNull(GameObject.Find(Common + "Reset"));
                // Opening the lock takes the reset away.
                Chapter.Obj("Wheel").GetComponent<LockBase>().LockOpen();
                Assert.Null(GameObject.Find(Common + "Reset"));

                // Nothing to reset: it switches itself off.
                Chapter.Obj("ResetNothing").SetActive(true);
                // The component disabled itself and no button appeared.
                Assert.False(Chapter.Obj("ResetNothing").GetComponent<ComponentReset>().enabled);
                Assert.Null(GameObject.Find(Region + "Reset"));
            });
        }

        /// <summary>
        /// Builds an Image object with the given active state; the skip and reset tests use an
        /// inactive one to show that their custom function ran.
        /// </summary>
        static GameObject Child(string name, Transform parent, bool active)
        {
            GameObject go = Scene.Ui(name, parent, typeof(Image));
            go.SetActive(active);
            return go;
        }


        /// <summary>Chats started by scene objects: on a tap (saved or not), first a chat then a tip, or when a lock opens.</summary>
        [Fact]
        public void ChatComponentsStartTheirChatWhenTheirMomentComes()
        {
            Chapter.Play(root =>
            {
                // Radio and Tv are tap targets with an Image, starting paragraphs 10 and 14.
                Chapter.Add<ComponentChargeChat>("Radio", root, typeof(Image)).m_ParagraphId = "10";
                ComponentChargeChat saved = Chapter.Add<ComponentChargeChat>("Tv", root, typeof(Image));
                saved.m_ParagraphId = "14";
                // Radio's chat is not saved, so reading it leaves "10" undone, while Tv's "14" is
                // saved as done.
                root.Find("Radio").GetComponent<ComponentChargeChat>().m_IsSave = false;
                ComponentTipChat poster = Chapter.Add<ComponentTipChat>("Poster", root, typeof(Image));
                poster.m_FirstChatId = "1039";
                // Shown on the top line together with the poster's chat.
                poster.m_NextTopTipId = "Top1001";
                ComponentTipChat note = Chapter.Add<ComponentTipChat>("Note", root, typeof(Image));
                note.m_FirstChatId = "1007";
                // Kept hidden until the test shows it; its chat waits for Box to open.
                ComponentLockChat lockChat = Hidden<ComponentLockChat>("LockChat", root);
                lockChat.m_Lock = Lock("Box", root);
                lockChat.m_ParagraphId = "1056";
            }, restart =>
            {
                Program.Click(Chapter.Obj("Radio"));
                Assert.True(Chapter.Chatting);
                Chapter.ReadChat();
                Assert.False(DataMgr.IsDo("10"));
                Program.Click(Chapter.Obj("Tv"));
                Chapter.ReadChat();
                Assert.True(DataMgr.IsDo("14"));

                // First the chat and the tip; once the chat is saved, the tip alone.
                UIRoot.Instance.m_TopText.text = "";
                Program.Click(Chapter.Obj("Poster"));
                Assert.True(Chapter.Chatting);
                // The tip is shown on the same tap that starts the chat.
                Assert.Equal(LanguageManager.GetText("Top1001"), UIRoot.Instance.m_TopText.text);
                Chapter.ReadChat();
                Program.Click(Chapter.Obj("Poster"));
                // With paragraph 1039 saved, the second tap starts no chat.
                Assert.False(Chapter.Chatting);
                // A chat with no tip after it: the object stops taking taps.
                Program.Click(Chapter.Obj("Note"));
                Assert.True(Chapter.Chatting);
                // Note has no next tip, so its tap turns off its Image's raycastTarget.
                Assert.False(Chapter.Obj("Note").GetComponent<Image>().raycastTarget);
                Chapter.ReadChat();

                // The lock's chat starts when the lock opens, once.
                Chapter.Obj("LockChat").SetActive(true);
                // Shown over a closed lock, the component starts nothing for 0.2 s.
                Program.Wait(0.2f);
                Assert.False(Chapter.Chatting);
                Chapter.Obj("Box").GetComponent<LockBase>().LockOpen();
                Program.Wait(0.1f);
                Assert.True(Chapter.Chatting);
                Chapter.ReadChat();
                // After its chat the component is disabled, and turning its object off and on
                // below does not start the chat again.
                Assert.False(Chapter.Obj("LockChat").GetComponent<ComponentLockChat>().enabled);
                Chapter.Obj("LockChat").SetActive(false);
                Chapter.Obj("LockChat").SetActive(true);
                Program.Wait(0.2f);
                Assert.False(Chapter.Chatting);
            });
        }

        [Fact]
        public void TipComponentsShowTheirTextOnATap()
        {
            InScene(root =>
            {
                // The tip below speaks only while this operation, DrawerOpened, is not done.
                OperationBase drawer = Chapter.Add<OperationBase>("Drawer", root);
                drawer.m_OperationName = "DrawerOpened";
                ComponentTip tip = Chapter.Add<ComponentTip>("Lock", root, typeof(Image));
                tip.m_Operation = drawer;
                tip.m_TipId = "Top1001";
                ComponentFloatingText floating = Chapter.Add<ComponentFloatingText>("Poster", root, typeof(Image));
                floating.m_TextId = "Top1002";

                // Cleared first, so the texts that follow can only come from the taps.
                UIRoot.Instance.m_TopText.text = "";
                Program.Click(tip.gameObject);
                Assert.Equal(LanguageManager.GetText("Top1001"), TopText);
                Program.Click(floating.gameObject);
                Assert.Equal(LanguageManager.GetText("Top1002"), TopText);

                // Once its operation is done the tip says nothing more.
                drawer.m_Value = 1;
                // Cleared again, so an empty text afterwards means the tip stayed silent.
                UIRoot.Instance.m_TopText.text = "";
                Program.Click(tip.gameObject);
                Assert.Equal("", TopText);
            });
        }

        [Fact]
        public void CursorSwingsTowardItsDirectionAndHoldsWhileHidden()
        {
            InScene(root =>
            {
                // The direction is set while the object is asleep, before the component wakes.
                ComponentCursorMove cursor = Sleeping<ComponentCursorMove>("Cursor", root);
                cursor.m_Direction = CursorDirection.Left;
                var rt = (RectTransform)cursor.transform;
                // The swing starts from x = 50.
                rt.anchoredPosition = new Vector2(50, 20);
                cursor.gameObject.SetActive(true);
                // Left turns the cursor to 270 degrees on z, within one decimal.
                Assert.Equal(270f, rt.localEulerAngles.z, 1);

                Program.Wait(0.5f);
                // At 0.5 s the cursor is at x = 40, and at 1 s back at 50: a 10-unit swing to the
                // left with a 1 s period.
                Assert.Equal(40f, rt.anchoredPosition.x, 0);
                Program.Wait(0.5f);
                Assert.Equal(50f, rt.anchoredPosition.x, 0);
                Program.Wait(0.25f);
                // Hidden 1.25 s into the swing.
                cursor.gameObject.SetActive(false);
                float held = rt.anchoredPosition.x;
                Program.Wait(0.5f);
                // Nothing moves while the object is inactive.
                Assert.Equal(held, rt.anchoredPosition.x);
                cursor.gameObject.SetActive(true);
                Program.Wait(0.25f);
                // 1.25 s played before hiding plus 0.25 s now makes 1.5 s, the middle of a swing,
                // hence x = 40 again, as if the swing went on from where it was hidden.
                Assert.Equal(40f, rt.anchoredPosition.x, 0);
            });
        }

        /// <summary>An operation whose AnimationComponent plays its steps before the operation completes; restored finished after a restart.</summary>
        [Fact]
        public void AnimationComponentPlaysItsStepsBeforeItsOperationCompletes()
        {
            InScene(root =>
            {
                // Builds the drawer with a move step and a fade step; type sets m_SequenceType, 0
                // by default.
                AnimationComponent Build(int type = 0)
                {
                    OperationBase drawer = Sleeping<OperationBase>("Drawer", root, typeof(Image));
                    drawer.m_OperationName = "DrawerSlid";
                    AnimationComponent anim = drawer.gameObject.AddComponent<AnimationComponent>();
                    anim.m_SequenceType = type;
                    RectTransform slide = (RectTransform)Scene.Ui("Slide", drawer.transform).transform;
                    Image glow = Scene.Ui("Glow", drawer.transform, typeof(Image)).GetComponent<Image>();
                    // A 1 s move of 100 on x, then a 0.5 s fade of the glow to alpha 0.5: 1.5 s in
                    // all when played in turn.
                    anim.m_AnimInfos = new[]
                    {
                        new AnimComInfo { m_AnimType = AnimType.Move, m_Trans = slide, m_Value = new Vector3(100, 0, 0), m_Time = 1, m_CallBack = new EventTrigger() },
                        new AnimComInfo { m_AnimType = AnimType.Fade, m_Image = glow, m_Value = new Vector3(0, 0, 0.5f), m_Time = 0.5f },
                    };
                    // When the move ends, its callback turns the glow off.
                    anim.m_AnimInfos[0].m_CallBack.m_CallBackEvent.AddPersistentListener(glow.gameObject, "SetActive", false);
                    drawer.gameObject.SetActive(true);
                    // Init runs after activation; after a reload it is what puts the steps at
                    // their end.
                    drawer.Init();
                    return anim;
                }

                AnimationComponent anim = Build();
                OperationBase drawer = anim.GetComponent<OperationBase>();
                Transform slide = drawer.transform.Find("Slide");
                Image glow = drawer.transform.Find("Glow").GetComponent<Image>();
                // Starting the steps turns on UIRoot's game touch blocker.
                drawer.DoCompleteTween();
                Assert.True(UIRoot.Instance.m_GameTouchGo.activeSelf);
                Program.Wait(0.5f);
                // Halfway through the move, the slide is strictly between its ends.
                Assert.InRange(((RectTransform)slide).anchoredPosition.x, 1f, 99f);
                Assert.Equal(0, drawer.m_Value);
                Program.Wait(0.6f);
                Assert.Equal(100f, ((RectTransform)slide).anchoredPosition.x, 0);
                // At 1.1 s the move is done and the glow hidden, yet the operation is not yet
                // complete.
                Assert.False(glow.gameObject.activeSelf);
                Assert.Equal(0, drawer.m_Value);
                Program.Wait(0.5f);
                // At 1.6 s the fade is done as well, the operation is complete and the blocker is
                // off.
                Assert.Equal(0.5f, glow.color.a, 2);
                Assert.Equal(1, drawer.m_Value);
                Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);

                // Undone by another operation, it plays and completes again.
                DataMgr.SaveDo("DrawerSlid", "0");
                // Marked undone with SaveDo("DrawerSlid", "0"), it plays again; 1.6 s covers both
                // steps.
                drawer.DoCompleteTween();
                Program.Wait(1.6f);
                Assert.Equal(1, drawer.m_Value);
                Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);

                // Built again after a restart, it stands at its end at once.
                UnityEngine.Object.Destroy(drawer.gameObject);
                // The saves are reloaded between destroying and rebuilding, so Build sees
                // DrawerSlid done.
                Chapter.Reload(3);
                anim = Build();
                // Right after building, the slide stands at 100 and the glow at alpha 0.5, with
                // nothing played.
                Assert.Equal(100f, ((RectTransform)anim.transform.Find("Slide")).anchoredPosition.x, 0);
                Assert.Equal(0.5f, anim.transform.Find("Glow").GetComponent<Image>().color.a, 2);

                // On a timeline, the move step calls back on every play.
                UnityEngine.Object.Destroy(anim.gameObject);
                // Built with m_SequenceType 1, the timeline form.
                anim = Build(1);
                for (int play = 0; play < 2; play++)
                {
                    // Each round marks the operation undone and shows the glow again, so a hidden
                    // glow after 1.1 s proves that the callback ran on that play.
                    DataMgr.SaveDo("DrawerSlid", "0");
                    anim.transform.Find("Glow").gameObject.SetActive(true);
                    anim.GetComponent<OperationBase>().DoCompleteTween();
                    Program.Wait(1.1f);
                    Assert.False(anim.transform.Find("Glow").gameObject.activeSelf);
                }
            });
        }

        [Fact]
        public void KeyAnimationTurnsTheKeyAndHidesItBeforeItsOperationCompletes()
        {
            InScene(root =>
            {
                OperationBase door = Sleeping<OperationBase>("Door", root);
                door.m_OperationName = "DoorUnlocked";
                KeyAnimComponent anim = door.gameObject.AddComponent<KeyAnimComponent>();
                anim.m_SourceImage = Scene.Ui("Key", door.transform, typeof(Image)).GetComponent<Image>();
                // The key starts invisible, with alpha 0.
                anim.m_SourceImage.color = new Color(1, 1, 1, 0);
                door.gameObject.SetActive(true);
                door.Init();

                door.DoCompleteTween();
                Program.Wait(0.3f);
                // At 0.3 s the key has faded in, but the door is not yet unlocked.
                Assert.Equal(1f, anim.m_SourceImage.color.a, 2);
                Assert.Equal(0, door.m_Value);
                Program.Wait(0.7f);
                // At 1 s the key has turned to 70 degrees, faded out and been switched off, and
                // only then does the operation complete.
                Assert.Equal(70f, anim.m_SourceImage.transform.localEulerAngles.z, 0);
                Assert.Equal(0f, anim.m_SourceImage.color.a, 2);
                Assert.False(anim.m_SourceImage.gameObject.activeSelf);
                Assert.Equal(1, door.m_Value);
                Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);

                // Undone by another operation, it plays and completes again.
                DataMgr.SaveDo("DoorUnlocked", "0");
                // Marked undone, a second play completes the operation again within 1 s.
                door.DoCompleteTween();
                Program.Wait(1f);
                Assert.Equal(1, door.m_Value);
                Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);
            });
        }

        [Fact]
        public void UnityAnimationBlocksTheUiUntilItsClipEnds()
        {
            InScene(root =>
            {
                OperationBase lever = Sleeping<OperationBase>("Lever", root);
                lever.m_OperationName = "LeverPulled";
                UnityAnimComponent com = lever.gameObject.AddComponent<UnityAnimComponent>();
                GameObject clip = Scene.Ui("Clip", lever.transform, typeof(Animation));
                // A 1 s clip whose AnimEnd event fires at its end.
                clip.GetComponent<Animation>().clip = new AnimationClip { length = 1f, events = new[] { new UnityEngine.AnimationEvent { functionName = "AnimEnd", time = 1f } } };
                // The AnimBase on the clip's object is what the component plays.
                com.m_Anim = clip.AddComponent<AnimBase>();
                lever.gameObject.SetActive(true);
                lever.Init();

                lever.DoCompleteTween();
                Program.Wait(0.5f);
                // Halfway through the clip, the UI touch blocker is on and the operation not yet
                // done.
                Assert.True(UIRoot.Instance.m_UITouchGo.activeSelf);
                Assert.Equal(0, lever.m_Value);
                Program.Wait(0.6f);
                // After the clip's end event, at 1.1 s, the blocker is off and the operation is
                // done.
                Assert.False(UIRoot.Instance.m_UITouchGo.activeSelf);
                Assert.Equal(1, lever.m_Value);
            });
        }

        [Fact]
        public void BlinkTogglesItsAlphaForItsCountThenRestoresIt()
        {
            InScene(root =>
            {
                Image lamp = Scene.Ui("Lamp", root, typeof(Image)).GetComponent<Image>();
                // Alpha 0.8 is the value that must come back after blinking.
                lamp.color = new Color(1, 1, 1, 0.8f);
                Blink blink = lamp.gameObject.AddComponent<Blink>();
                int ended = 0;
                // Asked before its Start: the blinking begins with Start.
                blink.StartBlink(1f, 2, () => ended++);
                // Samples are taken every 0.2 s over the first second and must include both alpha
                // 0 and alpha 1.
                var seen = new List<float>();
                for (int i = 0; i < 5; i++) { Program.Wait(0.2f); seen.Add(lamp.color.a); }
                Assert.Contains(seen, a => a < 0.01f);
                Assert.Contains(seen, a => a > 0.99f);
                // At 1.3 s the end callback has run once and alpha is back at 0.8.
                Program.Wait(0.3f);
                Assert.Equal(1, ended);
                Assert.Equal(0.8f, lamp.color.a, 3);
                // A further second brings no second call.
                Program.Wait(1f);
                Assert.Equal(1, ended);
            });
        }

        /// <summary>Six prints on a left wheel, six slots on a right one; the centre turn moves a print across when both stand at the same place.</summary>
        [Fact]
        public void PrintGameMovesEachPrintAcrossWhenTheWheelsMatch()
        {
            InScene(root =>
            {
                PrintGame Build()
                {
                    PrintGame game = Sleeping<PrintGame>("Print", root);
                    game.m_OperationName = "PrintDone";
                    game.m_LeftRt = (RectTransform)Scene.Ui("LeftWheel", game.transform).transform;
                    game.m_RightRt = (RectTransform)Scene.Ui("RightWheel", game.transform).transform;
                    game.m_CenterRt = (RectTransform)Scene.Ui("Centre", game.transform).transform;
                    game.m_Left = Scene.Ui("LeftCopy", game.transform).transform;
                    game.m_Right = Scene.Ui("RightCopy", game.transform).transform;
                    // Six images per wheel; index i on the left matches index i on the right.
                    game.m_LeftImgs = new Image[6];
                    game.m_RightImgs = new Image[6];
                    for (int i = 0; i < 6; i++)
                    {
                        game.m_LeftImgs[i] = Scene.Ui("L" + i, game.m_LeftRt, typeof(Image), typeof(PrintGameItem)).GetComponent<Image>();
                        game.m_LeftImgs[i].sprite = new Sprite { name = "Print" + i };
                        // Prints 1 and 2 are given Type 1, and they are the two that the test
                        // carries across.
                        game.m_LeftImgs[i].GetComponent<PrintGameItem>().Type = i == 1 || i == 2 ? 1 : 0;
                        // The right slots start with no sprite, which the first assertion below
                        // relies on.
                        game.m_RightImgs[i] = Scene.Ui("R" + i, game.m_RightRt, typeof(Image)).GetComponent<Image>();
                    }
                    // The mixer has its own operation, separate from PrintDone.
                    game.m_HybridRotateOper = Chapter.Add<OperationBase>("Mixer", game.transform);
                    game.m_HybridRotateOper.m_OperationName = "PrintMixed";
                    game.gameObject.SetActive(true);
                    game.Init();
                    return game;
                }

                PrintGame game = Build();
                // Presses a button, then waits long enough for its turn to finish.
                void Turn(Action button, float time) { button(); Program.Wait(time); }

                // Left at 4, right at 1: the centre turn moves nothing across.
                Turn(game.Btn_CenterRotate, 2.1f);
                // Right slot 1 still has no sprite but stays active.
                Assert.Null(game.m_RightImgs[1].sprite);
                Assert.True(game.m_RightImgs[1].gameObject.activeSelf);
                Assert.Equal(0, game.m_Left.childCount);

                // Left turned to 1: print 1 goes across, once.
                for (int i = 0; i < 3; i++) Turn(game.Btn_LeftRotate, 0.6f);
                // Each left turn adds 1 and wraps after 5, so the three turns go 4, 5, 0, 1.
                Turn(game.Btn_CenterRotate, 2.1f);
                Assert.Same(game.m_LeftImgs[1].sprite, game.m_RightImgs[1].sprite);
                Assert.False(game.m_LeftImgs[1].gameObject.activeSelf);
                // One print across is not enough to finish the game.
                Assert.Equal(0, game.m_Value);
                // A second centre turn at the same positions leaves print 1 across.
                Turn(game.Btn_CenterRotate, 2.1f);
                Assert.False(game.m_LeftImgs[1].gameObject.activeSelf);

                // Left at 2, right at 1: print 2 comes back to its place; with the right turned to 2 it goes across, and the game is done.
                Turn(game.Btn_LeftRotate, 0.6f);
                // One more left turn goes from 1 to 2.
                Turn(game.Btn_CenterRotate, 2.1f);
                Assert.True(game.m_LeftImgs[2].gameObject.activeSelf);
                Assert.Same(game.m_LeftImgs[1].sprite, game.m_RightImgs[1].sprite);
                // One right turn goes from 1 to 2.
                Turn(game.Btn_RightRotate, 0.6f);
                Turn(game.Btn_CenterRotate, 2.1f);
                Assert.Same(game.m_LeftImgs[2].sprite, game.m_RightImgs[2].sprite);
                // With print 2 across as well, the game is done and the touch blocker is off.
                Assert.Equal(1, game.m_Value);
                Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);

                // Done, the wheels don't turn.
                Quaternion left = game.m_LeftRt.localRotation;
                // After the game is done, the left button no longer turns its wheel.
                Turn(game.Btn_LeftRotate, 0.6f);
                Assert.Equal(left, game.m_LeftRt.localRotation);

                // The mixer turns six seconds, then its own operation completes.
                game.Btn_HybridRotate();
                // At 5.9 s the mixer's operation is still undone; by 6.1 s it is complete.
                Program.Wait(5.9f);
                Assert.Equal(0, game.m_HybridRotateOper.m_Value);
                Program.Wait(0.2f);
                Assert.Equal(1, game.m_HybridRotateOper.m_Value);

                // After a restart the prints stand across at once.
                UnityEngine.Object.Destroy(game.gameObject);
                // Rebuilt after a reload, the game shows its saved result straight away.
                Chapter.Reload(3);
                game = Build();
                Assert.Same(game.m_LeftImgs[2].sprite, game.m_RightImgs[2].sprite);
                Assert.False(game.m_LeftImgs[1].gameObject.activeSelf);
            });
        }

        [Fact]
        public void HotAirScrollsItsDistortionWhileShown()
        {
            InScene(root =>
            {
                HotAir air = Sleeping<HotAir>("Air", root, typeof(Image));
                air.m_XOffset = 0.4f;
                air.m_YOffset = -0.2f;
                air.m_Time = 2;
                // Over m_Time seconds the scroll moves to the offsets; m_Power becomes the
                // material's distortion power.
                air.m_Power = 0.3f;
                air.gameObject.SetActive(true);
                Material m = air.GetComponent<Image>().material;
                Assert.Equal(0.3f, m.GetFloat("_DistortionPower"));
                Program.Wait(2f);
                // After 2 s, one m_Time, the scroll stands at (0.4, -0.2).
                Assert.Equal(0.4f, m.GetFloat("_DistortionScrollX"), 2);
                Assert.Equal(-0.2f, m.GetFloat("_DistortionScrollY"), 2);
                Program.Wait(1f);
                // One second later, x is halfway back at 0.2.
                Assert.Equal(0.2f, m.GetFloat("_DistortionScrollX"), 1);
                air.gameObject.SetActive(false);
                // Hidden, the scroll stops where it is.
                float x = m.GetFloat("_DistortionScrollX");
                Program.Wait(0.5f);
                Assert.Equal(x, m.GetFloat("_DistortionScrollX"));
            });
        }

        [Fact]
        public void ShowTextPopShowsItsTextOverTheScene()
        {
            InScene(root =>
            {
                ShowTextPop pop = Chapter.Add<ShowTextPop>("Letter", root);
                pop.m_LanguageKey = "RENRINEX_Paper1";
                // Opens UIRoot's GameText panel.
                pop.Btn_ShowText();
                GameObject panel = GameObject.Find("GameManager/UIRoot(Clone)/Region/GameText");
                Assert.NotNull(panel);
                // A tap during the first second does not close the panel.
                Program.Click(panel);
                Assert.True(panel.activeSelf);
                Program.Wait(1.1f);
                // After 1.1 s the text in full is shown.
                Assert.Equal(LanguageManager.GetText("RENRINEX_Paper1"), UIRoot.Instance.m_GameText.text);
                Program.Click(panel);
                // A tap now closes the panel.
                Assert.False(panel.activeSelf);
            });
        }

        [Fact]
        public void FramesPlayForwardOrBackAndForthThenEndAsSet()
        {
            InScene(root =>
            {
                // Frames are identified by their index in this array.
                Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite() };
                List<int> Play(PlayFrameType type, PlayFrameEndType end, float delay)
                {
                    PlayFrameBySprites frames = Sleeping<PlayFrameBySprites>("Frames", root, typeof(Image));
                    frames.m_SpriteList = sprites;
                    frames.m_PlayType = type;
                    frames.m_EndType = end;
                    frames.m_PlaySpd = 0.1f;
                    // 0.1 s per frame, played twice.
                    frames.m_RepeatTime = 2;
                    frames.m_Delay = delay;
                    Image image = frames.GetComponent<Image>();
                    frames.gameObject.SetActive(true);
                    if (delay > 0)
                    {
                        Program.Wait(delay / 2);
                        // Halfway through the delay, the image is still disabled.
                        Assert.False(image.enabled);
                        Program.Wait(delay / 2);
                    }
                    var seen = new List<int>();
                    // Up to 75 samples 0.02 s apart (1.5 s); the loop stops once the object is
                    // inactive, or destroyed, which Unity's overloaded == reports as null.
                    for (int i = 0; i < 75 && frames != null && frames.gameObject.activeSelf; i++)
                    {
                        int shown = Array.IndexOf(sprites, image.sprite);
                        // Only changes of frame are recorded, so each shown frame appears once per
                        // showing.
                        if (shown >= 0 && (seen.Count == 0 || seen[seen.Count - 1] != shown)) seen.Add(shown);
                        Program.Wait(0.02f);
                    }
                    // Disable leaves the object inactive; Destroy makes the reference compare
                    // equal to null.
                    if (end == PlayFrameEndType.Disable) Assert.False(frames.gameObject.activeSelf);
                    else Assert.True(frames == null);
                    return seen;
                }

                // Forward, played twice: 0, 1, 2 and again 0, 1, 2, then the object is disabled.
                Assert.Equal(new[] { 0, 1, 2, 0, 1, 2 }, Play(PlayFrameType.Forward, PlayFrameEndType.Disable, 0.4f));
                // PingPong runs 0, 1, 2 and back 1, 0, then the object is destroyed.
                Assert.Equal(new[] { 0, 1, 2, 1, 0 }, Play(PlayFrameType.PingPong, PlayFrameEndType.Destroy, 0));
            });
        }

        [Fact]
        public void ProgressBarFillsWithinItsRangeAndHidesWithItsMask()
        {
            InScene(root =>
            {
                ProgressBar bar = Chapter.Add<ProgressBar>("ProgressBar", root, typeof(Image));
                bar.m_BarImage = Scene.Ui("Bar", bar.transform, typeof(Image)).GetComponent<Image>();
                Image mask = Scene.Ui("Mask", bar.transform, typeof(Image)).GetComponent<Image>();
                // The bar's fill follows Value.
                bar.Value = 0.4f;
                Assert.Equal(0.4f, bar.m_BarImage.fillAmount, 3);
                // Values are clamped to the range 0 to 1: 1.4 reads back as 1, and -0.2 as 0.
                bar.Value = 1.4f;
                Assert.Equal(1f, bar.Value);
                bar.Value = -0.2f;
                Assert.Equal(0f, bar.Value);
                // Hiding covers the bar image, the mask and the bar's own Image.
                bar.SetActive(false);
                Assert.False(bar.m_BarImage.IsActive() || mask.IsActive() || bar.GetComponent<Image>().IsActive());
            });
        }

        [Fact]
        public void ScalePointZoomsToItsPointAndBackOnTheNextTap()
        {
            InScene(root =>
            {
                RectTransform picture = (RectTransform)Scene.Ui("Picture", root).transform;
                // This starting position must come back after zooming out.
                picture.anchoredPosition = new Vector2(10, 0);
                ScalePoint point = Sleeping<ScalePoint>("Point", picture);
                point.m_ScaleTransform = picture;
                point.m_Scale = 2;
                ((RectTransform)point.transform).anchoredPosition = new Vector2(100, 50);
                point.gameObject.SetActive(true);

                // The first tap starts the zoom; the second, 0.5 s in, does not turn it back.
                point.On_ClickScale();
                Program.Wait(0.5f);
                point.On_ClickScale();
                Program.Wait(0.6f);
                Assert.Equal(new Vector3(2, 2, 2), picture.localScale);
                // The point at (100, 50) times scale 2 is brought to the centre: (-200, -100).
                Assert.Equal(new Vector2(-200, -100), picture.anchoredPosition);

                // The next tap returns the picture to scale 1 and to (10, 0).
                point.On_ClickScale();
                Program.Wait(1.1f);
                Assert.Equal(Vector3.one, picture.localScale);
                Assert.Equal(new Vector2(10, 0), picture.anchoredPosition);
            });
        }

        [Fact]
        public void CameraEffectsFadeInWhenShownAndSwitchOffOnceFadedOut()
        {
            InScene(root =>
            {
                GameObject cam = Scene.Ui("Camera", root, typeof(Camera), typeof(CameraFilterPack_TV_Old_Movie_2), typeof(CameraFilterPack_FX_Drunk),
                    typeof(CameraFilterPack_TV_Distorted), typeof(CameraFilterPack_TV_VHS_Rewind), typeof(CameraFx));
                var drunk = cam.GetComponent<CameraFilterPack_FX_Drunk>();
                var distorted = cam.GetComponent<CameraFilterPack_TV_Distorted>();
                var vhs = cam.GetComponent<CameraFilterPack_TV_VHS_Rewind>();
                var movie = cam.GetComponent<CameraFilterPack_TV_Old_Movie_2>();
                // All four filters start switched off, and the three faded values start at 0.
                drunk.enabled = distorted.enabled = vhs.enabled = movie.enabled = false;
                drunk.Fade = distorted.Distortion = vhs.Cryptage = 0;
                Program.Wait(0.1f);
                // After a frame, CameraFx.Instance is the component on this camera.
                Assert.Same(cam.GetComponent<CameraFx>(), CameraFx.Instance);

                CameraFx.Instance.ShowDrunk();
                CameraFx.Instance.ShowTV_Distorted();
                CameraFx.Instance.Show_TV_VHS();
                CameraFx.Instance.Show_Old_Movie();
                // Five seconds let the filters fade in.
                Program.Wait(5f);
                Assert.True(drunk.enabled && distorted.enabled && vhs.enabled && movie.enabled);
                // Fade and Cryptage near 1, and Distortion near 3.
                Assert.True(drunk.Fade > 0.95f && distorted.Distortion > 2.9f && vhs.Cryptage > 0.95f);

                CameraFx.Instance.HideDrunk();
                CameraFx.Instance.HideTV_Distorted();
                CameraFx.Instance.Hide_TV_VHS();
                CameraFx.Instance.Hide_Old_Movie();
                // The old movie filter goes off at once.
                Assert.False(movie.enabled);
                Program.Wait(1f);
                // The other three still run at 1 s while fading out, and are switched off by 5 s.
                Assert.True(drunk.enabled && distorted.enabled && vhs.enabled);
                Program.Wait(4f);
                Assert.False(drunk.enabled || distorted.enabled || vhs.enabled);
            });
        }
    }
}
