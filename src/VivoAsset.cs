/*
 * Editor asset holding one channel's IDs: a union app ID, an ad app ID, and one code ID per ad
 * slot. The interstitial slot has two separate IDs.
 */
using UnityEngine;

///文件名,与类名
/// <summary>
/// VIVO
/// </summary>
[CreateAssetMenu(menuName = "EVVANOR/CreatVivoAsset", fileName = "VivoAsset")]
public class VivoAsset : ScriptableObject
{
    [Header("联运AppID")]
    public string UnionAppId = "";
    [Header("广告AppID")]
    public string AdAppId = "";
    [Header("横幅bannerID")]
    public string BannerCodeID = "";
    [Header("插页ID_1")]
    public string InterteristalCodeID = "";
    [Header("插页ID_2")]
    public string InterteristalCodeID2 = "";
    [Header("激励ID")]
    public string RewardVideoCodeID = "";
    [Header("开屏ID")]
    public string SplashCodeID = "";
}
