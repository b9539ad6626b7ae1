/*
 * Reads the analytics config and, when it passes AnalyzeAsset.CheckGDTAction and is non-null,
 * passes its GDT action app ID, secret key and channel to initGDTAction with debugging off. The
 * report methods accept event data such as quest, role, level, content, checkout, purchase,
 * payment channel, rating and share details, and their bodies do nothing with it, so calling them
 * has no effect.
 */
using UnityEngine;

public class GDTActionTrackAdapter
{
    public static void Init()
    {
        string appId = "";
        string secretKey = "";
        string channel = "";
        var config = AnalyzeAsset.GetConfig();
        // config is passed to CheckGDTAction before the null test, so that method sees a null
        // config first; initialisation happens only when both conditions hold.
        if (AnalyzeAsset.CheckGDTAction(config) == true && config != null)
        {
            appId = config.GDTActionAppID;
            secretKey = config.GDTActionSecretKey;
            channel = config.GDTActionChannel;
            initGDTAction(appId, secretKey, channel, false);
        }
    }

    /// <summary>
    /// isDebug is always false when called from Init; the body does nothing with its arguments.
    /// </summary>
    private static void initGDTAction(string appId, string secretKey, string channel, bool isDebug)
    {
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    public static void registerEventByMethod(string method)
    {   // 渠道
    }

    /// <summary>
    /// 登录事件
    /// </summary>
    public static void loginEventByMethod(string method)
    {
    }

    /// <summary>
    /// 上报绑定社交账户事件
    /// </summary>
    public static void reportBindSocialAccountEventByMethod(string type)
    {
        // 绑定方式      微信，QQ
    }

    /// <summary>
    /// 完成任务
    /// </summary>
    public static void reportFinishQuestActionWithQuestID(string questID, string type, string name, int number, string desc)
    {
        // 任务ID 任务类型  角色名 任务数量  任务描述
    }

    /// <summary>
    /// 角色创建事件
    /// </summary>
    public static void reportCreateRoleActionWithRole(string role)
    {
        //角色id
    }

    /// <summary>
    /// 通关事件
    /// </summary>
    public static void reportUpgradeLevelActionWithLevel(int level)
    {
    }

    /// <summary>
    /// 查看内容
    /// </summary>
    public static void reportViewContentActionWithContentType(string type, string name, string contentID)
    {
    }

    /// <summary>
    /// 上报用户选择内容事件
    /// </summary>
    public static void reportAddingToCartActionWithContentType(string type, string name, string contentID, int number)
    {
    }

    /// <summary>
    /// 结算事件
    /// </summary>
    public static void reportCheckoutActionWithContentType(string type, string name, string contentID, int number, bool isVirtualCurrency, string virtualCurrencyType, string realCurrencyType)
    {
        // 现金类型
    }

    /// <summary>
    /// 购买事件
    /// </summary>
    public static void reportPurchaseActionWithContentType(string type, string name, string contentID, int number, string channel, string realCurrency, long amount)
    {
    }

    /// <summary>
    /// 支付渠道
    /// </summary>
    public static void reportAddPaymentChannelActionWithChannel(string channel)
    {
    }

    /// <summary>
    /// 评分事件
    /// </summary>
    public static void reportRateActionWithRate(float rate)
    {
    }

    /// <summary>
    /// 社交内容分享
    /// </summary>
    public static void reportShareActionWithChannel(string channel)
    {
    }
}
