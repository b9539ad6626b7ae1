/*
 * Delegate types for ad view events. The public ones take nothing or an error string. The internal
 * external ones add an int uniqueId in front.
 */
using AudienceNetwork;
using UnityEngine;

namespace AudienceNetwork
{
    /// <summary>
    /// Ad View callbacks.
    /// </summary>
    public delegate void FBAdViewBridgeCallback();

    /// <summary>
    /// Ad View error callbacks.
    /// </summary>
    public delegate void FBAdViewBridgeErrorCallback(string error);

    /// <summary>
    /// Ad View external callback.
    /// </summary>
    internal delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, string error);

    internal delegate void FBAdViewBridgeExternalCallback(int uniqueId);
}
