/*
 * Three tests on the shared game: the back key passing through the channel's exit to
 * Application.wantsToQuit, a tower-lock disc dragged between pegs in a layout built in code, and
 * the timing of AnimBase's end callback. Each test builds or hooks its own objects and removes
 * them at the end, because later tests run in the same scene.
 */
using System;
using System.Collections.Generic;
using RENRINEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    [Collection("game")]
    public class InputAndAnimationTests
    {
        public InputAndAnimationTests(GameFixture game) { }

        /// <summary>The back key goes down, then up: the channel's exit is asked, agreed, and the game asks to quit (the test answers no).</summary>
        [Fact]
        public void BackKeyExitsThroughTheChannel()
        {
            int quits = 0;
            // Counts quit requests and returns false, so the game keeps running for later tests.
            Func<bool> refuse = () => { quits++; return false; };
            Application.wantsToQuit += refuse;
            try
            {
                // Waits one frame first to prove nothing asks to quit before the key is pressed.
                Program.Wait(0.1f);
                Assert.Equal(0, quits);
                Input.PressKey(KeyCode.Escape);
                // Half a second lets the key's down and up frames and the channel's exit answer
                // run.
                Program.Wait(0.5f);
                Assert.Equal(1, quits);
                Assert.False(Application.IsQuitRequested);
            }
            finally { Application.wantsToQuit -= refuse; }
        }

        /// <summary>A disc of the tower lock, built as its scene holds it, dragged from the first peg onto the second.</summary>
        [Fact]
        public void DraggedTowerDiscLandsOnThePegItIsDroppedOn()
        {
            GameObject root = Scene.Ui("Hanoi");
            LockHanoiTowerBase tower = root.AddComponent<LockHanoiTowerBase>();
            tower.m_OpreationName = "TestHanoiDrag";
            tower.m_Infos = new LockHaoiTowerInfo[3];
            for (int i = 0; i < 3; i++)
            {
                RectTransform peg = (RectTransform)Scene.Ui("Peg" + i, root.transform).transform;
                // The pegs sit at x = -200, 0 and 200, each 100 by 200, so the drop point below
                // lands inside the middle peg.
                peg.anchoredPosition = new Vector2(-200 + 200 * i, 0);
                peg.sizeDelta = new Vector2(100, 200);
                // Only the third peg holds a key, {0, 1}; the first two have empty keys.
                tower.m_Infos[i] = new LockHaoiTowerInfo { m_VerticalLayout = peg, m_Key = i == 2 ? new[] { 0, 1 } : new int[0], m_MyKey = new List<HanoiTowerPart>() };
            }
            tower.m_Parts = new HanoiTowerPart[2];
            for (int i = 0; i < 2; i++)
            {
                HanoiTowerPart part = Scene.Ui("Disc" + i, tower.m_Infos[0].m_VerticalLayout, typeof(LayoutElement), typeof(HanoiTowerPart)).GetComponent<HanoiTowerPart>();
                part.m_Key = i;
                part.m_Lock = tower;
                tower.m_Parts[i] = part;
                // Both discs start on the first peg in order 0 then 1, and the test treats disc 1
                // as the top one.
                tower.m_Infos[0].m_MyKey.Add(part);
            }
            // Init runs only after the pegs and discs are assigned, since it works from them.
            tower.Init();

            HanoiTowerPart top = tower.m_Parts[1];
            // Drags from the disc's own position to the middle peg's center.
            Scene.Drag(top.gameObject, top.transform.position, tower.m_Infos[1].m_VerticalLayout.position);

            Assert.Equal(new[] { tower.m_Parts[0] }, tower.m_Infos[0].m_MyKey);
            Assert.Equal(new[] { top }, tower.m_Infos[1].m_MyKey);
            Assert.Equal(1, top.m_ColIndex);
            Assert.Same(tower.m_Infos[1].m_VerticalLayout, top.transform.parent);
            // The operation is not marked done, since the discs have not reached the keyed third
            // peg.
            Assert.False(DataMgr.IsDo(tower.m_OpreationName));
            UnityEngine.Object.Destroy(root);
        }

        /// <summary>AnimBase plays its clip and its callback runs when the clip's AnimEnd event fires at the clip's end.</summary>
        [Fact]
        public void AnimationEndEventRunsThePlayCallback()
        {
            GameObject go = new GameObject("Anim");
            Animation anim = go.AddComponent<Animation>();
            // A one-second clip whose AnimEnd event fires at its end.
            anim.clip = new AnimationClip { length = 1f, events = new[] { new UnityEngine.AnimationEvent { functionName = "AnimEnd", time = 1f } } };
            AnimBase animBase = go.AddComponent<AnimBase>();
            int ended = 0;
            animBase.PlayAnim(() => ended++);
            Program.Wait(0.9f);
            // At 0.9 s the event has not fired; after 1.1 s it has fired once, and a second later
            // it has still fired only once.
            Assert.Equal(0, ended);
            Program.Wait(0.2f);
            Assert.Equal(1, ended);
            Program.Wait(1f);
            Assert.Equal(1, ended);
            UnityEngine.Object.Destroy(go);
        }
    }
}
