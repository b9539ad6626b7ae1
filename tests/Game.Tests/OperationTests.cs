/*
 * Exercises each kind of scene operation in a chapter built on the fly. Every test hands
 * Chapter.Play a build step and a test step. The build step adds operation components under the
 * chapter root and fills their fields. The test step taps objects, selects bag items and checks
 * the bag, saved flags, m_Value and which objects show. The test step also gets a restart
 * callback, and the asserts after each restart() check what the chapter comes back with. All tests
 * share the "game" collection, so xUnit runs them one after another against the same singletons.
 */
using System;
using System.Linq;
using RENRINEX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>The operations on a chapter's scene objects: each does its thing once, saved, with the bag item it asks for.</summary>
    [Collection("game")]
    public class OperationTests
    {
        /// <summary>
        /// Bag entry names shared by the tests; the bag asserts compare GameDataManager.m_BagData
        /// against these same strings.
        /// </summary>
        const string Key = "M2Key", Pills = "RENRINEX_Pills", Apple = "Room4Item_apple";

        /// <summary>
        /// The fixture is taken only so xUnit sets up the shared game before these tests run; the
        /// instance isn't kept.
        /// </summary>
        public OperationTests(GameFixture game) { }

        /// <summary>
        /// build gets the chapter root to add parts under, and test gets the restart function. No
        /// test here uses the MissionBase that restart returns.
        /// </summary>
        static void InChapter(Action<Transform> build, Action<Func<MissionBase>> test) => Chapter.Play(build, test);

        /// <summary>
        /// Looked up on every call, never cached, so after restart() it reads whatever objects the
        /// mission holds then. A path that isn't found gives null from Find, and GetComponent on it
        /// throws.
        /// </summary>
        static T Part<T>(string path) where T : Component => MissionManager.Instance.m_MissionNow.transform.Find(path).GetComponent<T>();
        static Window_Bag Bag => Window_Bag.GetWindow();
        /// <summary>
        /// Counts copies rather than checking presence. This is how the tests prove an item was
        /// given only once: tapping Fly twice must leave InBag(Key) at 1, not 2.
        /// </summary>
        static int InBag(string item) => GameDataManager.m_BagData.Count(n => n == item);

        /// <summary>Taps the scene object; the top tip is emptied first, so what it shows after is the tap's.</summary>
        static string Tap(string path)
        {
            // Cleared first, so a tap that sets no tip returns an empty string, as the door and
            // machine tests expect.
            UIRoot.Instance.m_TopText.text = "";
            // A click that doesn't land fails the test here, before any tip is read.
            Assert.True(Program.Click(Chapter.Obj(path)));
            // Read before the wait, so the value is what the click itself left in the top text.
            string tip = UIRoot.Instance.m_TopText.text;
            // Gives work started by the click time to run before the caller checks state.
            Program.Wait(0.2f);
            return tip;
        }

        /// <summary>
        /// The localized text for a tip ID, which is what a refused or repeated tap is expected to
        /// leave in the top text.
        /// </summary>
        static string Tip(string id) => LanguageManager.GetText(id);

        /// <summary>An operation object of type T under the parent, its saved name set.</summary>
        static T Op<T>(string name, Transform parent, string operation) where T : OperationBase
        {
            // Each operation object also gets an Image. The operation name is set right after,
            // before the test step runs.
            T op = Chapter.Add<T>(name, parent, typeof(Image));
            op.m_OperationName = operation;
            return op;
        }

        /// <summary>
        /// Adds an Image child under the given component's object with a chosen starting state.
        /// Tests set the start opposite to the expected end, so a flip proves the operation ran.
        /// For example, OnWall starts active and must be inactive once the fly is caught.
        /// </summary>
        static GameObject Child(string name, Component parent, bool active)
        {
            GameObject go = Scene.Ui(name, parent.transform, typeof(Image));
            go.SetActive(active);
            return go;
        }


        [Fact]
        public void GetOneTakesItsItemIntoTheBagOnce()
        {
            InChapter(root =>
            {
                // The fly asks for no item. One tap gives the key, and HasItemTipID is what a
                // second tap shows.
                OperationGetOne fly = Op<OperationGetOne>("Fly", root, "FlyCaught");
                fly.m_GetItemNames = new[] { Key };
                fly.HasItemTipID = "Top1001";
                // Starts active, so it being hidden proves the catch, and it staying hidden after
                // restart proves the catch was saved.
                fly.m_ObjActiveFalse = new[] { Child("OnWall", fly, true) };
                OperationGetOne jar = Op<OperationGetOne>("Jar", root, "JarOpened");
                // The jar both asks for the pills and deletes them, so opening it swaps the pills
                // for the apple.
                jar.m_NeedSelectItem.m_NeedSelectItemName = Pills;
                jar.m_NeedSelectItem.m_FailedTopTextId = "Top1002";
                jar.m_GetItemNames = new[] { Apple };
                jar.m_DeleteItemNames = new[] { Pills };
            }, restart =>
            {
                Tap("Fly");
                Assert.True(Bag.HasItem(Key));
                // m_Value goes from 0 to 1 when an operation completes; the tests read it as the
                // done flag.
                Assert.Equal(1, Part<OperationBase>("Fly").m_Value);
                Assert.True(DataMgr.IsDo("GetFlyFood"));
                Assert.False(Chapter.Obj("Fly/OnWall").activeSelf);
                // A second tap gives nothing more: it returns the has-item tip and the key count
                // stays at one.
                Assert.Equal(Tip("Top1001"), Tap("Fly"));
                Assert.Equal(1, InBag(Key));

                // The jar opens only with the pills selected, and uses them up.
                Bag.GetItem(Pills);
                // The pills are in the bag but not selected, so the jar refuses with its failed
                // tip.
                Assert.Equal(Tip("Top1002"), Tap("Jar"));
                Assert.False(Bag.HasItem(Apple));
                Chapter.Select(Pills);
                // With the pills selected, the same tap now opens the jar.
                Tap("Jar");
                Assert.True(Bag.HasItem(Apple));
                Assert.False(Bag.HasItem(Pills));

                restart();
                Assert.False(Chapter.Obj("Fly/OnWall").activeSelf);
                // After restart the bag keeps the order items came in, key then apple, with the
                // pills gone for good.
                Assert.Equal(new[] { Key, Apple }, GameDataManager.m_BagData.ToArray());
                Assert.True(Bag.HasItem(Key) && Bag.HasItem(Apple));
            });
        }

        [Fact]
        public void GetSetPutsTheSelectedItemInPlaceAndSaysWhatIsWrongOtherwise()
        {
            InChapter(root =>
            {
                // The lock refuses in two different ways. Nothing selected gives
                // m_NoSelectItemTip, and a wrong item gives m_SelectErrorItemTip.
                OperationGetSet slot = Op<OperationGetSet>("Lock", root, "KeyPut");
                slot.m_NeedSelectItem.m_NeedSelectItemName = Key;
                slot.m_NoSelectItemTip = "Top1001";
                slot.m_SelectErrorItemTip = "Top1002";
                slot.m_DeleteItemNames = new[] { Key };
                slot.m_ObjActiveTrue = new[] { Child("KeyIn", slot, false) };
            }, restart =>
            {
                Bag.GetItem(Key);
                Bag.GetItem(Pills);
                // Both items are in the bag but neither is selected yet.
                Assert.Equal(Tip("Top1001"), Tap("Lock"));
                Chapter.Select(Pills);
                // The wrong item is selected: the other tip comes back and KeyIn stays hidden.
                Assert.Equal(Tip("Top1002"), Tap("Lock"));
                Assert.False(Chapter.Obj("Lock/KeyIn").activeSelf);

                Chapter.Select(Key);
                // With the right item the key goes in: KeyIn shows, the key leaves the bag and the
                // lock counts as done.
                Tap("Lock");
                Assert.True(Chapter.Obj("Lock/KeyIn").activeSelf);
                Assert.False(Bag.HasItem(Key));
                Assert.Equal(1, Part<OperationBase>("Lock").m_Value);

                restart();
                Assert.True(Chapter.Obj("Lock/KeyIn").activeSelf);
                // Only the pills survive restart, which shows the key's deletion was saved.
                Assert.Equal(new[] { Pills }, GameDataManager.m_BagData.ToArray());
            });
        }

        /// <summary>Two spots that use the pills: each gives up the pills only once the other is done too.</summary>
        [Fact]
        public void ItemCompletesWithItsItemOnceAndDeletesWhatItsConditionsAllow()
        {
            InChapter(root =>
            {
                // Both spots ask for the pills and share one failed tip; only the stove gives an
                // item and shows an object.
                OperationItem stove = Op<OperationItem>("Stove", root, "StoveLit");
                OperationItem kettle = Op<OperationItem>("Kettle", root, "KettleBoiled");
                foreach (OperationItem op in new[] { stove, kettle })
                {
                    op.m_NeedSelectItem.m_NeedSelectItemName = Pills;
                    op.m_NeedSelectItem.m_FailedTopTextId = "Top1002";
                }
                stove.m_NoCluesTipID = "Top2004";
                stove.m_GetItemNames = new[] { Apple };
                stove.m_ObjActiveTrue = new[] { Child("Fire", stove, false) };
                // Each DeleteItem lists the other spot as an operation that must be complete
                // before the pills go. Whichever spot finishes first therefore keeps the pills,
                // and the second one deletes them.
                stove.m_DeleteItems = new[] { new DeleteItem { m_ItemName = Pills, m_OperationCompletes = new OperationBase[] { kettle }, m_LockCompletes = new LockBase[0], m_KeyCompletes = new string[0] } };
                // The mirror of the stove's rule, pointing back at the stove.
                kettle.m_DeleteItems = new[] { new DeleteItem { m_ItemName = Pills, m_OperationCompletes = new OperationBase[] { stove }, m_LockCompletes = new LockBase[0], m_KeyCompletes = new string[0] } };
            }, restart =>
            {
                Bag.GetItem(Pills);
                // Not selected, so the kettle refuses and stays at 0.
                Assert.Equal(Tip("Top1002"), Tap("Kettle"));
                Assert.Equal(0, Part<OperationBase>("Kettle").m_Value);

                Chapter.Select(Pills);
                Tap("Stove");
                Assert.True(Chapter.Obj("Stove/Fire").activeSelf);
                // The stove is done, so Fire shows and the apple is given. The pills stay in the
                // bag, still selected, because the kettle isn't done yet.
                Assert.True(Bag.HasItem(Apple) && Bag.IsSelect(Pills));
                // A done spot answers later taps with m_NoCluesTipID and gives no second apple.
                Assert.Equal(Tip("Top2004"), Tap("Stove"));
                Assert.Equal(1, InBag(Apple));

                // The pills are still selected from before, so the kettle completes. With the
                // stove already done, its rule now deletes the pills.
                Tap("Kettle");
                Assert.Equal(1, Part<OperationBase>("Kettle").m_Value);
                Assert.False(Bag.HasItem(Pills));

                restart();
                Assert.True(Chapter.Obj("Stove/Fire").activeSelf);
                // After restart only the apple is left, and Fire is still shown.
                Assert.Equal(new[] { Apple }, GameDataManager.m_BagData.ToArray());
            });
        }

        /// <summary>A cabinet with two doors: the selected item opens the door that takes it, the cabinet opens with the last one.</summary>
        [Fact]
        public void ItemGroupCompletesWhenEachPartHasTakenItsItem()
        {
            InChapter(root =>
            {
                // Left and Right are children of the cabinet and are listed as its parts.
                OperationItemGroup cabinet = Op<OperationItemGroup>("Cabinet", root, "CabinetOpen");
                OperationItem left = Op<OperationItem>("Left", cabinet.transform, "LeftOpen"), right = Op<OperationItem>("Right", cabinet.transform, "RightOpen");
                left.m_NeedSelectItem.m_NeedSelectItemName = Key;
                left.m_NeedSelectItem.m_FailedTopTextId = "Top1001";
                left.m_DeleteItemNames = new[] { Key };
                right.m_NeedSelectItem.m_NeedSelectItemName = Pills;
                right.m_DeleteItemNames = new[] { Pills };
                // A tap on the cabinet reaches these parts; the test shows that a tap with Key
                // selected completes Left.
                cabinet.m_Operations = new OperationBase[] { left, right };
                // The named item gets the cabinet's own refusal tip instead of reaching a part.
                cabinet.m_SelectItemName = Apple;
                cabinet.m_SelectItemTipID = "Top4002";
                cabinet.m_ObjActiveTrue = new[] { Child("Inside", cabinet, false) };
                // Calls builds a call that switches Light on once the whole cabinet completes, so
                // Light showing proves the call ran.
                cabinet.m_ItemsCompleteCall = Chapter.Calls(Child("Light", cabinet, false), "SetActive", true);
            }, restart =>
            {
                Bag.GetItem(Key);
                Bag.GetItem(Pills);
                Bag.GetItem(Apple);
                // Nothing is selected, and the tip that comes back is Left's failed tip, not one
                // set on the cabinet.
                Assert.Equal(Tip("Top1001"), Tap("Cabinet"));
                Chapter.Select(Apple);
                // Apple selected: the cabinet's own tip comes back and Left is untouched.
                Assert.Equal(Tip("Top4002"), Tap("Cabinet"));
                Assert.Equal(0, Part<OperationBase>("Cabinet/Left").m_Value);

                Chapter.Select(Key);
                // Key selected: Left completes and deletes the key, but the cabinet still waits
                // for Right.
                Tap("Cabinet");
                Assert.Equal(1, Part<OperationBase>("Cabinet/Left").m_Value);
                Assert.False(Bag.HasItem(Key));
                Assert.Equal(0, Part<OperationBase>("Cabinet").m_Value);

                Chapter.Select(Pills);
                // Right is the last part, so the cabinet completes and both its shown object and
                // its complete call take effect.
                Tap("Cabinet");
                Assert.Equal(1, Part<OperationBase>("Cabinet").m_Value);
                Assert.True(Chapter.Obj("Cabinet/Inside").activeSelf && Chapter.Obj("Cabinet/Light").activeSelf);

                restart();
                // Inside is still shown after restart, so the opening was saved.
                Assert.True(Chapter.Obj("Cabinet/Inside").activeSelf);
            });
        }

        /// <summary>
        /// Builds one entry of the machine's item list. The item it asks for is also the only item
        /// it deletes, it shows one object, and it gives any items passed in gets. Every array
        /// field is given an empty array and the string fields empty strings, so none is left null.
        /// </summary>
        static OperationInfo Use(string operation, string item, string tip, GameObject shows, params string[] gets) => new OperationInfo
        {
            m_OperationName = operation, m_NeedSelectItemName = item, m_FailedTopTextId = tip, m_DeleteOperationName = "", m_EndChat = "",
            m_GetItemNames = gets, m_DeleteItemNames = new[] { item }, m_ObjActiveTrue = new[] { shows }, m_ObjActiveFalse = new GameObject[0],
            m_HideImages = new Image[0], m_ShowImages = new Image[0], m_RayCastFalseImages = new Image[0], m_RayCastTrueImages = new Image[0],
            m_InVisiableImages = new Image[0], m_VisiableImages = new Image[0],
        };

        /// <summary>A machine that takes a key and the pills, in any order; with both it starts turning.</summary>
        [Fact]
        public void MultipleItemsTakesEachOfItsItemsOnceAndRunsWhenAllAreIn()
        {
            InChapter(root =>
            {
                OperationMultipleItems machine = Chapter.Add<OperationMultipleItems>("Machine", root, typeof(Image));
                machine.m_OperationName = "MachineFull";
                // The wheel image is checked by comparing its rotation before and after a wait
                // once the machine is full.
                machine.m_Images = new[] { Child("Wheel", machine, true).GetComponent<Image>() };
                machine.m_SetHay = Child("Lever", machine, true).GetComponent<Image>();
                // The lever starts unclickable and must turn raycastable once all items are in.
                machine.m_SetHay.raycastTarget = false;
                // Two entries: the key entry shows KeyIn, and the pills entry shows PillsIn and
                // gives the apple.
                machine.m_OperationItems = new[] { Use("MachineKey", Key, "Top1001", Child("KeyIn", machine, false)), Use("MachinePills", Pills, "Top1002", Child("PillsIn", machine, false), Apple) };
                // Only the key entry has a complete call, which switches Click on. Click being
                // hidden after restart shows this call isn't run again when the chapter comes
                // back.
                machine.m_OperationItems[0].m_CompleteCall = Chapter.Calls(Child("Click", machine, false), "SetActive", true);
            }, restart =>
            {
                Bag.GetItem(Key);
                Bag.GetItem(Pills);
                // Nothing is selected, so the returned tip is the first entry's failed tip.
                Assert.Equal(Tip("Top1001"), Tap("Machine"));

                Chapter.Select(Pills);
                // Pills go in first. That entry completes and is saved on its own, while the
                // machine stays not full and the lever stays off.
                Tap("Machine");
                Assert.True(Chapter.Obj("Machine/PillsIn").activeSelf && DataMgr.IsDo("MachinePills"));
                Assert.True(Bag.HasItem(Apple) && !Bag.HasItem(Pills));
                Assert.False(DataMgr.IsDo("MachineFull") || Part<Image>("Machine/Lever").raycastTarget);

                Chapter.Select(Key);
                // Key goes in last: the machine is now full, its own name is saved and the key
                // entry's complete call runs.
                Tap("Machine");
                Assert.True(Chapter.Obj("Machine/KeyIn").activeSelf && DataMgr.IsDo("MachineFull") && Chapter.Obj("Machine/Click").activeSelf);
                Assert.True(Part<Image>("Machine/Lever").raycastTarget);
                // The rotation is read right after the tap and again a second later, and the two
                // must differ, so the wheel keeps moving.
                Quaternion turned = Chapter.Obj("Machine/Wheel").transform.localRotation;
                Program.Wait(1f);
                Assert.NotEqual(turned, Chapter.Obj("Machine/Wheel").transform.localRotation);
                // Once full, a tap shows no tip and gives no second apple.
                Assert.Equal("", Tap("Machine"));
                Assert.Equal(1, InBag(Apple));

                restart();
                // After restart both items show as in, the lever stays clickable and only the
                // apple is left in the bag.
                Assert.True(Chapter.Obj("Machine/KeyIn").activeSelf && Chapter.Obj("Machine/PillsIn").activeSelf);
                Assert.False(Chapter.Obj("Machine/Click").activeSelf);
                Assert.True(Part<Image>("Machine/Lever").raycastTarget);
                Assert.Equal(new[] { Apple }, GameDataManager.m_BagData.ToArray());
            });
        }

        /// <summary>A generator that runs once its plug is in and its dial lock is open, each telling it when done.</summary>
        [Fact]
        public void GroupCompletesOnlyOnceAllItsOperationsAndLocksAreDone()
        {
            InChapter(root =>
            {
                // Added without an Image; only its children are tapped.
                OperationGroup generator = Chapter.Add<OperationGroup>("Generator", root);
                generator.m_OperationName = "GeneratorOn";
                generator.m_DeleteItemNames = new[] { Key };
                generator.m_ObjActiveTrue = new[] { Child("Running", generator, false) };
                generator.m_CompleteCall = Chapter.Calls(Child("Hum", generator, false), "SetActive", true);
                OperationItem plug = Op<OperationItem>("Plug", generator.transform, "PlugIn");
                // Each part calls the group's On_Complete when it finishes. The test shows the
                // generator turning on only after the second of these calls.
                plug.m_CompleteCall = Chapter.Calls(generator, "On_Complete");
                LockClickBase dial = Chapter.Add<LockClickBase>("Dial", generator.transform);
                dial.m_OpreationName = "DialSet";
                // With key "0" and a single trigger, one tap on Digit0 is expected to open the
                // dial.
                dial.m_Key = "0";
                dial.m_Triggers = new[] { Child("Digit0", dial, true).GetComponent<Image>() };
                // The trigger image also gets a Button.
                dial.m_Triggers[0].gameObject.AddComponent<Button>();
                dial.m_CompleteCall = Chapter.Calls(generator, "On_Complete");
                generator.m_OperationBase = new OperationBase[] { plug };
                generator.m_LockBase = new LockBase[] { dial };
            }, restart =>
            {
                Bag.GetItem(Key);
                // The plug asks for no item. It completes, but the generator still waits for the
                // dial.
                Tap("Generator/Plug");
                // An extra wait on top of Tap's own, before the generator's state is checked.
                Program.Wait(0.2f);
                Assert.Equal(1, Part<OperationBase>("Generator/Plug").m_Value);
                Assert.False(DataMgr.IsDo("GeneratorOn") || Chapter.Obj("Generator/Running").activeSelf);

                // The dial is the last part to finish, so the generator turns on.
                Tap("Generator/Dial/Digit0");
                Program.Wait(0.2f);
                Assert.True(DataMgr.IsDo("DialSet") && DataMgr.IsDo("GeneratorOn"));
                Assert.True(Chapter.Obj("Generator/Running").activeSelf && Chapter.Obj("Generator/Hum").activeSelf);
                // The generator deletes the key even though no item was selected for it.
                Assert.False(Bag.HasItem(Key));

                // Restored as running, it doesn't announce itself again.
                restart();
                Assert.True(Chapter.Obj("Generator/Running").activeSelf);
                Assert.False(Chapter.Obj("Generator/Hum").activeSelf);
            });
        }

        [Fact]
        public void ChatOperationTalksThenGivesItsItemOnce()
        {
            InChapter(root =>
            {
                // The radio asks for the pills but doesn't delete them, and gives the key.
                OperationChat radio = Op<OperationChat>("Radio", root, "RadioHeard");
                radio.m_ChatID = "10";
                radio.m_GetItemNames = new[] { Key };
                radio.m_NeedSelectItem.m_NeedSelectItemName = Pills;
                radio.m_NeedSelectItem.m_FailedTopTextId = "Top1002";
            }, restart =>
            {
                Bag.GetItem(Pills);
                Assert.Equal(Tip("Top1002"), Tap("Radio"));
                // Refused: the chat window either doesn't exist yet or isn't open.
                Assert.False(Window_Chat.GetWindow() != null && Window_Chat.GetWindow().IsOpen);

                Chapter.Select(Pills);
                Tap("Radio");
                // The chat opens on the tap, and the key is checked only after ReadChat has gone
                // through it.
                Assert.True(Window_Chat.GetWindow().IsOpen);
                Chapter.ReadChat();
                Program.Wait(0.2f);
                Assert.Equal(1, InBag(Key));
                Assert.Equal(1, Part<OperationBase>("Radio").m_Value);

                restart();
                // Still done after restart, and the key isn't given a second time.
                Assert.Equal(1, Part<OperationBase>("Radio").m_Value);
                Assert.Equal(1, InBag(Key));
            });
        }

        /// <summary>A phone call (an OperChat run by the phone operation) whose answers each change the scene by their own rule.</summary>
        [Fact]
        public void OperChatRunsTheRuleOfTheAnswerGiven()
        {
            // A chat paragraph built by hand and added to the shared dictionary. The finally below
            // removes it, so later tests don't see T_Call.
            var ask = new ChatDataItem { ID = "T_Call", ChatIDS = new[] { "10_1" }, OverChoose = new[] { "L_1003:0", "L_4002:0" }, ChooseLeftTipText = new string[0], ChooseGetSetItem = new string[0], EndGetSetBagItem = "", AchievementID = "" };
            GameDataManager.m_ChatParagraphDic.Add(ask.ID, ask);
            // Local factory for one answer rule. The test shows a rule running when its answer is
            // given: it saves a flag under its operation name, shows one object and gives the
            // listed items.
            ChatOperation Rule(string operation, string answer, GameObject shows, params string[] gets) => new ChatOperation
            {
                m_Name = operation, m_OperationName = operation, m_AnswerID = answer, m_EndChatID = "", m_AnswerChatID = "",
                m_GetItemNames = gets, m_DeleteItemNames = new string[0], m_DeleteOperationNames = new string[0],
                m_ObjActiveTrue = new[] { shows }, m_ObjActiveFalse = new GameObject[0], m_HideImages = new Image[0], m_ShowImages = new Image[0],
                m_RayCastFalseImages = new Image[0], m_RayCastTrueImages = new Image[0], m_InVisiableImages = new Image[0], m_VisiableImages = new Image[0],
            };
            // The cleanup must run even when an assert fails, because the dictionary outlives this
            // test.
            try
            {
                InChapter(root =>
                {
                    OperChat call = Chapter.Add<OperChat>("Call", root);
                    call.m_ChatID = "T_Call";
                    // Two rules share answer ID "1003" and one uses "L_4002"; the asserts cover
                    // Nod and Shake only.
                    call.m_Items = new[] { Rule("SaidYes", "1003", Child("Nod", call, false), Key), Rule("SaidNo", "L_4002", Child("Shake", call, false)), Rule("SaidYesToo", "1003", Child("Thumb", call, false)) };
                    // The phone takes the call through m_BeforOperChat and the redial through
                    // m_EndOperChat. In this test, each opens the call on a tap.
                    Op<OperationItem>("Phone", root, "PhoneAnswered").m_BeforOperChat = call;
                    OperationItem redial = Op<OperationItem>("Redial", root, "Redialled");
                    redial.m_EndOperChat = call;
                    redial.m_GetItemNames = new[] { Apple };
                }, restart =>
                {
                    // Path of the answer buttons inside the chat window clone under the panel
                    // root.
                    string answers = Chapter.Panels + "Depth2/Window_Chat(Clone)/Answer/";
                    Tap("Phone");
                    Program.Wait(1f);
                    // The chat mask is clicked first; the answer click after it must then succeed.
                    Program.Click(Chapter.ChatMask);
                    Assert.True(Program.Click(answers + "Answer1"));
                    Program.Wait(0.2f);
                    // The second answer runs only the Shake rule: its flag is saved, and no "1003"
                    // rule shows Nod or gives the key.
                    Assert.True(Chapter.Obj("Call/Shake").activeSelf && DataMgr.GetBool("SaidNo"));
                    Assert.False(Chapter.Obj("Call/Nod").activeSelf || Bag.HasItem(Key) || DataMgr.GetBool("SaidYes"));
                    Assert.Equal(1, Part<OperationBase>("Phone").m_Value);

                    Tap("Redial");
                    Program.Wait(1f);
                    Program.Click(Chapter.ChatMask);
                    Assert.True(Program.Click(answers + "Answer0"));
                    Program.Wait(0.2f);
                    // The first answer runs the SaidYes rule. The redial also completes and gives
                    // the apple, one of each item.
                    Assert.True(Chapter.Obj("Call/Nod").activeSelf && DataMgr.GetBool("SaidYes"));
                    Assert.Equal(1, InBag(Key));
                    Assert.Equal(1, InBag(Apple));
                    Assert.Equal(1, Part<OperationBase>("Redial").m_Value);

                    restart();
                    // Both answers' objects are still shown after restart, so each rule's effect
                    // was saved.
                    Assert.True(Chapter.Obj("Call/Nod").activeSelf && Chapter.Obj("Call/Shake").activeSelf);
                });
            }
            finally { GameDataManager.m_ChatParagraphDic.Remove(ask.ID); }
        }

        [Fact]
        public void DoorOpensOnlyOnceWhatItWaitsForIsDone()
        {
            InChapter(root =>
            {
                OperationDoor door = Op<OperationDoor>("Door", root, "DoorOpen");
                door.m_ObjActiveFalse = new[] { Child("Shut", door, true) };
                // The door waits only for the switch, a plain OperationItem at the root that asks
                // for no item, and has no locks.
                door.m_Operations = new OperationBase[] { Op<OperationItem>("Switch", root, "SwitchOn") };
                door.m_LockBases = new LockBase[0];
            }, restart =>
            {
                // Before the switch the door refuses with Top0013, a tip ID set nowhere in the
                // build step.
                Assert.Equal(Tip("Top0013"), Tap("Door"));
                Assert.True(Chapter.Obj("Door/Shut").activeSelf);
                Tap("Switch");
                // After the switch the door opens and shows no tip, and Shut is hidden.
                Assert.Equal("", Tap("Door"));
                Assert.False(Chapter.Obj("Door/Shut").activeSelf);
                Assert.Equal(1, Part<OperationBase>("Door").m_Value);

                restart();
                Assert.False(Chapter.Obj("Door/Shut").activeSelf);
            });
        }

        /// <summary>A pointer pressed on the spot, held a frame (or not), and let go, as a finger draws.</summary>
        static void Stroke(GameObject spot, Vector2 local, bool hold)
        {
            // The position is the spot's transform position plus the offset. The raycast result is
            // set by hand, so the handlers see the spot as hit without a real raycast.
            var data = new PointerEventData(EventSystem.current) { position = (Vector2)spot.transform.position + local };
            data.pointerCurrentRaycast.gameObject = spot;
            // Down and up go straight to the spot's handlers. With hold, the 0.02 s wait keeps the
            // pointer pressed across at least one frame.
            ExecuteEvents.Execute(spot, data, ExecuteEvents.pointerDownHandler);
            if (hold) Program.Wait(0.02f);
            ExecuteEvents.Execute(spot, data, ExecuteEvents.pointerUpHandler);
            // A wait after release, before callers check state.
            Program.Wait(0.1f);
        }

        /// <summary>A frosted window wiped clean and a sketch drawn in, each with its tool from the bag.</summary>
        [Fact]
        public void DrawEraserCompletesOnceEnoughIsWipedOrDrawn()
        {
            InChapter(root =>
            {
                // The two spots differ only in draw type and in the item each gives.
                foreach (var (name, type) in new[] { ("Frost", OperationDrawEraser.DrawType.Eraser), ("Sketch", OperationDrawEraser.DrawType.Draw) })
                {
                    OperationDrawEraser spot = Op<OperationDrawEraser>(name, root, name + "Done");
                    ((RectTransform)spot.transform).sizeDelta = new Vector2(20, 20);
                    var tex = new Texture2D(20, 20);
                    // The loop sets all 400 pixels to white.
                    for (int x = 0; x < 20; x++) for (int y = 0; y < 20; y++) tex.SetPixel(x, y, Color.white);
                    spot.m_Image = spot.GetComponent<Image>();
                    spot.m_Image.sprite = new Sprite { texture = tex };
                    spot.m_DrawType = type;
                    spot.m_BrushScale = 20;
                    spot.m_NeedSelectItem.m_NeedSelectItemName = Pills;
                    spot.m_NeedSelectItem.m_FailedTopTextId = "Top1002";
                    spot.m_GetItemNames = new[] { type == OperationDrawEraser.DrawType.Eraser ? Key : Apple };
                }
            }, restart =>
            {
                Bag.GetItem(Pills);
                UIRoot.Instance.m_TopText.text = "";
                // Tap isn't used here because the spot reacts to pointer down and up. That's why
                // the top text is cleared by hand above.
                Stroke(Chapter.Obj("Frost"), Vector2.zero, true);
                // Nothing is selected, so the stroke is refused with the failed tip.
                Assert.Equal(Tip("Top1002"), UIRoot.Instance.m_TopText.text);

                Chapter.Select(Pills);
                // A quick stroke at (-9, -9) with no hold leaves the frost not done.
                Stroke(Chapter.Obj("Frost"), new Vector2(-9, -9), false);
                Assert.Equal(0, Part<OperationBase>("Frost").m_Value);
                // A held stroke at the centre completes it: the frost image is switched off and
                // the key is given once.
                Stroke(Chapter.Obj("Frost"), Vector2.zero, true);
                Assert.Equal(1, Part<OperationBase>("Frost").m_Value);
                Assert.False(Part<Image>("Frost").enabled);
                Assert.Equal(1, InBag(Key));

                // The pills are still selected, so the sketch completes on its first held stroke.
                Stroke(Chapter.Obj("Sketch"), Vector2.zero, true);
                Assert.Equal(1, Part<OperationBase>("Sketch").m_Value);
                Assert.Equal(1, InBag(Apple));
                // A second stroke on the done sketch gives no second apple.
                Stroke(Chapter.Obj("Sketch"), Vector2.zero, true);
                Assert.Equal(1, InBag(Apple));

                restart();
                // Both completions come back after restart.
                Assert.False(Part<Image>("Frost").enabled);
                Assert.Equal(1, Part<OperationBase>("Sketch").m_Value);
            });
        }

        /// <summary>A curtain drawn aside by its animation, and back on the next tap.</summary>
        [Fact]
        public void AnimationOperationPlaysForwardToCompleteAndBackToUndo()
        {
            InChapter(root =>
            {
                OperationAnimaion curtain = Op<OperationAnimaion>("Curtain", root, "CurtainOpen");
                curtain.m_NeedSelectItem.m_NeedSelectItemName = Pills;
                curtain.m_NeedSelectItem.m_FailedTopTextId = "Top1002";
                curtain.m_ObjActiveTrue = new[] { Child("View", curtain, false) };
                curtain.m_GetItemNames = new[] { Key };
                curtain.m_DeleteItemNames = new[] { Apple };
                // One Move animation on Cloth, to x 200 over 1 second.
                curtain.m_AnimInfos = new[] { new AnimationInfo { m_AnimType = AnimType.Move, m_Trans = (RectTransform)Child("Cloth", curtain, true).transform, m_Value = new Vector3(200, 0, 0), m_Time = 1 } };
            }, restart =>
            {
                RectTransform cloth = Part<RectTransform>("Curtain/Cloth");
                Bag.GetItem(Pills);
                Bag.GetItem(Apple);
                // Refused without a selection, and the cloth hasn't moved even after a full
                // second.
                Assert.Equal(Tip("Top1002"), Tap("Curtain"));
                Program.Wait(1f);
                Assert.Equal(0f, cloth.anchoredPosition.x);

                Chapter.Select(Pills);
                Tap("Curtain");
                // The tap starts the move, but m_Value stays 0 until the animation has run.
                Assert.Equal(0, Part<OperationBase>("Curtain").m_Value);
                Program.Wait(1f);
                // After one second the cloth is at x 200 within one decimal place, View shows and
                // the operation counts as done.
                Assert.Equal(200f, cloth.anchoredPosition.x, 1);
                Assert.True(Chapter.Obj("Curtain/View").activeSelf);
                Assert.Equal(1, Part<OperationBase>("Curtain").m_Value);
                // The key is given and the apple taken.
                Assert.Equal((1, 0), (InBag(Key), InBag(Apple)));

                // Undone, it gives back the apple it took and takes back the key it gave.
                Chapter.Select(Pills);
                Tap("Curtain");
                // Tapping a done curtain plays it back, and m_Value drops to 0 straight away.
                Assert.Equal(0, Part<OperationBase>("Curtain").m_Value);
                // A little longer than the one-second animation, so the move back has finished
                // before the position is read.
                Program.Wait(1.1f);
                Assert.Equal(0f, cloth.anchoredPosition.x, 1);
                Assert.False(Chapter.Obj("Curtain/View").activeSelf);
                Assert.Equal((0, 1), (InBag(Key), InBag(Apple)));

                Chapter.Select(Pills);
                // Completed once more before restart, so the saved state is the opened one.
                Tap("Curtain");
                Program.Wait(1.1f);
                restart();
                // Read with no wait after restart: the cloth is already at x 200, View shows, and
                // the bag holds the key but not the apple.
                Assert.Equal(200f, Part<RectTransform>("Curtain/Cloth").anchoredPosition.x, 1);
                Assert.True(Chapter.Obj("Curtain/View").activeSelf);
                Assert.Equal((1, 0), (InBag(Key), InBag(Apple)));
            });
        }

        /// <summary>A safe that needs the power on first, then its dial turned with the key.</summary>
        [Fact]
        public void CompleteItemWaitsForItsConditionsThenForItsParts()
        {
            InChapter(root =>
            {
                OperationCompleteItem safe = Op<OperationCompleteItem>("Safe", root, "SafeOpen");
                // A condition on another operation's saved completion: until PowerOn is done, a
                // tap returns Top4003.
                safe.m_CompleteOpers = new[] { new CompleteOper { m_Name = "", m_CompleteOperName = "PowerOn", m_FailedChatID = "", m_FailedTopTextId = "Top4003" } };
                OperationItem dial = Op<OperationItem>("Dial", safe.transform, "DialTurned");
                dial.m_NeedSelectItem.m_NeedSelectItemName = Key;
                dial.m_NeedSelectItem.m_FailedTopTextId = "Top1001";
                dial.m_DeleteItemNames = new[] { Key };
                safe.m_Operations = new OperationBase[] { dial };
                safe.m_SelectItemName = Apple;
                safe.m_SelectItemTipID = "Top4002";
                safe.m_ObjActiveTrue = new[] { Child("Inside", safe, false) };
                safe.m_ItemsCompleteCall = Chapter.Calls(Child("Beep", safe, false), "SetActive", true);
            }, restart =>
            {
                Bag.GetItem(Key);
                Bag.GetItem(Apple);
                // PowerOn isn't saved yet, so the condition tip comes back.
                Assert.Equal(Tip("Top4003"), Tap("Safe"));
                // Saving PowerOn by hand meets the condition without a power operation in the
                // scene.
                DataMgr.SaveDo("PowerOn");
                // The condition is met, so the tap reaches the dial, which refuses with its own
                // tip because nothing is selected.
                Assert.Equal(Tip("Top1001"), Tap("Safe"));
                Chapter.Select(Apple);
                // Apple selected: the safe's own select-item tip, and Inside stays hidden.
                Assert.Equal(Tip("Top4002"), Tap("Safe"));
                Assert.False(Chapter.Obj("Safe/Inside").activeSelf);

                Chapter.Select(Key);
                // Key selected: the dial completes, the safe opens, its complete call shows Beep
                // and the key is deleted.
                Tap("Safe");
                Assert.True(Chapter.Obj("Safe/Inside").activeSelf && Chapter.Obj("Safe/Beep").activeSelf);
                Assert.Equal(1, Part<OperationBase>("Safe").m_Value);
                Assert.False(Bag.HasItem(Key));

                restart();
                // Inside is still shown after restart, so the opening was saved.
                Assert.True(Chapter.Obj("Safe/Inside").activeSelf);
            });
        }

        /// <summary>A diary page and a photo found in the scene: each is saved once (its viewer is Window_Book's and Window_Photo's).</summary>
        [Fact]
        public void GetBookAndGetPhotoSaveTheirFindOnce()
        {
            // The dot counters are shared and saved. Their start values are kept, so the asserts
            // compare by difference and the finally can put them back.
            int diaryDot = GameDataManager.DiaryDot, photoDot = GameDataManager.PhotoDot;
            try
            {
                InChapter(root =>
                {
                    // Each find has a name to save under and a no-clues tip for taps after it is
                    // found.
                    OperationGetBook diary = Op<OperationGetBook>("Diary", root, "DiaryFound");
                    diary.m_BookName = "T_Diary";
                    diary.m_NoCluesTipID = "Top2004";
                    OperationGetPhoto photo = Op<OperationGetPhoto>("Photo", root, "PhotoFound");
                    photo.m_PhotoName = "T_Photo";
                    photo.m_NoCluesTipID = "Top2004";
                }, restart =>
                {
                    Tap("Diary");
                    Tap("Photo");
                    // The first taps save the book and the photo and raise each dot count by
                    // exactly one.
                    Assert.NotNull(GameDataManager.GetBookByName("T_Diary"));
                    Assert.NotNull(GameDataManager.GetPhotoByName("T_Photo"));
                    Assert.Equal(diaryDot + 1, GameDataManager.DiaryDot);
                    Assert.Equal(photoDot + 1, GameDataManager.PhotoDot);

                    // Repeat taps give the no-clues tip and leave both counts where they were.
                    Assert.Equal(Tip("Top2004"), Tap("Diary"));
                    Assert.Equal(Tip("Top2004"), Tap("Photo"));
                    Assert.Equal(diaryDot + 1, GameDataManager.DiaryDot);
                    Assert.Equal(photoDot + 1, GameDataManager.PhotoDot);

                    restart();
                    // After restart the diary is still found, so a tap gives the tip and the count
                    // doesn't rise.
                    Assert.Equal(Tip("Top2004"), Tap("Diary"));
                    Assert.Equal(diaryDot + 1, GameDataManager.DiaryDot);
                });
            }
            finally
            {
                // Removes the test entries from the in-memory lists first, so the files written
                // next hold only the other entries.
                GameDataManager.GetBooks().RemoveAll(b => b.Name == "T_Diary");
                GameDataManager.GetPhotos().RemoveAll(b => b.Name == "T_Photo");
                // Both lists are saved as SerializationList<BookItemData> JSON under their own
                // file names.
                FileManager.WriteFile("RENRINEX_GetBook", JsonUtility.ToJson(new SerializationList<BookItemData>(GameDataManager.GetBooks())));
                FileManager.WriteFile("RENRINEX_GetPhoto", JsonUtility.ToJson(new SerializationList<BookItemData>(GameDataManager.GetPhotos())));
                // Puts the counters back to their values from before the test.
                GameDataManager.DiaryDot = diaryDot;
                GameDataManager.PhotoDot = photoDot;
            }
        }
    }
}
