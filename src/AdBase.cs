/*
 * Base for the per-channel ad managers. Every IAdInterface member forwards to m_IAd through ?., so
 * when no delegate is set, readiness queries return false and show or hide calls do nothing.
 * Subclasses are built through CreateObj, which keeps one per ADTYPE in a shared dictionary.
 * GetConfig finds the channel's settings asset under Resources. The interstitial, reward and
 * full-screen show calls raise an EventCenter event first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EVVANOR;
using UnityEngine;

/// <summary>
///  广告的抽象基类
/// </summary>
public class AdBase : IAdInterface
{
    public string AppID = "";//渠道id

    public bool IsInitOk = false;
    /// <summary>
    /// Null unless a subclass assigns it; every forwarding method below checks for that.
    /// </summary>
    protected IAdInterface m_IAd;
    public ADTYPE adType;


    /// <summary>
    /// adType is set before Init so that Init can read it. The instance is added only after Init
    /// returns, so an Init that throws leaves the dictionary unchanged. A second call with the same
    /// ADTYPE creates nothing, logs a warning and returns null.
    /// </summary>
    protected static T CreateObj<T>(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic) where T : AdBase, new()
    {
        if (!dic.ContainsKey(adType))
        {
            T newInstance = new T();
            newInstance.adType = adType;
            newInstance.Init();
            dic.Add(adType, newInstance);

            return newInstance;
        }
        else
        {
            Debug.LogWarning("== 已经创建过了:" + adType);
        }
        return null;
    }


    /// <summary>
    /// 获取对应广告的配置 ResourcePath 不包含 .asset 后缀
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="assetName"></param>
    /// <returns></returns>
    public static T GetConfig<T>(string assetName,out string jsonStr) where T : UnityEngine.Object
    {
        // Every failure path returns null with jsonStr still set to "{}", so callers always get
        // parseable JSON text.
        jsonStr = "{}";
        string ResourcePath = "";
        T config = null;

        string rootFloder = "EVVANOR/" + Tools.GetPlatformName();
        string channelName = EVVANORSDK.ChannelName;

        if (string.IsNullOrEmpty(channelName))
        {
            Tools.ShowNativeAlert("警告", "未发现" + typeof(T) + "配置 对应的渠道名称", "确定", "", null, null);
            return config;
        }
        else
        {
            if (channelName == "IOS")
            {
                string msg = "渠道选择错误,当前为安卓渠道,但是你选择的是IOS渠道配置";
                Tools.ShowNativeAlert("警告", msg, "确定", "", null, null);
                return config;
            }
        }
        // With assetName "AdmobAsset" the path becomes EVVANOR/<platform>/<channel>/AdmobAsset,
        // loaded from a Resources folder without a file extension.
        ResourcePath = Path.Combine(rootFloder, channelName);
        ResourcePath = Path.Combine(ResourcePath,assetName);
        config = Resources.Load<T>(ResourcePath);
        if (config == null)
        {
            string msg = "没找到广告配置文件: Resources/" + ResourcePath;
            Tools.ShowNativeAlert("警告", msg, "确定", "", null, null);
            return config;
        }
        // The asset's public fields are serialized with Newtonsoft through JsonUtil.ToJson.
        jsonStr = JsonUtil.ToJson(config);
        return config;
    }

    //检查关键id
    public static void CheckID(ADTYPE adType, params string[] appID)
    {
        // A null or empty list returns without an alert.
        if (appID == null || appID.Length == 0)
        {
            return;
        }
        bool isMiss = false;
        for (int i = 0; i < appID.Length; i++)
        {
            // The loop does not stop early, and isMiss only records that some ID is missing, so
            // CheckID(t, "a", "", null) raises one alert, not two.
            if (string.IsNullOrEmpty(appID[i]))
            {
                isMiss = true;
            }
        }
        if (isMiss)
        {
            Tools.ShowNativeAlert("警告","未配置 "+ adType +" 相关ID","确定","",null,null);
        }
    }

    public virtual void Init() { }
    public virtual void RetryInitSdk() { }
    public virtual void Update()
    {
    }
    public virtual bool IsBannerReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        // The banner, cube and plain interstitial methods do not forward the adtype argument, so
        // the delegate gets its own default value instead.
        return m_IAd?.IsBannerReady() ?? false;
    }

    public virtual void ShowBannerAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
        m_IAd?.ShowBannerAd();
    }
    public virtual void HideBannerAd()
    {
        m_IAd?.HideBannerAd();
    }

    public virtual bool IsCubeReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        return m_IAd?.IsCubeReady() ?? false;
    }
    public virtual void ShowClueAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
        m_IAd?.ShowClueAd();
    }
    public virtual void HideClueAd()
    {
        m_IAd?.HideClueAd();
    }

    public virtual bool IsInterAdReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        return m_IAd?.IsInterAdReady() ?? false;
    }
    public virtual bool IsInterAd_WaitTimeReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        return m_IAd?.IsInterAd_WaitTimeReady(adtype) ?? false ;
    }
    public virtual void ShowInterstitialAd_WaitTime(ADTYPE adtype = ADTYPE.A_Auto)
    {
        m_IAd?.ShowInterstitialAd_WaitTime(adtype);
    }
    public virtual void ShowInterstitialAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
        // The event carries this instance's adType, not the adtype argument. It is sent even when
        // m_IAd is null and nothing is shown.
        EventCenter.SendEvent(EventCenterName.PlayInterstitialName, adType.ToString());
        m_IAd?.ShowInterstitialAd(adtype);
    }

    public virtual bool IsRewardAdReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        return m_IAd?.IsRewardAdReady(adtype) ?? false;
    }
    public virtual void ShowRewardAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
        EventCenter.SendEvent(EventCenterName.PlayVideoName, adType.ToString());
        m_IAd?.ShowRewardAd(adtype);
    }
    public virtual void ShowRewardAdConfig()
    {
        m_IAd?.ShowRewardAdConfig();
    }

    public virtual void ShowRewardAd2()
    {
        m_IAd?.ShowRewardAd2();
    }
    public virtual bool IsFullScreenVideoAdReady()
    {
        return m_IAd?.IsFullScreenVideoAdReady() ?? false;
    }
    public virtual void ShowFullScreenVideoAd()
    {
        // Full-screen video reuses the interstitial event name, so listeners cannot tell the two
        // apart.
        EventCenter.SendEvent(EventCenterName.PlayInterstitialName, adType.ToString());
        m_IAd?.ShowFullScreenVideoAd();
    }

    public virtual bool IsExpressFeedReady(ADTYPE adtype = ADTYPE.A_Auto)
    {
        return m_IAd?.IsExpressFeedReady(adtype) ?? false;
    }


    public virtual void ShowExpressFeedAd(ADTYPE adtype = ADTYPE.A_Auto)
    {
        m_IAd?.ShowExpressFeedAd(adtype);
    }
    public virtual void HideExpressFeedAd()
    {
        m_IAd?.HideExpressFeedAd();
    }

    public virtual void OnExitGame()
    {
        m_IAd?.OnExitGame();
    }

}
