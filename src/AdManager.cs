using EVVANOR;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 广告管理中心
/// </summary>
public class AdManager : MonoBehaviour
{
    /// <summary>  开关  右上角方块广告  </summary>
    public bool m_IsRewardRing;
    /// <summary>  右上角插屏广告开关  </summary>
    public bool m_IsInterstitial;
    /// <summary>  触发放激励回调执行队列  </summary>
    private Queue<Action> callbackQueue = new Queue<Action>();

    private bool isBannerShow = false;
    /// <summary>
    /// Stays false until the countdown in Update expires, then stays true until
    /// ShowInterstitialAd_WaitTime consumes it.
    /// </summary>
    private bool isInterstitialWaitTimeOK = false;

    /// <summary>
    /// Replaced on every ShowRewardAd or ShowRewardAdConfig call and cleared by ShowRewardAd2,
    /// so a reward from that call runs no earlier callback.
    /// </summary>
    private Action<bool> OnAdRewarded;  //本次任务成功后的回调函数
    private Action OnAdInterstitialClose;//插页回调
    /// <summary>
    /// Static, so any script can subscribe without holding the instance; it runs on the main thread
    /// from Update.
    /// </summary>
    public static Action OnRewardClose; //激励广告关闭
    public static Action OnAdClose;     //插页广告和激励关闭共用回调

    //will reset after show and close ad ,wati time
    private float waitTime = 5;
    /// <summary>
    /// Init sets the countdown and its reset value from the ad config's InterstitialAdTime, so the
    /// first timed interstitial is allowed that many seconds after creation.
    /// </summary>
    private float interstitialAdWaitTime = 180;

    private AdCtr m_AdCtr;

    #region  单例，可继承

    public static AdManager Instance { get; private set; }

    /// <summary>
    /// Needs a scene object named "EVVANOR" as parent; without it only a warning is logged and
    /// Instance stays null.
    /// </summary>
    public static void Create()
    {
        GameObject obj = GameObject.Find("EVVANOR");
        if (obj != null)
        {
            // The new object is parented under EVVANOR, and Instance is set before Init so code
            // reached from Init can already see it.
            Instance = new GameObject(typeof(AdManager).Name) { transform = { parent = obj.transform } }.AddComponent<AdManager>();
            Instance.Init();
        }
        else
        {
            Debug.LogWarning("====== new AdManager error! =========");
        }
    }
    #endregion
    private void Init()
    {
        isInterstitialWaitTimeOK = false;
        // The native callback receiver is created before the controller, so it exists before any
        // ad network starts loading.
        NativeCallBack.Create();
        AdRandomCtr.InitRandomConfig();
        SetInterstitialAdWaitTime(AdRandomCtr.InterstitialAdWaitTime);
        m_AdCtr = new AdCtr();
        m_AdCtr.Init();
        EventCenter.AddEvent(this, EventCenterName.RewardComplete, new System.Action<object>(OnRewardComplete));
        EventCenter.AddEvent(this, EventCenterName.RewardClose, new System.Action<object>(OnAdRewardClose));
        EventCenter.AddEvent(this, EventCenterName.InterstitialClose, new System.Action<object>(OnInterstitialClose));
    }

    /// <summary>
    /// 重新初始化sdk
    /// </summary>
    public void RetryInitSdk()
    {
        if (m_AdCtr != null)
        {
            m_AdCtr.RetryInitSdk();
        }
    }

    #region 插页间隔倒计时

    //设置插页广告等待时间间隔N秒，不传参数时默认180
    public void SetInterstitialAdWaitTime(float t = 180)
    {
        // Sets both the running countdown and the reset value, so SetInterstitialAdWaitTime(60)
        // gives a 60 second gap between timed interstitials.
        interstitialAdWaitTime = waitTime = t;
    }

    //重置插页广告等待时间
    public void ResetInterstitialAdWaitTime()
    {
        // Restarts the countdown from the full interval but does not clear a flag that is already
        // true.
        interstitialAdWaitTime = waitTime;
    }

    #endregion 插页间隔倒计时

    private void Update()
    {
        // The countdown is frozen while the flag is true, and resumes only after a timed show
        // clears it.
        if (interstitialAdWaitTime > 0 && !isInterstitialWaitTimeOK)
        {
            interstitialAdWaitTime -= Time.deltaTime;
            // Any overshoot is dropped: with 0.01 seconds left and a 0.016 second frame, the next
            // countdown starts at the full waitTime.
            if (interstitialAdWaitTime < 0)
            {
                interstitialAdWaitTime = waitTime;
                isInterstitialWaitTimeOK = true;
            }
        }

        // Drains every queued callback on the main thread; a callback that enqueues another one
        // also runs within this same frame.
        while (callbackQueue.Count > 0)
        {
            callbackQueue.Dequeue()();
        }

        if (m_AdCtr != null)
        {
            m_AdCtr.Update();
        }
    }

