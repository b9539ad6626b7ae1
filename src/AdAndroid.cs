/*
 * Forwards each ad call to a static method of the Java class named in Init, through
 * AndroidJavaClass. Every method checks the platform first, so outside Android readiness queries
 * return false and show or hide calls do nothing. The adtype arguments are never passed to Java,
 * so the native side picks which ad to use.
 */
using UnityEngine;
using EVVANOR;


/// <summary>
/// App Lovin 广告
/// </summary>
public class AdAndroid : IAdInterface
{
    /// <summary>
    /// Assigned only by the two-argument Init, so on Android that Init must run before any other
    /// call here.
    /// </summary>
    AndroidJavaClass androidCall;
    string javaClass = "";


    /// <summary>
    /// Off Android this returns null without creating the Java class, so a caller that stores the
    /// result gets null there. On Android it calls the Java init with the JSON config and returns
    /// this.
    /// </summary>
    public AdAndroid Init(string jsonConfig, string androidJavaClass)
    {
        javaClass = androidJavaClass;

        if (Application.platform != RuntimePlatform.Android)
        {
            return null;
        }
        androidCall = new AndroidJavaClass(javaClass);
        androidCall?.CallStatic("init", jsonConfig);
        return this;
    }

    /// <summary>
    /// The interface's parameterless Init does nothing; setup happens only in the two-argument
    /// overload.
    /// </summary>
    public void Init()
    {

    }


    /// <summary>
    /// 重试初始化SDK
    /// </summary>
    public void RetryInitSdk()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        // The bool returned by the Java method is discarded.
        androidCall.CallStatic<bool>("retryInitSdk");
    }

    #region banner
    /// <summary>
    /// banner是否加载
    /// </summary>
    /// <returns></returns>
    public bool IsBannerReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        bool result = false;
        // JNI looks the method up by name and return type when this line runs, so a mismatch with
        // the Java class shows up only at that point, as an exception.
        result = androidCall.CallStatic<bool>("isBannerReady");
        return result;
    }

    /// <summary>
    /// banner加载一个
    /// </summary>
    public void ShowBannerAd(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showBanner");
    }

    /// <summary>
    /// banner隐藏
    /// </summary>
    public void HideBannerAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("hideBanner");
    }
    #endregion

    #region 方形Cube

    public bool IsCubeReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        bool result = false;

        result = androidCall.CallStatic<bool>("isCubeReady");
        return result;
    }

    public void ShowClueAd(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showCube");
    }

    public void HideClueAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("hideCube");
    }
    #endregion

    #region 插页广告

    public bool IsInterAdReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        bool result = false;
        result = androidCall.CallStatic<bool>("isInterstitialReady");
        return result;
    }

    public bool IsInterAd_WaitTimeReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        // Nothing in Java backs the wait-time interstitial: it always reports not ready, and its
        // show call does nothing.
        return false;
    }

    public void ShowInterstitialAd_WaitTime(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {

    }

    public void ShowInterstitialAd(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showInterteristal");
    }
    #endregion
    #region 激励广告
    public bool IsRewardAdReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        bool result = false;
        result = androidCall.CallStatic<bool>("isRewardVideoReady");

        return result;
    }

    public void ShowRewardAd(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showRewardVideo");

    }

    public void ShowRewardAdConfig()
    {
        // ShowRewardAdConfig and ShowRewardAd2 both end in the same showRewardVideo call as
        // ShowRewardAd.
        this.ShowRewardAd(EVVANOR.ADTYPE.A_Auto);
    }

    public void ShowRewardAd2()
    {
        this.ShowRewardAd(EVVANOR.ADTYPE.A_Auto);
    }
    #endregion
    #region 全屏
    /// <summary>
    /// Unlike the other queries, the full-screen pair takes no adtype argument at all.
    /// </summary>
    public bool IsFullScreenVideoAdReady()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        bool result = false;
        result = androidCall.CallStatic<bool>("isFullScreenVideoReady");
        return result;
    }

    public void ShowFullScreenVideoAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showFullScreenVideo");
    }
    #endregion


    #region Pangle广告 普量 GroMore 三方聚合 暂时只接入了穿山甲
    public void ShowExpressFeedAd(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("showExpressFeedAd");
    }
    public void HideExpressFeedAd()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        androidCall.CallStatic("hideExpressFeedAd");
    }
    public bool IsExpressFeedReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        bool result = false;
        result = androidCall.CallStatic<bool>("isExpressFeedReady");
        return result;
    }
    #endregion

    #region 扣量策略
    public void OnExitGame()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        // Passes no arguments, so any exit handling is left to the Java OnExit method.
        androidCall.CallStatic("OnExit");

    }
    #endregion


}
