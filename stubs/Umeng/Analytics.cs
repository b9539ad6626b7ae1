// Stand-in for the Umeng analytics SDK (namespace Umeng; not on this machine): calls are logged with Debug.Log.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId) { Debug.Log("[Umeng] Start " + appKey + " " + channelId); }
        public static void GetTestDeviceInfo() { Debug.Log("[Umeng] GetTestDeviceInfo"); }
        public static void SetLogEnabled(bool value) { Debug.Log("[Umeng] SetLogEnabled " + value); }
    }
}
