/*
 * Starts TalkingData analytics from the configured app id and a resolved channel name, then
 * registers an anonymous account keyed by the device id with the app version as its game server.
 * The channel starts as the tool's channel string and falls back to the SDK channel name for
 * C_Other or C_None. The configured channel then overrides it unless it is C_PoJie, and C_PoJie is
 * finally replaced with a fixed label.
 */
using UnityEngine;

public class TalkingDataInit
{
    public static void Init()
    {
        string appId = ""; //没有配置为空情况下就跳过
        AnalyzeAsset configData = AnalyzeAsset.GetConfig();
        if (configData != null) { appId = configData.TalkingDataAppId; }
        if (string.IsNullOrEmpty(appId))
        {
            Debug.LogWarning("渠道 [" + EVVANORSDK.ChannelName + "] ===AnalyzeAsset 中未发现 TalkingData 未配置跳过加载");
            return;
        }
        string channel = EVVANOR.Tools.GetChannelStr();
        if (channel == "C_Other" || channel == "C_None")
        { channel = EVVANORSDK.ChannelName; }
        // configData cannot be null here, because a null config leaves appId empty and the method
        // has already returned.
        if (!string.IsNullOrEmpty(configData.TalkingDataChannel))
        {
            if (channel!= "C_PoJie") { channel = configData.TalkingDataChannel; }
        }
        if (channel == "C_PoJie") { channel = "破解"; }
        if (EVVANOR.Platform.IsTalkingData)
        {
            TalkingDataGA.OnStart(appId, channel);
            Debug.Log("=== TalkingData Init appID:" + appId + "     Channel:" + channel);

            // The device id serves as the account id, so each device is counted as one anonymous
            // account.
            TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
            account.SetAccountType(AccountType.ANONYMOUS);
            account.SetGameServer(EVVANOR.Tools.GetAppVersion());
            Debug.Log("=== TalkingData SetGameServer: " + EVVANOR.Tools.GetAppVersion() + " ");
        }
        else { Debug.LogWarning("渠道 [" + EVVANORSDK.ChannelName + "] ===未设置 [TalkingData] 宏定义 跳过加载"); }
    }
}
