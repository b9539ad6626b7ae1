/*
 * Room screen whose Open runs the base setup, then the shared interstitial check with arguments 3
 * and 5.
 */
namespace RENRINEX
{
    public class M3Room5 : NormalRoomBase
    {
        public override void Open()
        {
            base.Open();
            ShowInterstitialAd(3, 5, true, false);
        }
    }
}
