/*
 * AdBase subclass for one ad channel. Its Create factory hook and Init override have empty bodies.
 */
using EVVANOR;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 探沃 VIVO
/// </summary>
public class VIVOAdsMgr : AdBase
{
    private static VIVOAdsMgr Instance;

    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
    }

    public override void Init()
    {
    }
}
