/*
 * Holds the AdMob app and ad unit IDs as an asset created from the editor menu. AdBase.GetConfig
 * can load one from Resources and serialize its public fields to JSON, and an empty string means
 * the ID is not set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AdmobAsset", menuName = "EVVANOR/CreatAdmobAsset")]
public class AdmobAsset : ScriptableObject {

    /// <summary>
    /// Admob AppID 
    /// </summary>
    [Header("AdMobAppID")]
    public string AdMobAppId = "";
    /// <summary>
    /// Admob 横幅id
    /// </summary>
    [Header("横幅bannerID")]
    public string BannerCodeID = "";
    /// <summary>
    /// Admob 方形id
    /// </summary>
    [Header("方形广告ID")]
    public string CubeCodeID = "";
    /// <summary>
    /// Admob 插页1 id
    /// </summary>
    [Header("插页ID_1")]
    public string InterteristalCodeID = "";
    /// <summary>
    /// Admob 视频广告 id
    /// </summary>
    [Header("激励ID")]
    public string RewardVideoCodeID = "";

}
