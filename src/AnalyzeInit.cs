/*
 * Runs analytics start-up in a fixed order: the two analytics initialisers first, then crash
 * reporting. Crash reporting starts only when AnalyzeAsset has a BuglyAppID and Platform.IsBugly
 * is set.
 */
using UnityEngine;

using EVVANOR;

public class AnalyzeInit
{
    public static void Init()
    {
        //talkingdata初始化
        TalkingDataInit.Init();

        UmengInit.Init();

        string _buglyAppId = "";

        AnalyzeAsset _asset = AnalyzeAsset.GetConfig();
        if (_asset != null)
        {
            _buglyAppId = _asset.BuglyAppID;
        }

        if (!string.IsNullOrEmpty(_buglyAppId))
        {
            // An ID without the build switch only logs a warning naming the channel, so start-up
            // finishes without crash reporting.
            if (Platform.IsBugly)
            {
                EVVANOR_Factory.InitBugly(_buglyAppId, _buglyAppId);
            }
            else
            {
                Debug.LogWarning("渠道 [" + EVVANORSDK.ChannelName + "] ===未设置 [Bugly] 宏定义 跳过加载");
            }
        }
        else
        {
            Debug.LogWarning("渠道 [" + EVVANORSDK.ChannelName + "] ===AnalyzeAsset 中未发现 [Bugly] ID 跳过加载");
        }
    }
}
