/*
 * An AdBase subclass whose Create and Init do nothing, so Create adds no entry to the dictionary.
 */
using EVVANOR;
using System.Collections.Generic;

public class FBAdsMgr : AdBase
{
    #region 回调外部接口

    private static FBAdsMgr Instance;

    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
    }

    //初始化
    public override void Init()
    {
    }

    #endregion 回调外部接口
}
