/*
 * Delegate types for rewarded video events. The public ones take nothing or an error string. The
 * internal external ones add an int uniqueId in front.
 */
namespace AudienceNetwork
{
    /// <summary>
    /// Rewarded Video Ad callbacks.
    /// </summary>
    public delegate void FBRewardedVideoAdBridgeCallback();

    /// <summary>
    /// Rewarded Video Ad error callbacks.
    /// </summary>
    public delegate void FBRewardedVideoAdBridgeErrorCallback(string error);

    /// <summary>
    /// Rewarded Video Ad external callback.
    /// </summary>
    internal delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);
}
