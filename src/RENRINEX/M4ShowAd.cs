/*
 * Public method that shows an interstitial ad with fixed arguments through GameBase.
 */
namespace RENRINEX
{
    public class M4ShowAd : GameBase
    {
        public void ShowOpenBoxAd()
        {
            ShowInterstitialAd(4, 51, true, false);
        }
    }
}
