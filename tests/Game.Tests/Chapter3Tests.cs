/*
 * Chapter 3's puzzles are played against the running game. Each test builds the chapter's prefab
 * with Build, adds one puzzle under its root and starts chapter 3 with ChapterPlay.Begin. It then
 * looks the puzzle up again with Part and drives it with taps and timed waits. Assertions read
 * save flags through DataMgr and the live objects' angles, positions and colours, and
 * ChapterPlay.NoErrors closes each run. Every test wraps its play in try/finally so
 * ChapterPlay.Leave runs even when an assertion throws; the last test runs the chapter twice,
 * leaving between the runs.
 */
using System.Linq;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chapter 3: the celestial globe, the heart monitor, the gears, the radio, the coins in the cash cow, the balance, the alarm clock and the beds.</summary>
    [Collection("game")]
    public class Chapter3Tests
    {
        /// <summary>
        /// xUnit hands in the fixture that the "game" collection shares, and tests of one
        /// collection run one at a time, so no two of these tests drive the game at once.
        /// </summary>
        public Chapter3Tests(GameFixture game) { }

        /// <summary>Chapter 3's prefab: there is no Mission3 class, so its root holds Mission2, whose opening (the saved scene or its own) fits any chapter.</summary>
        static Mission2 Build()
        {
            // Everything must be on the prefab before ChapterPlay.Begin starts the chapter, so
            // each test calls Build, adds its puzzle to the returned root, and only then begins.
            Mission2 m = ChapterPlay.Prefab<Mission2>("Mission3");
            ChapterPlay.Badge(m);
            // The bedroom is named MainPanel, which the opening test expects to find saved as
            // chapter 3's exit scene.
            M3MainPanel bedroom = Chapter.Add<M3MainPanel>("MainPanel", m);
            Chapter.Add<Image>("TransitionImg", bedroom);
            // The bed button calls the bedroom's own Btn_BedClick; the last test taps it to move
            // on to chapter 4.
            Chapter.Button("Bed", bedroom, bedroom, "Btn_BedClick");
            // The bedroom is set as the mission's scene, and the opening test checks that it is
            // the one NowOpenScene reports.
            m.m_UIScene = bedroom;
            return m;
        }

        /// <summary>
        /// Searches the running mission, inactive children included, for the first component of
        /// type T on a GameObject with that name; First throws if none matches. Tests call it after
        /// Begin so that their assertions read the parts of the mission MissionManager runs, not
        /// the references they set up beforehand.
        /// </summary>
        static T Part<T>(string name) where T : Component => MissionManager.Instance.m_MissionNow.GetComponentsInChildren<T>(true).First(c => c.name == name);

        static void Tap(Component c, int times = 1)
        {
            // Each tap clicks and then waits 0.15 s, so Tap(c, 3) spends 0.45 s and a puzzle's
            // step has time to run before the next tap lands.
            for (int i = 0; i < times; i++) { Program.Click(c.gameObject); Program.Wait(0.15f); }
        }

        [Fact]
        public void OpeningOpensChapterThreesBedroomThroughMissionTwo()
        {
            Build();
            // Begin returns the running mission as MissionBase; the cast holds because the
            // chapter's root component is Mission2.
            Mission2 m = (Mission2)ChapterPlay.Begin(3);
            try
            {
                // The mission reports itself as Mission3 although its component is Mission2.
                Assert.Equal(MissionName.Mission3, m.m_MissionName);
                Assert.IsType<M3MainPanel>(MissionManager.Instance.NowOpenScene);
                // Starting chapter 3 records it as the last mission and saves the opened scene's
                // name under the chapter's exit-scene key.
                Assert.Equal(3, GameDataManager.LastMission);
                Assert.Equal("MainPanel", DataMgr.GetString("ExitSceneName3"));
                Assert.True(DataMgr.GetBool("RENRINEX_4"));
                // NoErrors comes last, so an error logged anywhere during the opening fails the
                // test.
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>Each ring turns an eighth a tap; the globe opens when all three stand at the key, after its ball fades.</summary>
        [Fact]
        public void CelestialGlobeOpensWhenEveryRingStandsAtTheKey()
        {
            Mission2 m = Build();
            // The globe goes on the prefab before Begin; after the chapter starts, the reference
            // is replaced with the live one.
            M3CelestialGlobeLock globe = Chapter.Add<M3CelestialGlobeLock>("Globe", m);
            globe.m_OpreationName = "M3Globe";
            // With eight steps a ring turns 360 / 8 = 45° per tap, and its position wraps, so the
            // ninth tap brings it back to 0.
            globe.m_MaxKey = 8;
            // One key position per ring, in the order of m_Triggers.
            globe.m_Key = new[] { 2, 5, 7 };
            globe.m_Triggers = ChapterPlay.Images(globe, "Ring", 3, true);
            // Each ring's own rect transform is the one that turns, so the tapped image itself
            // rotates.
            globe.m_Trans = globe.m_Triggers.Select(t => t.rectTransform).ToArray();
            globe.m_Gear = ChapterPlay.Images(globe, "Gear", 2).Select(g => g.rectTransform).ToArray();
            globe.m_ballImage = Chapter.Add<Image>("Ball", globe);
            ChapterPlay.Begin(3);
            try
            {
                globe = Part<M3CelestialGlobeLock>("Globe");
                // The rings reach 3, 5 and 7; the last two match the key, but ring 0 is one step
                // past its key of 2.
                Tap(globe.m_Triggers[0], 3);
                Tap(globe.m_Triggers[1], 5);
                Tap(globe.m_Triggers[2], 7);
                // Waiting longer than the ball's fade shows that a wrong position opens nothing,
                // rather than that it opens late.
                Program.Wait(1.1f);
                Assert.False(DataMgr.IsDo("M3Globe"));
                // Rings turn clockwise, so three taps give -135°, which Unity reports as 360 - 135
                // = 225° on z.
                Assert.Equal(360 - 45 * 3, globe.m_Trans[0].localEulerAngles.z, 1);

                // Seven more taps take ring 0 from 3 to 10, which wraps to 10 mod 8 = 2, its key,
                // so all three rings now match.
                Tap(globe.m_Triggers[0], 7);
                // Right after the last tap the lock is not yet done; it opens only once the ball
                // has faded, within 1.1 s.
                Assert.False(DataMgr.IsDo("M3Globe"));
                Program.Wait(1.1f);
                Assert.True(DataMgr.IsDo("M3Globe"));
                Assert.Equal(0, globe.m_ballImage.color.a, 2);
                // Once open, the rings stop taking raycasts, so further taps cannot turn them off
                // the key.
                Assert.All(globe.m_Triggers, t => Assert.False(t.raycastTarget));
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The needle swings while a direction is set; each check must catch it near the next key angle. A miss stops it, blinks and starts over.</summary>
        [Fact]
        public void HeartMonitorOpensOnlyWhenEachCheckCatchesTheNeedleAtItsAngle()
        {
            Mission2 m = Build();
            // The ECG root gets an Animator, so m_Animator has one whose speed the lock can change
            // and the test can read.
            M3ECGLock ecg = Chapter.Add<M3ECGLock>("ECG", m, typeof(Animator));
            ecg.m_OpreationName = "M3ECG";
            // Key angles are caught in order: the first check must land near 90°, the second near
            // 180°.
            ecg.m_Key = new[] { 90f, 180f };
            ecg.m_Animator = ecg.GetComponent<Animator>();
            ecg.m_RoateRt = Chapter.Add<Image>("Needle", ecg).rectTransform;
            ecg.m_DirRt = Chapter.Add<Image>("Dir", ecg).rectTransform;
            ecg.m_ECGImage = Chapter.Add<Image>("Wave", ecg);
            // The sprites are named so the assertions can tell which one each image shows.
            ecg.m_ECGSprs = new[] { new Sprite { name = "calm" }, new Sprite { name = "beat" } };
            // Dot sprites: off for a key not yet caught, on for a caught one.
            ecg.m_SprDots = new[] { new Sprite { name = "off" }, new Sprite { name = "on" } };
            ecg.m_Dots = ChapterPlay.Images(ecg, "Dot", 2);
            // BtnDir and BtnCheck call the lock's Btn_RoateDir and Btn_Check, and are found again
            // by name after Begin.
            Chapter.Button("BtnDir", ecg, ecg, "Btn_RoateDir");
            Chapter.Button("BtnCheck", ecg, ecg, "Btn_Check");
            ChapterPlay.Begin(3);
            try
            {
                ecg = Part<M3ECGLock>("ECG");
                GameObject dir = ecg.transform.Find("BtnDir").gameObject, check = ecg.transform.Find("BtnCheck").gameObject;
                // A check before any direction is set does nothing, and the needle stays at 0°.
                Program.Click(check);
                Assert.Equal(0, ecg.m_RoateRt.eulerAngles.z);
                Program.Click(dir);
                Program.Wait(0.2f);
                // After only 0.2 s of swing the needle is far from 90°, so this check misses.
                Program.Click(check);
                // The game-touch object stays active while the miss blinks and is gone 1.6 s
                // later.
                Assert.True(UIRoot.Instance.m_GameTouchGo.activeSelf);
                float stopped = ecg.m_RoateRt.eulerAngles.z;
                Program.Wait(1.6f);
                Assert.False(UIRoot.Instance.m_GameTouchGo.activeSelf);
                // The miss puts the needle back to 0°; stopped > 0 proves it had moved before the
                // check.
                Assert.Equal(0, ecg.m_RoateRt.eulerAngles.z, 1);
                Assert.True(stopped > 0);
                // A miss also clears the dots, so the run starts over from the first key.
                Assert.All(ecg.m_Dots, d => Assert.Equal("off", d.sprite.name));

                Program.Click(dir);
                // About 1.2 s of swing brings the needle near 90°, where the wave shows its beat
                // sprite and the animator runs at speed 3.
                Program.Wait(1.2f);
                Assert.Equal("beat", ecg.m_ECGImage.sprite.name);
                Assert.Equal(3, ecg.m_Animator.speed);
                // This check catches the first key: dot 0 lights, but one key remains, so the lock
                // stays shut.
                Program.Click(check);
                Assert.Equal("on", ecg.m_Dots[0].sprite.name);
                Assert.False(DataMgr.IsDo("M3ECG"));
                // Another 1.4 s carries the needle near 180°, the second key, and this check opens
                // the lock.
                Program.Wait(1.4f);
                Program.Click(check);
                Assert.True(DataMgr.IsDo("M3ECG"));
                // Once opened, the animator is stopped and the needle no longer moves; its angle
                // is the same half a second later.
                Assert.Equal(0, ecg.m_Animator.speed);
                float z = ecg.m_RoateRt.eulerAngles.z;
                Program.Wait(0.5f);
                Assert.Equal(z, ecg.m_RoateRt.eulerAngles.z);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The gear lock opens when both parts slid to the key, then its gears keep turning.</summary>
        [Fact]
        public void GearLockOpensAtTheKeyAndTurnsItsGears()
        {
            Mission2 m = Build();
            M3GearGameLock gears = Chapter.Add<M3GearGameLock>("GearLock", m);
            gears.m_OpreationName = "M3Gear";
            // Four positions per slide, wrapping after the last, so five taps land on 5 mod 4 = 1.
            gears.m_MaxKey = 4;
            gears.m_Key = new[] { 1, 3 };
            // Each step moves a slide by m_Distance, so position n sits at n × (0, 40).
            gears.m_Distance = new Vector2(0, 40);
            gears.m_Triggers = ChapterPlay.Images(gears, "Slide", 2, true);
            gears.m_MoveTrans = gears.m_Triggers.Select(t => t.rectTransform).ToArray();
            gears.m_gearImage = ChapterPlay.Images(gears, "Gear", 2);
            ChapterPlay.Begin(3);
            try
            {
                gears = Part<M3GearGameLock>("GearLock");
                // Slide 0 goes to 2 and slide 1 to 3; slide 1 is on its key, while slide 0 is one
                // step past its key of 1.
                Tap(gears.m_Triggers[0], 2);
                Tap(gears.m_Triggers[1], 3);
                Program.Wait(0.2f);
                // Slide 0 at step 2 sits at 2 × (0, 40) = (0, 80).
                Assert.Equal(new Vector2(0, 80), gears.m_MoveTrans[0].anchoredPosition);
                Assert.False(DataMgr.IsDo("M3Gear"));
                // The gears stay still while the lock is shut.
                Assert.Equal(0, gears.m_gearImage[0].rectTransform.eulerAngles.z);

                // Three more taps give 2 + 3 = 5, which wraps to 1, the key; unlike the globe,
                // this lock is done at once.
                Tap(gears.m_Triggers[0], 3);
                Assert.True(DataMgr.IsDo("M3Gear"));
                Program.Wait(0.25f);
                // Once the slide has moved, slide 0 rests at 1 × (0, 40), and the gears have
                // started turning.
                Assert.Equal(new Vector2(0, 40), gears.m_MoveTrans[0].anchoredPosition);
                Assert.NotEqual(0, gears.m_gearImage[0].rectTransform.eulerAngles.z);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The radio's dials move their lines; the right frequencies open it only once the blank tape is in, after its sparkle.</summary>
        [Fact]
        public void RadioOpensOnTheRightDialsOnlyWithTheBlankTape()
        {
            Mission2 m = Build();
            M3RadioLock radio = Chapter.Add<M3RadioLock>("Radio", m);
            radio.m_OpreationName = "M3Radio";
            // Ten positions per dial; each step moves its line by m_LineMoveLength = 20 on x.
            radio.m_MaxKey = 10;
            radio.m_Key = new[] { 4, 7 };
            radio.m_Triggers = ChapterPlay.Images(radio, "Dial", 2, true);
            radio.m_LineTrans = ChapterPlay.Images(radio, "Line", 2).Select(l => l.rectTransform).ToArray();
            radio.m_LineMoveLength = 20;
            radio.m_TapeImage = Chapter.Add<Image>("Tape", radio);
            radio.m_ParticleGo = Chapter.Add<Image>("Sparkle", radio).gameObject;
            // The sparkle starts hidden; it shows only when the dials match while the tape is in.
            radio.m_ParticleGo.SetActive(false);
            ChapterPlay.Begin(3);
            try
            {
                radio = Part<M3RadioLock>("Radio");
                Tap(radio.m_Triggers[0], 4);
                Tap(radio.m_Triggers[1], 7);
                Program.Wait(0.2f);
                // Dial 0 at 4 gives 4 × 20 = 80 and dial 1 at 7 gives 7 × 20 = 140; both are on
                // the key, yet without the tape nothing sparkles.
                Assert.Equal(80, radio.m_LineTrans[0].anchoredPosition.x, 2);
                Assert.Equal(140, radio.m_LineTrans[1].anchoredPosition.x, 2);
                Assert.False(radio.m_ParticleGo.activeSelf);

                // With the tape's operation saved, dial 0 is turned off the key and back onto it.
                DataMgr.SaveDo("使用空白磁带");
                // Nine taps take dial 0 from 4 to 13, which wraps to 3, one short of the key, so
                // there is still no sparkle.
                Tap(radio.m_Triggers[0], 9);
                Assert.False(radio.m_ParticleGo.activeSelf);
                // The tenth tap brings it to 14 mod 10 = 4, the key, and the sparkle starts.
                Tap(radio.m_Triggers[0]);
                Assert.True(radio.m_ParticleGo.activeSelf);
                // The lock opens between 2.6 s and 3.6 s after the sparkle starts; then the
                // sparkle hides and the tape moves up to y = 100.
                Program.Wait(2.6f);
                Assert.False(DataMgr.IsDo("M3Radio"));
                Program.Wait(1f);
                Assert.True(DataMgr.IsDo("M3Radio"));
                Assert.False(radio.m_ParticleGo.activeSelf);
                Assert.Equal(100, radio.m_TapeImage.rectTransform.anchoredPosition.y, 1);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>
        /// The cash cow's coin lock opens with exactly the two right coins on each side (checked when a coin is put down);
        /// once open, the cash cow only shows its tip.
        /// </summary>
        [Fact]
        public void CashCowCoinLockOpensWithExactlyTheRightCoins()
        {
            Mission2 m = Build();
            M3CashCow cow = Chapter.Add<M3CashCow>("CashCow", m);
            cow.m_OperationName = "M3CashCow";
            // The coin lock sits inside the cash cow, with a left and a right half that hold the
            // coins.
            M3LockGold lockGold = Chapter.Add<M3LockGold>("LockGold", cow);
            lockGold.m_OpreationName = "M3LockGold";
            lockGold.m_LeftRt = Chapter.Add<Image>("Left", lockGold).rectTransform;
            lockGold.m_RightRt = Chapter.Add<Image>("Right", lockGold).rectTransform;
            // Each coin is an M3GetSetGold with an Image, parented to the half its name starts
            // with and given its own name as its operation.
            foreach (string coin in new[] { "Left_1", "Left_3", "Left_9", "Right_5", "Right_11" })
                Chapter.Add<M3GetSetGold>(coin, coin.StartsWith("Left") ? lockGold.m_LeftRt : lockGold.m_RightRt, typeof(Image)).m_OperationName = coin;
            // The tip carries Tips1002 and links the coin lock; once that lock is done, opening
            // the cash cow shows this tip instead.
            cow.m_CompleteOpenTip = new CompleteClickTip { m_TipID = "Tips1002", m_Operation = new OperationBase[0], m_LockBase = new LockBase[] { lockGold }, m_OperationName = new string[0] };
            ChapterPlay.Begin(3);
            try
            {
                cow = Part<M3CashCow>("CashCow");
                lockGold = cow.GetComponentInChildren<M3LockGold>();
                // Local lookup of a live coin by name inside the running cash cow.
                M3GetSetGold Coin(string name) => cow.GetComponentsInChildren<M3GetSetGold>().First(c => c.name == name);
                cow.Btn_Open();
                Assert.True(cow.IsOpen);
                // Putting all five coins in sets each one's m_Value to 1; with Left_3 in too, the
                // left side holds three coins, so the lock stays shut.
                foreach (string coin in new[] { "Left_1", "Left_3", "Left_9", "Right_5", "Right_11" }) { Tap(Coin(coin)); Program.Wait(0.05f); }
                Assert.Equal(1, Coin("Left_3").m_Value);
                Assert.False(DataMgr.IsDo("M3LockGold"));
                // Taking Left_3 out sets it back to 0 and leaves exactly Left_1, Left_9, Right_5
                // and Right_11, yet nothing opens, because taking a coin out runs no check.
                Tap(Coin("Left_3"));
                Assert.Equal(0, Coin("Left_3").m_Value);
                Assert.False(DataMgr.IsDo("M3LockGold"));

                // Right_11 goes out and back in; putting it down runs the check on the now-right
                // set, and the halves slide apart within 0.6 s.
                Tap(Coin("Right_11"));
                Tap(Coin("Right_11"));
                Program.Wait(0.6f);
                Assert.True(DataMgr.IsDo("M3LockGold"));
                // Once open, the halves end at -440 and 440 on x.
                Assert.Equal(-440, lockGold.m_LeftRt.anchoredPosition.x, 1);
                Assert.Equal(440, lockGold.m_RightRt.anchoredPosition.x, 1);

                // After closing, opening the cash cow again does not open it but puts the text of
                // Tips1002 in the top bar.
                cow.Btn_Close();
                cow.Btn_Open();
                Assert.False(cow.IsOpen);
                Assert.Equal(LanguageManager.GetText("Tips1002"), UIRoot.Instance.m_TopText.text);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>The balance takes the book, the tape and the photo, each with its chat, tilting toward level; any other item only gets a remark.</summary>
        [Fact]
        public void BalanceLevelsWhenTheBookTheTapeAndThePhotoAreOnIt()
        {
            Mission2 m = Build();
            M3PutItems balance = Chapter.Add<M3PutItems>("Balance", m, typeof(Image));
            balance.m_OperationName = "M3Balance";
            // The pans are children of the beam, so they move with its tilt.
            balance.m_BalanceBeam = Chapter.Add<Image>("Beam", balance).rectTransform;
            balance.m_BalanceBeamLeft = Chapter.Add<Image>("PanLeft", balance.m_BalanceBeam).rectTransform;
            balance.m_BalanceBeamRight = Chapter.Add<Image>("PanRight", balance.m_BalanceBeam).rectTransform;
            string[] items = { "RENRINEX_D3Book", "RENRINEX_D3Tape", "RENRINEX_D3Photo" };
            // One PutItem per item: the image it shows, the operation saved when it is put and the
            // bag item it needs selected.
            balance.m_PutItems = items.Select(i => new PutItem { m_ShowImage = Chapter.Add<Image>("Show" + i, balance), m_putOperationName = "Put" + i, m_NeedSelectItemName = i }).ToArray();
            balance.m_SamllItems = items.Select(i => Chapter.Add<Image>("Small" + i, balance).gameObject).ToArray();
            // The shown and small images start hidden; putting an item shows both.
            foreach (PutItem p in balance.m_PutItems) p.m_ShowImage.gameObject.SetActive(false);
            foreach (GameObject s in balance.m_SamllItems) s.SetActive(false);
            ChapterPlay.Begin(3);
            try
            {
                balance = Part<M3PutItems>("Balance");
                Program.Wait(0.6f);
                // Empty, the beam rests at 354°, tilted 6° clockwise from level.
                Assert.Equal(354, balance.m_BalanceBeam.localEulerAngles.z, 1);
                // A tap with nothing selected opens no chat.
                Tap(balance);
                Assert.False(Window_Chat.GetWindow()?.IsOpen ?? false);
                // The three items and one extra are given; the extra drive only earns remark 3035
                // and stays off the beam.
                foreach (string i in items.Append("RENRINEX_D4Drive")) ChapterPlay.Give(i);
                Chapter.Select("RENRINEX_D4Drive");
                Tap(balance);
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("3035"));

                string[] chats = { "3029", "3028", "3030" };
                for (int i = 0; i < 3; i++)
                {
                    Chapter.Select(items[i]);
                    Tap(balance);
                    Assert.True(DataMgr.IsDo("Put" + items[i]));
                    Assert.True(balance.m_PutItems[i].m_ShowImage.gameObject.activeSelf && balance.m_SamllItems[i].activeSelf);
                    Assert.False(Window_Bag.GetWindow().HasItem(items[i]));
                    ChapterPlay.Read();
                    Assert.True(DataMgr.IsDo(chats[i]));
                    Program.Wait(0.6f);
                    // Each item tilts the beam back by 2°: 354 + 2 = 356 after the first, 358
                    // after the second, and 360, read as 0, after the third.
                    Assert.Equal(i == 2 ? 0 : 354 + 2 * (i + 1), balance.m_BalanceBeam.localEulerAngles.z, 1);
                }
                // With all three put, the balance holds its value as 1.
                Assert.Equal(1, balance.m_Value);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }

        /// <summary>
        /// Chapter 3's end: room 4's chat 3032 asks which way to turn the alarm clock; turned back (the answer L_3008) it kills
        /// room 4's role and gives badge 4; turned forward (L_3007) it only ends the puzzle. The day's bedroom bed only passes
        /// the night; the main bedroom's opens chapter 4.
        /// </summary>
        [Fact]
        public void AlarmClockEndsTheChapterWithTheBadgeAndTheBedOpensChapterFour()
        {
            // Chapter.Camera is read once before either run, only for what its getter does.
            _ = Chapter.Camera;
            void Room4()
            {
                // Each run readies chapter 4 first, which the main bedroom's bed opens at the end.
                ChapterPlay.NextChapter(4);
                Mission2 m = Build();
                M3Room4 room = Chapter.Add<M3Room4>("Room4", m);
                // The role object lets the room report whether its role has died.
                room.m_RoleState.m_RoleGo = Chapter.Add<Image>("Role", room).gameObject;
                OperationChat talk = Chapter.Add<OperationChat>("Talk", room, typeof(Image));
                talk.m_OperationName = "M3Talk";
                // Chat 3032 asks the question, and Turn picks its answer by index.
                talk.m_ChatID = "3032";
                PopBase pop = Chapter.Add<PopBase>("ClockPop", room);
                M3AlarmClockPanel clock = Chapter.Add<M3AlarmClockPanel>("AlarmClock", pop);
                clock.m_room4 = room;
                clock.m_PopBase = pop;
                clock.m_ClockPointer = Chapter.Add<Image>("Pointer", clock).rectTransform;
                // The turn button calls the clock's PointerRoate.
                Chapter.Button("BtnTurn", clock, clock, "PointerRoate");
                M3BedRoom dayBedroom = Chapter.Add<M3BedRoom>("BedRoom", m);
                // The day bedroom, BedRoom, sits beside MainPanel in the same chapter, with its
                // own bed button.
                dayBedroom.m_BedBtn = Chapter.Button("Bed", dayBedroom, dayBedroom, "Btn_BedClick").gameObject;
            }
            void Turn(int answer)
            {
                // The chapter is marked unfinished and begins with Room4 as its saved exit scene,
                // so it opens straight in room 4.
                ChapterPlay.Unfinished(3);
                ChapterPlay.Begin(3, () => DataMgr.ExitSceneName = "Room4");
                Program.Click(MissionManager.Instance.NowOpenScene.transform.Find("Talk").gameObject);
                ChapterPlay.Read(answer);
                M3AlarmClockPanel clock = Part<M3AlarmClockPanel>("AlarmClock");
                PopBase pop = clock.m_PopBase;
                // The pop and the clock are opened directly, and then the pointer is turned with
                // its button.
                pop.Btn_Open();
                clock.Btn_Open();
                Program.Click(clock.transform.Find("BtnTurn").gameObject);
                // The UI touch object stays active for the whole turn and is gone after 4.1 s.
                Assert.True(UIRoot.Instance.m_UITouchGo.activeSelf);
                Program.Wait(4.1f);
                Assert.False(UIRoot.Instance.m_UITouchGo.activeSelf);
                // Reading the closing chat lets the puzzle end: the pop is hidden, EndPuzzle is
                // done and setting EndPuzzle3 holds "1".
                ChapterPlay.Read();
                Assert.False(pop.gameObject.activeSelf);
                Assert.True(DataMgr.IsDo("EndPuzzle"));
                Assert.Equal("1", GameDataManager.GetSetttingData("EndPuzzle3", ""));
            }
            Room4();
            try
            {
                // Answer 0 leads to chat 3034; the role lives and badge 4 is not granted.
                Turn(0);
                Assert.True(DataMgr.IsDo("3034"));
                Assert.False(((NormalRoomBase)MissionManager.Instance.NowOpenScene).GetRoleDie());
                Assert.DoesNotContain("4", GameDataManager.GetAllBadge());
                ChapterPlay.NoErrors();
                // The first run is left here, and the prefab is built again before the second run
                // begins.
                ChapterPlay.Leave();

                Room4();
                // Answer 1 leads to chat 3033; the role dies and badge 4 is granted.
                Turn(1);
                Assert.True(DataMgr.IsDo("3033"));
                Assert.True(((NormalRoomBase)MissionManager.Instance.NowOpenScene).GetRoleDie());
                Assert.Contains("4", GameDataManager.GetAllBadge());
                // Taking the badge plays chat C3.
                Chapter.TakeBadge();
                ChapterPlay.Read();
                Assert.True(DataMgr.IsDo("C3"));

                // The day bedroom's bed shows the next-day text after 1.5 s; 4 s in, its bed is
                // hidden and the chapter is still 3.
                MissionManager.Instance.OpenMissionSceneByName("BedRoom", false);
                Program.Click(MissionManager.Instance.NowOpenScene.transform.Find("Bed").gameObject);
                Program.Wait(1.5f);
                Assert.Equal("The Next Day", UIRoot.Instance.m_LoadText.text);
                Program.Wait(2.5f);
                Assert.False(MissionManager.Instance.NowOpenScene.transform.Find("Bed").gameObject.activeSelf);
                Assert.Equal(3, GameDataManager.LastMission);

                // The main bedroom's bed opens chapter 4 within 10 s and records it as the last
                // mission.
                MissionManager.Instance.OpenMissionSceneByName("MainPanel", false);
                Program.Click(MissionManager.Instance.NowOpenScene.transform.Find("Bed").gameObject);
                Program.Wait(10f);
                Assert.Equal(4, GameDataManager.LastMission);
                Assert.Equal(MissionName.Mission4, MissionManager.Instance.m_MissionNow.m_MissionName);
                ChapterPlay.NoErrors();
            }
            finally { ChapterPlay.Leave(); }
        }
    }
}
