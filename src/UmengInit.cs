/*
 * Starts Umeng analytics from the configured app key and channel, but only when the config passes
 * CheckUmeng and the Umeng platform flag is set. Debug builds also turn on test device info and
 * logging.
 */
using UnityEngine;

public class UmengInit
{
    public static void Init()
    {
        string appKey = ""; //没有配置为空情况下就跳过
        string channel = ""; //没有配置为空情况下就跳过
        AnalyzeAsset configData = AnalyzeAsset.GetConfig();
        // CheckUmeng is evaluated before the null test. When either check fails, Umeng is not
        // started and nothing is logged.
        if (AnalyzeAsset.CheckUmeng(configData) && configData != null)
        {
            // Only the key is validated, so an empty channel is still passed to Umeng.
            appKey = configData.UmengAppKey;  channel = configData.UmengChannel;
            if (string.IsNullOrEmpty(appKey))
            {
                Debug.LogWarning("渠道 [" + EVVANORSDK.ChannelName + "] ===AnalyzeAsset 中未发现 [友盟] 未配置跳过加载");
                return;
            }
            if (EVVANOR.Platform.IsUmeng)
            {
                Umeng.Analytics.StartWithAppKeyAndChannelId(appKey, channel);
                if (EVVANOR.Platform.IsDebug)
                {
                    Umeng.Analytics.GetTestDeviceInfo();
                    Umeng.Analytics.SetLogEnabled(true);
                }
                Debug.Log("=======Umeng========初始化:" + appKey + "  " + channel);
            }
            else { Debug.LogWarning("渠道 [" + EVVANORSDK.ChannelName + "] ===未设置 [友盟] 宏定义 跳过加载"); }
        }
    }    
}
