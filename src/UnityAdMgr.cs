/*
 * AdBase subclass for one ad network. Its Create factory hook and Init override have empty bodies.
 */
using System.Collections.Generic;
using EVVANOR;
using UnityEngine;

/// <summary>
/// Unity广告
/// </summary>
public class UnityAdMgr : AdBase
{
    private static UnityAdMgr Instance;

    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
    }

    public override void Init()
    {
    }
}
