/*
 * Chooses and shows a rewarded ad from a dictionary of ad wrappers keyed by ADTYPE.
 * IsRewardAdReady reports readiness, and RewardVideoShow is the one place that calls ShowRewardAd
 * on a wrapper and sends the PlayAd event. ShowRewardAd tries networks in a fixed,
 * language-dependent priority order and avoids the type last played twice in a row.
 * ShowRewardAdConfig instead draws from the weighted lists in AdRandomCtr; once the same type
 * comes up too many times in a row, it switches to another ready type chosen with local weights. A
 * LookCount value carries the last type played and how many times in a row it was played.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVVANOR
{
    public class AdReward
    {


        /// <summary>
        /// 检测是否有激励广告资源可以播放
        /// </summary>
        /// <param name="adtype">为 Auto 代表没有具体的广告只是随机播放</param>
        /// <returns>Bool 代表是否可播放  String 代表那些广告池有可用广告资源， 多个用 ，进行隔开需要自行处理</returns>
        public static (bool, string) IsRewardAdReady(ADTYPE adtype, Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            // The bool is whether any wrapper is ready, or, for a concrete type, whether that
            // type's wrapper is ready. The string lists every ready wrapper, each followed by a
            // comma, such as "A_Admob,A_UnityAd,". A null or empty dictionary gives (false, "").
            bool returnB = false;
            string returnStr = "";
            if (m_AdDic != null && m_AdDic.Count > 0)
            {
                foreach (var items in m_AdDic)
                {
                    AdBase adSDK = items.Value;
                    if (adSDK != null && adSDK.IsRewardAdReady(ADTYPE.A_Auto))
                    {
                        returnB = true;
                        returnStr += adSDK.adType.ToString() + ",";

                    }
                }

                // A_Auto and A_Config name no specific network, so only a concrete type replaces
                // the any-ready answer; a type missing from the dictionary gives false.
                if (ADTYPE.A_Auto != adtype && ADTYPE.A_Config != adtype)
                {
                    bool bcheck = false;
                    m_AdDic.TryGetValue(adtype, out AdBase value);
                    if (value != null && value.IsRewardAdReady(ADTYPE.A_Auto))
                    {
                        bcheck = true;
                    }
                    returnB = bcheck;
                }
            }
            return (returnB, returnStr);
        }

        /// <summary>
        /// Returns the first ready wrapper in dictionary enumeration order, or null if none is
        /// ready.
        /// </summary>
        private static AdBase GetFirstReadyAd(Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            foreach (var items in m_AdDic)
            {
                AdBase adSDK = items.Value;
                if (adSDK != null && adSDK.IsRewardAdReady(ADTYPE.A_Auto))
                {
                    return adSDK;
                }
            }
            return null;
        }


        /// <summary>
        /// Returns true only when an ad was shown and PlayAd was sent. A concrete type is shown
        /// only if that type itself is ready; A_Auto or A_Config shows the first ready wrapper and
        /// passes the requested value on to it.
        /// </summary>
        private static bool RewardVideoShow(ADTYPE adtype, Dictionary<ADTYPE, AdBase> m_AdDic)
        {

            if (ADTYPE.A_Auto != adtype && ADTYPE.A_Config != adtype)
            {
                if (IsRewardAdReady(adtype, m_AdDic).Item1)
                {
                    if (m_AdDic.TryGetValue(adtype, out AdBase value) && value != null)
                    {
                        value.ShowRewardAd(adtype);
                        EventCenter.SendEvent(EventCenterName.PlayAd);
                        return true;
                    }
                }
            }
            else
            {
                AdBase adSDK = GetFirstReadyAd(m_AdDic);
                if (adSDK != null)
                {
                    adSDK.ShowRewardAd(adtype);
                    EventCenter.SendEvent(EventCenterName.PlayAd);
                    return true;
                }
            }
            return false;
        }

        public static void ShowRewardAd(LookCount lookCount, ADTYPE adtype, Dictionary<ADTYPE, AdBase> m_AdDic)
        {

            if (m_AdDic != null && m_AdDic.Count > 0)
            {

                // A concrete ready type is shown directly. A_Config also takes this branch
                // whenever any wrapper is ready, because IsRewardAdReady skips the type check for
                // it, and RewardVideoShow then plays the first ready wrapper.
                if (ADTYPE.A_Auto != adtype && IsRewardAdReady(adtype, m_AdDic).Item1)
                {
                    RewardVideoShow(adtype, m_AdDic);
                }
                else if (IsRewardAdReady(ADTYPE.A_Auto, m_AdDic).Item1)
                {

                    List<ADTYPE> list;
                    // The priority order depends only on the system language; networks in the
                    // dictionary but missing from the list are appended after it.
                    if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
                    {
                        list = new List<ADTYPE> { ADTYPE.A_TTAd, ADTYPE.A_GDT, ADTYPE.A_Admob, ADTYPE.A_UnityAd, ADTYPE.A_VungleAd };
                        AddAdTypeToListAndShow(lookCount, m_AdDic, list);
                    }
                    else
                    {
                        list = new List<ADTYPE> { ADTYPE.A_Admob, ADTYPE.A_FaceBook, ADTYPE.A_UnityAd, ADTYPE.A_MTGAD, ADTYPE.A_VungleAd };
                        AddAdTypeToListAndShow(lookCount, m_AdDic, list);
                    }
                }

            }
        }

        /// <summary>
        /// typeList is extended in place with every dictionary type it lacks, then tried in order.
        /// The first pass skips lookCount.type once it has 2 or more plays, and if nothing was
        /// shown the second pass tries every type. With lookCount {A_Admob, 2} and only Admob
        /// ready, the first pass skips it and the second pass shows it. lookCount is read here but
        /// not updated.
        /// </summary>
        private static void AddAdTypeToListAndShow(LookCount lookCount, Dictionary<ADTYPE, AdBase> m_AdDic, List<ADTYPE> typeList)
        {
            if (m_AdDic != null && typeList != null)
            {
                foreach (var items in m_AdDic)
                {
                    AdBase adSDK = items.Value;
                    if (adSDK != null && !typeList.Contains(adSDK.adType))
                    {
                        typeList.Add(adSDK.adType);
                    }
                }


                bool Isshow = false;
                foreach (var items in typeList)
                {
                    if (lookCount.type != items || lookCount.count < 2)
                    {
                        if (RewardVideoShow(items, m_AdDic))
                        {
                            Isshow = true;
                            break;
                        }
                    }
                }

                if (!Isshow)
                {
                    foreach (var items in typeList)
                    {
                        if (RewardVideoShow(items, m_AdDic))
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// InitRandomConfig must have run first, because this reads AdRandomCtr.cn or
        /// AdRandomCtr.other directly. Only entries whose type is ready are kept, and one of them
        /// is then drawn by weight.
        /// </summary>
        public static void ShowRewardAdConfig(LookCount lookCount, Dictionary<ADTYPE, AdBase> m_AdDic)
        {

            ADTYPE returnStr = ADTYPE.A_Auto;
            List<ItemRandomObject> list;
            if (Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                Debug.Log("======CN 随机=======");
                list = AdRandomCtr.cn;
            }
            else
            {
                Debug.Log("======Other 随机=======");
                list = AdRandomCtr.other;
            }
            // A type may play oneAdPlayMaxCount times in a row; a draw that would make it
            // oneAdPlayMaxCount + 1 switches to another type. With the default 2, drawing the same
            // type three times gives counts 1, 2, 3, and on the third GetRewardOkExclude picks a
            // different ready type and the counter resets to A_Auto and 0.
            int playMaxCount = AdRandomCtr.oneAdPlayMaxCount + 1;

            string strlog = "";

            List<ItemRandomObject> vaildlist = new List<ItemRandomObject>();
            for (int i = 0; i < list.Count; i++)
            {
                if (IsRewardAdReady(list[i].adtype, m_AdDic).Item1)
                {
                    vaildlist.Add(list[i]);
                }
            }

            // When no configured type is ready, returnStr stays A_Auto and RewardVideoShow falls
            // back to the first ready wrapper, if there is one.
            if (vaildlist.Count > 0)
            {
                var itemR = AdRandomCtr.GetItemRandom3(vaildlist);
                strlog += "随机命中:" + itemR.adtype.ToString();

                if (lookCount.type == itemR.adtype)
                {
                    lookCount.count++;
                }
                else
                {
                    lookCount.type = itemR.adtype;
                    lookCount.count = 1;
                }

                strlog += "  观看广告类型:" + lookCount.type.ToString() + " 播放次数: " + lookCount.count;
                if (lookCount.count >= playMaxCount)
                {
                    returnStr = GetRewardOkExclude(itemR.adtype, m_AdDic);
                    lookCount.count = 0;
                    lookCount.type = ADTYPE.A_Auto;
                }
                else
                {
                    returnStr = itemR.adtype;
                }
            }

            strlog += "   即将播放广告: " + returnStr.ToString();
            Debug.Log(strlog);
            RewardVideoShow(returnStr, m_AdDic);
        }

        /// <summary>
        /// Candidates are every ADTYPE member other than A_Auto, A_Config and the excluded type
        /// whose wrapper is ready, weighted by GetAdLocalWeight rather than by the server config.
        /// Returns A_Auto when there is no candidate; RewardVideoShow may then still pick the
        /// excluded type as the first ready wrapper.
        /// </summary>
        private static ADTYPE GetRewardOkExclude(ADTYPE adtype, Dictionary<ADTYPE, AdBase> m_AdDic)
        {
            ADTYPE returnStr = ADTYPE.A_Auto;
            List<ItemRandomObject> newList = new List<ItemRandomObject>();
            string[] arrayA = Enum.GetNames(typeof(ADTYPE));
            for (int i = 0; i < arrayA.Length; i++)
            {
                var adtypeA = (ADTYPE)Enum.Parse(typeof(ADTYPE), arrayA[i]);
                if (adtypeA != ADTYPE.A_Auto && adtypeA != ADTYPE.A_Config && IsRewardAdReady(adtypeA, m_AdDic).Item1 && adtype != adtypeA)
                {
                    newList.Add(new ItemRandomObject() { item = i, Weight = GetAdLocalWeight(adtypeA), name = adtypeA.ToString(), adtype = adtypeA });
                }
            }

            if (newList.Count > 0)
            {
                var itemR = AdRandomCtr.GetItemRandom3(newList);
                if (itemR != null)
                {
                    returnStr = itemR.adtype;
                }
            }

            return returnStr;
        }

        /// <summary>
        /// Fixed local weights, with 10 for any type not listed. If the candidates are A_TTAd (30)
        /// and A_UnityAd (10), A_TTAd has a 30/40 = 75% chance.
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
            return 10;
        }
    }
}
