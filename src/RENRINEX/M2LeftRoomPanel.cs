/*
 * Left-room panel that requests an interstitial ad each time it opens.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX {
    public class M2LeftRoomPanel : MPanelBase
    {
        public override void Open()
        {
            base.Open();
            ShowInterstitialAd(2, 31);
        }
    }
}
