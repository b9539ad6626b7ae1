using EVVANOR;
using UnityEngine;

/// <summary>
/// 原生广告回调接收
/// </summary>
public class NativeCallBack : MonoBehaviour
{
    #region  单例，可继承

    /// <summary>
    /// Private; callers only need Create, and the object receives native messages by its name.
    /// </summary>
    private static NativeCallBack Instance { get; set; }

    /// <summary>
    /// When no "EVVANOR" object exists nothing is created and no warning is logged.
    /// </summary>
    public static void Create()
    {
        GameObject obj = GameObject.Find("EVVANOR");
        if (obj != null)
        {
            Instance = new GameObject(typeof(NativeCallBack).Name)
            {
                transform = { parent = obj.transform }
            }.AddComponent<NativeCallBack>();
        }
    }

    #endregion 单例，可继承

    /// <summary>
    /// 插页广告关闭回调
    /// </summary>
    private void InterstitialClose(string str)
    {
        // The string argument is ignored; only the fact that the event arrived is forwarded.
        EventCenter.SendEvent(EventCenterName.InterstitialClose, null);
    }

    /// <summary>
    /// 激励广告关闭回调
    /// </summary>
    private void RewardClose(string str)
    {
        EventCenter.SendEvent(EventCenterName.RewardClose, null);
    }

    /// <summary>
    /// 激励广告发放奖励回调
    /// </summary>
    private void RewardCallBack(string flag)
    {
        EventCenter.SendEvent(EventCenterName.RewardComplete, null);
    }

    /// <summary>
    /// 初始化回调
    /// </summary>
    private void InitCallBack(string str)
    {
        Debug.Log("===InitCallBack:" + str);
    }

    private void AdLog(string str)
    {
        Debug.Log(str);
    }
}
