/*
 * Front controller for all ad formats. Init builds one dictionary of network managers, and every
 * later call hands that dictionary to the static helpers AdBanner, AdInterstitial and AdReward,
 * adding only logging and a few gates. Init must run before Update, which enumerates the
 * dictionary without a null check. Two LookCount objects carry state across calls, one for reward
 * picks and one for interstitial picks by config.
 */
using UnityEngine;
using System.Collections.Generic;


namespace EVVANOR
{
    public class AdCtr : IAdInterface
    {
        /// <summary>
        /// Passed to AdReward on both the direct and the config reward paths, so it persists
        /// between reward requests.
        /// </summary>
        private LookCount lookCount = null;
        /// <summary>
        /// Passed only to the interstitial config path, where it counts consecutive picks of one
        /// network.
        /// </summary>
        private LookCount lookInterstitialCount = null;
        private Dictionary<ADTYPE, AdBase> m_AdDic;



        public void Init()
        {
            lookCount = new LookCount();
            lookInterstitialCount = new LookCount();


            // Each Create below receives its key and the dictionary by ref. Whether an entry is
            // added is up to that manager, so the log at the end lists only what was really
            // registered.
            m_AdDic = new Dictionary<ADTYPE, AdBase>();

            Google_AdmobAdMgr.Create(ADTYPE.A_Admob, ref m_AdDic);
            TTAdsMgr.Create(ADTYPE.A_TTAd, ref m_AdDic);
            UnityAdMgr.Create(ADTYPE.A_UnityAd, ref m_AdDic);
            VungleAdMgr.Create(ADTYPE.A_VungleAd, ref m_AdDic);
            GDTAdsMgr.Create(ADTYPE.A_GDT, ref m_AdDic);
            TanvADManager.Create(ADTYPE.A_TanvAD, ref m_AdDic);
            MintegralAdMgr.Create(ADTYPE.A_MTGAD, ref m_AdDic);
            FBAdsMgr.Create(ADTYPE.A_FaceBook, ref m_AdDic);
            VIVOAdsMgr.Create(ADTYPE.A_VIVO, ref m_AdDic);
            OPPOAdsMgr.Create(ADTYPE.A_OPPO, ref m_AdDic);
            M4399Ads.Create(ADTYPE.A_M4399, ref m_AdDic);
            // Both VALDERIX managers receive the same A_VALDERIX key, so at most one dictionary entry can
            // exist for it.
            VALDERIXQuickAdMgr.Create(ADTYPE.A_VALDERIX, ref m_AdDic);

            HuoXingRenMgr.Create(ADTYPE.A_VALDERIX, ref m_AdDic);


            GDTActionTrackAdapter.Init();
            BDTrackAdapter.Init();
            string adTypeStr = "";
            foreach (KeyValuePair<ADTYPE, AdBase> kvp in m_AdDic)
            {

                ADTYPE adtype = kvp.Key;
                adTypeStr = adTypeStr + adtype.ToString() + "  ";
            }

            Debug.Log("===使用了的广告:" + adTypeStr);
        }

        public void RetryInitSdk()
        {
        }



        /// <summary>
        /// Forwards the per-frame tick to every registered manager; null entries are skipped by the
        /// null-conditional call.
        /// </summary>
        public void Update()
        {

            foreach (var item in m_AdDic)
            {
                item.Value?.Update();
            }
        }


