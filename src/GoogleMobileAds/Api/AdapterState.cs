/*
 * Adapter readiness enum with explicit values: NotReady 0, Ready 1.
 */
namespace GoogleMobileAds.Api
{
    public enum AdapterState
    {
        NotReady = 0,
        Ready = 1
    }
}
