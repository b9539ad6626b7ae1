using UnityEngine;

/// <summary>
/// Created from the EVVANOR menu; FBAD.Init trims its IDs.
/// </summary>
[CreateAssetMenu(fileName = "FBAdAsset", menuName = "EVVANOR/CreatFBAdAsset")]
public class FBAdAsset : ScriptableObject
{
    [Header("测试广告设备ID")]
    public string[] TestDeviceID;

    [Header("横幅bannerID")]
    public string BannerCodeID = "";//横幅bannerID

    [Header("方形广告ID")]
    public string CubeCodeID = "";//方形广告ID

    [Header("插页ID")]
    public string InterteristalCodeID = "";//插页ID

    [Header("激励ID")]
    public string RewardVideoCodeID = "";//激励ID

    [Header("可以不用填写,只是备忘")]
    public string GameName = "";//游戏名【备忘】
    [Header("可以不用填写,只是备忘")]
    public string PackageName = "";//包名【备忘】
}
