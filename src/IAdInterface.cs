/*
 * Declares the calls an ad backend must provide for banner, cube or clue, interstitial, rewarded,
 * full-screen and feed ads. Each kind pairs a readiness check with show calls, and most kinds also
 * have a hide call. Most of these methods take an ADTYPE that defaults to A_Auto, so callers may
 * leave the type out.
 */
using EVVANOR;

public interface IAdInterface
{
    void Init();
    void RetryInitSdk();
    //--------Banner底部横幅广告相关-------------------------------
    bool IsBannerReady(ADTYPE adtype = ADTYPE.A_Auto);
    void ShowBannerAd(ADTYPE adtype = ADTYPE.A_Auto);
    void HideBannerAd();

    //-------线索\立体-通用--------------------------
    bool IsCubeReady(ADTYPE adtype = ADTYPE.A_Auto);
    void ShowClueAd(ADTYPE adtype = ADTYPE.A_Auto);
    void HideClueAd();

    //---------插页\游戏结束广告相关----------------
    bool IsInterAdReady(ADTYPE adtype = ADTYPE.A_Auto);
    /// <summary>
    /// This is the readiness test for ShowInterstitialAd_WaitTime, and it is separate from
    /// IsInterAdReady.
    /// </summary>
    bool IsInterAd_WaitTimeReady(ADTYPE adtype = ADTYPE.A_Auto);
    void ShowInterstitialAd_WaitTime(ADTYPE adtype = ADTYPE.A_Auto);
    void ShowInterstitialAd(ADTYPE adtype = ADTYPE.A_Auto);

    //--------激励视频广告相关--------------------
    bool IsRewardAdReady(ADTYPE adtype = ADTYPE.A_Auto);
    void ShowRewardAd(ADTYPE adtype = ADTYPE.A_Auto);
    void ShowRewardAdConfig();
    void ShowRewardAd2();

    //------------全屏视频相关
    bool IsFullScreenVideoAdReady();
    void ShowFullScreenVideoAd();

    //------------视频内嵌2.1
    void ShowExpressFeedAd(ADTYPE adtype = ADTYPE.A_Auto);
    void HideExpressFeedAd();
    bool IsExpressFeedReady(ADTYPE adtype = ADTYPE.A_Auto);

    //------------退出游戏时
    void OnExitGame();
}
