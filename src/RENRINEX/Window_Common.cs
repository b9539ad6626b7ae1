/*
 * Runs the game's HUD: a tap marker on empty screen space, the skip, reset, store, setting and
 * help buttons, a bag slide toggle, and a free-gold button that pays through rewarded video ads.
 * Each frame, Update checks for taps. Once server time is known, it also restores the free ad
 * count and the ad lock counter when their stored timestamps are reached. The free-gold flow runs
 * through Window_CW: Btn_FreeGold shows either the countdown dialog or a confirm whose Yes calls
 * LoakAd. The skip and reset buttons run callbacks that ShowSkipBtn and ShowResetBtn set and the
 * Hide methods clear.
 */
using DG.Tweening;
using RENRINEX;
using EVVANOR;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace RENRINEX
{
public class Window_Common : WindowBase
{
	public Image m_SkipImage;                 //按钮图片
	public Text m_SkipText;				 //按钮文字
	public RectTransform m_ClickEffectTrans; //点击点

    public Text m_DayText;
    public Text m_TestText;


    //============================存档界面上移效果===============
    public RectTransform m_TopRt;      //包裹  
    private bool isBagShow = true;    //是否展示背包

    public RectTransform m_TipBtnRt;        //入场券按钮
    public GameObject m_LuckBtnGo;
    public Image m_FreeGoldGo;

    /// <summary>
    /// Built once in Init with auto-kill off, so each tap replays the same sequence instead of
    /// making a new tween.
    /// </summary>
    private Sequence m_ClickTweener;
    private string m_MissionNameID;
    private Action m_SkipCallBack;
    private int m_SkipNum;

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        //点击点逻辑
        m_ClickTweener = DOTween.Sequence()
            .Append(m_ClickEffectTrans.DORotate(new Vector3(0, 0, -360), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.OutSine)).
            Insert(0.1f, m_ClickEffectTrans.DOScale(Vector3.zero, 0.4f)).
            Insert(0.1f, m_ClickEffectTrans.GetComponent<Image>().DOFade(0, 0.4f)).SetAutoKill(false);     //点击点
        // The marker spins -360° over 0.5s; from 0.1s it also scales to zero and fades to alpha 0
        // over 0.4s, so all parts end at 0.5s. Complete jumps to that end state, so the marker is
        // invisible until the first tap.
        m_ClickTweener.Complete();
    }

    private void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            ShowClickEffect();
        }

        if (Tools.IsGetServerTime())
        {
            //刷新的广告视频
            if (GameDataManager.FreeAdCount <= 0)
            {
                // The count is restored once the current timestamp reaches LastWatchAdTime, the
                // unlock time set when the count ran out.
                if ((int)Tools.GetNowTimeStamp() - GameDataManager.LastWatchAdTime >= 0)
                {
                    GameDataManager.ResetFreeAdCount();
                }
            }

            //重置检测几次视频后要求领取人物头像限制
            if (GameDataManager.TTAdLockCount >=10)
            {
                // Once 10 or more ads have been counted, the counter goes back to zero when the
                // timestamp reaches TTAdLockCountResetTime.
                if ((int)Tools.GetNowTimeStamp() - GameDataManager.TTAdLockCountResetTime >= 0)
                {
                    GameDataManager.TTAdLockCount = 0;
                }
            }
        }
    }


    //测试点击特效
    public void ShowClickEffect()
    {
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = Input.mousePosition;
        List<RaycastResult> raycastResults = new List<RaycastResult>();
        UIRoot.Instance.m_GraphicRaycast.Raycast(eventData, raycastResults);
        // Any UI graphic under the pointer stops the marker, so it appears only on taps that miss
        // the UI.
        if (raycastResults.Count > 0)
        {
            return;
        }

        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Z is set to 0 so the marker sits on the 2D plane whatever depth the camera has.
        pos.z = 0;
        m_ClickEffectTrans.position = pos;
        // Restart rewinds and replays the sequence, so a new tap cuts off a marker that is still
        // animating.
        m_ClickTweener.Restart(true);
    }


    public void RefreshName(MissionBase Mission)
    {
        // The mission's enum value is raised by 150 and the MissionName with that value is stored
        // by its name. For example, value 4 maps to the member with value 154, or to the text
        // "154" if no member has that value.
        MissionName target = (MissionName)((int)Mission.m_MissionName + 150);
        m_MissionNameID = target.ToString();
    }

    public void RefreshLanguageText()
    {
        // Only language codes 1, 2 and 6 change the free-gold sprite. Any other value keeps the
        // sprite that is already set.
        m_SkipText.SetText(TextID.BtnSkip);
        //免费金币按钮切换
        if (GameDataManager.Language == 1)
        {
            m_FreeGoldGo.SetSprite("FreeGoldCN");
        }
        else if (GameDataManager.Language == 2)
        {
            m_FreeGoldGo.SetSprite("FreeGoldEN");
        }
        else if (GameDataManager.Language == 6)
        {
            m_FreeGoldGo.SetSprite("FreeGoldJP");
        }
    }

    /// <summary>
    /// 要传进具体的次数
    /// </summary>
    /// <param name="SkipCallBack"></param>
    public void ShowSkipBtn(int SkipNum, Action SkipCallBack)
    {
        m_SkipText.enabled = m_SkipImage.enabled = true;
        m_SkipCallBack = SkipCallBack;
        // SkipNum is later passed to ShowSkipConfirm as the gold cost of skipping.
        m_SkipNum = SkipNum;
    }
     
    public void HideSkipBtn()
    {
        m_SkipText.enabled = m_SkipImage.enabled = false;
        // With the callback cleared, Btn_Skip does nothing when pressed. m_SkipNum keeps its old
        // value.
        m_SkipCallBack = null;
    }

    public Image m_ResetImage;
    public GameObject m_DebugBtn;

    Action m_ResetCallBack;
    private bool isDoMove;
    public void ShowResetBtn(Action resetCallBack)
    {
	    m_ResetImage.gameObject.SetActive(true);
	    m_ResetCallBack = resetCallBack;
    }

    public void HideReset()
    {
		m_ResetImage.gameObject.SetActive(false);
		m_ResetCallBack = null;
    }
    #region 各种Btn

    public void Btn_Help()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Window_AlreadyBuyTip.OpenWindow();
    }

    //跳过按钮
    public void Btn_Skip()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        if (m_SkipCallBack != null)
        {
            // Skipping is not immediate: it goes through the confirm dialog, which checks gold and
            // charges m_SkipNum when Yes is pressed.
            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowSkipConfirm(m_SkipNum, m_SkipCallBack);
        }
    }



    //重置按钮
    public void Btn_Reset()
	{
		SoundManager.Instance.PlayEffect(SoundName.button);
		if (m_ResetCallBack != null)
		{
			m_ResetCallBack();
		}
	}

    /// <summary>
    /// 显示     隐藏背包
    /// </summary>
    public void Btn_ShowHideBag()
    {
        // isBagShow changes on every press, even when there is no bag window or its slide is
        // skipped because one is already running.
        if (isBagShow)
        {
            var bag = Window_Bag.GetWindow();
            if (bag != null)
            {
               // isDoMove stops a second slide from starting while one is running. OnComplete
               // clears it after 0.3s.
               if(!isDoMove)
                {
                    isDoMove = true;
                    (bag.transform as RectTransform).DOAnchorPosX(160, 0.3f).OnComplete(() => { isDoMove = false; });
                }
               
            }
            // When hiding, the top bar moves up 120 whether or not a bag window exists.
            m_TopRt.DOAnchorPosY(120, 0.3f);
            isBagShow = false;
        }
        else
        {
            //让背包活动区缓慢出现
            var bag = Window_Bag.GetWindow();
            if (bag != null)
            {
                if (!isDoMove)
                {
                    isDoMove = true;
                    (bag.transform as RectTransform).DOAnchorPosX(0, 0.3f).OnComplete(() => { isDoMove = false; });
                }
                // Unlike the hide branch, the top bar moves back only when a bag window exists.
                m_TopRt.DOAnchorPosY(0, 0.3f);
            }
            isBagShow = true;
        }

    }

    //商店按钮
    public void Btn_Store()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
    }

    //返回UI按钮
    public void Btn_BackToStart()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
		WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
    }

	public void Btn_PanelClose()
	{
		SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePanel();
    }

    public void Btn_PopClose()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        MissionManager.Instance.ClosePop();
    }

    #endregion

    public override void Open()
    {
        base.Open();
        //第几天
        m_DayText.text = string.Format(LanguageManager.GetText("New6"), GameDataManager.LastMission);
        m_TestText.text = "";



        //判断一下是不是Gp或者Ios平台就更换按钮
        if (Tools.IsGooglePlayOrIOS())
        {
            // On Google Play or iOS the lucky button is hidden and the free-gold button shown. On
            // other platforms both keep the state set in the scene.
            m_LuckBtnGo.SetActive(false);
            m_FreeGoldGo.SetActive(true);
        }
        // Runs on each open, so the free-gold sprite matches the current language.
        RefreshLanguageText();

        //DEBUG信息
        if (GameDataManager.IsDubug)
        {
            m_DebugBtn.SetActive(true);
        }
        else
        {
            m_DebugBtn.SetActive(false);
        }
    }

    /// <summary>
    /// 点击打开幸运卡界面按钮
    /// </summary>
    public void Btn_OpenLucky()
    {
        SoundManager.PlayClickEffect();
        WindowManager.Instance.OpenWindow<Window_Lucky>(WindowName.Window_Lucky);
    }

    /// <summary>
    /// 点击免费金币按钮
    /// </summary>
    public void Btn_FreeGold()
    {
        // When the free ads are used up, the countdown is shown instead. That needs server time;
        // without it only the connection-failed message appears.
        if (GameDataManager.FreeAdCount <= 0)
        {
            //得到服务器时间
            if (!Tools.IsGetServerTime())
            {
                var tip = Window_CW.OpenWindow();
                tip.ShowConnectionFailed();    //网络连接失败
                return;
            }
            var cw = Window_CW.OpenWindow();
            //点击界面任意处不关闭窗口
            cw.IsClickMaskClose = false;
            // EndTimeLockAd sets its own texts and OK-only mode on the open dialog and starts the
            // per-frame countdown.
            cw.EndTimeLockAd();
            return;
        }
        //弹出提示广告消息
        {
            var cw = Window_CW.OpenWindow();
            //点击界面任意处不关闭窗口
            cw.IsClickMaskClose = false;
            // OpenCWYesNo clears the callbacks, so the texts and callbacks below must come after
            // it.
            cw.OpenCWYesNo();
            cw.m_CWTitleText.SetText("205");
            string s = string.Format(LanguageManager.GetText("New13"), 1);
            cw.m_CWContent.text = s;

            cw.m_CWYesText.SetText("215");
            cw.m_CWNoText.SetText("203");

            cw.m_YesCallback = () =>
            {
                LoakAd();
            };
            cw.m_CancelCallback = () =>
            {
                //点击取消的话
                return;
            };
        }
    }


    /// <summary>
    /// 触发视频广告
    /// </summary>
    void LoakAd()
    {
        // With IsBuyFree, 1 gold is given directly, with no ad and without using up FreeAdCount.
        if (GameManager.Instance.IsBuyFree)
        {
            GameDataManager.Gold += 1;
            string text = LanguageManager.GetText("110").Replace("[num]", "1");
            UIRoot.Instance.ShowFloatingText(text);

        }
        else
        {
            GameAnalysis.Umeng_Event("Video_of_gold");
            //DEBUG情况下直接增加
            if (GameDataManager.IsDubug)
            {
                // Debug mode skips the ad but still uses up a free view, and sets the unlock time
                // when the count reaches zero, in the same way as LoakAdAddGold.
                GameDataManager.FreeAdCount -= 1;
                string text = LanguageManager.GetText("110").Replace("[num]", "1");
                UIRoot.Instance.ShowFloatingText("Debug:" + text + "-剩余次数:" + GameDataManager.FreeAdCount);
                if (GameDataManager.FreeAdCount <= 0)
                {
                    GameDataManager.LastWatchAdTime = (int)Tools.GetAfterTime(12);      //12小时
                }
            }
            else
            {
                // A view is used up only when an ad reports ready. Otherwise a message is shown
                // and FreeAdCount stays the same.
                if (AdManager.Instance.IsRewardAdOk())
                {
                    LoakAdAddGold();
                }
                else
                {
                    //提示没有广告
                    UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("108"));
                }
            }
        }
    }


    void LoakAdAddGold()
    {
        // The count drops before the ad result is known, and the reward callback gives the coin
        // only when isSuc reports success.
        GameDataManager.FreeAdCount -= 1;
        AdManager.Instance.ShowRewardAdConfig((isSuc) =>
        {
            GameAnalysis.Event_Video("免费金币");
            GameAnalysis.Umeng_Event("Encourage_video_advertising_display");
            if (isSuc)
            {
                GameDataManager.Gold += 1;
                string text = LanguageManager.GetText("110").Replace("[num]", "1");
                UIRoot.Instance.ShowFloatingText(text);
            }
        });

        // Runs right after the ad is requested, not in the callback, so the ad's result does not
        // affect it. For example, a count of 1 drops to 0 here and the unlock time is set, which
        // Update later checks against the current timestamp.
        if (GameDataManager.FreeAdCount <= 0)
        {
            GameDataManager.LastWatchAdTime = (int)Tools.GetAfterTime(12);      //12小时
        }
    }


    public void Btn_ShowDebugPanel()
    {
        DebugPanel.ShowDebugPanel();
    }



    public static Window_Common OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
    }

    public static Window_Common GetWindow()
    {
        return WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
    }

    public static void CloseWindow()
    {
        WindowManager.Instance.CloseWindow(WindowName.Window_Common, false);
    }
}
}
