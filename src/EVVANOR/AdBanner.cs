/*
 * Picks and drives three on-screen ad surfaces (banner, cube banner and express feed) across every
 * network in a caller-owned dictionary keyed by ADTYPE. Each surface follows one pattern. An
 * IsXReady check scans all entries. A private XShow shows one named entry if it is ready. A public
 * ShowX tries the requested type first and otherwise walks a candidate list. A HideX asks every
 * entry to hide. The dictionary is never changed here, and each AdBase entry is always queried and
 * shown with A_Auto, whatever type was requested.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace EVVANOR
{
    public class AdBanner
    {
        /// <summary>
        /// Returns whether a banner can be shown, plus a comma-terminated list of every network
        /// whose banner is ready, in dictionary enumeration order. With A_Auto or A_Config the flag
        /// is true when any entry is ready. With a specific type the flag reflects that entry
        /// alone, while the list still names all ready ones. Example: if Admob and GDT are ready
        /// and A_TTAd is asked for with no ready banner, the result is (false, "A_Admob,A_GDT,") in
        /// enumeration order. A null or empty dictionary gives (false, "").
        /// </summary>
        public static (bool, string) IsBannerReady(Dictionary<ADTYPE, AdBase> m_AdDic, ADTYPE adtype = ADTYPE.A_Auto)
        {
            //检测加载是否完成
            bool isLoadOk = false;
            string returnStr = "";
            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                foreach (var item in m_AdDic)
                {
                    var ad = item.Value;
                    if (ad != null && ad.IsBannerReady(ADTYPE.A_Auto))
                    {
                        isLoadOk = true;
                        returnStr += ad.adType.ToString() + ",";
                    }
                }
                // A specific request overrides the scan result, so a ready Admob banner cannot
                // make an unready requested type report true.
                if (adtype != ADTYPE.A_Auto && ADTYPE.A_Config != adtype)
                {
                    if (m_AdDic != null && m_AdDic.TryGetValue(adtype, out var ad) && ad != null && ad.IsBannerReady(ADTYPE.A_Auto))
                    {
                        isLoadOk = true;
                    }
                    else
                        isLoadOk = false;
                }
            }

            return (isLoadOk, returnStr);
        }
        /// <summary>
        /// Shows one network's banner only when it is registered, non-null and ready. It reports
        /// success so the candidate loops in ShowBannerAd can stop at the first network that
        /// actually showed.
        /// </summary>
        private static bool BannerShow(ADTYPE adtype, Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            if (m_AdDic != null && m_AdDic.TryGetValue(adtype, out var ad) && ad != null && ad.IsBannerReady(ADTYPE.A_Auto))
            {
                Debug.Log("======显示 " + ad.adType.ToString() + " Banner");
                ad.ShowBannerAd(ADTYPE.A_Auto);
                return true;
            }
            return false;
        }
        public static void ShowBannerAd(Dictionary<ADTYPE, AdBase> m_AdDic, ADTYPE adtype = ADTYPE.A_Auto)
        {

            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                // A specific type is shown directly only when it is itself ready. An unready or
                // unregistered specific type falls through to the automatic path below rather than
                // doing nothing.
                if (adtype != ADTYPE.A_Auto && adtype != ADTYPE.A_Config && IsBannerReady(m_AdDic, adtype).Item1)
                {
                    BannerShow(adtype, m_AdDic);
                }
                else if (IsBannerReady(m_AdDic, ADTYPE.A_Auto).Item1)
                {
                    // The language only chooses the seed list: Simplified Chinese devices seed
                    // TTAd first, others Admob first. Seed types absent from the dictionary are
                    // harmless, because BannerShow returns false for them and the loop moves on.
                    if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    {
                        List<ADTYPE> ttShowList = new List<ADTYPE>() { ADTYPE.A_TTAd, ADTYPE.A_GDT, ADTYPE.A_Admob, ADTYPE.A_MTGAD };
                        // Appends every other registered network, so types outside the four seeds,
                        // such as UnityAd or Vungle when registered, are still candidates.
                        AddAdTypeToList(m_AdDic, ref ttShowList);
                        // The order actually tried is whatever Tools.RandomSortList returns. The
                        // loop stops at the first network whose BannerShow succeeds, so at most
                        // one banner is shown per call.
                        ttShowList = Tools.RandomSortList(ttShowList);
                        foreach (var ad in ttShowList)
                        {
                            if (BannerShow(ad, m_AdDic))
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        List<ADTYPE> gooShowList = new List<ADTYPE>() { ADTYPE.A_Admob, ADTYPE.A_GDT, ADTYPE.A_TTAd, ADTYPE.A_MTGAD };
                        AddAdTypeToList(m_AdDic, ref gooShowList);
                        gooShowList = Tools.RandomSortList(gooShowList);
                        foreach (var ad in gooShowList)
                        {
                            if (BannerShow(ad, m_AdDic))
                            {
                                break;
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Asks every non-null entry to hide its banner, not only the one last shown, because this
        /// class keeps no record of which network is showing.
        /// </summary>
        public static void HideBannerAd(Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                foreach (var item in m_AdDic)
                {
                    var ad = item.Value;
                    if (ad != null)
                    {
                        ad.HideBannerAd();
                    }
                }
            }
        }
        /// <summary>
        /// Same contract as IsBannerReady, but tests each entry's IsCubeReady. The flag follows the
        /// requested type alone when a type other than A_Auto or A_Config is given.
        /// </summary>
        public static (bool, string) IsCubeBannerReady(Dictionary<ADTYPE, AdBase> m_AdDic, ADTYPE adtype = ADTYPE.A_Auto)
        {
            //检测加载是否完成
            bool isLoadOk = false;
            string returnStr = "";
            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                foreach (var item in m_AdDic)
                {
                    var ad = item.Value;
                    if (ad != null && ad.IsCubeReady(ADTYPE.A_Auto))
                    {
                        isLoadOk = true;
                        returnStr += ad.adType.ToString() + ",";
                    }
                }
                if (adtype != ADTYPE.A_Auto && ADTYPE.A_Config != adtype)
                {
                    if (m_AdDic != null && m_AdDic.TryGetValue(adtype, out var ad) && ad != null && ad.IsCubeReady(ADTYPE.A_Auto))
                    {
                        isLoadOk = true;
                    }
                    else
                        isLoadOk = false;
                }
            }

            return (isLoadOk, returnStr);
        }
        /// <summary>
        /// Shows the cube banner through AdBase.ShowClueAd, so the cube surface maps onto the
        /// entries' Clue methods for both show and hide.
        /// </summary>
        private static bool CubeBannerShow(ADTYPE adtype, Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            if (m_AdDic != null && m_AdDic.TryGetValue(adtype, out var ad) && ad != null && ad.IsCubeReady(ADTYPE.A_Auto))
            {
                Debug.Log("======显示 " + ad.adType.ToString() + "中间方形 Banner");
                ad.ShowClueAd(ADTYPE.A_Auto);
                return true;
            }
            return false;
        }
        public static void ShowCubeBannerAd(Dictionary<ADTYPE, AdBase> m_AdDic, ADTYPE adtype = ADTYPE.A_Auto)
        {

            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                // Same selection as ShowBannerAd: a ready specific type is shown directly,
                // otherwise the RandomSortList-ordered candidates are tried until one
                // CubeBannerShow succeeds.
                if (adtype != ADTYPE.A_Auto && adtype != ADTYPE.A_Config && IsCubeBannerReady(m_AdDic, adtype).Item1)
                {
                    CubeBannerShow(adtype, m_AdDic);
                }
                else if (IsCubeBannerReady(m_AdDic, ADTYPE.A_Auto).Item1)
                {
                    if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    {
                        List<ADTYPE> ttShowList = new List<ADTYPE>() { ADTYPE.A_TTAd, ADTYPE.A_GDT, ADTYPE.A_Admob, ADTYPE.A_MTGAD };
                        AddAdTypeToList(m_AdDic, ref ttShowList);
                        ttShowList = Tools.RandomSortList(ttShowList);
                        foreach (var ad in ttShowList)
                        {
                            if (CubeBannerShow(ad, m_AdDic))
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        List<ADTYPE> gooShowList = new List<ADTYPE>() { ADTYPE.A_Admob, ADTYPE.A_GDT, ADTYPE.A_TTAd, ADTYPE.A_MTGAD };
                        AddAdTypeToList(m_AdDic, ref gooShowList);
                        gooShowList = Tools.RandomSortList(gooShowList);
                        foreach (var ad in gooShowList)
                        {
                            if (CubeBannerShow(ad, m_AdDic))
                            {
                                break;
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Calls HideClueAd on every non-null entry, mirroring how CubeBannerShow uses ShowClueAd.
        /// </summary>
        public static void HideCubeBannerAd(Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                foreach (var item in m_AdDic)
                {
                    var ad = item.Value;
                    if (ad != null)
                    {
                        ad.HideClueAd();
                    }
                }
            }
        }
        /// <summary>
        /// Same contract as IsBannerReady, with each entry's IsExpressFeedReady as the test.
        /// </summary>
        public static (bool, string) IsExpressFeedReady(Dictionary<ADTYPE, AdBase> m_AdDic, ADTYPE adtype = ADTYPE.A_Auto)
        {
            //检测加载是否完成
            bool isLoadOk = false;
            string returnStr = "";
            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                foreach (var item in m_AdDic)
                {
                    var ad = item.Value;
                    if (ad != null && ad.IsExpressFeedReady(ADTYPE.A_Auto))
                    {                        
                        isLoadOk = true;
                        returnStr += ad.adType.ToString() + ",";
                    }
                }
                if (adtype != ADTYPE.A_Auto && ADTYPE.A_Config != adtype)
                {
                    if (m_AdDic != null && m_AdDic.TryGetValue(adtype, out var ad) && ad != null && ad.IsExpressFeedReady(ADTYPE.A_Auto))
                    {

                        isLoadOk = true;
                    }
                    else
                        isLoadOk = false;
                }
            }

            return (isLoadOk, returnStr);
        }
        private static bool ExpressFeedShow(ADTYPE adtype, Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            if (m_AdDic != null && m_AdDic.TryGetValue(adtype, out var ad) && ad != null && ad.IsExpressFeedReady(ADTYPE.A_Auto))
            {
                Debug.Log("======显示 " + ad.adType.ToString() + "信息流广告");
                ad.ShowExpressFeedAd(ADTYPE.A_Auto);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Unlike the banner and cube methods, the type comes first and the dictionary defaults to
        /// null. Calling without a dictionary does nothing because of the guard below.
        /// </summary>
        public static void ShowExpressFeedAd(ADTYPE adtype = ADTYPE.A_Auto, Dictionary<ADTYPE, AdBase> m_AdDic = null)
        {
            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                if (adtype != ADTYPE.A_Auto && adtype != ADTYPE.A_Config && IsExpressFeedReady(m_AdDic, adtype).Item1)
                {
                    ExpressFeedShow(adtype, m_AdDic);
                }
                else if (IsExpressFeedReady(m_AdDic, ADTYPE.A_Auto).Item1)
                {
                    if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    {
                        List<ADTYPE> ttShowList = new List<ADTYPE>() { ADTYPE.A_TTAd, ADTYPE.A_GDT, ADTYPE.A_Admob, ADTYPE.A_MTGAD };
                        AddAdTypeToList(m_AdDic, ref ttShowList);
                        ttShowList = Tools.RandomSortList(ttShowList);
                        foreach (var ad in ttShowList)
                        {
                            if (ExpressFeedShow(ad, m_AdDic))
                            {
                                break;
                            }
                        }
                    }
                    else
                    {
                        List<ADTYPE> gooShowList = new List<ADTYPE>() { ADTYPE.A_Admob, ADTYPE.A_GDT, ADTYPE.A_TTAd, ADTYPE.A_MTGAD };
                        AddAdTypeToList(m_AdDic, ref gooShowList);
                        gooShowList = Tools.RandomSortList(gooShowList);
                        foreach (var ad in gooShowList)
                        {
                            if (ExpressFeedShow(ad, m_AdDic))
                            {
                                break;
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Hides the express feed on every non-null entry.
        /// </summary>
        public static void HideExpressFeedAd(Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                foreach (var item in m_AdDic)
                {
                    var ad = item.Value;
                    if (ad != null)
                    {
                        ad.HideExpressFeedAd();
                    }
                }
            }
        }
        /// <summary>
        /// Appends the adType of every non-null entry that the list lacks, keeping the seed order
        /// in front and never adding a duplicate. It reads each entry's own adType rather than its
        /// dictionary key, and fills the list in place.
        /// </summary>
        private static void AddAdTypeToList(Dictionary<ADTYPE, AdBase> m_AdDic, ref List<ADTYPE> list)
        {
            if (m_AdDic != null && list != null)
            {
                foreach (var item in m_AdDic)
                {
                    var ad = item.Value;
                    if (ad != null && !list.Contains(ad.adType))
                    {
                        list.Add(ad.adType);
                    }
                }
            }
        }
    }
}
