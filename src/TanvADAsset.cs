/*
 * Holds editor-made settings for one ad channel as a ScriptableObject asset, created from the
 * EVVANOR asset menu and found by its file name TanvADAsset. Its headers mark which strings are
 * required and which are memos only.
 */
using UnityEngine;

///文件名,与类名

[CreateAssetMenu(menuName = "EVVANOR/CreatTanvADAsset", fileName = "TanvADAsset")]
public class TanvADAsset : ScriptableObject
{
    [Header("-----是否需要插页广告-----")]
    public bool HaveInterteristalAd;
    public bool HaveRecommendAd;
    [Header("-----广告UserId *必填-----")]
    public string UserId = "";
    [Header("-----AppID *必填-----")]
    public string AdAppId = "";
    [Header("-----AppKey *必填-----")]
    public string AppKey = "";
    [Header("-----AdmobID *有此广告必填-----")]
    public string AdmobID = "";
    [Header("-----是否检查友盟统计配置-----")]
    public bool isCheckUmeng = true;
    [Header("可以不用填写,只是备忘")]
    public string GameName = "";
    [Header("可以不用填写,只是备忘")]
    public string PackageName = "";
}
