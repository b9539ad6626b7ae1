/// <summary>
/// Static entry points mirroring GDTActionTrackAdapter's init and event reports under a p_gdt_
/// prefix, taking the same arguments for each event. Every body is empty, so any call returns
/// without effect and nothing is reported.
/// </summary>
public class GDTActionTrackAdapterIOS
{
    /// <summary>
    /// Takes no channel, unlike GDTActionTrackAdapter.initGDTAction, so the channel read from the
    /// config has no counterpart here.
    /// </summary>
    public static void p_gdt_initGDTAction(string sAppID, string ssecretKey, bool isDebug)
    {
    }

    #region 事件上报

    /// <summary>
    /// 注册事件
    /// </summary>
    public static void p_gdt_registerEventByMethod(string method)
    {
    }

    /// <summary>
    /// 登录事件
    /// </summary>
    public static void p_gdt_loginEventByMethod(string method)
    {
    }

    /// <summary>
    /// 绑定社交账户事件
    /// </summary>
    public static void p_gdt_reportBindSocialAccountEventByMethod(string type)
    {
    }

    /// <summary>
    /// 完成任务
    /// </summary>
    public static void p_gdt_reportFinishQuestActionWithQuestID(string questID, string type, string name, int number, string desc)
    {
    }

    /// <summary>
    /// 角色创建事件
    /// </summary>
    public static void p_gdt_reportCreateRoleActionWithRole(string role)
    {
    }

    /// <summary>
    /// 通关事件
    /// </summary>
    public static void p_gdt_reportUpgradeLevelActionWithLevel(int level)
    {
    }

    /// <summary>
    /// 查看内容
    /// </summary>
    public static void p_gdt_reportViewContentActionWithContentType(string type, string name, string contentID)
    {
    }

    /// <summary>
    /// 用户选择内容
    /// </summary>
    public static void p_gdt_reportAddingToCartActionWithContentType(string type, string name, string contentID, int number)
    {
    }

    /// <summary>
    /// 结算事件
    /// </summary>
    public static void p_gdt_reportCheckoutActionWithContentType(string type, string name, string contentID, int number, bool isVirtualCurrency, string virtualCurrencyType, string realCurrencyType)
    {
    }

    /// <summary>
    /// 购买事件
    /// </summary>
    public static void p_gdt_reportPurchaseActionWithContentType(string type, string name, string contentID, int number, string channel, string realCurrency, long amount)
    {
    }

    /// <summary>
    /// 支付渠道
    /// </summary>
    public static void p_gdt_reportAddPaymentChannelActionWithChannel(string channel)
    {
    }

    /// <summary>
    /// 评分事件
    /// </summary>
    public static void p_gdt_reportRateActionWithRate(float rate)
    {
    }

    /// <summary>
    /// 社交内容分享
    /// </summary>
    public static void p_gdt_reportShareActionWithChannel(string channel)
    {
    }
    #endregion
}
