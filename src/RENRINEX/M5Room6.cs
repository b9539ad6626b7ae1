/*
 * Opens room 6 and decides from saved progress flags whether the stage panel opens at once or
 * after the room's open sequence.
 */
using UnityEngine;

namespace RENRINEX
{
	public class M5Room6 : NormalRoomBase
	{
		public M5StagePanel m_StagePanel;

		public override void Open()
		{
			if (DataMgr.IsDo("SayChat5014"))
			{
				if (!DataMgr.IsDo("EndPuzzle"))
				{
					m_StagePanel.Btn_OpenNoAnim(null);
				}
			}
			else
			{
				openRunCallBack = OpenRunCallBack;
			}

			base.Open();
			ShowInterstitialAd(5, 6, true, true);
		}
		public void OpenRunCallBack(RoomOpenRun info)
		{
			if (DataMgr.IsDo("SayChat5014"))
			{
				m_StagePanel.Btn_Open();
			}
		}
	}
}
