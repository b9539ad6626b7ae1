/*
 * ScriptableObject, created from the EVVANOR menu, storing the ad app ID and one code ID per ad
 * kind, with two interstitial slots; every field starts as an empty string.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "M4399Asset", menuName = "EVVANOR/CreatM4399Asset")]
public class M4399Asset : ScriptableObject
{
    [Header("广告AppID")]
    public string AdAppId = "";

    [Header("横幅bannerID")]
    public string BannerCodeID = "";//横幅bannerID

    [Header("方形bannerID")]
    public string CubeCodeID = "";//方形bannerID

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
