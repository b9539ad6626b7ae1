/*
 * Inspector-edited asset, created from the EVVANOR menu, holding the ad app ID plus one code ID
 * per ad kind: splash, banner, square, native template feed, interstitial and rewarded. Every
 * field defaults to an empty string.
 */
using UnityEngine;

/// <summary>
/// 配置Asset
/// 放在Scripts目录或者此脚本要在Editor目录下
/// </summary>
[CreateAssetMenu(fileName = "GDTAdAsset", menuName = "EVVANOR/CreatGDTAdAsset")]
public class GDTAdAsset : ScriptableObject
{
    [Header("广告AppID *必填")]
    public string AdAppId = "";//广告AppID

    [Header("开屏ID")]
    public string SplashCodeID = "";//开屏ID

    [Header("横幅bannerID")]
    public string BannerCodeID = "";//横幅bannerID

    [Header("方形广告ID")]
    public string CubeCodeID = "";//方形广告ID

    [Header("底部信息流_原生模板广告")]
    public string NativeExpressID = "";//底部信息流_原生模板广告 

    [Header("插页ID")]
    public string InterteristalCodeID = "";//插页ID

    [Header("激励ID")]
    public string RewardVideoCodeID = "";//激励ID

    [Header("------可以不用填写,只是备忘-------")]
    public string GameName = "";//游戏名【备忘】

    [Header("可以不用填写,只是备忘")]
    public string PackageName = "";//包名【备忘】
}
