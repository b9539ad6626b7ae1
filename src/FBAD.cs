/*
 * Wraps Audience Network rewarded-video and interstitial ads behind IAdInterface; the banner,
 * square, full-screen and feed members report not ready and take no action. Init copies the
 * trimmed IDs from an FBAdAsset and, outside the editor, initialises the SDK and starts one load
 * of each kind. Each load builds a fresh ad object, registers it on the EVVANORSDK game object and
 * wires callbacks that set a loaded flag, which showing clears. Closing raises EventCenter events
 * that AdManager turns into queued callbacks, then schedules a reload, so each loaded ad object is
 * shown once and then replaced.
 */
using AudienceNetwork;
using EVVANOR;
using UnityEngine;

/// <summary>
/// FB广告统一风格：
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
public class FBAD : IAdInterface
{
    #region 回调外部接口

    /// <summary>
    /// Every ID field of config must be non-null, since Trim is called on each; returns this so
    /// creation and setup can be chained.
    /// </summary>
    public FBAD Init(FBAdAsset config)
    {
        m_Config = config;
        BannerCodeID = config.BannerCodeID.Trim();
        CubeCodeID = config.CubeCodeID.Trim();
        InterteristalCodeID = config.InterteristalCodeID.Trim();
        RewardVideoCodeID = config.RewardVideoCodeID.Trim();

        // In the editor no SDK call is made and no load starts, so both ready checks stay false.
        if (!Platform.IsEditor)
        {
            AudienceNetworkAds.Initialize();

            AdSettings.AddTestDevice("TEST_DEVICE_ID_1");
            AdSettings.AddTestDevice("TEST_DEVICE_ID_2");
            AdSettings.AddTestDevice("TEST_DEVICE_ID_3");
            // Loads start right after SDK initialisation; an empty trimmed ID makes the matching
            // load return without building an ad object.
            LoadRewardedVideo();
            LoadInterstitial();
        }
        return this;
    }

    /// <summary>
    /// The parameterless Init does nothing; setup happens only through Init(FBAdAsset).
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// 重新初始化sdk
    /// </summary>
    public void RetryInitSdk()
    {
        Debug.LogWarning("-----重新加载sdk 暂时不可用-----");
    }

