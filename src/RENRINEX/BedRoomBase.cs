/*
 * Drives the bedroom scene on top of MissionSceneBase. Init hands the serialized entry arrays to
 * the base init, sets the wake-up mask from the "OpenLight" flag and caches the transition image.
 * Open runs the ordered RoomOpenRun entries and may show an interstitial ad at most once per
 * chapter. SetActiveTrue applies the RoomOpenOper entries and restores the horizontal offset of
 * BedRoomContent that Close stores. Btn_BedClick plays the black-screen transition that advances
 * GameDataManager.LastMission and opens the next chapter; in debug builds a child button is also
 * wired to it.
 */
using EVVANOR;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace RENRINEX
{
    /// <summary>
    /// Serializable step of the bedroom's opening sequence. The m_RoomOpenRun array of these is
    /// passed to the base init during Init and to OpenRun on every Open.
    /// </summary>
    [Serializable]
    /// <summary>
    /// 进入房间 按顺序播放
    /// </summary>
    public class RoomOpenRun
    {
        public string m_Name;// 名字无实际作用

        [Header("执行前提条件/如果为空默认执行")]
        public string m_RunOperationName;//执行前提条件

        [Header("执行前提条件是否需要完成")]
        public bool m_IsRunOperationDo;//执行前提条件是否需要完成 true 需要完成才能进入 false 不需要完成即可进入

        [Header("操作保存")]
        public string m_OperationName;//完成操作后保存什么操作

        [Header("和BeginOperChat 2选1")]
        [Header("Tween先执行还是后执行")]
        public bool isTweenFirstRun = false; 
        public string m_BeginChatID;//开始对话 从ChatConfig.xml 查询

        public OperChat m_BeginOperChat;//开始对话2
        public Image[] m_ShowImages;//进入房间显示的图片
        public Image[] m_HideImages;//进入房间隐藏的图片
        public Image[] m_RayCastTrueImages;//进入房间可点击的图片
        public Image[] m_RayCastFalseImages;//进入房间不可点击的图片
        public GameObject[] m_ObjActiveTrue;//进入房间显示的物体
        public GameObject[] m_ObjActiveFalse;//进入房间隐藏的物体
        [Header("和EndOperChat 2选1")]
        public string m_EndChatID;//完成操作后的对话 无手动FALSE

        public OperChat m_EndOperChat;//完成操作后的对话2
    }

    /// <summary>
    /// Serializable entry for checks run whenever the room becomes active. The m_RoomOpenOper array
    /// goes to the base init during Init and to ActiveRun from SetActiveTrue.
    /// </summary>
    [Serializable]
    public class RoomOpenOper
    {
        public string m_Name;// 名字无实际作用
        [Header("执行前提条件/如果为空默认执行")]
        public string m_RunOperationName;//执行前提条件
        [Header("执行前提条件是否需要完成")]
        public bool m_IsRunOperationDo;//执行前提条件是否需要完成 true 需要完成才能进入 false 不需要完成即可进入
        [Header("操作保存")]
        public string m_OperationName;//完成操作后保存什么操作

        public GameObject[] m_ObjActiveTrue;//进入房间显示的物体
        public GameObject[] m_ObjActiveFalse;//进入房间隐藏的物体
    }

    /// <summary>
    /// 房间基类
    /// </summary>
    public class BedRoomBase : MissionSceneBase
    {
        /// <summary>
        /// Hidden when the "OpenLight" operation is saved. Otherwise Init reads a CanvasGroup from
        /// it, so the object must carry one.
        /// </summary>
        [Header("起床气的黑色遮罩")]
        public GameObject m_BackMaskGo;//起床气的黑色遮罩
        [Header("Init之后调用初始化 Init")]
        public GameBase[] m_AfterInit;//Init之后调用初始化

        [Header("进入房间全部检测执行")]
        public RoomOpenOper[] m_RoomOpenOper;//进入房间全部检测执行
        [Header("进入房间顺序执行能执行的第一个")]
        public RoomOpenRun[] m_RoomOpenRun;//开始时播放

        /// <summary>
        /// Passed to OpenRun together with m_RoomOpenRun on every Open. It is protected, so derived
        /// rooms can assign it before opening.
        /// </summary>
        protected Action<RoomOpenRun> OnRoomOpenRunCallBack;//开始动作完成的CallBack

        /// <summary>
        /// Filled in Init from a child named TransitionImg. If that child is absent it stays null,
        /// and Btn_BedClick only logs and skips the image.
        /// </summary>
        private Image m_TransitionImg;//转换动画

        public override void Init()
        {
            base.Init();
            init(m_AfterInit, m_RoomOpenRun, m_RoomOpenOper);

            // If the light operation is saved, the mask is switched off. If not, its CanvasGroup
            // alpha is forced to 1 so the dark overlay starts fully opaque.
            if (DataMgr.IsDo("OpenLight"))//如果已经打开灯光设备
            {
                if (m_BackMaskGo != null)//关闭起床气UI
                {
                    m_BackMaskGo.SetActive(false);
                }
            }
            else
            {
                if (m_BackMaskGo != null)
                {
                    m_BackMaskGo.GetComponent<CanvasGroup>().alpha = 1;//打开起床气UI
                }
            }

            if (transform.Find("TransitionImg") != null)
            {
                m_TransitionImg = transform.Find("TransitionImg").GetComponent<Image>();//获取转换动画
            }
        }

        void Start()
        {
            // Only in debug builds: an optional child button named DugGoNextMission is revealed
            // and calls Btn_BedClick, skipping straight to the next chapter.
            if (GameDataManager.IsDubug)
            {
                Transform debugNextMission = transform.Find("DugGoNextMission");//开发者工具 进入下一章            
                if (debugNextMission != null)
                {
                    debugNextMission.GetComponent<Button>().onClick.AddListener(Btn_BedClick);
                    debugNextMission.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// 打开房间时会调用open 方法
        /// </summary>
        public override void Open()
        {
            base.Open();
            OpenRun(m_RoomOpenRun, OnRoomOpenRunCallBack);

            if (!GameDataManager.IsReview)//如果不是审核
            {
                // The chapter index is the current mission enum value. The flag key makes the ad
                // play at most once per chapter: chapter 3 uses "BedRoomInterstitialAd_Day3" and
                // is skipped once that bool is saved. Chapter 0 never shows one.
                int id = (int)(MissionManager.Instance.m_NowMissionName);
                var adName = "BedRoomInterstitialAd_Day" + id;

                if (id > 0 && !DataMgr.GetBool(adName) && AdManager.Instance.IsInterAdOk(ADTYPE.A_Auto))//如果不是第0章/章节广告没播放/插屏广告可用
                {
                    AdManager.Instance.ShowInterstitialAd(ADTYPE.A_Config);//播放插屏广告
                    GameAnalysis.Event_InterstitialAd("BedRoom_Day" + id);//广告统计
                    // The flag is saved right after the show call, without waiting for the ad to
                    // close.
                    DataMgr.SaveBool(adName, true);//设置章节广告播放完成
                }
            }


        }

        /// <summary>
        /// 卡顿解决方法
        /// </summary>
        public override void SetActiveTrue()
        {
            base.SetActiveTrue();
            // The RoomOpenOper entries are applied on every activation, and then the horizontal
            // offset saved by Close is restored.
            ActiveRun(m_RoomOpenOper);

            // BedRoomPosY holds the content's anchored x written by Close. Only a saved value of 1
            // or more is applied. A value of 0 or below leaves the content where it is.
            int posY = DataMgr.BedRoomPosY;
            if (posY<1)
            {
                var canvas = GameObject.Find("BedRoomContent");
                if (canvas != null)
                {
                    RectTransform rectTransform = canvas.GetRectTransform();
                    if (rectTransform != null)
                    {
                        Vector2 v2 = rectTransform.anchoredPosition;
                        rectTransform.anchoredPosition = v2;
                    }
                }
            }
            else
            {
                var canvas = GameObject.Find("BedRoomContent");
                if (canvas != null)
                {
                    RectTransform rectTransform = canvas.GetRectTransform();
                    if (rectTransform != null)
                    {
                        Vector2 v2 = rectTransform.anchoredPosition;
                        v2.x = posY;
                        rectTransform.anchoredPosition = v2;
                    }
                }
            }
        }

        public override void Close()
        {
            // The content is found by name across the scene, so while the room is still shown; if it
            // is absent nothing is saved and the last value stays.
            var canvas = GameObject.Find("BedRoomContent");
            if (canvas != null)
            {
                RectTransform rectTransform = canvas.GetRectTransform();
                if (rectTransform!=null)
                {
                    // The float x is truncated toward zero when stored, so 412.7 is saved as 412.
                    DataMgr.BedRoomPosY = (int)rectTransform.anchoredPosition.x;
                }
            }

            base.Close();
        }

        /// <summary>
        /// 点击床 进入下一章
        /// </summary>
        public virtual void Btn_BedClick()
        {
            // Timeline: fade to black over 1.5 s, then close the windows and show the sprite for
            // the finished chapter. bgm3 starts after 1 s, the black fades out over 3 s, then a 2
            // s hold. A second fade to black over 1 s, carrying the next day's text, covers the
            // chapter switch.
            UIRoot.Instance.ShowBlack(1.5f, () =>//显示黑色遮罩
            {
                Window_Common.CloseWindow();//关闭公共窗口
                Window_Bag.CloseWindow();//关闭背包窗口

                // In review mode the chapter never advances; the game goes back to the start
                // screen instead.
                if (GameDataManager.IsReview)//如果是审核
                {
                    GameManager.Instance.BackToStart();//返回开始界面
                    UIRoot.Instance.HideBlackEx(2f, null);//隐藏黑色遮罩
                    return;
                }

                if (m_TransitionImg==null)
                {
                    Debug.Log("TransitionImg is NULL");
                }

                // The sprite name uses LastMission before the increment, so leaving chapter 2
                // loads "Transition2". It is loaded even when m_TransitionImg is null.
                Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.renrinex_textures, "Transition" + GameDataManager.LastMission);//加载资源
                if (m_TransitionImg != null)
                {
                    m_TransitionImg.sprite = sprite;//赋值转换动画
                    ExtendClass.SetActive(m_TransitionImg, true);//设置为显示
                }

                DelayStart(1f, () =>
                {
                    SoundManager.Instance.PlayBGM(SoundName.bgm3);
                });

                UIRoot.Instance.HideBlackEx(3, () => //隐藏黑色遮罩
                {
                    DelayStart(2f, () =>
                    {
                        // The day text is built when ShowBlack is called, before the increment.
                        // With LastMission 2 it shows the "day3" text, then LastMission becomes 3
                        // and that mission opens.
                        UIRoot.Instance.ShowBlack(1f, () =>//显示黑色遮罩
                        {
                            // The increment happens only under the second black screen, so the
                            // switch is hidden. GetMissionDatas then loads data for the new index.
                            GameDataManager.LastMission++;//下一章
                            GameDataManager.GetMissionDatas(GameDataManager.LastMission);//重置数据

                            GameAnalysis.Umeng_Event(String.Format("Passage_{0}_successful",GameDataManager.LastMission));//统计完成章节

                            // The bag is reset only if its window already exists; OpenWindow below
                            // shows it either way.
                            if (Window_Bag.GetWindow() != null)
                            {
                                Window_Bag.GetWindow().ResetBagInfo();//重置背包数据
                            }
                            
                            Window_Common.OpenWindow();//显示
                            Window_Bag.OpenWindow();//显示
                            MissionManager.Instance.OpenMission((MissionName)GameDataManager.LastMission);//打开章节
                            UIRoot.Instance.HideBlackEx(1f, null);//隐藏黑色遮罩

                            SoundManager.Instance.PlayBGM(SoundName.bgm2, true);

                        }, LanguageManager.GetText("day" + (GameDataManager.LastMission + 1)));//日期文本
                    });
                });
            }, "");

        }
    }
}
