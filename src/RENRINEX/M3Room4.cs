/*
 * Room screen whose Open runs the base setup and a shared interstitial-ad check. Once a saved flag
 * is set, it also runs a one-time extra interstitial.
 */
namespace RENRINEX
{
    public class M3Room4 : NormalRoomBase
    {
        public override void Open()
        {
            base.Open();
            ShowInterstitialAd(3, 4, true, false);
            if (DataMgr.IsDo("Get火钳"))
                ShowInterstitialAd();
        }


        public void ShowInterstitialAd()
        {
            // The saved bool limits this ad to once per save, and it shows only when an ad reports
            // ready.
            string getPokerKey = "GetPokerShowInterstitialAd";
            if (!DataMgr.GetBool(getPokerKey, false) && AdManager.Instance.IsInterAdOk(EVVANOR.ADTYPE.A_Auto))
            {
                AdManager.Instance.ShowInterstitialAd(EVVANOR.ADTYPE.A_Config);
                GameAnalysis.Event_InterstitialAd("Day3GetPoker");
                DataMgr.SaveBool(getPokerKey, true);
            }
        }
    }
}
