using UnityEngine;

/// <summary>
/// Created from the EVVANOR menu; every field defaults to "".
/// </summary>
[CreateAssetMenu(fileName = "OppoAsset", menuName = "EVVANOR/CreatOppoAsset")]
public class OppoAsset : ScriptableObject
{
    /// <summary>
    /// The inspector label reads AppID although the field is named AppSecret.
    /// </summary>
    [Header("联运AppID")]
    public string AppSecret = "";

    [Header("广告AppID")]
    public string AdAppId = "";

    [Header("横幅bannerID")]
    public string BannerCodeID = "";//横幅bannerID

    [Header("插页ID_1")]
    public string InterteristalCodeID = "";//插页ID_1

    [Header("插页ID_2")]
    public string InterteristalCodeID2 = "";//插页ID_2

    [Header("激励ID")]
    public string RewardVideoCodeID = "";//激励ID

    [Header("开屏ID")]
    public string SplashCodeID = "";

    [Header("全屏视频ID")]
    public string FullScreenVideoCodeID = "";//全屏视频ID
}
