/*
 * Room that requests an interstitial ad on opening and can play a temporary drunk camera effect.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M1Room2 : NormalRoomBase
    {
        public override void Open()
        {
            base.Open();
            ShowInterstitialAd(1, 2);
        }

        public void On_Drunk() {
            CameraFx.Instance.ShowDrunk();

            // Touch is not blocked during the effect; a delayed callback removes it.
            DelayStart(4, () => {
                CameraFx.Instance.HideDrunk();
            });
        }
    }
}
