/*
 * Runs the first-play tutorial for this bedroom scene. Open registers OpenRunCallBack, which
 * computes the visible width of the long background. While GameDataManager.IsGuidOK is false, it
 * also locks touch and starts Guide1 after half a second. Guide1 through Guide8 form a chain: each
 * step shows a chat or scrolls the background, then places a guide click on a target. The callback
 * passed to that click starts the next step. Guide8's callback sets IsGuidOK, so later opens skip
 * the tutorial.
 */
using DG.Tweening;
using UnityEngine;

namespace RENRINEX
{
    public class M0MainPanel : BedRoomBase
    {
        public RectTransform m_ScrollViewContent;
        public RectTransform m_Chair; //草垫
        public RectTransform m_Closet; //衣柜
        public RectTransform m_WaterBottle; //瓶子
        public RectTransform m_Key; //钥匙
        public RectTransform m_DoorUseKey; //卧室门

        public override void Open()
        {
            // Assigned before base.Open so the base already holds the callback when opening runs.
            OnRoomOpenRunCallBack = new System.Action<RoomOpenRun>(OpenRunCallBack);
            base.Open();
        }

        /// <summary>
        /// Visible width of the background in 640-high design units. OpenRunCallBack replaces the
        /// default on every open, and the guide scrolls use it to centre their targets.
        /// </summary>
        private float w = 1386.0f;

        private void OpenRunCallBack(RoomOpenRun info)
        {
            Debug.Log("OpenRunCallBack");

            // h is the scale from a 640-pixel design height to the real screen, and dividing the
            // screen width by it gives the width in design units. Example: a 1920×1080 screen
            // gives h = 1.6875 and w ≈ 1137.8.
            float h = Screen.height / 640.0f;
            w = Screen.width / h; //固定计算出图片显示宽度，这张图属于长图，宽度不够显示不完整，需要移动图片

            // The tutorial starts only while the guide flag is unset. Clearing tips and blocking
            // touch keeps the player from acting before the first chat appears.
            if (!GameDataManager.IsGuidOK)
            {
                TipManager.Instance.ClearData();
                CanUITouch = false; //点击事件禁止

                GameAnalysis.SetHXPoint("ShowGuide", 0);

                DelayStart(0.5f, () =>
                {
                    CanUITouch = true;
                    // 开始播放对话
                    Guide1();
                });
            }
        }

        private void Guide1()
        {
            StartChat1("T1", () =>
            {
                CanUITouch = false; //点击事件禁止
                Vector2 ui = GameBase.UIPointConvert(Window_Common.GetWindow().m_TipBtnRt);
                UIRoot.Instance.m_Guide.InitClick(ui, 60, "Guide0", () =>
                {
                    CanUITouch = true;

                    Window_AlreadyBuyTip win = Window_AlreadyBuyTip.OpenWindow();
                    Vector2 ui2 = GameBase.UIPointConvert(win.m_FirstBuyRt);
                    UIRoot.Instance.m_Guide.InitClick(ui2, 60, "Guide01", () => { }, 0);
                    // Clearing m_CloseCall inside its own handler means the rest of the tutorial
                    // is started only by the first close of that window.
                    win.m_CloseCall = () =>
                    {
                        Window_AlreadyBuyTip.GetWindow().m_CloseCall = null;

                        StartChat1("T2", () =>
                        {
                            CanUITouch = false; //点击事件禁止
                             //椅子的位置
                            Vector2 ui = GameBase.UIPointConvert(m_Chair, m_ScrollViewContent);
                            // Scrolls the content so the chair's x, converted into content space,
                            // lands at half the visible width, which centres it. Example: a chair
                            // at x = 900 with w = 1137.8 gives an anchor x of -900 + 568.9 =
                            // -331.1. Touch stays blocked until the one-second tween completes.
                            m_ScrollViewContent.DOAnchorPosX(-ui.x + w / 2, 1).SetEase(Ease.InOutSine).OnComplete(() =>
                            {
                                CanUITouch = true;
                                Vector2 ui = GameBase.UIPointConvert(m_Chair);
                                UIRoot.Instance.m_Guide.InitClick(ui, 60, "Guide1", () =>
                                {
                                    Guide2();
                                }, 0);
                            });

                        });
                    };
                }, 0);
            }, true);
        }

