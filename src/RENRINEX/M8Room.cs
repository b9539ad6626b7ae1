/*
 * After HandBloodPutOK is done, opening the room tries an interstitial ad. It needs the saved flag
 * unset, no ad purchase and a ready auto ad; when shown, it logs an analytics event and saves the
 * flag so it isn't shown again.
 */
using UnityEngine;

namespace RENRINEX
{
    public class M8Room : NormalRoomBase
    {
        public override void Open()
        {
            base.Open();
            if (DataMgr.IsDo("HandBloodPutOK"))
            {
                ShowInterstitialAd();
            }
        }

        public void ShowInterstitialAd()
        {
            string key = "HandBloodPutOKAndShowAd";
            if (DataMgr.GetBool(key, false) == false && !GameDataManager.IsBuyAd && AdManager.Instance.IsInterAdOk(EVVANOR.ADTYPE.A_Auto))
            {
                AdManager.Instance.ShowInterstitialAd(EVVANOR.ADTYPE.A_Config);
                GameAnalysis.Event_InterstitialAd("HandBloodPutShowAd");
                DataMgr.SaveBool(key, true);
            }
        }
    }
}
