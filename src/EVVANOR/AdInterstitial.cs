/*
 * Chooses and plays interstitial ads across the registered networks, treating a ready full-screen
 * video as an interstitial and preferring it when both are ready. A single static timestamp
 * enforces a gap between plays. Readiness checks and shows both refuse until more than 5 has
 * passed on Tools.GetNowTimeStamp since the last play. Direct requests go through IsInterAdReady
 * and InterstitialShow. The config path picks a weighted network, caps repeat picks with a
 * LookCount, then hands its choice to ShowInterstitialAd.
 */
using System.Collections.Generic;
using UnityEngine;
using static System.DateTimeOffset;

namespace EVVANOR
{
    public class AdInterstitial
    {
        /// <summary>
        /// Shared by every caller. It starts at 0 and is set just before each show, so the next
        /// play is refused until the gap has passed.
        /// </summary>
        static long lastPlayTime = 0;//上次播放时间戳
        public static (bool, string) IsInterAdReady(ADTYPE adtype, Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            //检测加载是否完成
            bool isLoadOk = false;
            string returnStr = "";
            // Inside the gap after a play the whole check is skipped, so the result is (false, "")
            // even when networks are loaded.
            if (m_AdDic != null && m_AdDic.Count > 0 && Tools.GetNowTimeStamp() - lastPlayTime > 5)
            {
                foreach (var item in m_AdDic)
                {
                    var ad = item.Value;
                    if (ad != null && (ad.IsFullScreenVideoAdReady() || ad.IsInterAdReady(ADTYPE.A_Auto)))
                    {
                        isLoadOk = true;
                        returnStr += ad.adType.ToString() + ",";
                    }
                }
                // A specific type overrides the scan flag, as in AdBanner, while the list still
                // names every ready network.
                if (adtype != ADTYPE.A_Auto && ADTYPE.A_Config != adtype)
                {
                    if (m_AdDic != null && m_AdDic.TryGetValue(adtype, out var ad)
                        && ((ad != null && ad.IsFullScreenVideoAdReady()) || (ad != null && ad.IsInterAdReady(ADTYPE.A_Auto))))
                        isLoadOk = true;
                    else
                        isLoadOk = false;
                }
            }



            return (isLoadOk, returnStr);
        }

