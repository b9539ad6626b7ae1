/*
 * Attribution adapter whose event hooks have empty bodies. Only Init does work: it fetches the
 * cached AnalyzeAsset and passes its BDActionAppID and BDActionAppName to InitBDTrack when the
 * checks allow it.
 */
using System.Collections.Generic;

/// <summary>
/// 巨量引擎(巨量广告)归因
/// </summary>
public class BDTrackAdapter
{
    public static void Init()
    {
        string appName = "";
        AnalyzeAsset _asset = AnalyzeAsset.GetConfig();
        // CheckBDAction runs first and tolerates a null asset by returning true. The null test
        // after it guards the field reads. Trace: a null asset gives true && false, so nothing
        // starts. A non-null asset with either BD field filled shows the native warning and skips.
        // InitBDTrack runs only when both fields are empty.
        if (AnalyzeAsset.CheckBDAction(_asset) && _asset != null)
        {
            string _sAppId = _asset.BDActionAppID;
            appName = _asset.BDActionAppName;
            InitBDTrack(_sAppId, appName);
        }
    }

    /// <summary>
    /// isDebug defaults to false, and Init never passes a value for it.
    /// </summary>
    private static void InitBDTrack(string sAppID, string sAppName, bool isDebug = false)
    {
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    public static void registerEvent(string method)
    {
    }

    public static void loginEventByMethod(string method)
    {
    }

    public static void updateLevelEventWithLevel(int level)
    {
    }

    public static void questEventWithQuestID(string questID, string questType, string questName, int questNumer,
        string description)
    {
    }

    /// <param name="contentNumber">数量</param>
    /// <param name="currency_amount">单价</param>
    public static void checkoutEvent(string type, string contentName, string contentID, int contentNumber,
        int currency_amount)
    {
    }

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="contentNumber">数量</param>
    /// <param name="paymentChannel">支付方式</param>
    /// <param name="currency_amount">单价</param>
    public static void purchaseEvent(string type, string contentName, string contentID, int contentNumber,
        string paymentChannel, int currency_amount)
    {
    }

    /// <summary>
    /// 自定义事件
    /// </summary>
    /// <param name="sEventID">自定义事件名称</param>
    /// <param name="param">自定义参数</param>
    public static void EventV3(string sEventID, Dictionary<string, string> param)
    {
    }
}
