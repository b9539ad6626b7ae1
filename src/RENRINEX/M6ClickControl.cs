/*
 * One click locks touch, shows the door, blinks the alarm 40 times over 10 seconds and plays chat
 * 6022; 0.3 s after that chat ends, the role appears and the operation completes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
	public class M6ClickControl : GameBase
	{
		public RectTransform m_TrayRT;
		public GameObject m_DoorGo;

		public GameObject m_RoleGo;

		public Image m_AlarmImg;

		public OperationBase m_OperationBase;

		public void Btn_Click()
		{
			CanTouch = false;
			m_DoorGo.SetActive(true);
			m_AlarmImg.RunBlink(duration:10,blinks:40,null);
			StartChat1("6022", () =>
			{
				DelayStart(0.3f, () =>
				{
					m_RoleGo.SetActive(true);
					m_OperationBase.CompleteTween(null);
				});
			});
		}
	}
}