        //获取第一个显示成功的广告,如果都没有，返回空引用
        private static AdBase GetFirstReadyAd(Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            // Ordering follows dictionary enumeration, not any preference list.
            foreach (var item in m_AdDic)
            {
                var ad = item.Value;
                if (ad != null && (ad.IsFullScreenVideoAdReady() || ad.IsInterAdReady(ADTYPE.A_Auto)))
                {
                    return ad;
                }
            }
            return null;
        }
        private static bool InterstitialShow(ADTYPE adtype, Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            if (adtype != ADTYPE.A_Auto && ADTYPE.A_Config != adtype)
            {
                if (IsInterAdReady(adtype, m_AdDic).Item1 && m_AdDic != null && m_AdDic.TryGetValue(adtype, out var ad) && ad != null && Tools.GetNowTimeStamp() - lastPlayTime > 5)
                {
                    // The timestamp is taken before showing, whether or not the network's show
                    // call succeeds, and a PlayAd event is sent afterwards.
                    lastPlayTime = Tools.GetNowTimeStamp();
                    if (ad.IsFullScreenVideoAdReady())
                        ad.ShowFullScreenVideoAd();
                    else if (ad.IsInterAdReady(ADTYPE.A_Auto))
                        ad.ShowInterstitialAd(adtype);
                    EventCenter.SendEvent(EventCenterName.PlayAd, null);
                    return true;
                }
            }
            else
            {
                //第一个显示成功的广告,如果都没有，返回空引用
                var ad = GetFirstReadyAd(m_AdDic);
                // With A_Auto or A_Config the first ready entry is used, and that same type value
                // is passed on to ShowInterstitialAd.
                if (ad != null && Tools.GetNowTimeStamp() - lastPlayTime > 5)
                {
                    lastPlayTime = Tools.GetNowTimeStamp();
                    if (ad.IsFullScreenVideoAdReady())
                        ad.ShowFullScreenVideoAd();
                    else if (ad.IsInterAdReady(ADTYPE.A_Auto))
                        ad.ShowInterstitialAd(adtype);

                    EventCenter.SendEvent(EventCenterName.PlayAd, null);

                    return true;
                }
            }
            return false;
        }
        public static void ShowInterstitialAd(ADTYPE adtype, Dictionary<ADTYPE, AdBase> m_AdDic)
        {

            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                // Only A_Auto is excluded here. A_Config therefore passes into IsInterAdReady,
                // which treats it like A_Auto, and InterstitialShow then plays the first ready
                // entry.
                if (adtype != ADTYPE.A_Auto && IsInterAdReady(adtype, m_AdDic).Item1)
                {
                    InterstitialShow(adtype, m_AdDic);
                }
                else if (IsInterAdReady(ADTYPE.A_Auto, m_AdDic).Item1)
                {
                    // The language picks the seed order: TTAd first on Simplified Chinese devices,
                    // Admob first elsewhere. Unlike the banner path, this order is tried as
                    // written, without random sorting.
                    if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    {
                        List<ADTYPE> ttShowList = new List<ADTYPE>()
      { ADTYPE.A_TTAd,ADTYPE.A_Admob,ADTYPE.A_GDT,ADTYPE.A_UnityAd,ADTYPE.A_VungleAd };

                        AddAdTypeToListAndShow(m_AdDic, ttShowList);
                    }
                    else
                    {

                        List<ADTYPE> gooShowList = new List<ADTYPE>()
      { ADTYPE.A_Admob,ADTYPE.A_GDT,ADTYPE.A_TTAd,ADTYPE.A_UnityAd,ADTYPE.A_VungleAd };
                        AddAdTypeToListAndShow(m_AdDic, gooShowList);
                    }
                }

            }
        }
        //添加广告到列表，并播放显示第一个就退出
        private static void AddAdTypeToListAndShow(Dictionary<ADTYPE, AdBase> m_AdDic, List<ADTYPE> typeList)
        {
            if (m_AdDic != null && typeList != null)
            {
                foreach (var item in m_AdDic)
                {
                    var ad = item.Value;
                    if (ad != null && !typeList.Contains(ad.adType))
                    {
                        typeList.Add(ad.adType);
                    }
                }

                if (m_AdDic != null && typeList != null)
                {
                    foreach (var item in m_AdDic)
                    {
                        var ad = item.Value;
                        if (ad != null && !typeList.Contains(ad.adType))
                        {
                            typeList.Add(ad.adType);
                        }
                    }
                }
                // Every type here is a specific one, so each attempt goes through
                // InterstitialShow's specific branch. The first success stops the loop, and after
                // it the play gap would refuse further attempts anyway.
                foreach (var ad in typeList)
                {
                    if (InterstitialShow(ad, m_AdDic))
                    {
                        break;
                    }
                }

            }
        }
        public static void ShowInterstitialAdConfig(LookCount lookCount, Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            ADTYPE adList = ADTYPE.A_Auto;
            List<ItemRandomObject> all;
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                Debug.Log("======插页 CN 随机=======");
                all = AdRandomCtr.cnInterstitialAd;
            }
            else
            {
                Debug.Log("======插页 Other 随机=======");
                all = AdRandomCtr.otherInterstitialAd;
            }
            // One is added to the configured limit, so with a configured 2 the same network is
            // picked at most twice in a row. The first and second picks play it, and the third
            // pick (count 3) switches to another network.
            int OneAdPlayMaxCount = AdRandomCtr.oneAdPlayMaxCountInterstitialAd + 1;

