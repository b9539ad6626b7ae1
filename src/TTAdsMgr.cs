/*
 * Turns string callbacks from an ad service into game effects: a ready flag, EventCenter events
 * for ad closes and rewards, and warning logs.
 */
using EVVANOR;
using System.Collections.Generic;
using UnityEngine;

public class TTAdsMgr : AdBase
{
    private static TTAdsMgr Instance;

    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
    }

    public override void Init()
    {
    }

    public override void RetryInitSdk()
    {
    }

    private void TTCallBack(string str)
    {
        LogCallBack(str);
    }

    public void InitCallBack(string str)
    {
        // The argument is ignored, so any call to this callback marks the service as ready.
        IsInitOk = true;
    }

    public void InterstitialClose(string str)
    {
        EventCenter.SendEvent(EventCenterName.InterstitialClose, null);
    }

    public void RewardClose(string str)
    {
        EventCenter.SendEvent(EventCenterName.RewardClose, null);
    }

    public void RewardCallBack(string flag)
    {
        // The event is sent whatever the flag holds, with no payload.
        EventCenter.SendEvent(EventCenterName.RewardComplete, null);
    }

    public void LogCallBack(string str)
    {
        Debug.LogWarning(str);
    }
}
