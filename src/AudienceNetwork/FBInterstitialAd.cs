/*
 * Delegate types for interstitial events. The public ones take nothing or an error string. The
 * internal external ones add an int uniqueId in front.
 */
namespace AudienceNetwork
{
    /// <summary>
    /// Interstitial Ad callbacks.
    /// </summary>
    public delegate void FBInterstitialAdBridgeCallback();

    /// <summary>
    /// Interstitial Ad error callbacks.
    /// </summary>
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    /// <summary>
    /// Interstitial Ad external callback.
    /// </summary>
    internal delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
}
