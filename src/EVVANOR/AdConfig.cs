/*
 * Serializable ad settings: region-split key and value arrays, a nested config of the same shape
 * for interstitials, and two integer limits.
 */
using UnityEngine;
using System;
namespace EVVANOR
{
    [Serializable]
    public class AdConfig
    {
        public AdConfigItem cn;
        public AdConfigItem other;
        public AdConfig InterstitialAd;
        public int oneAdPlayMaxCount = 2;
        public int InterstitialAdTime = 240;
    }
    [Serializable]
    public class AdConfigItem
    {
        public string[] key;
        public int[] value;
    }
}
