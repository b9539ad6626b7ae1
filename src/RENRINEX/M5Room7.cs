/*
 * Opens room 7 through the base room, then shows an interstitial ad.
 */
using DG.Tweening;
using UnityEngine;

namespace RENRINEX
{
	public class M5Room7 : NormalRoomBase
	{
		public override void Open()
		{
			base.Open();
			ShowInterstitialAd(5,7,true,false);
		}
	}
}
