using System;

namespace EVVANOR
{
    //广告列表视频和插屏对应列表区分
    public enum ADTYPE
    {
        /// <summary>
        /// 自动广告
        /// </summary>
        A_Auto = 0,
        /// <summary>
        /// OPPO广告
        /// </summary>
        A_OPPO = 1,
        /// <summary>
        /// The values are explicit, and A_Config at 100 stays outside the range of real ad networks
        /// from 1 to 12.
        /// </summary>
        A_VIVO = 2,
        /// <summary>
        /// 腾讯广告优量汇
        /// </summary>
        A_GDT = 3,
        /// <summary>
        /// 4399广告
        /// </summary>
        A_M4399 = 4,
        /// <summary>
        /// 穿山甲
        /// </summary>
        A_TTAd = 5,
        /// <summary>
        /// Networks that are added later should take 13 and above, keeping them below A_Config at
        /// 100.
        /// </summary>
        A_Admob = 6,
        A_UnityAd = 7,
        A_VungleAd = 8,
        A_VALDERIX = 9,
        A_FaceBook = 10,
        /// <summary>
        /// mintegral
        /// </summary>
        A_MTGAD = 11,
        A_TanvAD = 12,
        /// <summary>
        /// 对广告信息进行配置
        /// </summary>
        A_Config = 100
    }
    /// <summary>
    /// C_None at 0 is the default value for an unset field, and C_M3839, C_HRX and C_PoJie are
    /// found only here, not in RENRINEX.ChannelID.
    /// </summary>
    public enum ChannelID
    {
        C_None = 0,
        C_OPPO = 1,
        C_VIVO = 2,
        C_HuaWei = 3,
        C_MI = 4,
        C_TX = 5,//腾讯
        C_UC = 6,
        C_MZ = 7,
        C_M4399 = 8,
        C_Samsung = 9,
        C_Baidu = 10,
        C_Nubia = 11,
        /// <summary>
        /// 360
        /// </summary>
        C_Qihoo360 = 12,
        C_YYH = 13,
        C_TapTap = 14,
        C_M3839 = 15,
        C_IOS = 30,
        C_GooglePlay = 40,
        /// <summary>
        /// 好耶通道
        /// </summary>
        C_HRX = 50,
        /// <summary>
        /// 不知名渠道
        /// </summary>
        C_Other = 90,
        /// <summary>
        /// The value 200 lies above C_Other at 90, so range checks against C_Other do not cover it.
        /// </summary>
        C_PoJie = 200
    }
    public struct EventStruct
    {
        public System.Object regTaget;
        public Action<System.Object> action;
    }

    /// <summary>
    /// Event names take implicit values from their order, so append new events after PlayAd.
    /// </summary>
    public enum EventCenterName
    {
        /// <summary>
        /// 通知视频广告缓存完成
        /// </summary>
        PlayVideoName,
        /// <summary>
        /// 通知插屏广告缓存完成
        /// </summary>
        PlayInterstitialName,
        /// <summary>
        /// 通知激励视频奖励完成
        /// </summary>
        RewardComplete,
        /// <summary>
        ///  通知激励视频广告关闭
        /// </summary>
        RewardClose,
        /// <summary>
        /// 通知插屏广告关闭
        /// </summary>
        InterstitialClose,
        /// <summary>
        /// 通知广告关闭
        /// </summary>
        AdClose,
        /// <summary>
        /// 刚开始播放广告
        /// </summary>
        PlayAd
    }
}