    #region 横幅

    /// <summary>
    /// 横幅是否准备好
    /// </summary>
    /// <returns></returns>
    public bool IsBannerReady()
    {
        if (m_AdCtr == null)
        {
            return false;
        }

        return m_AdCtr.IsBannerReady();
    }

    /// <summary>
    /// 显示横幅
    /// </summary>
    public void ShowBannerAd()
    {
        Debug.Log("====显示 底部横条广告====");
        if (m_AdCtr != null)
        {
            m_AdCtr.ShowBannerAd();
        }

        // Recorded as shown even when the controller is null.
        isBannerShow = true;
    }

    /// <summary>
    /// 隐藏横幅
    /// </summary>
    public void HideBannerAd()
    {
        Debug.Log("====隐藏 底部横条广告====");
        isBannerShow = false;
        if (m_AdCtr != null)
        {
            m_AdCtr.HideBannerAd();
        }
    }

    #endregion 横幅

    #region 中间方块

    /// <summary>
    /// 中间方形 是否准备好
    /// </summary>
    /// <returns></returns>
    public bool IsCubeReady()
    {
        if (m_AdCtr == null)
        {
            return false;
        }

        return m_AdCtr.IsCubeReady();
    }

    /// <summary>
    /// 显示中间方形
    /// </summary>
    public void ShowClueAd()
    {
        Debug.Log("====显示 中间方形广告====");
        if (m_AdCtr != null)
        {
            m_AdCtr.ShowClueAd();
        }
    }

    /// <summary>
    /// 隐藏中间方块
    /// </summary>
    public void HideClueAd()
    {
        Debug.Log("====隐藏 中间方形广告====");
        if (m_AdCtr != null)
        {
            m_AdCtr.HideClueAd();
        }
    }

    #endregion 中间方块

    #region 插页广告

    /// <summary>
    /// 可以展示插屏广告
    /// </summary>
    public bool IsInterAdOk(ADTYPE adtype = ADTYPE.A_Auto)
    {
        if (m_AdCtr == null)
        {
            return false;
        }

        return m_AdCtr.IsInterAdReady(adtype);
    }

    /// <summary>
    /// 插页等待时间是否ok
    /// </summary>
    /// <returns></returns>
    public bool IsInterAd_WaitTimeOk()
    {
        // Only checks the flag and does not consume it; the flag is cleared only by
        // ShowInterstitialAd_WaitTime.
        bool isOk = false;

        if (isInterstitialWaitTimeOK)
        {
            isOk = IsInterAdOk(ADTYPE.A_Auto);
        }
        else
        {
            Debug.Log("====插页剩余等待时间==== " + interstitialAdWaitTime);
        }

        return isOk;
    }

    /// <summary>
    /// 有等待时间显示插页广告
    /// </summary>
    /// <param name="closeCallBack"></param>
    public void ShowInterstitialAd_WaitTime(Action closeCallBack = null)
    {
        if (isInterstitialWaitTimeOK)
        {
            // The flag is cleared before the show, so if no ad is ready the caller still waits a
            // full interval before the next try.
            isInterstitialWaitTimeOK = false;
            ShowInterstitialAd(closeCallBack);
        }
        else
        {
            Debug.Log("====插页剩余等待时间====" + interstitialAdWaitTime);
        }
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    /// <param name="adtype"></param>
    public void ShowInterstitialAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
        // Clears any callback left by an earlier show, so a later close event does not run a stale
        // callback.
        OnAdInterstitialClose = null;
        if (m_AdCtr != null)
        {
            m_AdCtr.ShowInterstitialAd(adtype);
        }
    }

    /// <summary>
    /// 显示插屏广告
    /// </summary>
    /// <param name="closeCallBack"></param>
    /// <param name="adtype"></param>
    public void ShowInterstitialAd(Action closeCallBack, ADTYPE adtype = ADTYPE.A_Auto)
    {
        OnAdInterstitialClose = closeCallBack;
        if (m_AdCtr != null)
        {
            m_AdCtr.ShowInterstitialAd(adtype);
        }
    }

    #endregion 插页广告

    #region 激励广告

    /// <summary>
    /// 激励广告是否ok
    /// </summary>
    /// <returns>是否准备好</returns>
    public bool IsRewardAdOk(ADTYPE adtype = ADTYPE.A_Auto)
    {
        bool isOk = false;
        if (m_AdCtr != null)
        {
            isOk = m_AdCtr.IsRewardAdReady(adtype);
        }
        return isOk;
    }

