/*
 * Wraps interstitial ad requests with fixed argument sets, each tied to a point in the game.
 */
using UnityEngine;
namespace RENRINEX
{
    public class MShowAd:GameBase
    {
      
        /// <summary>
        /// 验证码
        /// </summary>
        public void ShowOpenSafeBoxAd()
        {
            ShowInterstitialAd(5, 0,true);
        }
        public void ShowOpenOtherAd(GameObject obj)
        {
            OperationGroup group = obj.GetComponent<OperationGroup>();
            int num = 0;
            // Counts operations whose value is above zero. For example, values 1, 0 and 3 give
            // two, which is enough for the ad, while a single set value shows none.
            foreach(var item in group.m_OperationBase)
            {
                if(item.m_Value > 0) num++;
            }
            if(num >= 2)
            {
                ShowInterstitialAd(5, 61,true);
            }
        }

        public void ShowM6RoomDoor()
        {
            ShowInterstitialAd(6, 0, true);
        }

        public void ShowGetTelescope()
        {
            ShowInterstitialAd(6, 71, true);
        }
       
    }
}
