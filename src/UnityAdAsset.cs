/*
 * Editor asset made from the EVVANOR menu, holding one ad ID string.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EVVANOR/CreatUnityAdAsset", fileName = "UnityAdAsset")]
public class UnityAdAsset : ScriptableObject
{
    [Header("广告ID")]
    public string AdId = "";
}
