using EVVANOR;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// MTG广告统一风格：
///     退出游戏按键调用：ExitGame
///
///     isReady广告加载完成：IsInterAdReady
///
///     show展示广告：ShowInterstitialAd方法
///     广告内点击下载按钮  跳转到下载请求url（手机市场）
///
///     CSJClick广告点击：-
///
///     close广告关闭：EVVANOR.EventCenter.SendEvent(EVVANOR.EventCenterName.InterstitialClose);
///
///     adFailed广告请求出错回调：
///             广告位ID为空时：
///             系统不支持此功能时：
///             非插屏广告调用插屏广告请求或者显示：
///             传入Activity为空时：this.mInteractionAD为unll时
///             请求广告：
///             3秒间隔内调用请求或者显示广告弹出：-
/// </summary>
public class MintegralAdMgr : AdBase
{
    #region 回调外部接口

    private static MintegralAdMgr Instance;

    /// <summary>
    /// Does nothing, so no Mintegral entry is added to the dictionary.
    /// </summary>
    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
    }

    //初始化
    public override void Init()
    {
    }

    #endregion 回调外部接口
}