        //=Banner 范围===================================================================
        public bool IsBannerReady(ADTYPE adtype = ADTYPE.A_Auto)
        {
            (bool state,string note)stateNote =AdBanner.IsBannerReady(m_AdDic, adtype);

            if (stateNote.state)
            {
                if (!string.IsNullOrEmpty(stateNote.note))
                {
                    Debug.Log("======准备好了的Banner广告======:" + stateNote.note);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        public void ShowBannerAd(ADTYPE adtype = ADTYPE.A_Auto)
        {

            // This gate means an unready specific type shows nothing, even though
            // AdBanner.ShowBannerAd would otherwise fall back to any ready network. With A_Auto
            // the gate passes when any banner is ready.
            if (IsBannerReady(adtype))
            {
                AdBanner.ShowBannerAd(m_AdDic, adtype);
            }
        }
        public void HideBannerAd()
        {
            AdBanner.HideBannerAd(m_AdDic);
        }

        //=Cube 范围===================================================================
        public bool IsCubeReady(ADTYPE adtype = ADTYPE.A_Auto)
        {
            (bool state,string note) stateNote =AdBanner.IsCubeBannerReady(m_AdDic, adtype);

            if (stateNote.state)
            {
                if (!string.IsNullOrEmpty(stateNote.note))
                {
                    Debug.Log("======准备好了的 中间方形 Banner广告======:" + stateNote.note);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// There is no readiness gate here, unlike ShowBannerAd, so an unready specific type falls
        /// back to any ready cube banner inside AdBanner.
        /// </summary>
        public void ShowClueAd(ADTYPE adtype = ADTYPE.A_Auto)
        {
            AdBanner.ShowCubeBannerAd(m_AdDic, adtype);
        }
        public void HideClueAd()
        {
            AdBanner.HideCubeBannerAd(m_AdDic);
        }

        //=插页 范围===================================================================
        public bool IsInterAdReady(ADTYPE adtype = ADTYPE.A_Auto)
        {
            (bool state,string note)stateNote =AdInterstitial.IsInterAdReady(adtype, m_AdDic);
            // The list is logged even when the flag is false. That happens when a specific type
            // was asked for but other networks are ready.
            if (!string.IsNullOrEmpty(stateNote.note))
            {
                Debug.Log("======准备好了的插页广告======:" + stateNote.note);
            }
            return stateNote.state;
        }
        public void ShowInterstitialAd(ADTYPE adtype = ADTYPE.A_Auto)
        {
            // A_Config switches to weighted selection driven by AdRandomCtr and the interstitial
            // LookCount, instead of the direct or fallback path.
            if (ADTYPE.A_Config == adtype)
            {
                ShowInterstitialAdConfig();
                return;
            }
            AdInterstitial.ShowInterstitialAd(adtype, m_AdDic);


        }
        public void ShowInterstitialAdConfig()
        {
            AdInterstitial.ShowInterstitialAdConfig(lookInterstitialCount, m_AdDic);
        }

        //=插页3秒广告===================================================================
        public bool IsInterAd_WaitTimeReady(ADTYPE adtype = ADTYPE.A_Auto)
        {
            // Always reports not ready, and the matching show method does nothing.
            return 

false;
        }

        public void ShowInterstitialAd_WaitTime(ADTYPE adtype = ADTYPE.A_Auto)
        {
        }
       

        //=激励范围===================================================================
        public bool IsRewardAdReady(ADTYPE adtype = ADTYPE.A_Auto)
        {
            
             (bool state,string note)stateNote =AdReward.IsRewardAdReady(adtype, m_AdDic);
            if (!string.IsNullOrEmpty(stateNote.note))
            {
                Debug.Log("======准备好了的激励广告======:" + stateNote.note);
            }
            return stateNote.state;
        
        }
        private bool IsRewardAdOk2(ADTYPE adtype = ADTYPE.A_Auto)
        {
            return AdReward.IsRewardAdReady(adtype, m_AdDic).Item1;
        }

        public void ShowRewardAd(ADTYPE adtype = ADTYPE.A_Auto)
        {
            // A_Config routes rewards to config-driven selection. Every other type, including
            // A_Auto, goes to AdReward.ShowRewardAd with the same LookCount.
            if (ADTYPE.A_Config == adtype)
            {
                ShowRewardAdConfig();
                return;
            }
            AdReward.ShowRewardAd(lookCount, adtype, m_AdDic);
        }
        public void ShowRewardAdConfig()
        {
            AdReward.ShowRewardAdConfig(lookCount, m_AdDic);
        }
        public void ShowRewardAd2()
        {
            ShowRewardAd(ADTYPE.A_Auto);
        }

        //===全屏视频广告==========================================================
        public void ShowFullScreenVideoAd()
        {
            
        }

        public bool IsFullScreenVideoAdReady()
        {
            return

false;
        }
        //===信息流广告==========================================================
        public void ShowExpressFeedAd(ADTYPE adtype = ADTYPE.A_Auto)
        {
            // Also ungated, so an unready specific type falls back to any ready express feed.
            AdBanner.ShowExpressFeedAd(adtype, m_AdDic);
        }
        public void HideExpressFeedAd()
        {
            AdBanner.HideExpressFeedAd(m_AdDic);
        }
        public bool IsExpressFeedReady(ADTYPE adtype = ADTYPE.A_Auto)
        {
            (bool state,string note)stateNote = AdBanner.IsExpressFeedReady(m_AdDic, adtype);
            if (stateNote.state)
            {
                if (!string.IsNullOrEmpty(stateNote.note))
                {
                    Debug.Log("======准备好了的 信息流广告======:" + stateNote.note);
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        public void OnExitGame()
        {
            // Every non-null network gets its own OnExitGame before the HuoXingRenMgr exit below.
            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                foreach (var item in m_AdDic)
                {
                    var ad = item.Value;
                    if (ad != null)
                    {
                        ad.OnExitGame();
                    }
                }
            }
            // The exit call goes to HuoXingRenMgr only when the quick VALDERIX platform is not active.
            if (!Platform.IsVALDERIXQuick)
            {
                HuoXingRenMgr.Instance.ExitGame();
            }
        }
    }

    /// <summary>
    /// Remembers the last network picked and how many times in a row it was picked. The
    /// interstitial config path resets it to A_Auto and 0 after a switch.
    /// </summary>
    public class LookCount
    {
        public ADTYPE type;
        public int count;
    }
}