            string strlog = "";
            List<ItemRandomObject> numbers = new List<ItemRandomObject>();
            for (int i = 0; i < all.Count; i++)
            {
                // Only networks from the configured list that pass the readiness check, including
                // the play gap, are candidates.
                if (IsInterAdReady(all[i].adtype, m_AdDic).Item1)
                {
                    numbers.Add(all[i]);
                }
            }
            if (numbers.Count > 0)
            {
                ItemRandomObject select = AdRandomCtr.GetItemRandom3(numbers);
                strlog += "随机命中:" + select.adtype.ToString();
                // A repeat pick of the previous network extends the run; any other pick starts a
                // new run of 1.
                if (lookCount.type == select.adtype)
                {
                    lookCount.count++;
                }
                else
                {
                    lookCount.type = select.adtype;
                    lookCount.count = 1;
                }
                strlog += "  插页广告类型:" + lookCount.type.ToString() + " 播放次数: " + lookCount.count;
                if (numbers.Count == 1)
                {
                    if (lookCount.count >= OneAdPlayMaxCount)//排除不能显示的那个广告【防止无限循环】
                    {
                        // When the run hits the limit, another ready network is chosen by local
                        // weights and the run resets. If none is ready the choice becomes A_Auto,
                        // and ShowInterstitialAd may then still play the same network through its
                        // fallback list.
                        adList = GetInterstitialOkExclude(select.adtype, m_AdDic);
                        lookCount.count = 0;
                        lookCount.type = ADTYPE.A_Auto;
                    }
                    else
                    {
                        adList = select.adtype;
                    }
                }
                else
                {
                    if (lookCount.count >= OneAdPlayMaxCount)
                    {
                        adList = GetInterstitialOkExclude(select.adtype, m_AdDic);
                        lookCount.count = 0;
                        lookCount.type = ADTYPE.A_Auto;
                    }
                    else
                    {
                        adList = select.adtype;
                    }
                }
            }
            strlog += "   即将播放插页广告: " + adList.ToString();
            Debug.Log(strlog);
            // Called even when no candidate was ready, in which case adList is still A_Auto.
            ShowInterstitialAd(adList, m_AdDic);
        }
        /// <summary>
        /// Picks by weight among every ready network ADTYPE (not A_Auto or A_Config) except the given one. It returns A_Auto
        /// when there is none.
        /// </summary>
        private static ADTYPE GetInterstitialOkExclude(ADTYPE adtype, Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            ADTYPE adList = ADTYPE.A_Auto;
            List<ItemRandomObject> numbers = new List<ItemRandomObject>();
            // Walks every enum name and parses it back; item records the name's position in that
            // array.
            string[] names = System.Enum.GetNames(typeof(ADTYPE));

            for (int i = 0; i < names.Length; i++)
            {
                ADTYPE e = (ADTYPE)System.Enum.Parse(typeof(ADTYPE), names[i]);
                if (e != ADTYPE.A_Auto && e != ADTYPE.A_Config && IsInterAdReady(e, m_AdDic).Item1 && adtype != e)
                {
                    numbers.Add(new ItemRandomObject()
                    { item = i, Weight = GetAdLocalWeight(e), name = e.ToString(), adtype = e });
                }
            }
            if (numbers.Count > 0)
            {
                var obj = AdRandomCtr.GetItemRandom3(numbers);
                if (obj != null)
                {
                    adList = obj.adtype;
                }
            }
            return adList;
        }
        /// <summary>
        /// Fixed weights for the exclusion pick: Admob 50, TTAd and GDT 30, everything else 10.
        /// Example: excluding Admob with TTAd, GDT and UnityAd ready gives weights 30, 30 and 10 to
        /// AdRandomCtr.GetItemRandom3.
        /// </summary>
        private static int GetAdLocalWeight(ADTYPE adtype)
        {
            if (adtype == ADTYPE.A_TTAd)
            {
                return 30;
            }
            else if (adtype == ADTYPE.A_Admob)
            {
                return 50;
            }
            else if (adtype == ADTYPE.A_GDT)
            {
                return 30;
            }
            else if (adtype == ADTYPE.A_UnityAd)
            {
                return 10;
            }
            else if (adtype == ADTYPE.A_VungleAd)
            {
                return 10;
            }
            else
            {
                return 10;
            }
        }
    }
}
