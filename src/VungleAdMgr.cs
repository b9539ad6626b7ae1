/*
 * Reward and interstitial ad manager whose readiness checks always return false. Its load, pause
 * and event-setup methods do nothing. ShowRewardAd only stores the caller's callback in the shared
 * static OnAdRewarded, replacing any earlier one.
 */
using System;
using System.Collections.Generic;
using EVVANOR;
using UnityEngine;

/// <summary>
///Vungle广告
/// </summary>
public class VungleAdMgr : AdBase
{
    public static VungleAdMgr Instance;
    public static Action<bool> OnAdRewarded;
    private bool isRewardAdOk = false;
    private bool isLoading = false;

    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
    }

    public override void Init()
    {
        // Init resets both flags, so the instance starts as neither ready nor loading.
        isRewardAdOk = false;
        isLoading = false;
    }

    /// <summary>
    /// 初始化事件处理
    /// </summary>
    private void initializeEventHandlers()
    {
    }


    void loadAdReward()
    {
    }

    public static bool IsRewardAdOk()
    {
        return false;
    }

    public static bool IsInterAdOk()
    {
        return false;
    }

    /// <summary>
    /// 展示奖励广告
    /// </summary>
    /// <param name="onAdRewarded"></param>
    public static void ShowRewardAd(Action<bool> onAdRewarded)
    {
        OnAdRewarded = onAdRewarded;
    }

    public static void ShowIntertertalAd()
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
    }
}