        private void Guide2()
        {
            CanUITouch = false; //点击事件禁止
            // Uses the same centring scroll as for the chair, this time on the closet, before
            // pointing at the chair item in the bag.
            Vector2 ui = GameBase.UIPointConvert(m_Closet, m_ScrollViewContent);
            m_ScrollViewContent.DOAnchorPosX(-ui.x + w / 2, 1).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                CanUITouch = true;
                //玩家得到草垫，然后打开草垫
                BagItem item;
                // The chair item must already be in the bag at this point; its screen position
                // becomes the guide target.
                Bag.GetItem("RENRINEX_RoomItem_Chair", out item);
                Vector2 ui = GameBase.UIPointConvert(item.transform);
                UIRoot.Instance.m_Guide.InitClick(ui, 60, "Guide2", () =>
                {
                    Guide3();
                }, 0);

            });
        }

        private void Guide3()
        {
            StartChat1("T3", () =>
            {
                Vector2 ui = GameBase.UIPointConvert(m_Closet);
                UIRoot.Instance.m_Guide.InitClick(ui, 60, "Guide3", () =>
                {
                    Guide4();
                }, 0);
            }, true);
        }

        private void Guide4()
        {
            //点瓶子
            Vector2 ui = GameBase.UIPointConvert(m_WaterBottle);
            UIRoot.Instance.m_Guide.InitClick(ui, 60, "Guide4", () =>
            {
                Guide5();
            }, 0);
        }

        private void Guide5()
        {
            StartChat1("T4", () =>
            {
                CanUITouch = false; //点击事件禁止
                // Touch stays blocked for 0.1 s before the key hint appears. After the key is
                // clicked, a further one-second lock comes before Guide6.
                DelayStart(0.1f, () =>
                {
                    Vector2 ui = GameBase.UIPointConvert(m_Key);
                    UIRoot.Instance.m_Guide.InitClick(ui, 60, "Guide5", () =>
                    {
                        CanUITouch = false;
                        DelayStart(1, () =>
                        {
                            CanUITouch = true;
                            Guide6();
                        });
                    }, 0);
                });
            }, true);
        }

        private void Guide6()
        {
            StartChat1("T5", () =>
            {
                //钥匙图标
                BagItem item2;
                Bag.GetItem("RENRINEX_RoomItem_DoorKey3", out item2);
                Vector2 ui = GameBase.UIPointConvert(item2.transform);
                UIRoot.Instance.m_Guide.InitClick(ui, 60, "Guide2", () =>
                {
                    Guide7();
                }, 0);
            }, true);
        }

        private void Guide7()
        {
            Vector2 ui = GameBase.UIPointConvert(m_DoorUseKey);
            UIRoot.Instance.m_Guide.InitClick(ui, 60, "Guide7", () =>
            {
                Guide8();
            }, 0);
        }

        private void Guide8()
        {
            Vector2 ui = GameBase.UIPointConvert(m_DoorUseKey);
            // The final click target is shifted by (40, 103) from the door's converted position.
            ui -= new Vector2(40, 103);
            UIRoot.Instance.m_Guide.InitClick(ui, 60, "Guide8", () =>
            {
                // Setting the flag here stops OpenRunCallBack from restarting the tutorial. It
                // also stops Mission0.Init from clearing the tutorial's items and keys.
                GameDataManager.IsGuidOK = true;
                GameAnalysis.SetHXPoint("CloseGuide", 0);
            }, 0);
        }
    }
}
