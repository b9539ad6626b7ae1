/*
 * Tests chapter 5 (Mission5) by building each scene from code and then playing it the way a player
 * would. Each test passes ChapterRun.Play a script plus one or more builders keyed by MissionName.
 * A builder creates UI objects, fills in the puzzle component's fields and wires buttons to its
 * methods by name. The script then clicks, waits for timed effects and asserts on those fields and
 * on the DataMgr flags. Every Mission5 builder begins with Bedroom, directly or through Stage,
 * because Mission5's m_UIScene must point at that bedroom. ChapterRun.Restart is used to check
 * that saved flags bring a scene back as it was left.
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
    /// <summary>Chapter 5 (Mission5): its opening, its puzzles, its ending.</summary>
    [Collection("game")]
    public class Chapter5Tests
    {
        /// <summary>
        /// Marking the class with the "game" collection makes xUnit hand it the shared GameFixture
        /// and run it one test at a time with the other classes in that collection. The body keeps
        /// nothing.
        /// </summary>
        public Chapter5Tests(GameFixture game) { }

        /// <summary>
        /// Adds an Image named name under parent, through Chapter.Add.
        /// </summary>
        static Image Img(string name, Transform parent) => Chapter.Add<Image>(name, parent);
        /// <summary>
        /// Looks up a component by path through Chapter.Part. After ChapterRun.Restart the scripts
        /// call it again instead of reusing references taken before the restart.
        /// </summary>
        static T Part<T>(string path) => Chapter.Part<T>(path);
        /// <summary>
        /// Loads a sprite by its asset name from the renrinex_textures bundle. The hanger test
        /// reads these names back through sprite.name.
        /// </summary>
        static Sprite Art(string name) => AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.renrinex_textures, name);
        /// <summary>
        /// Finds path under the running chapter, asserts that Program.Click reports the click as
        /// handled, then waits 1.1 s before the script goes on. A wrong path fails at the
        /// Find/gameObject step.
        /// </summary>
        static void Tap(string path) { Assert.True(Program.Click(ChapterRun.Now.transform.Find(path).gameObject)); Program.Wait(1.1f); }

        /// <summary>The bedroom ("MainPanel", the mission's first scene) with the bed.</summary>
        internal static void Bedroom(Transform root)
        {
            // The bedroom panel carries M5BedRoom. The opening test expects it to be the first
            // scene opened and the saved exit scene.
            M5BedRoom bed = Scene.Ui("MainPanel", root).AddComponent<M5BedRoom>();
            // The Bed button calls Btn_BedClick. The last test clicks it to move on to chapter 6.
            Chapter.Button("Bed", bed.transform, bed, "Btn_BedClick");
            Img("TransitionImg", bed.transform).gameObject.SetActive(false);
            // Mission5 on the root takes this bedroom as its UI scene, so this line must come
            // after the panel is created.
            root.gameObject.AddComponent<Mission5>().m_UIScene = bed;
        }

        /// <summary>A physics contact of the object with the named collider, sent as the physics engine sends it.</summary>
        static void Touch(Component on, string message, string collider)
        {
            // A throwaway object named after the collider stands in for the other body, so the
            // receiver sees the name given, such as "CircleBox", "Pinhole3" or "Finger".
            Collider2D other = new GameObject(collider).AddComponent<Collider2D>();
            // OnCollision* messages get a Collision2D that wraps the collider, and OnTrigger*
            // messages get the Collider2D itself, matching the argument types Unity passes to
            // those callbacks. SendMessage runs the handler at once.
            on.gameObject.SendMessage(message, message.StartsWith("OnCollision") ? new Collision2D { collider = other } : (object)other);
            // Object.Destroy takes effect at the end of the frame, after the handler has already
            // run on the message.
            UnityEngine.Object.Destroy(other.gameObject);
        }

        /// <summary>
        /// Sends a pointer-down or pointer-up event straight to go through ExecuteEvents, at go's
        /// own position, with no raycast. The safe test pairs a down and an up with a wait between
        /// them to make a hold.
        /// </summary>
        static void Pointer(GameObject go, bool down)
        {
            PointerEventData data = new PointerEventData(EventSystem.current) { position = go.transform.position };
            if (down) ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
            else ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        }

        /// <summary>
        /// Covers the mission start, the one-time opening chat, and that a restart reopens the last
        /// scene left without the chat.
        /// </summary>
        [Fact]
        public void OpeningShowsTheBedroomWithItsChatOnceThenTheSceneLeftLastAndReportsLevel7()
        {
            ChapterRun.Play(() =>
            {
                // Right after Play, the bedroom is the open scene and is also stored as the exit
                // scene.
                Assert.Same(Part<M5BedRoom>("MainPanel"), MissionManager.Instance.NowOpenScene);
                Assert.Equal("MainPanel", DataMgr.ExitSceneName);
                // The level flag RENRINEX_7 is set as soon as the mission starts.
                Assert.True(DataMgr.GetBool("RENRINEX_7"));
                Program.Wait(0.5f);
                // Chat 5001 appears half a second after the start, and ending it marks 5001 done.
                Assert.Equal("5001", ChapterRun.ChatNow());
                ChapterRun.EndChat();
                Assert.True(DataMgr.IsDo("5001"));

                Tap("MainPanel/GoRoom7");
                Program.Wait(1);
                Assert.Equal("Room7", MissionManager.Instance.NowOpenScene.name);
                // Restarting reloads the mission from saved data. Room7 is expected to reopen, and
                // because 5001 is already marked done, no chat follows.
                ChapterRun.Restart();
                Assert.Equal("Room7", MissionManager.Instance.NowOpenScene.name);
                Program.Wait(0.5f);
                Assert.Null(ChapterRun.ChatNow());
            }, (MissionName.Mission5, root =>
            {
                Bedroom(root);
                M5Room7 room = Scene.Ui("Room7", root).AddComponent<M5Room7>();
                Chapter.Button("GoRoom7", root.Find("MainPanel"), room, "Btn_Open");
            }));
        }

        /// <summary>
        /// The maze takes its controller first; the red square keeps to the grid until it reaches a cell beside the centre,
        /// which sends it to the centre, green; then it moves only along the maze's open ways, to the finish.
        /// </summary>
        [Fact]
        public void MazeNeedsItsControllerThenTurnsGreenAtTheCentreAndOpensAtTheFinish()
        {
            ChapterRun.Play(() =>
            {
                // The grid is 3 × 3 with a 100-unit step. Cell i sits at x = (i % 3) * 100, y =
                // −(i / 3) * 100, so cell 4 is (100, −100) and cell 8 is (200, −200).
                M5LockMazeBase maze = Part<M5LockMazeBase>("Maze");
                RectTransform square = maze.m_ItemImage.rectTransform;
                // Clicks arrow n of the controller, then waits 0.6 s so the square can finish
                // sliding.
                void Move(int arrow) { Program.Click(maze.m_Triggers[arrow].gameObject); Program.Wait(0.6f); }
                Tap("MainPanel/MazeBtn");
                // The controller stays hidden until its item has been placed.
                Assert.False(maze.m_controllerObject.activeSelf);
                // Clicking the place with no item selected leaves the controller hidden and shows
                // the floating text Top4003, which is the builder's m_SetFloatingTextId.
                Program.Click(maze.m_SetTrigger.gameObject);
                Assert.False(maze.m_controllerObject.activeSelf);
                Assert.Equal(LanguageManager.GetText("Top4003"), UIRoot.Instance.m_TopText.text);
                // Puts the controller item in the bag. After a short wait it is selected, so the
                // next click on the place uses it.
                Window_Bag.GetWindow().GetItem("RENRINEX_RoomItem_Controller");
                Program.Wait(0.5f);
                ChapterRun.Select("RENRINEX_RoomItem_Controller");
                Program.Click(maze.m_SetTrigger.gameObject);
                // Placing the item shows the controller and the square, removes the item from the
                // bag and saves M5MazeSetItem.
                Assert.True(maze.m_controllerObject.activeSelf && maze.m_ItemImage.gameObject.activeSelf);
                Assert.False(Window_Bag.GetWindow().HasItem("RENRINEX_RoomItem_Controller"));
                Assert.True(DataMgr.IsDo("M5MazeSetItem"));

                Assert.Equal(new Vector2(0, 0), square.anchoredPosition);
                // From cell 0, arrows 0 and 2 leave the square where it is.
                Move(0); Move(2);
                Assert.Equal(new Vector2(0, 0), square.anchoredPosition);
                // Arrow 3 moves it to cell 1, which is in m_moveIndex beside the centre, so it is
                // sent on to cell 4 at (100, −100), turns green and hides the red centre.
                Move(3);
                Assert.Equal(new Vector2(100, -100), square.anchoredPosition);
                Assert.Same(maze.m_greenSprite, maze.m_ItemImage.sprite);
                Assert.False(maze.m_CenterRedGo.activeSelf);
                // After a restart the square is expected back at the centre.
                ChapterRun.Restart();
                maze = Part<M5LockMazeBase>("Maze");
                square = maze.m_ItemImage.rectTransform;
                Assert.Equal(new Vector2(100, -100), square.anchoredPosition);
                // At the centre, only the ways marked true in m_MazeInfos work. Cell 4 allows only
                // arrow 1, so arrows 3 and 0 do nothing there.
                Move(3); Move(0);
                Assert.Equal(new Vector2(100, -100), square.anchoredPosition);
                // Arrow 1 moves from cell 4 to cell 7 at (100, −200). That is not the finish, so
                // M5Maze is still unset.
                Move(1);
                Assert.Equal(new Vector2(100, -200), square.anchoredPosition);
                Assert.False(DataMgr.IsDo("M5Maze"));
                // Cell 7 allows arrow 3, which moves the square to cell 8, m_FinishIndex, and
                // saves M5Maze.
                Move(3);
                Assert.Equal(new Vector2(200, -200), square.anchoredPosition);
                Assert.True(DataMgr.IsDo("M5Maze"));

                // Once solved, a restart puts the square back at the finish, still green.
                ChapterRun.Restart();
                maze = Part<M5LockMazeBase>("Maze");
                Assert.Equal(new Vector2(200, -200), maze.m_ItemImage.rectTransform.anchoredPosition);
                Assert.Same(maze.m_greenSprite, maze.m_ItemImage.sprite);
            }, (MissionName.Mission5, root =>
            {
                Bedroom(root);
                M5LockMazeBase maze = Scene.Ui("Maze", root, typeof(Image)).AddComponent<M5LockMazeBase>();
                maze.m_OpreationName = "M5Maze";
                // Three columns. Together with the nine cells of m_MazeInfos this gives a 3 × 3
                // grid.
                maze.m_ColDount = 3;
                maze.m_OffsetDis = new Vector2(100, 100);
                maze.m_InitIndex = 0;
                maze.m_FinishIndex = 8;
                // Cells 1, 3, 5 and 7 are the neighbours of centre cell 4. The maze test enters
                // the centre from cell 1.
                maze.m_moveIndex = new[] { 1, 3, 5, 7, 4 };
                // Each cell has four flags, one per arrow. Only cell 4 allows arrow 1 and only
                // cell 7 allows arrow 3, so the one path from the centre is 4 → 7 → 8.
                maze.m_MazeInfos = Enumerable.Range(0, 9).Select(i => new MazePointInfo { m_CanMove = new[] { false, i == 4, false, i == 7 } }).ToArray();
                maze.m_ItemImage = Img("Square", maze.transform);
                maze.m_greenSprite = Art("MazeGreen");
                maze.m_CenterRedGo = Scene.Ui("RedCentre", maze.transform);
                // With m_NeedToSet true, the arrows cannot be used until the item named by
                // m_SetItemName has been placed on m_SetTrigger.
                maze.m_NeedToSet = true;
                maze.m_SetItemName = "RENRINEX_RoomItem_Controller";
                maze.m_SetFloatingTextId = "Top4003";
                maze.m_SetTrigger = Scene.Ui("ControllerPlace", maze.transform, typeof(Image), typeof(Button)).GetComponent<Image>();
                maze.m_controllerObject = Scene.Ui("Controller", maze.transform);
                // Hidden at first. The four arrows are its children, so they show only with it.
                maze.m_controllerObject.SetActive(false);
                maze.m_Triggers = new Image[4];
                for (int i = 0; i < 4; i++)
                    maze.m_Triggers[i] = Scene.Ui("Arrow" + i, maze.m_controllerObject.transform, typeof(Image), typeof(Button)).GetComponent<Image>();
                Chapter.Button("MazeBtn", root.Find("MainPanel"), maze, "Btn_Open");
            }));
        }

        /// <summary>Once the parchment is used the needle runs; five thrusts through the pinholes sew the cloth, a thrust into the finger undoes the stitches.</summary>
        [Fact]
        public void NeedleSewsThroughThePinholesAndStartsAgainWhenItHitsTheFinger()
        {
            ChapterRun.Play(() =>
            {
                // The needle carries an M5StitchItem that receives the simulated collisions. Mend
                // is the button that thrusts it.
                M5StitchLock stitch = Part<M5StitchLock>("Stitch");
                RectTransform needle = stitch.m_StitchRectTran;
                Button mend = stitch.transform.Find("Mend").GetComponent<Button>();
                // A thrust clicks Mend, waits 0.2 s, reports a collision of the needle with the
                // named object, then waits 0.6 s for the needle to come back.
                void Thrust(string into) { Program.Click(mend.gameObject); Program.Wait(0.2f); Touch(stitch.m_StitchItem, "OnCollisionEnter2D", into); Program.Wait(0.6f); }

                Tap("MainPanel/StitchBtn");
                // Before the parchment is used the needle stays still, so its y is unchanged after
                // half a second.
                float y = needle.anchoredPosition.y;
                Program.Wait(0.5f);
                Assert.Equal(y, needle.anchoredPosition.y);
                Program.Click(ChapterRun.Now.transform.Find("MainPanel/Parchment").gameObject);
                Program.Wait(0.5f);
                Assert.True(DataMgr.IsDo("使用羊皮纸"));
                Assert.InRange(Math.Abs(needle.anchoredPosition.y - y), 50f, 70f);

                // After thrusts into two different pinholes, the second line is fully shown and
                // the needle is back at its start x of 214.
                Thrust("Pinhole1"); Thrust("Pinhole2");
                Program.Wait(0.5f);
                Assert.Equal(1f, stitch.m_Lines[1].color.a);
                Assert.Equal(214f, needle.anchoredPosition.x);
                Program.Click(mend.gameObject);
                Program.Wait(0.2f);
                // A thrust into the finger hides every line and grows at least one blood image
                // past scale 0.1.
                Touch(stitch.m_StitchItem, "OnCollisionEnter2D", "Finger");
                Program.Wait(0.2f);
                Assert.All(stitch.m_Lines, l => Assert.Equal(0f, l.color.a));
                Assert.Contains(stitch.m_Bloods, b => b.rectTransform.localScale.x > 0.1f);
                Program.Wait(0.5f);
                // One pinhole hit five times sews one line only; the sixth thrust starts over.
                for (int i = 0; i < 6; i++) Thrust("Pinhole1");
                Assert.False(DataMgr.IsDo("M5Stitch"));

                // Four different pinholes in a row are not enough, and the fifth one completes
                // M5Stitch.
                for (int i = 1; i <= 4; i++) Thrust("Pinhole" + i);
                Assert.False(DataMgr.IsDo("M5Stitch"));
                Thrust("Pinhole5");
                Program.Wait(0.5f);
                Assert.True(DataMgr.IsDo("M5Stitch"));
                Assert.All(stitch.m_Lines, l => Assert.Equal(1f, l.color.a));
                // When solved, every line is shown, the panel is closed and the needle stops
                // moving.
                Assert.False(stitch.gameObject.activeInHierarchy);
                y = needle.anchoredPosition.y;
                Program.Wait(0.5f);
                Assert.Equal(y, needle.anchoredPosition.y);
            }, (MissionName.Mission5, root =>
            {
                Bedroom(root);
                M5StitchLock stitch = Scene.Ui("Stitch", root, typeof(Image)).AddComponent<M5StitchLock>();
                stitch.m_OpreationName = "M5Stitch";
                stitch.m_StitchRectTran = (RectTransform)Scene.Ui("Needle", stitch.transform, typeof(Image)).transform;
                // Start x 214. The test expects the needle to return there after each thrust.
                stitch.m_StitchRectTran.anchoredPosition = new Vector2(214, 0);
                stitch.m_StitchItem = stitch.m_StitchRectTran.gameObject.AddComponent<M5StitchItem>();
                stitch.m_Lines = Enumerable.Range(1, 5).Select(i => Img("Line" + i, stitch.transform)).ToArray();
                stitch.m_Bloods = Enumerable.Range(1, 5).Select(i => Img("Blood" + i, stitch.transform)).ToArray();
                // The lines start invisible and the blood marks start at scale zero, so the
                // asserts on alpha and scale measure changes made by M5StitchLock.
                foreach (Image i in stitch.m_Lines) i.color = Color.clear;
                foreach (Image i in stitch.m_Bloods) i.rectTransform.localScale = Vector3.zero;
                stitch.mPanel = stitch;
                Chapter.Button("Mend", stitch.transform, stitch, "Btn_Mend");
                OperationItem parchment = Scene.Ui("Parchment", root.Find("MainPanel"), typeof(Image)).AddComponent<OperationItem>();
                parchment.m_OperationName = "使用羊皮纸";
                // The persistent listener makes the parchment's completion start the needle game.
                parchment.m_CompleteCall.m_CallBackEvent.AddPersistentListener(stitch, "CallStartGame");
                Chapter.Button("StitchBtn", root.Find("MainPanel"), stitch, "Btn_Open");
            }));
        }

        [Fact]
        public void WaterPipesOpenWhenEveryPipeIsTurnedStraight()
        {
            ChapterRun.Play(() =>
            {
                // Children 0 to 2 are the pipes that turn. Child 3 has no sprite and is expected
                // to ignore raycasts from the start.
                M5WaterPipeLock pipes = Part<M5WaterPipeLock>("Pipes");
                Transform[] turned = Enumerable.Range(0, 3).Select(i => pipes.transform.GetChild(i)).ToArray();
                // Counts the 90° clicks still needed to bring a pipe's z back to 0, for example z
                // 90 → 3, z 270 → 1, z 0 → 0. The loops below rely on this count dropping by one
                // with each click.
                int Turns(Transform p) => (4 - Mathf.RoundToInt(p.rotation.eulerAngles.z / 90) % 4) % 4;
                Assert.False(pipes.transform.GetChild(3).GetComponent<Image>().raycastTarget);
                Tap("MainPanel/PipesBtn");
                // Makes sure pipe 0 is not already straight, so that the last straightening click
                // is the one that solves the puzzle.
                if (Turns(turned[0]) == 0) Program.Click(turned[0].gameObject);
                Assert.NotEqual(0, Turns(turned[0]));
                // Straightens pipes 1 and 2. Pipe 0 still being turned keeps the lock shut.
                for (int i = 1; i < 3; i++)
                    for (int n = Turns(turned[i]); n > 0; n--) Program.Click(turned[i].gameObject);
                Assert.False(DataMgr.IsDo("M5WaterPipeLock"));
                while (Turns(turned[0]) > 1) Program.Click(turned[0].gameObject);
                Assert.False(DataMgr.IsDo("M5WaterPipeLock"));
                // The click that makes every pipe straight saves M5WaterPipeLock.
                Program.Click(turned[0].gameObject);
                Assert.True(DataMgr.IsDo("M5WaterPipeLock"));
                // Once solved, the turning pipes stop taking clicks.
                Assert.All(turned, p => Assert.False(p.GetComponent<Image>().raycastTarget));
            }, (MissionName.Mission5, root =>
            {
                Bedroom(root);
                M5WaterPipeLock pipes = Scene.Ui("Pipes", root).AddComponent<M5WaterPipeLock>();
                pipes.m_OpreationName = "M5WaterPipeLock";
                // Only the first three pipes get the Pipe sprite. The fourth stays empty.
                for (int i = 0; i < 4; i++) Img("Pipe" + i, pipes.transform).sprite = i < 3 ? Art("Pipe") : null;
                Chapter.Button("PipesBtn", root.Find("MainPanel"), pipes, "Btn_Open");
            }));
        }

        /// <summary>Held, the knobs turn the dial left or right; let go near each number of the code in turn, it opens; let go elsewhere, it starts over.</summary>
        [Fact]
        public void SafeDialOpensWhenLetGoAtEachNumberOfItsCodeInTurn()
        {
            ChapterRun.Play(() =>
            {
                M5SafeBox safe = Part<M5SafeBox>("Safe");
                // Both knobs are SafeBoxTouch objects. Hold presses one, waits, and releases it.
                GameObject left = safe.m_TouchItemLeft.gameObject, right = safe.m_TouchItemRight.gameObject;
                void Hold(GameObject knob, float seconds) { Pointer(knob, true); Program.Wait(seconds); Pointer(knob, false); }
                Tap("MainPanel/SafeBtn");

                // A short left hold ends away from the first number, so the first dot stays on
                // sprite 0 and the dial goes back to z 0.
                Hold(left, 0.25f);
                Assert.Same(safe.m_DotSprs[0], safe.m_DotImgs[0].sprite);
                Program.Wait(0.2f);
                Assert.Equal(0f, safe.m_Trans.eulerAngles.z, 1);
                // A 0.75 s left hold lands on the first number of the code and switches the first
                // dot to sprite 1.
                Hold(left, 0.75f);
                Assert.Same(safe.m_DotSprs[1], safe.m_DotImgs[0].sprite);
                Program.Wait(0.2f);
                // A short right hold after that misses the second number, so the first dot goes
                // off again and the box stays shut.
                Hold(right, 0.25f);
                Assert.Same(safe.m_DotSprs[0], safe.m_DotImgs[0].sprite);
                Assert.False(DataMgr.IsDo("M5SafeBox"));
                Program.Wait(0.2f);

                // The full code: left 0.75 s to the first number, then right 0.75 s to the second,
                // which saves M5SafeBox with the dial at z 60.
                Hold(left, 0.75f);
                Program.Wait(0.2f);
                Hold(right, 0.75f);
                Program.Wait(0.1f);
                Assert.True(DataMgr.IsDo("M5SafeBox"));
                Assert.Equal(60f, safe.m_Trans.eulerAngles.z, 1);
                // Once open, the dial no longer turns when held.
                Hold(left, 0.5f);
                Assert.Equal(60f, safe.m_Trans.eulerAngles.z, 1);
            }, (MissionName.Mission5, root =>
            {
                Bedroom(root);
                M5SafeBox safe = Scene.Ui("Safe", root, typeof(Image)).AddComponent<M5SafeBox>();
                safe.m_OpreationName = "M5SafeBox";
                // The two numbers of the code, in order: first with the left knob, then with the
                // right.
                safe.m_Key = new[] { 90, 270 };
                safe.m_Trans = (RectTransform)Scene.Ui("Dial", safe.transform, typeof(Image)).transform;
                safe.m_TouchItemLeft = Scene.Ui("Left", safe.transform, typeof(Image)).AddComponent<SafeBoxTouch>();
                safe.m_TouchItemRight = Scene.Ui("Right", safe.transform, typeof(Image)).AddComponent<SafeBoxTouch>();
                safe.m_DotSprs = new[] { Art("DotOff"), Art("DotOn") };
                safe.m_DotImgs = new[] { Img("Dot0", safe.transform), Img("Dot1", safe.transform) };
                // Every dot starts on sprite 0, the one the test treats as not yet matched.
                foreach (Image d in safe.m_DotImgs) d.sprite = safe.m_DotSprs[0];
                Chapter.Button("SafeBtn", root.Find("MainPanel"), safe, "Btn_Open");
            }));
        }

        /// <summary>
        /// The rotary phone: a wrong digit clears the number and is talked about; the right number opens it, and the view
        /// pans to the door, whose guard shows its box; both its screws out, the cover comes off; with the wire got, the maze shows.
        /// </summary>
        [Fact]
        public void PhoneDialledRightShowsTheDoorWhoseGuardOpensWithBothScrews()
        {
            ChapterRun.Play(() =>
            {
                M5Phone phone = Part<M5Phone>("Phone");
                M5DoorGuard guard = Part<M5DoorGuard>("DoorGuard");
                // The scroll content is panned to bring the door into view once the number is
                // right.
                RectTransform content = Part<M5PhoneFlow>("MainPanel/Flow").m_ScrollViewContent;
                // Dials the digit under hole n. While the dial turns, that hole ignores clicks,
                // and the 1.4 s wait lets it turn back.
                void Dial(int hole) { Program.Click(phone.m_Triggers[hole].gameObject); Assert.False(phone.m_Triggers[hole].raycastTarget); Program.Wait(1.4f); }
                Tap("MainPanel/PhoneBtn");

                // Holes 0 and 2 give 5 then 0, which already differs from the key 520. The number
                // is cleared, chat 3036 starts, and hole 0 can be clicked again.
                Dial(0); Dial(2);
                Assert.Equal("3036", ChapterRun.ChatNow());
                ChapterRun.EndChat();
                Assert.True(phone.m_Triggers[0].raycastTarget);
                // 5 and 2 are correct but incomplete. The third digit, 0, completes the key and
                // saves M6PhoneLock.
                Dial(0); Dial(1);
                Assert.False(DataMgr.IsDo("M6PhoneLock"));
                Dial(2);
                Assert.True(DataMgr.IsDo("M6PhoneLock"));
                Program.Wait(1.1f);
                // The door sits at x 800 in the content, so centring it puts the content at −800 +
                // Screen.width / 2, checked to whole units.
                Assert.Equal(-800f + Screen.width / 2, content.anchoredPosition.x, 0);
                Program.Wait(2.5f);
                // After the pan, the door guard opens with its box shown and its maze hidden,
                // followed by chat 5015.
                Assert.True(guard.gameObject.activeInHierarchy);
                Assert.True(guard.m_BoxGo.activeSelf && !guard.m_MazeGo.activeSelf);
                Assert.Equal("5015", ChapterRun.ChatNow());
                ChapterRun.EndChat();

                Window_Bag.GetWindow().GetItem("RENRINEX_RoomItem_Screwdriver");
                Program.Wait(0.5f);
                ChapterRun.Select("RENRINEX_RoomItem_Screwdriver");
                // The cover's Image is the one listed in m_HideImages, so its alpha shows whether
                // the cover is gone.
                Image cover = guard.screwOperation.GetComponent<Image>();
                // With the screwdriver selected, the left screw completes M6LeftScrew but the
                // cover stays.
                Program.Click(guard.transform.Find("LeftScrew").gameObject);
                Program.Wait(1.1f);
                Assert.True(DataMgr.IsDo(M5BedRoom.M6LeftScrew));
                Assert.Equal(1f, cover.color.a);
                // The right screw completes the second screw, after which the cover's own
                // operation completes and the cover fades to alpha 0.
                Program.Click(guard.transform.Find("RightScrew").gameObject);
                Program.Wait(1.1f);
                Assert.True(DataMgr.IsDo("螺丝拆完"));
                Assert.Equal(0f, cover.color.a);

                // The Get电线 flag is saved directly. Closing the pop-up and opening the guard again
                // then shows the maze in place of the box.
                DataMgr.SaveDo("Get电线");
                ChapterRun.ClosePop();
                Program.Click(ChapterRun.Now.transform.Find("MainPanel/DoorBtn").gameObject);
                Program.Wait(0.5f);
                Assert.True(guard.m_MazeGo.activeSelf && !guard.m_BoxGo.activeSelf);
            }, (MissionName.Mission5, root =>
            {
                Bedroom(root);
                Transform bed = root.Find("MainPanel");
                M5DoorGuard guard = Scene.Ui("DoorGuard", root, typeof(Image)).AddComponent<M5DoorGuard>();
                guard.m_BoxGo = Scene.Ui("Box", guard.transform);
                guard.m_MazeGo = Scene.Ui("Maze", guard.transform);
                guard.m_BoxGo.SetActive(false);
                guard.m_MazeGo.SetActive(false);
                guard.screwOperation = Scene.Ui("Cover", guard.transform, typeof(Image)).AddComponent<OperationItem>();
                guard.screwOperation.m_OperationName = "螺丝拆完";
                // Completing the cover's operation hides this Image, which the alpha checks above
                // rely on.
                guard.screwOperation.m_HideImages = new[] { guard.screwOperation.GetComponent<Image>() };
                foreach (string side in new[] { "Left", "Right" })
                {
                    OperationItem screw = Scene.Ui(side + "Screw", guard.transform, typeof(Image)).AddComponent<OperationItem>();
                    // The screw operations use M5BedRoom's constants. Each completion calls
                    // LeftScrewOver or RightScrewOver on the guard.
                    screw.m_OperationName = side == "Left" ? M5BedRoom.M6LeftScrew : M5BedRoom.M6RightScrew;
                    screw.m_NeedSelectItem = new NeedSelectItem { m_NeedSelectItemName = "RENRINEX_RoomItem_Screwdriver" };
                    screw.m_CompleteCall.m_CallBackEvent.AddPersistentListener(guard, side + "ScrewOver");
                }
                Chapter.Button("DoorBtn", bed, guard, "Btn_Open");

                M5PhoneFlow flow = Scene.Ui("Flow", bed).AddComponent<M5PhoneFlow>();
                flow.m_ScrollViewContent = (RectTransform)Scene.Ui("Content", bed).transform;
                flow.m_Door = Img("Door", flow.m_ScrollViewContent);
                // Door at x 800 and hidden. The expected pan target in the test comes from this
                // value.
                flow.m_Door.rectTransform.anchoredPosition = new Vector2(800, 0);
                flow.m_Door.gameObject.SetActive(false);
                flow.m_DoorDotPop = guard;

                M5Phone phone = Scene.Ui("Phone", root, typeof(Image)).AddComponent<M5Phone>();
                phone.m_OpreationName = "M6PhoneLock";
                phone.m_NoCluesTipID = "Top4003";
                // The key 520 matches m_buttonKey read in hole order: hole 0 is 5, hole 1 is 2,
                // hole 2 is 0.
                phone.m_Key = "520";
                phone.m_buttonKey = new[] { "5", "2", "0" };
                // One rotation value per hole, here all −200.
                phone.m_rotation = new[] { -200, -200, -200 };
                phone.m_keyImage = Img("Dial", phone.transform);
                phone.m_Triggers = Enumerable.Range(0, 3).Select(i => Scene.Ui("Hole" + i, phone.transform, typeof(Image), typeof(Button)).GetComponent<Image>()).ToArray();
                phone.m_PhoneCallFlow = flow;
                phone.m_DoorDotPop = guard;
                Chapter.Button("PhoneBtn", bed, phone, "Btn_Open");
            }));
        }

        [Fact]
        public void CardSlidesInAndOutWithEachTap()
        {
            ChapterRun.Play(() =>
            {
                // The card's picture starts at some x. The first tap is expected to slide it to 19
                // and the second back to −7, both checked to two decimals.
                RectTransform card = Part<M5SwichCard>("MainPanel/Card").m_Img.rectTransform;
                Tap("MainPanel/Card");
                Assert.Equal(19f, card.anchoredPosition.x, 2);
                Tap("MainPanel/Card");
                Assert.Equal(-7f, card.anchoredPosition.x, 2);
            }, (MissionName.Mission5, root =>
            {
                Bedroom(root);
                GameObject go = Scene.Ui("Card", root.Find("MainPanel"), typeof(Image), typeof(Button));
                M5SwichCard card = go.AddComponent<M5SwichCard>();
                card.m_Img = Img("Picture", go.transform);
                // The tap handler is on the card's own Button, so tapping "MainPanel/Card" calls
                // Btn_Swich.
                go.GetComponent<Button>().onClick.AddPersistentListener(card, "Btn_Swich");
            }));
        }

        /// <summary>
        /// The stove: each turn of the switch lights a stronger fire and sends the marker faster; the ball or the rope shown must
        /// be struck while the marker is in the circle, in the order 3 3 1 2 0 2 1 2 (3 is the rope); a wrong strike puts the fire out.
        /// </summary>
        [Fact]
        public void StoveOpensOnItsOrderStruckInTimeAndGoesOutOnAWrongStrike()
        {
            ChapterRun.Play(() =>
            {
                // The marker slides along the progress bar. A strike counts only while a CircleBox
                // trigger is inside it.
                M5GasCookerPanel stove = Part<M5GasCookerPanel>("Stove");
                M5CookeItem marker = stove.m5CookeItem;
                RectTransform markerRt = (RectTransform)marker.transform;
                // Strike index 3 clicks "Pull", the rope; 0 to 2 click the balls. With inCircle,
                // the trigger enters before the click and leaves after it.
                void Strike(int ball, bool inCircle = true)
                {
                    if (inCircle) Touch(marker, "OnTriggerEnter2D", "CircleBox");
                    Program.Click(stove.transform.Find(ball == 3 ? "Pull" : "Ball" + ball).gameObject);
                    if (inCircle) Touch(marker, "OnTriggerExit2D", "CircleBox");
                    Program.Wait(0.6f);
                }
                Tap("MainPanel/StoveBtn");

                // The first switch turn lights fire 0, shows the bar and asks for the rope (sprite
                // 3). At this level the marker moves 60 units in 0.5 s.
                Program.Click(stove.transform.Find("Switch").gameObject);
                Program.Wait(0.6f);
                Assert.True(stove.m_FireGo[0].activeSelf && stove.m_ProgressbarGo.activeSelf);
                Assert.Same(stove.m_BallSprs[3], stove.m_BallImage.sprite);
                float x = markerRt.anchoredPosition.x;
                Program.Wait(0.5f);
                Assert.Equal(x + 60, markerRt.anchoredPosition.x, 0);
                // A strike outside the circle puts the fire out, hides the bar and sends the
                // marker back to its start x of −320.
                Strike(3, inCircle: false);
                Program.Wait(0.6f);
                Assert.False(stove.m_ProgressbarGo.activeSelf || stove.m_FireGo[0].activeSelf);
                Assert.Equal(-320f, markerRt.anchoredPosition.x);

                Program.Click(stove.transform.Find("Switch").gameObject);
                Program.Wait(0.6f);
                // The first correct strike steps the fire up to level 1, and the fourth steps it
                // up to level 2.
                Strike(3);
                Assert.True(stove.m_FireGo[1].activeSelf);
                Strike(3); Strike(1); Strike(2);
                Assert.True(stove.m_FireGo[2].activeSelf);
                Strike(0);
                // The sixth strike of the order should be 2. Striking 1 puts out every fire and
                // leaves M5Stove unset.
                Strike(1);
                Program.Wait(0.6f);
                Assert.DoesNotContain(stove.m_FireGo, f => f.activeSelf);
                Assert.False(DataMgr.IsDo("M5Stove"));

                Program.Click(stove.transform.Find("Switch").gameObject);
                Program.Wait(0.6f);
                // c − '0' turns each digit character into its index, so "33120212" strikes the
                // rope twice, then 1, 2, 0, 2, 1, 2. The last correct strike saves M5Stove and
                // stops the marker.
                foreach (char c in "33120212") Strike(c - '0');
                Assert.True(DataMgr.IsDo("M5Stove"));
                x = markerRt.anchoredPosition.x;
                Program.Wait(0.5f);
                Assert.Equal(x, markerRt.anchoredPosition.x);
            }, (MissionName.Mission5, root =>
            {
                Bedroom(root);
                M5GasCookerPanel stove = Scene.Ui("Stove", root, typeof(Image)).AddComponent<M5GasCookerPanel>();
                Transform t = stove.transform;
                stove.m_OpreationName = "M5Stove";
                stove.m_Rope = (RectTransform)Scene.Ui("Rope", t).transform;
                stove.m_PotCover = (RectTransform)Scene.Ui("PotCover", t).transform;
                stove.m_FireGo = Enumerable.Range(1, 3).Select(i => Scene.Ui("Fire" + i, t)).ToArray();
                foreach (GameObject f in stove.m_FireGo) f.SetActive(false);
                // The switch button calls Btn_FireSwitch. Its RectTransform is stored as the
                // switch image.
                stove.m_FireSwitchImage = (RectTransform)Chapter.Button("Switch", t, stove, "Btn_FireSwitch").transform;
                stove.m_BallSprs = Enumerable.Range(0, 4).Select(i => Art("Ball" + i)).ToArray();
                stove.m_BallImage = Img("Wanted", t);
                stove.m_ProgressbarGo = Scene.Ui("Progress", t);
                stove.m_ProgressbarGo.SetActive(false);
                // The marker lives under the progress bar, so hiding the bar hides it too. Its
                // start is (−320, 4).
                stove.m5CookeItem = Scene.Ui("Marker", stove.m_ProgressbarGo.transform, typeof(Image)).AddComponent<M5CookeItem>();
                ((RectTransform)stove.m5CookeItem.transform).anchoredPosition = new Vector2(-320, 4);
                Img("CircleBox", stove.m_ProgressbarGo.transform);
                // Each ball button passes its index to Btn_BottomBallClick.
                for (int i = 0; i < 3; i++) Chapter.Button("Ball" + i, t, stove, "Btn_BottomBallClick", i);
                Chapter.Button("Pull", t, stove, "Btn_PullSwitch");
                Chapter.Button("StoveBtn", root.Find("MainPanel"), stove, "Btn_Open");
            }));
        }

        /// <summary>The coat hanger's tiles swap with a neighbour only; put in order they open it; left unsolved, they go back as they were.</summary>
        [Fact]
        public void HangerTilesSwapWithNeighboursOpenInOrderAndGoBackWhenLeftUnsolved()
        {
            ChapterRun.Play(() =>
            {
                M5CoatHanger hanger = Part<M5CoatHanger>("Hanger");
                // A swap is two clicks: the first selects a tile and the second picks the one to
                // exchange with.
                void Swap(int a, int b) { Program.Click(hanger.m_Triggers[a].gameObject); Program.Click(hanger.m_Triggers[b].gameObject); }
                string Shown() => string.Concat(hanger.m_Triggers.Select(t => t.sprite.name));
                Tap("MainPanel/HangerBtn");
                // The tiles open in m_MyKey order, 1 0 3 2.
                Assert.Equal("S1S0S3S2", Shown());

                // Selecting a tile shows its shadow at alpha 150/255, checked to three decimals.
                Program.Click(hanger.m_Triggers[0].gameObject);
                Assert.Equal(150 / 255f, hanger.m_Triggers[0].transform.Find("shadowImage").GetComponent<Image>().color.a, 3);
                // Tile 2 is not next to tile 0, so nothing moves and the selection's shadow is
                // cleared.
                Program.Click(hanger.m_Triggers[2].gameObject);
                Assert.Equal("S1S0S3S2", Shown());
                Assert.Equal(0f, hanger.m_Triggers[0].transform.Find("shadowImage").GetComponent<Image>().color.a);
                Swap(0, 1);
                Assert.Equal("S0S1S3S2", Shown());

                // Closed unsolved and opened again, the tiles are as they were, and only the full order opens it.
                ChapterRun.ClosePop();
                Tap("MainPanel/HangerBtn");
                Assert.Equal("S1S0S3S2", Shown());
                // Matching m_Key needs both pairs swapped. The first swap alone leaves
                // M5CoatHanger unset.
                Swap(2, 3);
                Assert.Equal("S1S0S2S3", Shown());
                Assert.False(DataMgr.IsDo("M5CoatHanger"));
                Swap(0, 1);
                Assert.Equal("S0S1S2S3", Shown());
                Assert.True(DataMgr.IsDo("M5CoatHanger"));
                // After a restart the solved order stays, and the layout's spacing drops from the
                // 10 set in the builder to 0.
                ChapterRun.Restart();
                hanger = Part<M5CoatHanger>("Hanger");
                Assert.Equal("S0S1S2S3", Shown());
                Assert.Equal(0f, hanger.ButtonObject.GetComponent<VerticalLayoutGroup>().spacing);
            }, (MissionName.Mission5, root =>
            {
                Bedroom(root);
                M5CoatHanger hanger = Scene.Ui("Hanger", root, typeof(Image)).AddComponent<M5CoatHanger>();
                hanger.m_OpreationName = "M5CoatHanger";
                hanger.m_Sprites = Enumerable.Range(0, 4).Select(i => Art("S" + i)).ToArray();
                hanger.m_Key = new[] { 0, 1, 2, 3 };
                // Shown order at the start. It is also the order the tiles go back to when closed
                // unsolved.
                hanger.m_MyKey = new[] { 1, 0, 3, 2 };
                hanger.ButtonObject = Scene.Ui("Tiles", hanger.transform, typeof(VerticalLayoutGroup));
                hanger.ButtonObject.GetComponent<VerticalLayoutGroup>().spacing = 10;
                hanger.m_Triggers = Enumerable.Range(0, 4).Select(i =>
                {
                    Image tile = Scene.Ui("Tile" + i, hanger.ButtonObject.transform, typeof(Image), typeof(Button)).GetComponent<Image>();
                    // Each tile gets a clear "shadowImage" child, which the selection shows and
                    // hides.
                    Img("shadowImage", tile.transform).color = Color.clear;
                    return tile;
                }).ToArray();
                Chapter.Button("HangerBtn", root.Find("MainPanel"), hanger, "Btn_Open");
            }));
        }

        /// <summary>Room 6 with its stage: drums, curtains, lights, the falling balls, the two ropes and the knife.</summary>
        static void Stage(Transform root)
        {
            Bedroom(root);
            // The room and the stage hold references to each other, and the stage starts hidden.
            M5Room6 room = Scene.Ui("Room6", root).AddComponent<M5Room6>();
            room.m_RoleState = new RoomRoleState { m_RoleGo = Scene.Ui("Role", room.transform) };
            M5StagePanel stage = Scene.Ui("Stage", root, typeof(Image)).AddComponent<M5StagePanel>();
            Transform t = stage.transform;
            stage.gameObject.SetActive(false);
            room.m_StagePanel = stage;
            stage.m_room6 = room;
            stage.m_Silhouette = Img("Silhouette", t);
            stage.m_Curtains = new[] { Img("CurtainLeft", t), Img("CurtainRight", t) };
            stage.m_Lamplights = new[] { Img("LampLeft", t), Img("LampRight", t) };
            stage.m_LamplightSprs = Enumerable.Range(0, 3).Select(i => Art("Lamp" + i)).ToArray();
            // The rope buttons pass 0 for left and 1 for right to Btn_PullRope. Both ropes stay
            // hidden until the drum game is won.
            stage.m_RopeLeft = (RectTransform)Chapter.Button("RopeLeft", t, stage, "Btn_PullRope", 0).transform;
            stage.m_RopeRight = (RectTransform)Chapter.Button("RopeRight", t, stage, "Btn_PullRope", 1).transform;
            stage.m_RopeLeft.gameObject.SetActive(false);
            stage.m_RopeRight.gameObject.SetActive(false);
            // The drums pass 0 and 1 to Btn_Drum. The tests strike only the first drum.
            stage.m_AnimDrum1 = Chapter.Button("Drum1", t, stage, "Btn_Drum", 0).gameObject.AddComponent<AnimBase>();
            stage.m_AnimDrum2 = Chapter.Button("Drum2", t, stage, "Btn_Drum", 1).gameObject.AddComponent<AnimBase>();
            stage.m_BallCollisionAnim = Scene.Ui("Hit", t).AddComponent<AnimBase>();
            stage.m_knifeAnim = Scene.Ui("Knife", t).AddComponent<AnimBase>();
            // A one-second clip whose event at 1 s calls AnimEnd on the knife. EndPuzzle is
            // expected only after that time.
            stage.m_knifeAnim.gameObject.AddComponent<Animation>().clip = new AnimationClip { length = 1f, events = new[] { new UnityEngine.AnimationEvent { functionName = "AnimEnd", time = 1f } } };
            stage.m_knifeAnim.gameObject.SetActive(false);
            stage.m_ProgressbarGo = Scene.Ui("Progress", t);
            stage.m_ProgressbarGo.SetActive(false);
            // The ball under the bar is the template. Falling balls are added beside it, which is
            // why the count subtracts one and the search excludes it.
            stage.m5CookeItem = Scene.Ui("Ball", stage.m_ProgressbarGo.transform, typeof(Image)).AddComponent<M5CookeItem>();
            stage.m5CookeItem.gameObject.SetActive(false);
            stage.m_Role = Scene.Ui("Singer", t, typeof(Image)).AddComponent<PlayFrameBySprites>();
            stage.m_Role.m_SpriteList = new[] { Art("Singer0"), Art("Singer1") };
            stage.m_Role.m_PlaySpd = 0.2f;
            stage.m_BackBtnGo = Scene.Ui("Back", t);
            stage.m_BackBtnGo.SetActive(false);
            stage.m_SkipBtn = Scene.Ui("Skip", t);
            stage.m_BigSceneRoleGo = Scene.Ui("SingerInRoom", room.transform);
            // The Badge object with GetBadge is what Chapter.TakeBadge acts on in the ending test.
            Scene.Ui("Badge", root).AddComponent<GetBadge>();
            Chapter.Button("GoRoom6", root.Find("MainPanel"), room, "Btn_Open");
            Chapter.Button("Back", room.transform, room, "Btn_BackBedRoom");
        }

        /// <summary>
        /// After its chat the stage plays three rounds of falling balls (5, 8, 12), each struck on the drum as it crosses the
        /// circle; a drum struck with no ball there fails the round and starts over; the third round won closes the curtains and
        /// shows the ropes.
        /// </summary>
        [Fact]
        public void StageDrumsWinThreeRoundsOfBallsAndAMissedBeatStartsOver()
        {
            ChapterRun.Play(() =>
            {
                // SayChat5014 is marked done in advance, so entering Room6 leads to the stage and
                // chat 5018.
                DataMgr.SaveDo("SayChat5014");
                M5StagePanel stage = Part<M5StagePanel>("Stage");
                Transform balls = stage.m_ProgressbarGo.transform;
                GameObject drum = stage.m_AnimDrum1.gameObject;
                Tap("MainPanel/GoRoom6");
                Program.Wait(1);
                Assert.True(stage.IsOpen);
                Assert.Equal("5018", ChapterRun.ChatNow());
                ChapterRun.EndChat();
                Program.Wait(2.1f);
                Assert.True(stage.m_ProgressbarGo.activeSelf);
                // The first round brings five balls. The −1 removes the template child from the
                // count.
                Assert.Equal(5, balls.childCount - 1);

                // Hitting the drum with no ball in the circle ends the round: the bar hides, chat
                // 5030 starts, and the bar returns 0.6 s after the chat.
                Program.Click(drum);
                Assert.False(stage.m_ProgressbarGo.activeSelf);
                Assert.Equal("5030", ChapterRun.ChatNow());
                ChapterRun.EndChat();
                Program.Wait(0.6f);
                Assert.True(stage.m_ProgressbarGo.activeSelf);

                int struck = 0;
                // Runs for at most 3600 frames of 1/60 s, stopping as soon as D5LastGameOk is
                // saved.
                for (int frame = 0; frame < 60 * 60 && !DataMgr.IsDo("D5LastGameOk"); frame++)
                {
                    // Picks the first live ball, skipping the template and any ball already marked
                    // IsFail.
                    M5CookeItem ball = balls.GetComponentsInChildren<M5CookeItem>().FirstOrDefault(b => b != stage.m5CookeItem && !b.IsFail);
                    if (ball == null) { Program.Wait(1 / 60f); continue; }
                    // Puts the ball in the circle and strikes. The struck ball is expected to be
                    // marked IsFail, which keeps it out of the next search.
                    Touch(ball, "OnTriggerEnter2D", "CircleBox");
                    Program.Click(drum);
                    Assert.True(ball.IsFail);
                    struck++;
                }
                // 25 is 5 + 8 + 12, one strike per ball over the three rounds.
                Assert.Equal(25, struck);
                // Right after the win there is no chat and the ropes are still hidden. Chat 5032
                // and both ropes come 3.5 s later, with the skip button hidden.
                Assert.Null(ChapterRun.ChatNow());
                Assert.False(stage.m_RopeLeft.gameObject.activeSelf);
                Program.Wait(3.5f);
                Assert.Equal("5032", ChapterRun.ChatNow());
                ChapterRun.EndChat();
                Assert.True(stage.m_RopeLeft.gameObject.activeSelf && stage.m_RopeRight.gameObject.activeSelf);
                Assert.False(stage.m_SkipBtn.activeSelf);
                // Winning the drums is not the end of the puzzle. EndPuzzle waits for a rope.
                Assert.False(DataMgr.IsDo("EndPuzzle"));
            }, (MissionName.Mission5, Stage));

            // Skipped while the curtains open, the game is won and no balls come.
            ChapterRun.Play(() =>
            {
                DataMgr.SaveDo("SayChat5014");
                M5StagePanel stage = Part<M5StagePanel>("Stage");
                Tap("MainPanel/GoRoom6");
                Program.Wait(1);
                ChapterRun.EndChat();
                // Called directly rather than clicked, since Skip has no button wired to it in
                // Stage.
                stage.Btn_Skip();
                Program.Wait(2.1f);
                Assert.True(DataMgr.IsDo("D5LastGameOk"));
                Assert.False(stage.m_ProgressbarGo.activeSelf);
            }, (MissionName.Mission5, Stage));
        }

        /// <summary>The rope pulled decides the ending: the left one lets the singer live, the right one brings the knife down and gives the badge; then the bed opens chapter 6.</summary>
        [Fact]
        public void TheRopePulledEndsTheChapterWithOrWithoutTheBadgeAndTheBedOpensChapter6()
        {
            // Marks the chat and the drum game as done, so entering Room6 goes straight to the two
            // ropes.
            void Ropes()
            {
                DataMgr.SaveDo("SayChat5014");
                DataMgr.SaveDo("D5LastGameOk");
                Tap("MainPanel/GoRoom6");
                Program.Wait(1);
                Assert.True(Part<M5StagePanel>("Stage").m_RopeLeft.gameObject.activeSelf);
            }

            ChapterRun.Play(() =>
            {
                M5StagePanel stage = Part<M5StagePanel>("Stage");
                Ropes();
                // The left rope leads to chat 5031 and ends the puzzle with the singer alive:
                // RoleDie6 stays false and EndPuzzle5 is stored as "1".
                Program.Click(stage.m_RopeLeft.gameObject);
                Program.Wait(0.6f);
                Assert.Equal("5031", ChapterRun.ChatNow());
                ChapterRun.EndChat();
                Assert.True(DataMgr.IsDo("M5StageOK") && DataMgr.IsDo("EndPuzzle"));
                Assert.Equal("1", GameDataManager.GetSetttingData("EndPuzzle5", ""));
                Assert.False(GameDataManager.GetData_Original("RoleDie6"));
                Assert.True(stage.m_BackBtnGo.activeSelf && stage.m_BigSceneRoleGo.activeSelf);
                // After the left ending, pulling the right rope does not bring out the knife.
                Program.Click(stage.m_RopeRight.gameObject);
                Program.Wait(2);
                Assert.False(stage.m_knifeAnim.gameObject.activeSelf);
            }, (MissionName.Mission5, Stage));

            ChapterRun.Play(() =>
            {
                M5StagePanel stage = Part<M5StagePanel>("Stage");
                Ropes();
                // The right rope shows the knife at once. EndPuzzle is saved only when its
                // one-second clip ends.
                Program.Click(stage.m_RopeRight.gameObject);
                Program.Wait(0.6f);
                Assert.True(stage.m_knifeAnim.gameObject.activeSelf);
                Assert.False(DataMgr.IsDo("EndPuzzle"));
                Program.Wait(1.1f);
                Assert.True(DataMgr.IsDo("EndPuzzle"));
                // This ending sets RoleDie6, gives badge 6, and hides the singer on the stage, in
                // the room, and as the room's role.
                Assert.True(GameDataManager.GetData_Original("RoleDie6"));
                Assert.True(GameDataManager.HaveBadge("6"));
                Assert.False(stage.m_Role.gameObject.activeSelf || stage.m_BigSceneRoleGo.activeSelf);
                Assert.False(Part<M5Room6>("Room6").m_RoleState.m_RoleGo.activeSelf);
                // Taking the badge leads to chat C5.
                Chapter.TakeBadge();
                Assert.Equal("C5", ChapterRun.ChatNow());
                ChapterRun.EndChat();

                Tap("Room6/Back");
                Program.Wait(1);
                // From the bedroom, the bed moves on to Mission6. After 12 s the last mission is
                // 6, and the common and bag windows are open.
                Program.Click(ChapterRun.Now.transform.Find("MainPanel/Bed").gameObject);
                Program.Wait(12);
                Assert.Equal(6, GameDataManager.LastMission);
                Assert.IsType<Mission6>(ChapterRun.Now);
                Assert.True(Window_Common.GetWindow().IsOpen && Window_Bag.GetWindow().IsOpen);
            }, (MissionName.Mission5, Stage), (MissionName.Mission6, root =>
            {
                // Mission6 only needs a bedroom panel as its UI scene for the move to finish.
                BedRoomBase bed = Scene.Ui("MainPanel", root).AddComponent<BedRoomBase>();
                root.gameObject.AddComponent<Mission6>().m_UIScene = bed;
            }));
        }
    }
}
