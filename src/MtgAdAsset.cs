/*
 * Inspector asset, created from the EVVANOR menu, holding an app ID and app key, both headed as
 * required, plus one code ID per ad kind: banner, square, interstitial, rewarded, full-screen
 * video and splash. Every field starts empty; the last two fields are memo only.
 */
using UnityEngine;

/// <summary>
/// 配置Asset
/// 放在Scripts目录或者此脚本要在Editor目录下
/// </summary>
[CreateAssetMenu(fileName = "MTGAdAsset", menuName = "EVVANOR/CreatMTGAdAsset")]
public class MTGAdAsset : ScriptableObject
{
    [Header("广告AppID *必填")]
    public string AdAppId = "";//【必填】广告AppID

    [Header("广告AppKey *必填")]
    public string AppKey = "";

    [Header("横幅bannerID")]
    public string BannerCodeID = "";//横幅bannerID

    [Header("方形广告ID")]
    public string CubeCodeID = "";

    [Header("插页ID_1")]
    public string InterteristalCodeID = "";//插页ID_1

    [Header("激励ID")]
    public string RewardVideoCodeID = "";//激励ID

    [Header("全屏视频ID/插页视频")]
    public string FullScreenVideoCodeID = "";//全屏视频ID

    [Header("开屏ID")]
    public string SplashCodeID = "";

    [Header("可以不用填写,只是备忘")]
    public string GameName = "";//游戏名【备忘】

    [Header("可以不用填写,只是备忘")]
    public string PackageName = "";//包名【备忘】
}
