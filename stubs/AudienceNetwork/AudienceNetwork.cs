// Stand-in for Facebook Audience Network (namespace AudienceNetwork; not on this machine): ads never load, their error callbacks run on a later frame.
using System;
using StandIns;
using UnityEngine;

namespace AudienceNetwork
{
    public static class AudienceNetworkAds
    {
        /// <summary>
        /// Initialize only logs here, whereas the SDK starts its ad services.
        /// </summary>
        public static void Initialize() { Debug.Log("[AudienceNetwork] Initialize"); }
    }

    public static class AdSettings
    {
        public static void AddTestDevice(string deviceIdHash) { Debug.Log("[AudienceNetwork] AddTestDevice " + deviceIdHash); }
    }

    public class RewardData
    {
        public string UserId { get; set; }
        public string Currency { get; set; }
    }

    /// <summary>What both ad kinds share: LoadAd answers "No fill" on a later frame unless disposed.</summary>
    public abstract class StandInAd : IDisposable
    {
        readonly string m_PlacementId;
        bool m_Disposed;

        protected StandInAd(string placementId) { m_PlacementId = placementId; Debug.Log("[AudienceNetwork] new " + GetType().Name + " " + placementId); }

        protected abstract Action<string> LoadError { get; }

        public void Register(GameObject gameObject) { }
        /// <summary>
        /// IsValid is always false and Show never displays an ad here, whereas in the SDK a loaded
        /// ad is valid and Show displays it.
        /// </summary>
        public bool IsValid() { return false; }
        public bool Show() { Debug.Log("[AudienceNetwork] Show " + m_PlacementId + ": not loaded"); return false; }
        public void Dispose() { m_Disposed = true; }

        public bool LoadAd()
        {
            Debug.Log("[AudienceNetwork] LoadAd " + m_PlacementId);
            SdkRunner.Later(() => { if (!m_Disposed) LoadError?.Invoke("No fill"); });
            return true;
        }
    }

    public sealed class RewardedVideoAd : StandInAd
    {
        public Action RewardedVideoAdDidLoad, RewardedVideoAdWillLogImpression, RewardedVideoAdDidClick, RewardedVideoAdDidSucceed,
            RewardedVideoAdDidFail, rewardedVideoAdComplete, RewardedVideoAdDidClose, RewardedVideoAdActivityDestroyed;
        public Action<string> RewardedVideoAdDidFailWithError;

        /// <summary>
        /// rewardData is ignored here, whereas the SDK sends it with the ad for reward checks.
        /// </summary>
        public RewardedVideoAd(string placementId, RewardData rewardData = null) : base(placementId) { }

        protected override Action<string> LoadError => RewardedVideoAdDidFailWithError;
    }

    public sealed class InterstitialAd : StandInAd
    {
        public Action InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, InterstitialAdDidClose, interstitialAdActivityDestroyed;
        public Action<string> InterstitialAdDidFailWithError;

        public InterstitialAd(string placementId) : base(placementId) { }

        protected override Action<string> LoadError => InterstitialAdDidFailWithError;
    }
}
