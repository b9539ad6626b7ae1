/*
 * AdBase subclass whose create, init, update and recommend-ad hooks have empty bodies. Its one
 * working call fetches the TanvADAsset settings by name.
 */
using System.Collections.Generic;
using EVVANOR;
using UnityEngine;

/// <summary>
///探沃 Admob
/// </summary>
public class TanvADManager : AdBase
{
    private static TanvADManager Instance;

    public static void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
    }

    public override void Init()
    {
       
    }

    public static TanvADAsset GetTanvADConfig()
    {
        string _tip;
        // The tip text from the out parameter is dropped here, so callers get only the returned
        // asset.
        return GetConfig<TanvADAsset>("TanvADAsset", out _tip);
    }

    public static void LoadRecommendAd()
    {
       
    }

    public override void Update()
    {
    }
}
