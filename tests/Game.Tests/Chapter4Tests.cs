/*
 * Chapter 4 is played as a player would play it. Each test hands ChapterRun.Play a body and
 * builders for its mission prefabs. Play builds the prefabs, starts the first one from the start
 * screen, runs the body and afterwards restores gold, the last mission and the saves. Builders
 * such as Bedroom and Plugs put a puzzle's parts on the Mission4 prefab, and the body finds the
 * live parts with Part and drives them through taps, the bag, the chat and timed waits. ChapterRun
 * keeps the first prefab so Restart can begin that chapter again from its saves within the same
 * Play.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chapter 4 (Mission4): its opening, its puzzles, its ending.</summary>
    [Collection("game")]
    public class Chapter4Tests
    {
        /// <summary>
        /// Taking the fixture puts these tests in the shared "game" collection, so they never run
        /// alongside the other chapters' tests.
        /// </summary>
        public Chapter4Tests(GameFixture game) { }

        /// <summary>
        /// Shorthand for adding a plain Image child.
        /// </summary>
        static Image Img(string name, Transform parent) => Chapter.Add<Image>(name, parent);

        /// <summary>The bedroom ("MainPanel", the mission's first scene) with the switches, the thermometer's states and the bed.</summary>
        static M4BedRoom Bedroom(Transform root)
        {
            // The bedroom is named MainPanel; the opening test finds it by that name and expects
            // it saved as the exit scene.
            M4BedRoom bed = Scene.Ui("MainPanel", root).AddComponent<M4BedRoom>();
            Transform t = bed.transform;
            // The base temperature the scene holds: the one at which the chapter's 21°, 30° and 33° checks can all be reached.
            bed.m_temperature = 21;
            bed.m_fanImage = Img("Fan", t);
            // The fan switch's Image is kept so that tests can check whether it takes taps.
            bed.m_fanSwitch = Chapter.Button("FanSwitch", t, bed, "Btn_FanSwitch").GetComponent<Image>();
            bed.m_HeatingSwitch = Chapter.Button("HeatingSwitch", t, bed, "Btn_HeatingSwitch").GetComponent<Image>();
            // The air switch has no field; its button alone sends taps to Btn_AirSwitch.
            Chapter.Button("AirSwitch", t, bed, "Btn_AirSwitch");
            bed.m_heatingImage = Img("Heating", t);
            bed.m_airLedImage = Img("AirLed", t);
            bed.m_ElectricFanLine = Img("FanLine", t);
            bed.m_temperatureControllerLib = Img("ControllerLid", t);
            // Warm shows at 30° and Cold at 21°; the opening test expects Cold active and Warm
            // hidden.
            bed.m_OpenGo = Scene.Ui("Warm", t);
            bed.m_CloseGo = Scene.Ui("Cold", t);
            // The open door starts hidden.
            bed.m_OpenDoor = Scene.Ui("OpenDoor", t);
            bed.m_OpenDoor.SetActive(false);
            // The bed's button is kept as m_BedBtn; the last test taps it to move on to chapter 5.
            bed.m_BedBtn = Chapter.Button("Bed", t, bed, "Btn_BedClick").gameObject;
            // TransitionImg must exist under the bedroom, and it starts hidden.
            Img("TransitionImg", t).gameObject.SetActive(false);
            // Mission4 goes on the prefab root, with the bedroom as its scene.
            root.gameObject.AddComponent<Mission4>().m_UIScene = bed;
            return bed;
        }

        /// <summary>
        /// Path lookup in the running mission, handed to Chapter.Part.
        /// </summary>
        static T Part<T>(string path) => Chapter.Part<T>(path);
        /// <summary>
        /// Asserts that the click reached an object, then waits 2 s so the panel it opens has
        /// finished opening before the next step.
        /// </summary>
        static void Tap(string path) { Assert.True(Program.Click(ChapterRun.Now.transform.Find(path).gameObject)); Program.Wait(2); }

        [Fact]
        public void OpeningShowsTheBedroomThenTheSceneLeftLastAndReportsLevel6()
        {
            ChapterRun.Play(() =>
            {
                M4BedRoom bed = Part<M4BedRoom>("MainPanel");
                // The bedroom is the scene the mission opened and the exit scene saved for it.
                Assert.Same(bed, MissionManager.Instance.NowOpenScene);
                Assert.True(bed.IsOpen && bed.gameObject.activeInHierarchy);
                Assert.Equal("MainPanel", DataMgr.ExitSceneName);
                Assert.True(DataMgr.GetBool("RENRINEX_6"));
                // At the starting 21° the cold state shows.
                Assert.True(bed.m_CloseGo.activeSelf && !bed.m_OpenGo.activeSelf);

                // The GoRoom4 button sits in the bedroom but calls Room4's Btn_Open; opening Room4
                // hides the bedroom.
                Assert.True(Program.Click(ChapterRun.Now.transform.Find("MainPanel/GoRoom4").gameObject));
                Program.Wait(2);
                Assert.Equal("Room4", MissionManager.Instance.NowOpenScene.name);
                Assert.False(bed.gameObject.activeSelf);

                // Started again, the chapter opens where the player left it.
                ChapterRun.Restart();
                // After Restart, Room4 is open again and the bedroom is not, because Room4 was the
                // scene left last.
                Assert.Equal("Room4", MissionManager.Instance.NowOpenScene.name);
                Assert.True(MissionManager.Instance.NowOpenScene.IsOpen);
                Assert.False(Part<M4BedRoom>("MainPanel").IsOpen);
            }, (MissionName.Mission4, root =>
            {
                Bedroom(root);
                M4Room4 room = Scene.Ui("Room4", root).AddComponent<M4Room4>();
                // GoRoom4 is placed under the bedroom, whose transform Bedroom has just made.
                Chapter.Button("GoRoom4", root.Find("MainPanel"), room, "Btn_Open");
            }));
        }

        [Fact]
        public void ImageLockOpensOnlyOnItsDrawnCodeAndDrawsANewOneAfterSixMisses()
        {
            ChapterRun.Play(() =>
            {
                M4ImageTextLock lck = Part<M4ImageTextLock>("ImageLock");
                Button check = lck.transform.Find("Check").GetComponent<Button>();
                Assert.True(Program.Click(ChapterRun.Now.transform.Find("MainPanel/Drawer").gameObject));
                Assert.True(lck.gameObject.activeInHierarchy);
                // m_Keys holds the code the lock drew: four different digits from 0 to 9.
                Assert.Equal(4, new HashSet<int>(lck.m_Keys).Count);
                Assert.All(lck.m_Keys, k => Assert.InRange(k, 0, 9));

                // 0000: each digit marked green in place, yellow elsewhere in the code, red when not in it.
                Program.Click(check.gameObject);
                // After the first check of 0000, the try text shows 5.
                Assert.Equal("剩余次数:5", lck.m_TryText.text);
                for (int i = 0; i < 4; i++)
                {
                    // Because the digits differ, at most one slot is green. With code 3,0,7,1,
                    // slot 1 is green and slots 0, 2 and 3 are yellow; with no 0 in the code, all
                    // four are red.
                    Color expected = lck.m_Keys[i] == 0 ? Extension.GetColor(0, 152, 21, 255)
                        : lck.m_Keys.Contains(0) ? Extension.GetColor(180, 131, 0, 255) : Extension.GetColor(178, 39, 2, 255);
                    Assert.Equal(expected, lck.m_Triggers[i].color);
                }
                // Five more misses make six; the sixth resets the try count to 6 and greys every
                // slot.
                for (int i = 0; i < 5; i++) Program.Click(check.gameObject);
                Assert.False(DataMgr.IsDo("M4ImageLock"));
                Assert.Equal("剩余次数:6", lck.m_TryText.text);
                Assert.All(lck.m_Triggers, t => Assert.Equal(Extension.GetColor(152, 152, 152, 255), t.color));

                // The code is read only after the reset, so the test enters the keys the lock
                // holds now.
                List<int> code = new List<int>(lck.m_Keys);
                for (int i = 0; i < 4; i++)
                    for (int n = 0; n < code[i]; n++) Program.Click(lck.m_Triggers[i].gameObject);
                Assert.Equal(string.Join("", code), string.Join("", Array.ConvertAll(lck.m_Texts, t => t.text)));
                Program.Click(check.gameObject);
                // The right code opens the lock and the digits stop taking taps, so one more tap
                // leaves digit 0 unchanged.
                Assert.True(DataMgr.IsDo("M4ImageLock"));
                Assert.All(lck.m_Triggers, t => Assert.False(t.raycastTarget));
                Program.Click(lck.m_Triggers[0].gameObject);
                Assert.Equal(code[0].ToString(), lck.m_Texts[0].text);
            }, (MissionName.Mission4, root =>
            {
                Bedroom(root);
                M4ImageTextLock lck = Scene.Ui("ImageLock", root, typeof(Image)).AddComponent<M4ImageTextLock>();
                lck.m_OpreationName = "M4ImageLock";
                lck.m_Key = new int[4];
                lck.m_Triggers = new Image[4];
                lck.m_Texts = new Text[4];
                // Four slots, each an Image with a Button and a Text child for its digit.
                for (int i = 0; i < 4; i++)
                {
                    lck.m_Triggers[i] = Scene.Ui("Digit" + i, lck.transform, typeof(Image), typeof(Button)).GetComponent<Image>();
                    lck.m_Texts[i] = Scene.Ui("Text", lck.m_Triggers[i].transform, typeof(Text)).GetComponent<Text>();
                }
                // The text that shows the tries.
                lck.m_TryText = Scene.Ui("Tries", lck.transform, typeof(Text)).GetComponent<Text>();
                Chapter.Button("Check", lck.transform, lck, "Btn_Check");
                // The Drawer button sits in the bedroom and opens the lock.
                Chapter.Button("Drawer", root.Find("MainPanel"), lck, "Btn_Open");
            }));
        }

        [Fact]
        public void KeyboardTypesTheLettersOfItsKeysAndTheCapsSetOnThemAndOpensOnItsWord()
        {
            ChapterRun.Play(() =>
            {
                M4KeybordTextLock board = Part<M4KeybordTextLock>("Keyboard");
                Transform keys = board.m_TriggerParent;
                // The cap slot sits on Key1, the key with no letter.
                GameObject cap = keys.Find("Key1/Cap").gameObject;
                // Keys are found by their GameObject name, so a letter can be typed only once some
                // key bears that name.
                void Type(string letters) { foreach (char c in letters) Program.Click(keys.Find(c.ToString()).gameObject); }
                Program.Click(ChapterRun.Now.transform.Find("MainPanel/Computer").gameObject);

                // The A key has no cap yet: it types nothing, and a tap on its place wants the cap.
                Program.Click(keys.GetChild(1).gameObject);
                Assert.Equal("", board.m_ShowText.text);
                Program.Click(cap);
                Program.Wait(0.2f);
                Assert.False(DataMgr.IsDo("SetKeyA"));

                // The cap goes into the bag, is selected and is then placed on its slot.
                Window_Bag.GetWindow().GetItem("RENRINEX_D4KeyCap1");
                Program.Wait(0.5f);
                ChapterRun.Select("RENRINEX_D4KeyCap1");
                Program.Click(cap);
                Program.Wait(0.2f);
                Assert.True(DataMgr.IsDo("SetKeyA"));
                // Placing the cap saves its item name under 1SetKeyA, takes the item from the bag
                // and renames Key1 to A.
                Assert.Equal("RENRINEX_D4KeyCap1", DataMgr.GetString("1SetKeyA"));
                Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_D4KeyCap1"));
                Assert.Equal("A", keys.GetChild(1).name);

                // WASD is not the board's word; it plays chat 4017 after 0.5 s, and ending that
                // chat does not save 4017 as done.
                Type("WASD");
                Assert.Equal("WASD", board.m_ShowText.text);
                Program.Wait(0.5f);
                Assert.Equal("4017", ChapterRun.ChatNow());
                ChapterRun.EndChat();
                Assert.False(DataMgr.IsDo("4017"));
                // After that chat, four S taps leave the screen empty.
                Type("SSSS");
                Assert.Equal("", board.m_ShowText.text);
                // Two Deletes remove SA one letter at a time.
                Type("SA");
                foreach (var _ in "SA") Program.Click(board.transform.Find("Delete").gameObject);
                Assert.Equal("", board.m_ShowText.text);
                Assert.False(DataMgr.IsDo("M4Keyboard"));

                // SAD matches m_Key and opens the board; the word stays shown and the keys stop
                // taking taps.
                Type("SAD");
                Assert.True(DataMgr.IsDo("M4Keyboard"));
                Assert.Equal("SAD", board.m_ShowText.text);
                Assert.All(board.m_Triggers, t => Assert.False(t.raycastTarget));
            }, (MissionName.Mission4, root =>
            {
                Bedroom(root);
                M4KeybordTextLock board = Scene.Ui("Keyboard", root, typeof(Image)).AddComponent<M4KeybordTextLock>();
                board.m_OpreationName = "M4Keyboard";
                board.m_Key = "SAD";
                board.m_ShowText = Scene.Ui("Screen", board.transform, typeof(Text)).GetComponent<Text>();
                board.m_TriggerParent = Scene.Ui("Keys", board.transform).transform;
                board.m_Triggers = new Image[4];
                // Key 1 starts with an empty letter and the name Key1, and the cap gives it A.
                string[] letters = { "W", "", "S", "D" };
                for (int i = 0; i < 4; i++)
                {
                    GameObject key = Scene.Ui(i == 1 ? "Key1" : letters[i], board.m_TriggerParent, typeof(Image), typeof(Button), typeof(M4KeybordItem));
                    key.GetComponent<M4KeybordItem>().m_KeyValue = letters[i];
                    board.m_Triggers[i] = key.GetComponent<Image>();
                }
                // The cap slot needs the cap item; Top4003 is its failed tip.
                M4SetKeyLock slot = Scene.Ui("Cap", board.m_Triggers[1].transform, typeof(Image)).AddComponent<M4SetKeyLock>();
                slot.m_Image = slot.GetComponent<Image>();
                slot.m_OperationName = "SetKeyA";
                slot.m_NeedSelectItems = new[] { new NeedSelectItem { m_NeedSelectItemName = "RENRINEX_D4KeyCap1", m_FailedTopTextId = "Top4003" } };
                // Delete removes the last letter typed.
                Chapter.Button("Delete", board.transform, board, "Btn_Delete");
                Chapter.Button("Computer", root.Find("MainPanel"), board, "Btn_Open");
            }));
        }

        [Fact]
        public void PlugsGoInOnlyInTheirOrderAndTheLastOneStartsTheFan()
        {
            ChapterRun.Play(() =>
            {
                M4BedRoom bed = Part<M4BedRoom>("MainPanel");
                M4PlugLock plugs = Part<M4PlugLock>("Plugs");
                Image Right(int i) => plugs.m_plugSocketCorrectImage[i];
                Image Wrong(int i) => plugs.m_plugSocketErrorImage[i];
                // Put picks a plug, taps a socket and waits 1.1 s for the move.
                void Put(int plug, int socket) { Program.Click(plugs.m_plugImage[plug].gameObject); Program.Click(plugs.m_Triggers[socket].gameObject); Program.Wait(1.1f); }

                // Before the plugs are in, the fan switch only shows Top4017.
                Program.Click(bed.m_fanSwitch.gameObject);
                Assert.Equal(LanguageManager.GetText("Top4017"), UIRoot.Instance.m_TopText.text);
                Program.Click(bed.transform.Find("Socket").gameObject);

                Program.Click(plugs.m_plugImage[0].gameObject);
                // A picked plug grows to a scale of 1.25.
                Assert.Equal(1.25f, plugs.m_plugImage[0].transform.localScale.x);
                // Socket 1 takes nothing while socket 0 is empty, so neither of its marks shows.
                Program.Click(plugs.m_Triggers[1].gameObject);
                Program.Wait(1.1f);
                Assert.Equal(0f, Right(1).color.a);
                Assert.Equal(0f, Wrong(1).color.a);
                // Plug 0 in socket 0 is wrong: the wrong mark shows, the plug image fades out and
                // its scale goes back to 1.
                Program.Click(plugs.m_Triggers[0].gameObject);
                Program.Wait(1.1f);
                Assert.Equal(1f, Wrong(0).color.a);
                Assert.Equal(0f, plugs.m_plugImage[0].color.a);
                Assert.Equal(1f, plugs.m_plugImage[0].transform.localScale.x);
                // Beside a plug that is in wrong, nothing goes in.
                Put(1, 1);
                Assert.Equal(LanguageManager.GetText("Top5010"), UIRoot.Instance.m_TopText.text);
                Assert.Equal(0f, Right(1).color.a);
                // Tapped again, the socket gives its plug back.
                Program.Click(plugs.m_Triggers[0].gameObject);
                Program.Wait(1.1f);
                Assert.Equal(0f, Wrong(0).color.a);
                Assert.Equal(1f, plugs.m_plugImage[0].color.a);

                // The right order is plugs 3, 1, 0 and 2 into sockets 0 to 3; after three, socket
                // 2 shows its right mark but the lock stays shut.
                Put(3, 0); Put(1, 1); Put(0, 2);
                Assert.False(DataMgr.IsDo("M5_Plug"));
                Assert.Equal(1f, Right(2).color.a);
                Put(2, 3);
                // The fourth plug opens the lock, starts the fan and makes its switch tappable;
                // the fan takes 2° off, so 21 - 2 = 19.
                Assert.True(DataMgr.IsDo("M5_Plug"));
                Assert.True(DataMgr.IsDo(M4BedRoom.M5TouchFanSwitchOff));
                Assert.True(bed.m_fanSwitch.raycastTarget);
                Assert.Equal(19, bed.getTemperature());

                Program.Click(bed.m_fanSwitch.gameObject);
                // Tapping the switch turns the fan off and brings the room back to 21°.
                Assert.False(DataMgr.IsDo(M4BedRoom.M5TouchFanSwitchOff));
                Assert.Equal(21, bed.getTemperature());
            }, (MissionName.Mission4, Plugs));
        }

        /// <summary>The bedroom with its plug lock, opened from the socket: four plugs and four sockets with their right and wrong marks.</summary>
        static void Plugs(Transform root)
        {
            // The bedroom is built first, so its transform is there for the Socket button.
            M4BedRoom bed = Bedroom(root);
            M4PlugLock plugs = Scene.Ui("Plugs", root, typeof(Image)).AddComponent<M4PlugLock>();
            plugs.m_OpreationName = "M5_Plug";
            plugs.m_bedRoom = bed;
            plugs.m_Triggers = new Image[4];
            plugs.m_plugImage = new Image[4];
            plugs.m_plugSocketCorrectImage = new Image[4];
            plugs.m_plugSocketErrorImage = new Image[4];
            for (int i = 0; i < 4; i++)
            {
                plugs.m_Triggers[i] = Scene.Ui("Socket" + i, plugs.transform, typeof(Image), typeof(Button)).GetComponent<Image>();
                plugs.m_plugSocketCorrectImage[i] = Img("Right", plugs.m_Triggers[i].transform);
                plugs.m_plugSocketErrorImage[i] = Img("Wrong", plugs.m_Triggers[i].transform);
                // Both marks start clear, and the tests read their alpha.
                plugs.m_plugSocketCorrectImage[i].color = plugs.m_plugSocketErrorImage[i].color = Color.clear;
                // Each plug button passes its index to Btn_ChoosePlug.
                plugs.m_plugImage[i] = Chapter.Button("Plug" + i, plugs.transform, plugs, "Btn_ChoosePlug", i).GetComponent<Image>();
            }
            // The Socket button sits in the bedroom and opens the plug lock.
            Chapter.Button("Socket", bed.transform, plugs, "Btn_Open");
        }

        /// <summary>
        /// The help button sells the chapter's hints in order for gold: the first, then the next; the plugs put in close the
        /// first as done (its skip entry), and bought hints come back from their save.
        /// </summary>
        [Fact]
        public void HelpSellsTheHintsInOrderAndThePlugsPutInCloseTheFirst()
        {
            // Path of the hint window's clone; Shown reads the Text at a path below it, or gives
            // null when that object is missing.
            string tip = Chapter.Panels + "Depth1/Window_AlreadyBuyTip(Clone)/";
            string Shown(string path) => GameObject.Find(tip + path)?.GetComponent<Text>().text;
            // Chapter 4's bought hints are cleared before and after the test, so no other run
            // changes the price or what shows.
            TipManager.Instance.ClearDataByMission(4);
            try
            {
                ChapterRun.Play(() =>
                {
                    // Three gold pays for both hints, with one gold left.
                    GameDataManager.Gold = 3;
                    Assert.True(Program.Click(Chapter.Panels + "Depth0/Window_Common(Clone)/Top/BtnHelp"));
                    // The first-buy text is string 105 with its [consume] placeholder filled with
                    // 1, the price.
                    Assert.Equal(LanguageManager.GetText("105").Replace("[consume]", "1"), Shown("FirstBuyPanel/Content"));
                    Assert.True(Program.Click(tip + "FirstBuyPanel/BtnBuy"));
                    Assert.Equal(2, GameDataManager.Gold);
                    Assert.Equal(TipManager.Instance.GetTipWord("4_1"), Shown("TipsPanel/TipText"));
                    Assert.Equal("1", Shown("TipsPanel/BtnNext/NextBuy/Gold"));
                    Assert.True(Program.Click(tip + "Mask"));

                    M4PlugLock plugs = Part<M4PlugLock>("Plugs");
                    Tap("MainPanel/Socket");
                    // Putting the plugs in their right order marks the first hint as done.
                    foreach (var (plug, socket) in new[] { (3, 0), (1, 1), (0, 2), (2, 3) })
                    {
                        Program.Click(plugs.m_plugImage[plug].gameObject);
                        Program.Click(plugs.m_Triggers[socket].gameObject);
                        Program.Wait(1.1f);
                    }
                    Assert.True(TipManager.Instance.GetAlreadyBuyTip("4_1").IsComplete);
                    ChapterRun.ClosePop();

                    Assert.True(Program.Click(Chapter.Panels + "Depth0/Window_Common(Clone)/Top/BtnHelp"));
                    // The Complete mark shows on the done hint; BtnNext buys the second hint for 1
                    // more gold, after which there is no next button.
                    Assert.NotNull(GameObject.Find(tip + "TipsPanel/Complete"));
                    Assert.True(Program.Click(tip + "TipsPanel/BtnNext"));
                    Assert.Equal(1, GameDataManager.Gold);
                    Assert.Equal(TipManager.Instance.GetTipWord("4_2"), Shown("TipsPanel/TipText"));
                    Assert.Null(GameObject.Find(tip + "TipsPanel/BtnNext"));
                    Assert.True(Program.Click(tip + "Mask"));

                    // Read again from the save, as the next start does: both bought, the first done; opened, nothing is charged.
                    TipManager.Instance.Init("TipConfig", "Tipsword", "RENRINEX_GameTips");
                    // Reloaded, both hints are bought and the first is done; opening help shows a
                    // hint and leaves gold at 1.
                    Assert.True(TipManager.Instance.IsUnLock("4_2") && TipManager.Instance.GetAlreadyBuyTip("4_1").IsComplete);
                    Assert.True(Program.Click(Chapter.Panels + "Depth0/Window_Common(Clone)/Top/BtnHelp"));
                    Assert.NotNull(Shown("TipsPanel/TipText"));
                    Assert.Equal(1, GameDataManager.Gold);
                    Assert.True(Program.Click(tip + "Mask"));
                }, (MissionName.Mission4, Plugs));
            }
            finally { TipManager.Instance.ClearDataByMission(4); }
        }

        /// <summary>
        /// The room's temperature from its switches (fan -2, heating +4, air conditioner +8 with the remote selected, the
        /// ice box's lid -3): the controller's screws and light, the fridge that opens at 30° and the ice that melts at 33°.
        /// </summary>
        [Fact]
        public void TheRoomTemperatureOpensTheControllerTheFridgeAndTheIceOnlyAtTheirDegrees()
        {
            ChapterRun.Play(() =>
            {
                M4BedRoom bed = Part<M4BedRoom>("MainPanel");
                M4TemperatureController controller = Part<M4TemperatureController>("Controller");
                M4MKM ice = Part<M4MKM>("IceBox");
                M4RefrigeratorOper fridge = Part<M4RefrigeratorOper>("MainPanel/Fridge");
                Window_Bag bag = Window_Bag.GetWindow();

                // Once opened, the controller shows neither light.
                Tap("MainPanel/ControllerBtn");
                Assert.False(controller.m_Images[0].gameObject.activeSelf || controller.m_Images[1].gameObject.activeSelf);
                // Without the screwdriver selected, the screw stays in and Top4002 shows.
                Program.Click(controller.transform.Find("LeftScrew").gameObject);
                Assert.False(DataMgr.IsDo(M4BedRoom.M5OpenLeftScrew));
                Assert.Equal(LanguageManager.GetText("Top4002"), UIRoot.Instance.m_TopText.text);
                bag.GetItem("RENRINEX_RoomItem_Screwdriver");
                Program.Wait(0.5f);
                ChapterRun.Select("RENRINEX_RoomItem_Screwdriver");
                Program.Click(controller.transform.Find("LeftScrew").gameObject);
                Program.Wait(1.1f);
                // With one screw out, the lid still shows.
                Assert.True(DataMgr.IsDo(M4BedRoom.M5OpenLeftScrew));
                Assert.Equal(1f, controller.m_temperatureControllerLib.color.a);
                // The screwdriver stays selected, so the right screw comes out too; the lid fades
                // in both the controller and the bedroom and no longer takes taps.
                Program.Click(controller.transform.Find("RightScrew").gameObject);
                Program.Wait(1.1f);
                Assert.Equal(0f, controller.m_temperatureControllerLib.color.a);
                Assert.Equal(0f, bed.m_temperatureControllerLib.color.a);
                Assert.False(controller.m_temperatureControllerLib.raycastTarget);

                // Powered and wired, the controller lights its right-temperature light at 21° only.
                DataMgr.SaveDo("M5_Plug");
                DataMgr.SaveDo("M5ConnectLine");
                // ShowTemperature lights m_Images[1] at 21°.
                controller.ShowTemperature();
                Assert.True(controller.m_Images[1].gameObject.activeSelf && !controller.m_Images[0].gameObject.activeSelf);
                ChapterRun.ClosePop();
                // Heating adds 4, so 21 + 4 = 25, and reopening the controller lights m_Images[0]
                // instead.
                Tap("MainPanel/HeatingSwitch");
                Assert.Equal(25, bed.getTemperature());
                Tap("MainPanel/ControllerBtn");
                Assert.True(controller.m_Images[0].gameObject.activeSelf && !controller.m_Images[1].gameObject.activeSelf);
                ChapterRun.ClosePop();

                // At 25° the fridge only shows Top4012 and keeps m_Value at 0.
                Program.Click(fridge.gameObject);
                Assert.Equal(LanguageManager.GetText("Top4012"), UIRoot.Instance.m_TopText.text);
                Assert.Equal(0, fridge.m_Value);
                Tap("MainPanel/IceBoxBtn");
                // Nor does the ice melt at 25°; it stays opaque and the water pistol takes no
                // taps.
                Program.Click(ice.m_iceImage.gameObject);
                Program.Wait(1.1f);
                Assert.Equal(1f, ice.m_iceImage.color.a);
                Assert.False(ice.m_waterPistol.raycastTarget);
                ChapterRun.ClosePop();

                // The air conditioner answers its remote only.
                Tap("MainPanel/AirSwitch");
                // Without the remote selected, the air switch leaves 25°; with it, the air adds 8,
                // so 25 + 8 = 33.
                Assert.Equal(25, bed.getTemperature());
                bag.GetItem("RENRINEX_RoomItem_Controller");
                Program.Wait(0.5f);
                ChapterRun.Select("RENRINEX_RoomItem_Controller");
                Tap("MainPanel/AirSwitch");
                Assert.Equal(33, bed.getTemperature());
                Tap("MainPanel/IceBoxBtn");
                // At 33° the ice melts within 2.6 s: the ice fades, the water shows and the pistol
                // takes taps.
                Program.Click(ice.m_iceImage.gameObject);
                Program.Wait(2.6f);
                Assert.Equal(0f, ice.m_iceImage.color.a);
                Assert.Equal(1f, ice.m_waterImage.color.a);
                Assert.True(ice.m_waterPistol.raycastTarget);
                ChapterRun.ClosePop();

                // The ice box's lid open: 30°, the warm state; the fridge opens, and the ice box shows its water again.
                DataMgr.SaveDo(M4MKM.M5OpenMKMLib);
                // Opening the lid takes 3 off, so 33 - 3 = 30, which switches to the warm state
                // and lets the fridge open.
                Assert.Equal(30, bed.getTemperature());
                Assert.True(bed.m_OpenGo.activeSelf && !bed.m_CloseGo.activeSelf);
                Program.Click(fridge.gameObject);
                Program.Wait(0.2f);
                Assert.Equal(1, fridge.m_Value);
                // After Restart the melt is kept: the ice box shows its water and the pistol is
                // usable.
                ChapterRun.Restart();
                M4MKM again = Part<M4MKM>("IceBox");
                Tap("MainPanel/IceBoxBtn");
                Assert.Equal(1f, again.m_waterImage.color.a);
                Assert.True(again.m_waterPistol.raycastTarget);
            }, (MissionName.Mission4, root =>
            {
                M4BedRoom bed = Bedroom(root);
                M4TemperatureController controller = Scene.Ui("Controller", root, typeof(Image)).AddComponent<M4TemperatureController>();
                controller.m_bedRoom = bed;
                controller.m_temperatureControllerLib = Img("Lid", controller.transform);
                controller.m_BedTemperatureControllerLib = bed.m_temperatureControllerLib;
                controller.m_Images = new[] { Img("Off", controller.transform), Img("Right", controller.transform) };
                foreach (string side in new[] { "Left", "Right" })
                {
                    M4ScrewItem screw = Scene.Ui(side + "Screw", controller.transform, typeof(Image)).AddComponent<M4ScrewItem>();
                    // Each screw saves its own operation, needs the screwdriver and hides its own
                    // Image once done.
                    screw.m_OperationName = side == "Left" ? M4BedRoom.M5OpenLeftScrew : M4BedRoom.M5OpenRightScrew;
                    screw.m_NeedSelectItem = new NeedSelectItem { m_NeedSelectItemName = "RENRINEX_RoomItem_Screwdriver" };
                    screw.m_NoSelectItemTip = "Top4002";
                    screw.m_HideImages = new[] { screw.GetComponent<Image>() };
                    // On completion, each screw calls LeftScrewOver or RightScrewOver on the
                    // controller.
                    screw.m_CompleteCall.m_CallBackEvent.AddPersistentListener(controller, side + "ScrewOver");
                }
                Chapter.Button("ControllerBtn", bed.transform, controller, "Btn_Open");

                M4MKM ice = Scene.Ui("IceBox", root, typeof(Image)).AddComponent<M4MKM>();
                ice.m_bedRoom = bed;
                // Tapping the ice calls MeltAction.
                ice.m_iceImage = Chapter.Button("Ice", ice.transform, ice, "MeltAction").GetComponent<Image>();
                ice.m_waterImage = Img("Water", ice.transform);
                // The water starts clear, and the pistol takes no taps until the ice melts.
                ice.m_waterImage.color = Color.clear;
                ice.m_waterPistol = Img("WaterPistol", ice.transform);
                ice.m_waterPistol.raycastTarget = false;
                Chapter.Button("IceBoxBtn", bed.transform, ice, "Btn_Open");

                // The fridge sits in the bedroom itself and shows Top4012 while it stays shut.
                M4RefrigeratorOper fridge = Scene.Ui("Fridge", bed.transform, typeof(Image)).AddComponent<M4RefrigeratorOper>();
                fridge.m_OperationName = "M4Fridge";
                fridge.m_bedRoom = bed;
                fridge.m_TipID = "Top4012";
            }));
        }

        [Fact]
        public void TheGlobeLightsWithItsItemOnlyThenSpinsAndTellsOfIt()
        {
            ChapterRun.Play(() =>
            {
                M4FireOper fire = Part<M4FireOper>("Globe/Fire");
                Assert.True(Program.Click(ChapterRun.Now.transform.Find("MainPanel/GlobeBtn").gameObject));
                // Without the required item, the fire only shows Top4003: no value, no chat and no
                // spin.
                Program.Click(fire.gameObject);
                Program.Wait(2);
                Assert.Equal(0, fire.m_Value);
                Assert.Equal(LanguageManager.GetText("Top4003"), UIRoot.Instance.m_TopText.text);
                Assert.Null(ChapterRun.ChatNow());
                Assert.Equal(0f, fire.m_EarthTransform.localEulerAngles.y);

                Window_Bag.GetWindow().GetItem("RENRINEX_D4Oil");
                Program.Wait(0.5f);
                ChapterRun.Select("RENRINEX_D4Oil");
                Program.Click(fire.gameObject);
                // With the item selected, the fire's value becomes 1 at once; the earth then
                // spins, reaching 3° to 5° on y after 0.35 s.
                Assert.Equal(1, fire.m_Value);
                Program.Wait(0.35f);
                Assert.InRange(fire.m_EarthTransform.localEulerAngles.y, 3f, 5f);
                Program.Wait(0.4f);
                // By 0.75 s the light is at 0.6 to 0.9 alpha, the lamp has a Blink and the globe
                // panel is still open.
                Assert.InRange(fire.m_LightImg.color.a, 0.6f, 0.9f);
                Assert.NotNull(fire.m_lamp.GetComponent<Blink>());
                Assert.True(fire.m_Panel.gameObject.activeInHierarchy);
                Program.Wait(1f);
                // About 1.75 s in, the panel has closed and chat 4015 plays; ending it saves 4015
                // as done.
                Assert.Equal("4015", ChapterRun.ChatNow());
                Assert.False(fire.m_Panel.gameObject.activeInHierarchy);
                ChapterRun.EndChat();
                Assert.True(DataMgr.IsDo("4015"));
            }, (MissionName.Mission4, root =>
            {
                M4BedRoom bed = Bedroom(root);
                PopBase globe = Scene.Ui("Globe", root, typeof(Image)).AddComponent<PopBase>();
                M4FireOper fire = Scene.Ui("Fire", globe.transform, typeof(Image)).AddComponent<M4FireOper>();
                fire.m_OperationName = "M4Fire";
                fire.m_NeedSelectItem = new NeedSelectItem { m_NeedSelectItemName = "RENRINEX_D4Oil", m_FailedTopTextId = "Top4003" };
                fire.m_LightImg = Img("Light", globe.transform);
                // A second light for the globe in the bedroom itself, beside the one in the panel.
                fire.m_LightImgBigScene = Img("GlobeLight", bed.transform);
                fire.m_lamp = Img("Lamp", globe.transform);
                fire.m_EarthTransform = Scene.Ui("Earth", globe.transform).transform;
                fire.m_Panel = globe;
                Chapter.Button("GlobeBtn", bed.transform, globe, "Btn_Open");
            }));
        }

        [Fact]
        public void TheTypewriterTellsItsStoryOnceThenShowsThePage()
        {
            ChapterRun.Play(() =>
            {
                M4TypewriterPanel typewriter = Part<M4TypewriterPanel>("Typewriter");
                GameObject page = typewriter.m_ObjActiveTrue[0];
                Assert.True(Program.Click(ChapterRun.Now.transform.Find("MainPanel/TypewriterBtn").gameObject));
                Program.Wait(0.5f);
                // Opening plays chat 4016 and keeps the page hidden until the chat ends; then the
                // page shows and m_Value is "1".
                Assert.True(typewriter.IsOpen);
                Assert.Equal("4016", ChapterRun.ChatNow());
                Assert.False(page.activeSelf);
                ChapterRun.EndChat();
                Assert.True(page.activeSelf);
                Assert.Equal("1", typewriter.m_Value);

                // After Restart the page is already shown, and opening plays no chat.
                ChapterRun.Restart();
                Assert.True(Part<M4TypewriterPanel>("Typewriter").m_ObjActiveTrue[0].activeSelf);
                Program.Click(ChapterRun.Now.transform.Find("MainPanel/TypewriterBtn").gameObject);
                Program.Wait(0.5f);
                Assert.Null(ChapterRun.ChatNow());
            }, (MissionName.Mission4, root =>
            {
                M4BedRoom bed = Bedroom(root);
                M4TypewriterPanel typewriter = Scene.Ui("Typewriter", root, typeof(Image)).AddComponent<M4TypewriterPanel>();
                typewriter.m_OperationName = "M4Typewriter";
                typewriter.m_OpenChatID = new[] { "4016" };
                typewriter.m_ObjActiveTrue = new[] { Scene.Ui("Page", typewriter.transform) };
                // The page and the panel both start inactive.
                typewriter.m_ObjActiveTrue[0].SetActive(false);
                typewriter.gameObject.SetActive(false);
                Chapter.Button("TypewriterBtn", bed.transform, typewriter, "Btn_Open");
            }));
        }

        /// <summary>Room 5's drives: the one the player keeps decides whether the role lives; either way the puzzle ends, and the bed opens chapter 5.</summary>
        [Fact]
        public void TheDriveChosenInRoom5EndsTheChapterWithOrWithoutTheBadgeAndTheBedOpensChapter5()
        {
            void Room5(Transform root)
            {
                M4BedRoom bed = Bedroom(root);
                M4Room5 room = Scene.Ui("Room5", root).AddComponent<M4Room5>();
                // The role object is what the room hides when its role dies.
                room.m_RoleState = new RoomRoleState { m_RoleGo = Scene.Ui("Role", room.transform) };
                // The end puzzle holds its room and saves M4EndPuzzle.
                room.m_EndPuzzle = Scene.Ui("EndPuzzle", room.transform).AddComponent<EndPuzzle1>();
                room.m_EndPuzzle.m_Room = room;
                room.m_EndPuzzle.m_OperationName = "M4EndPuzzle";
                // A Badge object with GetBadge goes in the mission root.
                Scene.Ui("Badge", root).AddComponent<GetBadge>();
                Chapter.Button("GoRoom5", bed.transform, room, "Btn_Open");
                Chapter.Button("Back", room.transform, room, "Btn_BackBedRoom");
                // The talk in the bedroom plays chat 4003 before room 5.
                OperationChat talk = Scene.Ui("Talk", bed.transform, typeof(Image)).AddComponent<OperationChat>();
                talk.m_OperationName = "M4Talk";
                talk.m_ChatID = "4003";
            }
            void Open(int answer, string thenChat)
            {
                Tap("MainPanel/Talk");
                ChapterRun.EndChat();
                // Both drives go into the bag before room 5.
                Window_Bag.GetWindow().GetItem("RENRINEX_D4Drive");
                Window_Bag.GetWindow().GetItem("RENRINEX_D4DriveFalse");
                Program.Click(ChapterRun.Now.transform.Find("MainPanel/GoRoom5").gameObject);
                Program.Wait(2);
                // Entering room 5 plays chat 4004. Answer 0 keeps the true drive and gives up the
                // false one; answer 1 keeps the false drive and gives up the true one.
                Assert.Equal("4004", ChapterRun.ChatNow());
                ChapterRun.Answer(answer);
                Assert.NotEqual(answer == 0, Window_Bag.GetWindow().HasItem("RENRINEX_D4DriveFalse"));
                Assert.Equal(answer == 0, Window_Bag.GetWindow().HasItem("RENRINEX_D4Drive"));
                Program.Wait(1);
                // A second on, the camera's VHS rewind filter is on, and two seconds after that
                // the answer's chat plays.
                Assert.True(Chapter.Camera.GetComponent<CameraFilterPack_TV_VHS_Rewind>().enabled);
                Program.Wait(2);
                Assert.Equal(thenChat, ChapterRun.ChatNow());
                // EndPuzzle is saved only when that chat ends, and then both drives have left the
                // bag.
                Assert.False(DataMgr.IsDo("EndPuzzle"));
                ChapterRun.EndChat();
                Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_D4Drive") || Window_Bag.GetWindow().HasItem("RENRINEX_D4DriveFalse"));
                Assert.True(DataMgr.IsDo("EndPuzzle"));
                Assert.Equal("1", GameDataManager.GetSetttingData("EndPuzzle4", ""));
            }

            // The true drive given up: the role lives, no badge.
            ChapterRun.Play(() =>
            {
                Open(1, "4017");
                Assert.False(GameDataManager.GetData_Original("RoleDie5"));
                Assert.True(Part<M4Room5>("Room5").m_RoleState.m_RoleGo.activeSelf);
                Assert.False(Chapter.Badge?.gameObject.activeInHierarchy ?? false);
            }, (MissionName.Mission4, Room5));

            // The false drive given up: the role dies and leaves its badge; then the night, and chapter 5.
            ChapterRun.Play(() =>
            {
                Open(0, "4016");
                Assert.True(GameDataManager.GetData_Original("RoleDie5"));
                Assert.True(GameDataManager.HaveBadge("5"));
                Assert.False(Part<M4Room5>("Room5").m_RoleState.m_RoleGo.activeSelf);
                Chapter.TakeBadge();
                // Taking the badge plays chat C4.
                Assert.Equal("C4", ChapterRun.ChatNow());
                ChapterRun.EndChat();

                // Back in the bedroom, the bed opens chapter 5 within 12 s, with the common and
                // bag windows open and chat 5001 playing.
                Tap("Room5/Back");
                Program.Click(ChapterRun.Now.transform.Find("MainPanel/Bed").gameObject);
                Program.Wait(12);
                Assert.Equal(5, GameDataManager.LastMission);
                Assert.IsType<Mission5>(ChapterRun.Now);
                Assert.True(Window_Common.GetWindow().IsOpen && Window_Bag.GetWindow().IsOpen);
                Assert.Equal("5001", ChapterRun.ChatNow());
            }, (MissionName.Mission4, Room5), (MissionName.Mission5, Chapter5Tests.Bedroom));
        }
    }

    /// <summary>
    /// Chapters 4 and 5 played through their scenes: the mission prefabs (engine scenes, not written) built as the scenes
    /// hold them and handed to MissionManager with <see cref="Chapter"/>'s helpers, the first chapter started from the start
    /// screen; the scenes' buttons, the bag, the chat and the badge window used as the player uses them.
    /// </summary>
    static class ChapterRun
    {
        /// <summary>
        /// The first mission's prefab of the Play now running; Restart uses it, so it is only
        /// meaningful inside a Play.
        /// </summary>
        static GameObject s_First;

        /// <summary>
        /// The mission MissionManager is running.
        /// </summary>
        public static MissionBase Now => MissionManager.Instance.m_MissionNow;

        /// <summary>
        /// Builds each mission's prefab, starts the first mission with the start button, runs the test, then goes home,
        /// drops the prefabs and clears the saves. An exception logged on the way fails the test.
        /// </summary>
        public static void Play(Action test, params (MissionName name, Action<Transform> build)[] missions)
        {
            // Gold and the last mission are kept so the finally block can put them back.
            int gold = GameDataManager.Gold, last = GameDataManager.LastMission;
            // Every prefab is made and built before any mission starts, and each builder gets its
            // prefab's root transform.
            GameObject[] prefabs = Array.ConvertAll(missions, m => { GameObject p = Chapter.Prefab(m.name.ToString()); m.build(p.transform); return p; });
            // Missions after the first are shipped and their saved data cleared, so a run that
            // moves on finds them fresh; the first is started directly.
            for (int i = 1; i < prefabs.Length; i++)
            {
                Chapter.Ship(prefabs[i]);
                GameDataManager.ClearMissionDatas((int)missions[i].name);
            }
            s_First = prefabs[0];
            // Chapter.Camera is read before the start, only for what its getter does.
            _ = Chapter.Camera;
            try
            {
                // Exceptions runs the action and returns what was logged during it, so any entry
                // fails the test.
                Assert.Empty(Chapter.Exceptions(() => Chapter.Start(s_First)));
                Assert.Empty(Chapter.Exceptions(test));
            }
            finally
            {
                // This runs even after a failure: the chat closes, Leave gets the kept last
                // mission and the prefabs, and gold is restored.
                Chapter.CloseChat();
                Chapter.Leave(last, prefabs);
                GameDataManager.Gold = gold;
            }
        }

        /// <summary>Home, then the chapter started again from its saves, as a player who left the game comes back.</summary>
        public static void Restart() => Chapter.Restart(s_First);

        /// <summary>Taps the item in the bag, which selects it.</summary>
        public static void Select(string item)
        {
            Chapter.Select(item);
            // The selection is asserted, so a missing item fails here rather than at the next tap.
            Assert.True(Window_Bag.GetWindow().IsSelect(item));
        }

        /// <summary>The paragraph the open chat window shows, or null.</summary>
        public static string ChatNow()
        {
            Window_Chat chat = Window_Chat.GetWindow();
            if (chat == null || !chat.IsOpen) return null;
            // Reads Window_Chat's private m_ParagraphId through reflection, so it depends on that
            // field keeping its name.
            return (string)typeof(Window_Chat).GetField("m_ParagraphId", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(chat);
        }

        /// <summary>Taps through the open chat until it closes or shows its answers.</summary>
        public static void EndChat()
        {
            // At most 20 taps, 0.1 s apart; the loop stops when the chat closes or shows its
            // answers, so a longer chat is left open.
            for (int i = 0; i < 20 && ChatNow() != null && !Window_Chat.GetWindow().m_AnswerObj.activeInHierarchy; i++)
            {
                Program.Click(Chapter.ChatMask);
                Program.Wait(0.1f);
            }
        }

        /// <summary>Ends the chat and picks its answer.</summary>
        public static void Answer(int index)
        {
            EndChat();
            // The answers are named Answer followed by their index, under the chat window on
            // Depth2.
            Assert.True(Program.Click(Chapter.Panels + "Depth2/Window_Chat(Clone)/Answer/Answer" + index));
        }

        public static void ClosePop()
        {
            // Taps the close mask of the pop region, then waits briefly for the pop to close.
            Assert.True(Program.Click("GameManager/UIRoot(Clone)/Region/Pop/CloseMask"));
            Program.Wait(0.1f);
        }
    }
}
