/*
 * Clicking the bed fades to black with a caption, hides the bed button and fades back in over 1 s.
 */
using DG.Tweening;
using UnityEngine;

namespace RENRINEX
{
	public class M7BedRoom : BedRoomBase
	{
		public GameObject m_BedBtn;

		public GameObject m_OpenDoor;

		public override void Open()
		{
			base.Open();
		}

		//点击床
		public void Btn_BedClick()
		{
			UIRoot.Instance.ShowBlack(1f, () =>
			{
				m_BedBtn.SetActive(false);
				UIRoot.Instance.HideBlackEx(1f, null);
			}, "第六天");
		}

		public void M3DoorLockComplete()
		{

		}

		public void OpenDoorKey()
		{
			
		}
	}
}
