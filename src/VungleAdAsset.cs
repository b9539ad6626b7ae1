/*
 * Editor asset holding a general ad ID plus separate DefaultID and RewardedID strings, all empty
 * by default.
 */
using UnityEngine;

/// <summary>
/// 勇利
/// </summary>
[CreateAssetMenu(menuName = "EVVANOR/CreatVungleAdAsset", fileName = "VungleAdAsset")]
public class VungleAdAsset : ScriptableObject
{
    [Header("广告ID")]
    public string AdId = "";

    public string DefaultID = "";
    public string RewardedID = "";
}
