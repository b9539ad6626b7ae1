/*
 * Editor asset of one ad network's IDs, created from the EVVANOR menu. It holds an app ID and app
 * name, one code ID per ad format, and two memo-only fields.
 */
using UnityEngine;

///文件名,与类名
[CreateAssetMenu(menuName = "EVVANOR/CreatTTAdAsset", fileName = "TTAdAsset")]
public class TTAdAsset : ScriptableObject
{
    [Header("广告AppID *必填")]
    public string AdAppId = "";
    /// <summary>
    /// According to its header, AppName becomes required once any ad ID is filled in.
    /// </summary>
    [Header("***游戏名称 如果有广告ID此为必填参数**")]
    public string AppName = "";
    [Header("横幅bannerID")]
    public string BannerCodeID = "";
    [Header("方形广告ID")]
    public string CubeCodeID = "";
    [Header("插页ID_1")]
    public string InterteristalCodeID = "";
    [Header("激励ID")]
    public string RewardVideoCodeID = "";
    [Header("全屏视频ID")]
    public string FullScreenVideoCodeID = "";
    [Header("开屏ID")]
    public string SplashCodeID = "";
    [Header("信息流ID")]
    public string FeedCodeID = "";
    [Header("可以不用填写,只是备忘")]
    public string GameName = "";
    [Header("可以不用填写,只是备忘")]
    public string PackageName = "";
}
