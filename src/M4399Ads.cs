/*
 * An AdBase subclass whose Create and Init do nothing, leaving the passed dictionary unchanged.
 */
using EVVANOR;
using System.Collections.Generic;

public class M4399Ads : AdBase
{
    #region 回调外部接口

    private static M4399Ads Instance;

    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
    }

    //初始化
    public override void Init()
    {
    }

    #endregion 回调外部接口
}
