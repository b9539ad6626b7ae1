/*
 * Holds weighted ad-network lists for rewarded and interstitial ads and picks entries from them at
 * random. InitRandomConfig parses a JSON config and rebuilds the four static lists, multiplying
 * each configured weight by 100. The config comes from a string, from a downloaded body passed on
 * by InitRandomConfigUrl, or from the bundled adsdkconfig resource. The selection helpers read
 * only the list passed to them: GetItemRandom3 and GetRandomItem2 return one item with probability
 * proportional to Weight, and GetRandomList returns a weight-biased shuffle of several. Each pick
 * builds a new System.Random seeded by GetRandomSeed, and the static lists stay null until
 * InitRandomConfig has run.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EVVANOR
{

    /// <summary>
    /// 广告权重控制脚本
    /// </summary>
    public class AdRandomCtr
    {

        //随机广告单个连续播放次数上限
        public static int oneAdPlayMaxCount = 2;


        /// <summary>
        /// Rewarded-ad candidates for a Simplified Chinese system language; other holds the
        /// candidates for every other language. Both lists are replaced on each InitRandomConfig
        /// call.
        /// </summary>
        public static List<ItemRandomObject> cn;
        public static List<ItemRandomObject> other;

        /// <summary>
        /// These interstitial settings keep their defaults unless the config has an InterstitialAd
        /// section, in which case InterstitialAdWaitTime is read from its InterstitialAdTime field.
        /// </summary>
        public static int oneAdPlayMaxCountInterstitialAd = 2;
        public static int InterstitialAdWaitTime = 240;//插屏广告等待时间
        public static List<ItemRandomObject> cnInterstitialAd;
        public static List<ItemRandomObject> otherInterstitialAd;

        /// <summary>
        /// Fetches the config asynchronously and applies it only when the request succeeds; on
        /// failure nothing changes, so the lists built earlier stay in place.
        /// </summary>
        public static void InitRandomConfigUrl(string url = null)
        {
            HttpRequest.Instance.Request(url, (bool isSuc, WWW request) =>
            {
                if (isSuc)
                {
                    string configText = request.text;
                    Debug.Log("SeverConfig:" + configText);
                    InitRandomConfig(configText);
                }
            });
        }

        public static void InitRandomConfig(string configJson = null)
        {
            //读取本配置
            string configText = configJson != null ? configJson : Resources.Load<TextAsset>("adsdkconfig").text;
            Debug.Log(configJson == null ? "=======使用广告默认配置!" : "=======使用广告服务器配置!");

            // All four lists are replaced before parsing, so if deserialization or an Enum.Parse
            // call throws, they are left empty or partly filled rather than holding the previous
            // config.
            cn = new List<ItemRandomObject>();
            other = new List<ItemRandomObject>();
            cnInterstitialAd = new List<ItemRandomObject>();
            otherInterstitialAd = new List<ItemRandomObject>();

            AdConfig adConfig = JsonConvert.DeserializeObject<AdConfig>(configText);
            oneAdPlayMaxCount = adConfig.oneAdPlayMaxCount;
            for (int i = 0; i < adConfig.cn.key.Length; i++)
            {
                // Keys and values are parallel arrays: key[i] must be an ADTYPE member name
                // (Enum.Parse throws otherwise) and value[i] is its weight, stored multiplied by
                // 100, so value 3 becomes Weight 300. item records the position in this list.
                int weight = adConfig.cn.value[i] * 100;
                string typeName = adConfig.cn.key[i];
                ADTYPE type = (ADTYPE)Enum.Parse(typeof(ADTYPE), typeName);
                cn.Add(new ItemRandomObject() { item = i, Weight = weight, name = typeName, adtype = type });
            }

            for (int i = 0; i < adConfig.other.key.Length; i++)
            {
                int weight = adConfig.other.value[i] * 100;
                string typeName = adConfig.other.key[i];
                ADTYPE type = (ADTYPE)Enum.Parse(typeof(ADTYPE), typeName);
                other.Add(new ItemRandomObject() { item = i, Weight = weight, name = typeName, adtype = type });
            }

            // Without an InterstitialAd section the two interstitial lists stay empty and the two
            // interstitial settings keep their previous values.
            if (adConfig.InterstitialAd != null)
            {
                oneAdPlayMaxCountInterstitialAd = adConfig.InterstitialAd.oneAdPlayMaxCount;
                InterstitialAdWaitTime = adConfig.InterstitialAd.InterstitialAdTime;
                for (int i = 0; i < adConfig.InterstitialAd.cn.key.Length; i++)
                {
                    int weight = adConfig.InterstitialAd.cn.value[i] * 100;
                    string typeName = adConfig.InterstitialAd.cn.key[i];
                    ADTYPE type = (ADTYPE)Enum.Parse(typeof(ADTYPE), typeName);
                    cnInterstitialAd.Add(new ItemRandomObject() { item = i, Weight = weight, name = typeName, adtype = type });
                }

                for (int i = 0; i < adConfig.InterstitialAd.other.key.Length; i++)
                {
                    int weight = adConfig.InterstitialAd.other.value[i] * 100;
                    string typeName = adConfig.InterstitialAd.other.key[i];
                    ADTYPE type = (ADTYPE)Enum.Parse(typeof(ADTYPE), typeName);
                    otherInterstitialAd.Add(new ItemRandomObject() { item = i, Weight = weight, name = typeName, adtype = type });
                }
            }
            
        }

        /// <summary>
        /// 返回打乱顺序后的前count条List 数据
        /// </summary> 
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static List<T> GetRandomList<T>(List<T> list, int count) where T : RandomObject
        {
            // When count is zero or negative, or at least the list size, the same list object is
            // returned unshuffled; otherwise the result is a new list of exactly count items.
            if (list == null || list.Count <= count || count <= 0)
            {
                return list;
            }

            // Each item adds Weight + 1, so items with zero weight still widen the random range.
            int weightCount = 0;
            for (int i = 0; i < list.Count; i++)
            {
                weightCount += list[i].Weight + 1;
            }

            System.Random random = new System.Random(GetRandomSeed());


            List<KeyValuePair<int, int>> kvpList = new List<KeyValuePair<int, int>>();
            for (int i = 0; i < list.Count; i++)
            {
                // Score = Weight + 1 plus a uniform draw from [0, weightCount). With weights 0 and
                // 99, weightCount is 101 and the scores fall in 1..101 and 100..200, so the
                // heavier item usually sorts first but the lighter one can still win.
                int randomValue = list[i].Weight + 1 + random.Next(0, weightCount);
                kvpList.Add(new KeyValuePair<int, int>(i, randomValue));
            }

            // Sorts by score in descending order; the first count indexes in this order are
            // returned.
            kvpList.Sort(delegate (KeyValuePair<int, int> kvp1, KeyValuePair<int, int> kvp2)
            {
                return kvp2.Value - kvp1.Value;
            });

            List<T> returnlist = new List<T>();
            for (int i = 0; i < count; i++)
            {
                T weight = list[kvpList[i].Key];
                returnlist.Add(weight);
            }
            return returnlist;
        }

        /// <summary>
        /// 随机获取
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static ItemRandomObject GetRandomItem2(List<ItemRandomObject> list)
        {
            // Cumulative walk: draw hit in [0, total) and subtract each weight until hit falls
            // inside one. With weights 300 and 500 the total is 800; a hit of 450 passes the first
            // item (450 ≥ 300, hit becomes 150) and picks the second.
            int weight = 0;
            int listLength = list.Count;
            for (int i = 0; i < listLength; i++)
            {
                weight += list[i].Weight;
            }

            // When every weight is 0, Next(0, 0) returns 0, no item matches, and findIndex stays
            // 0, so the first item is returned.
            int hit = new System.Random(GetRandomSeed()).Next(0, weight);
            int findIndex = 0;
            for (int i = 0; i < listLength; i++)
            {
                if (hit < list[i].Weight)
                {
                    findIndex = i;
                    break;
                }
                else
                {
                    hit -= list[i].Weight;
                }
            }
            Debug.LogFormat("恭喜获得一个{0}", (list[findIndex]).adtype.ToString());

            return list[findIndex];
        }

        /// <summary>
        /// 算法3
        /// 根据随机数在比例中选择对应区间 效率更高
        /// </summary>
        public static ItemRandomObject GetItemRandom3(List<ItemRandomObject> list)
        {
            int weightSum = 0;
            for (int i = 0; i < list.Count; i++)
            {
                weightSum += list[i].Weight;
            }
            // 随机出一个[0, weightSum) 的随机数
            int n = new System.Random(GetRandomSeed()).Next(0, weightSum);
            // m is the running start of the current item's interval [m, m + Weight).
            int m = 0;
            int index = -1;
            // 判断随机数属于哪段区间
            for (int i = 0; i < list.Count; i++)
            {
                // 当随机数在n、m之间，返回，否则就更新m再进入下一次比较。
                if (n < (list[i].Weight + m) && n >= m)
                {
                    index = i;
                    break;
                }
                m += list[i].Weight;
            }

            // index stays -1 only when no interval contains n, for example when all weights are 0;
            // an item is then taken from Tools.RandomSortList instead.
            if (index == -1)
            {
                return Tools.RandomSortList(list)[0];
            }
            return list[index];
        }

        /// <summary>
        /// Reads four bytes from the cryptographic generator as an int, giving every System.Random
        /// built by the pickers its own independent seed.
        /// </summary>
        private static int GetRandomSeed()
        {
            byte[] bytes = new byte[4];
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return BitConverter.ToInt32(bytes, 0);
        }
    }
}