    /// <summary>
    /// 判断横幅是否准备好
    /// </summary>
    /// <param name="adtype"></param>
    /// <returns></returns>
    public bool IsBannerReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        return false;
    }

    /// <summary>
    /// 显示横幅
    /// </summary>
    /// <param name="adtype"></param>
    public void ShowBannerAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
    }

    /// <summary>
    /// 隐藏横幅
    /// </summary>
    public void HideBannerAd()
    {
    }

    /// <summary>
    /// 判断方形是否准备好
    /// </summary>
    /// <param name="adtype"></param>
    /// <returns></returns>
    public bool IsCubeReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        return false;
    }

    /// <summary>
    /// 显示中间方形
    /// </summary>
    public void ShowClueAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
    }

    /// <summary>
    /// 隐藏中间方形
    /// </summary>
    public void HideClueAd()
    {
    }

    /// <summary>
    /// 插页广告是否准备好
    /// </summary>
    /// <param name="adtype"></param>
    /// <returns></returns>
    public bool IsInterAdReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        // True only after InterstitialAdDidLoad and before the next show; the adtype argument is
        // ignored.
        return IsFbInterstitialAdReady();
    }

    /// <summary>
    /// 插页广告且有时间限制
    /// </summary>
    /// <param name="adtype"></param>
    /// <returns></returns>
    public bool IsInterAd_WaitTimeReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        // Always false regardless of adtype, even when an interstitial is loaded.
        return false;
    }

    /// <summary>
    /// 显示插页广告有时间限制
    /// </summary>
    /// <param name="adtype"></param>
    public void ShowInterstitialAd_WaitTime(ADTYPE adtype = ADTYPE.A_Auto)
    {
        // No wait-time check is made at this layer; it takes the same path as ShowInterstitialAd.
        ShowInterstitialAd(adtype);
    }

    /// <summary>
    /// 显示插页广告
    /// </summary>
    /// <param name="adtype"></param>
    public void ShowInterstitialAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
        ShowFbInterstitialAd();
    }

    /// <summary>
    /// 激励广告是否准备好
    /// </summary>
    /// <param name="adtype"></param>
    /// <returns></returns>
    public bool IsRewardAdReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        return IsFbRewardedVideoReady();
    }

    /// <summary>
    /// 显示激励广告  带回调
    /// </summary>
    /// <param name="adtype"></param>
    public void ShowRewardAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
        // ShowRewardAd2 and ShowRewardAdConfig both end here, so all three show the same loaded
        // rewarded video.
        ShowFbRewardedVideoAd();
    }

    public void ShowRewardAd2()
    {
        ShowRewardAd(ADTYPE.A_Auto);
    }

    public void ShowRewardAdConfig()
    {
        ShowRewardAd(ADTYPE.A_Auto);
    }

    /// <summary>
    /// 下次游戏进入原生开屏界面立马弹出插屏广告--api过期了
    /// </summary>
    /// <returns></returns>
    public bool IsFullScreenVideoAdReady()
    {
        return false;
    }

    public void ShowFullScreenVideoAd()
    {
    }

    public void ShowExpressFeedAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
    }

    public void HideExpressFeedAd()
    {
    }

    public bool IsExpressFeedReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        return false;
    }

    /// <summary>
    /// 可以退出游戏的时候调用，用于OPPO游戏退出弹出广告
    /// </summary>
    public void OnExitGame()
    {
    }

    #endregion 回调外部接口

    #region FB 广告

    private FBAdAsset m_Config;
    private string BannerCodeID;//横幅bannerID
    private string CubeCodeID;//方形bannerID
    private string InterteristalCodeID;//插页ID_1
    private string RewardVideoCodeID;//激励ID

    /// <summary>
    /// Set by the load callback and cleared on show, so it is true only while an unshown ad is
    /// loaded; didClose is cleared on load and set on close.
    /// </summary>
    private RewardedVideoAd rewardedVideoAd;
    private bool isLoaded;
    private bool didClose;

    private InterstitialAd interstitialAd;
    private bool isLoadedInter;
    private bool didCloseInter;

    /// <summary>
    /// 加载fb的激励视频
    /// </summary>
    private void LoadRewardedVideo()
    {
        // An empty ID leaves rewardedVideoAd and isLoaded untouched and schedules no retry, so the
        // rewarded path stays not ready.
        if (string.IsNullOrEmpty(RewardVideoCodeID))
        {
            Debug.Log("==Facebook 激励ID为空,跳过加载");
            return;
        }

        Debug.Log("==Facebook 激励开始加载:" + RewardVideoCodeID);

        string userId = "sample_user"; //赋值一个用户信息，用来防止欺诈的。
        RewardData rewardData = new RewardData()
        {
            UserId = userId,
            Currency = "sample_user_Reward"
        };
        rewardedVideoAd = new RewardedVideoAd(RewardVideoCodeID, rewardData);
        // EVVANORSDK.Instance must exist here, since the ad is registered on its game object.
        rewardedVideoAd.Register(EVVANORSDK.Instance.gameObject);

        rewardedVideoAd.RewardedVideoAdDidLoad = delegate ()
        {
            Debug.Log("==Facebook 激励加载成功!");
            isLoaded = true;
            didClose = false;

            rewardedVideoAd.IsValid();
        };

        // A failed load disposes this object and builds a new one after 30 seconds; isLoaded stays
        // false meanwhile.
        rewardedVideoAd.RewardedVideoAdDidFailWithError = delegate (string error)
        {
            Debug.Log("==Facebook 激励加载失败: " + error);
            rewardedVideoAd.Dispose();
            DelayCallAction.Instance.DelayStart(30f,
            delegate ()
            {
                LoadRewardedVideo();
            });
        };

        rewardedVideoAd.RewardedVideoAdWillLogImpression = delegate ()
        {
        };

        rewardedVideoAd.RewardedVideoAdDidClick = delegate ()
        {
        };

        rewardedVideoAd.RewardedVideoAdDidSucceed = delegate ()
        {
        };

        rewardedVideoAd.RewardedVideoAdDidFail = delegate ()
        {
            Debug.Log("==Facebook 激励发放奖励失败!");
        };

        rewardedVideoAd.rewardedVideoAdComplete = delegate ()
        {
        };

        // Every close is treated as earned: RewardComplete is sent before RewardClose, and
        // AdManager's handlers for these enqueue the reward callback and the close callbacks
        // respectively. The next load starts 3 seconds after disposal.
        rewardedVideoAd.RewardedVideoAdDidClose = delegate ()
        {
            Debug.Log("==Facebook 激励发放奖励");
            EventCenter.SendEvent(EventCenterName.RewardComplete, null);

            didClose = true;
            if (rewardedVideoAd != null)
            {
                rewardedVideoAd.Dispose();
            }
            EventCenter.SendEvent(EventCenterName.RewardClose, null);
            DelayCallAction.Instance.DelayStart(3f,
            delegate ()
            {
                LoadRewardedVideo();
            });
        };

        // Reached with didClose false only if the activity ends before the close callback; it only
        // logs, so no EventCenter event is sent and no reload is scheduled on this path.
        rewardedVideoAd.RewardedVideoAdActivityDestroyed = delegate ()
        {
            if (!didClose)
            {
                Debug.Log("Rewarded video activity destroyed without being closed first.");
                Debug.Log("Game should resume. User should not get a reward.");
            }
        };

        rewardedVideoAd.LoadAd();
    }

    private void ShowFbRewardedVideoAd()
    {
        // Show is guarded by the flag, so calling before a load completes, or a second time for
        // one load, only logs.
        if (isLoaded)
        {
            rewardedVideoAd.Show();
            isLoaded = false;
        }
        else
        {
            Debug.Log("==Fb激励广告还未准备好!");
        }
    }

    private bool IsFbRewardedVideoReady()
    {
        return isLoaded;
    }

    /// <summary>
    /// 加载fb的插页广告
    /// </summary>
    public void LoadInterstitial()
    {
        // As with the rewarded ID, an empty interstitial ID skips loading with no retry.
        if (string.IsNullOrEmpty(InterteristalCodeID))
        {
            Debug.Log("==Facebook 插页ID为空,跳过加载");
            return;
        }

        Debug.Log("==Facebook 插页开始加载:" + InterteristalCodeID);

        interstitialAd = new InterstitialAd(InterteristalCodeID);
        interstitialAd.Register(EVVANORSDK.Instance.gameObject);

        interstitialAd.InterstitialAdDidLoad = delegate ()
        {
            Debug.Log("==Facebook 插页加载成功!");
            isLoadedInter = true;
            didCloseInter = false;

            interstitialAd.IsValid();
        };

        interstitialAd.InterstitialAdDidFailWithError = delegate (string error)
        {
            Debug.Log("== Facebook 插页加载失败: " + error);
            interstitialAd.Dispose();
            // Interstitial load failures retry after 5 seconds, sooner than the 30-second rewarded
            // retry.
            DelayCallAction.Instance.DelayStart(5f,
            delegate ()
            {
                LoadInterstitial();
            });
        };

        interstitialAd.InterstitialAdWillLogImpression = delegate ()
        {
        };

        interstitialAd.InterstitialAdDidClick = delegate ()
        {
        };

        // Closing disposes the shown ad, raises InterstitialClose for AdManager's close callbacks,
        // then reloads after 3 seconds; isLoadedInter was already cleared by the show.
        interstitialAd.InterstitialAdDidClose = delegate ()
        {
            didCloseInter = true;
            if (interstitialAd != null)
            {
                interstitialAd.Dispose();
            }
            EventCenter.SendEvent(EventCenterName.InterstitialClose, null);
            DelayCallAction.Instance.DelayStart(3f,
            delegate ()
            {
                LoadInterstitial();
            });
        };

        interstitialAd.interstitialAdActivityDestroyed = delegate ()
        {
        };

        interstitialAd.LoadAd();
    }

    private void ShowFbInterstitialAd()
    {
        if (isLoadedInter)
        {
            interstitialAd.Show();
            isLoadedInter = false;
        }
        else
        {
            Debug.Log("==Fb插页广告还未准备好!");
        }
    }

    private bool IsFbInterstitialAdReady()
    {
        return isLoadedInter;
    }

    #endregion FB 广告
}
