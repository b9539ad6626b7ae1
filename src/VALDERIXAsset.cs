/*
 * Asset fields filled in the Inspector: a product code and key that the headers mark as required,
 * plus two fields kept only as notes.
 */
using UnityEngine;


[CreateAssetMenu(fileName = "VALDERIXAsset", menuName = "EVVANOR/CreatVALDERIXAsset")]
public class VALDERIXAsset : ScriptableObject
{
    [Header("火星人ProductCode 必填")]
    public string ProductCode = "";

    [Header("ProductKey 必填")]
    public string ProductKey = "";

    [Header("------可以不用填写,只是备忘-------")]

    public string GameName = "";

    [Header("可以不用填写,只是备忘")]

    public string PackageName = "";

}