    /// <summary>
    /// 显示激励广告并设置奖励回调
    /// </summary>
    /// <param name="action">回调函数</param>
    /// <param name="adtype"></param>
    public void ShowRewardAd(Action<bool> action, ADTYPE adtype = ADTYPE.A_Auto)
    {
        // Stored before the show so a reward event that arrives during display finds it.
        OnAdRewarded = action;
        if (m_AdCtr != null)
        {
            m_AdCtr.ShowRewardAd(adtype);
        }
    }

    /// <summary>
    /// 显示策略管理器配置的激励广告,区别：ShowRewardAd在激励广告未展示时，会暂停游戏
    /// </summary>
    /// <param name="action"></param>
    public void ShowRewardAdConfig(Action<bool> action)
    {
        OnAdRewarded = action;
        if (m_AdCtr != null)
        {
            m_AdCtr.ShowRewardAdConfig();
        }
    }

    /// <summary>
    /// 显示激励广告,不带回调
    /// </summary>
    public void ShowRewardAd2()
    {
        OnAdRewarded = null;
        if (m_AdCtr != null)
        {
            m_AdCtr.ShowRewardAd();
        }
    }

    #endregion 激励广告

    #region  全屏视频广告

    /// <summary>
    /// 全屏视频广告
    /// </summary>
    public void ShowFullScreenVideoAd()
    {
        if (m_AdCtr != null)
        {
            m_AdCtr.ShowFullScreenVideoAd();
        }
    }

    /// <summary>
    /// 全屏视频广告是否准备好
    /// </summary>
    /// <returns></returns>
    public bool IsFullScreenVideoAdReady()
    {
        if (m_AdCtr == null)
        {
            return false;
        }

        return m_AdCtr.IsFullScreenVideoAdReady();
    }

    #endregion 全屏视频广告

    #region  信息流模板广告

    /// <summary>
    /// 显示信息流模板广告
    /// </summary>
    /// <param name="adtype"></param>
    public void ShowExpressFeedAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
        if (m_AdCtr != null)
        {
            m_AdCtr.ShowExpressFeedAd(adtype);
        }
    }

    /// <summary>
    /// 隐藏信息流模板广告
    /// </summary>
    public void HideExpressFeedAd()
    {
        if (m_AdCtr != null)
        {
            m_AdCtr.HideExpressFeedAd();
        }
    }

    /// <summary>
    /// 信息流模板广告是否准备好
    /// </summary>
    /// <param name="adtype"></param>
    /// <returns></returns>
    public bool IsExpressFeedReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        if (m_AdCtr == null)
        {
            return false;
        }

        return m_AdCtr.IsExpressFeedReady(adtype);
    }

    #endregion  信息流模板广告

    /// <summary>
    /// 可以退出游戏的时候调用，用于OPPO游戏退出弹出广告，目前不用
    /// </summary>
    /// <returns></returns>
    public bool CanShowPause()
    {
        return true;
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitGame()
    {
        if (m_AdCtr != null)
        {
            m_AdCtr.OnExitGame();
        }
    }

    /// <summary>
    /// 激励广告发放奖励回调
    /// </summary>
    /// <param name="obj"></param>
    private void OnRewardComplete(object obj)
    {
        // Enqueued rather than run here, so game code runs in Update on the main thread whatever
        // thread sent the event.
        callbackQueue.Enqueue(() =>
        {
            Debug.Log("====:激励发放奖励回调! " + (OnAdRewarded != null ? "有回调调函数" : "无回调函数"));
            if (OnAdRewarded != null)
            {
                OnAdRewarded(true);
            }
        });
    }

    /// <summary>
    /// 激励广告关闭回调
    /// </summary>
    /// <param name="obj"></param>
    private void OnAdRewardClose(object obj)
    {
        Debug.Log("====:激励广告关闭回调!");
        // The screen-specific close callback runs first, then the shared OnAdClose.
        callbackQueue.Enqueue(() =>
        {
            if (OnRewardClose != null)
            {
                OnRewardClose();
            }
            AdClose();
        });
    }

    /// <summary>
    /// 插页广告关闭回调
    /// </summary>
    /// <param name="obj"></param>
    private void OnInterstitialClose(object obj)
    {
        Debug.Log("====:插页广告关闭回调!");
        // OnAdInterstitialClose is read when the queued action runs, not when the event arrives.
        callbackQueue.Enqueue(() =>
        {
            if (OnAdInterstitialClose != null)
            {
                OnAdInterstitialClose();
            }

            AdClose();
        });
    }


    private void AdClose()//激励广告和插页广告共用广告关闭回调
    {
        if (OnAdClose != null)
        {
            OnAdClose();
        }
    }

    private void AdLog(string str)
    {
        Debug.Log(str);
    }
}
