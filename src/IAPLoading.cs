/*
 * Static wrappers that log and forward loading-indicator show and hide calls to
 * AndroidJavaClassMgr. StartLoading and StopLoading only call ShowLoading and HideLoading.
 */
using UnityEngine;

public class IAPLoading
{
    public static void ShowLoading()
    {
        Debug.Log("------------ShowLoading--------------");
        AndroidJavaClassMgr.Instance.ShowLoading();
    }
    public static void StartLoading()
    {
        ShowLoading();
    }
    public static void StopLoading()
    {
        HideLoading();
    }
    public static void HideLoading()
    {
        Debug.Log("------------HideLoading--------------");
        AndroidJavaClassMgr.Instance.HideLoading();
    }
}
