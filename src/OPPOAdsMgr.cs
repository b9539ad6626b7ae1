using EVVANOR;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// OPPO广告统一风格：
///     退出游戏按键调用：ExitGame
///
///     isReady广告加载完成：IsInterAdReady
///
///     show展示广告：ShowInterstitialAd方法
///     广告内点击下载按钮  跳转到下载请求url（手机市场）
///
///     CSJClick广告点击：-
///
///     close广告关闭：EVVANOR.EventCenter.SendEvent(EVVANOR.EventCenterName.InterstitialClose);
///
///     adFailed广告请求出错回调：
///             广告位ID为空时：
///             系统不支持此功能时：
///             非插屏广告调用插屏广告请求或者显示：
///             传入Activity为空时：this.mInteractionAD为unll时
///             请求广告：
///             3秒间隔内调用请求或者显示广告弹出：-
/// </summary>
public class OPPOAdsMgr : AdBase
{
    #region 回调外部接口

    private static OPPOAdsMgr Instance;
    private static AndroidJavaClass androidCall;

    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
#if !UNITY_EDITOR && UNITY_ANDROID
        if (Instance == null)
        {
            androidCall = new AndroidJavaClass("com.mobadb.mpaydemo.AndroidCallUnity");
            androidCall.CallStatic("initGameCallBack");

            Instance = CreateObj<OPPOAdsMgr>(adType, ref dic);
        }
#endif
    }

    //初始化
    public override void Init()
    {
    }

    public override void RetryInitSdk()
    {
#if !UNITY_EDITOR && UNITY_ANDROID
        androidCall.CallStatic("InitGame");
#endif
    }

    #endregion 回调外部接口

    #region OPPO回调接口

    /// <summary>
    /// 插页广告关闭回调
    /// </summary>
    private void InterstitialClose(string str)
    {
        EventCenter.SendEvent(EventCenterName.InterstitialClose, null);
    }

    /// <summary>
    /// 激励广告发放奖励回调
    /// </summary>
    private void RewardCallBack(string flag)
    {
        EventCenter.SendEvent(EventCenterName.RewardComplete, null);
        EventCenter.SendEvent(EventCenterName.RewardClose, null);
    }

    /// <summary>
    /// 初始化回调
    /// </summary>
    private void InitCallBack(string str)
    {
        IsInitOk = true;
    }

    #endregion OPPO回调接口
}
