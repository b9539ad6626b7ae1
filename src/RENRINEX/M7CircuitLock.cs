/*
 * Each trigger toggles a 0/1 state by rotating 180 degrees. When every state matches m_Key, the
 * light fades in and the lock opens.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
	/// <summary>
	/// 电路锁
	/// </summary>
	public class M7CircuitLock : LockBase
	{
		public GameObject m_CircultGo;
		public Image m_Light;

		public int[] m_Key;//钥匙
		public int[] m_MyKey;  //自己的钥匙

		private int[] m_InitMyKey; //初始化的钥匙
		private bool isRotate;
		protected override void CloseInit()
		{
			base.CloseInit();
			// Snapshots the starting states for LockReset and turns triggers whose state is 1 to
			// match. m_MyKey must be at least as long as m_Triggers and m_Key.
			m_InitMyKey = new int[m_MyKey.Length];
			for (int i = 0; i < m_Triggers.Length; i++)
			{
				if (m_MyKey[i] == 1)
				{
					m_Triggers[i].transform.DOLocalRotate(new Vector3(0, 0, 180), .3f, RotateMode.LocalAxisAdd);
				}
				m_InitMyKey[i] = m_MyKey[i];
			}
		}

		public override void Btn_TriggerClick(int index)
		{
			// Clicks are ignored during the 0.3 s rotation.
			if (isRotate)
			{
				return;
			}
			isRotate = true;
			SoundManager.PlayClickEffect();
			m_MyKey[index]++;
			m_MyKey[index] %= 2;
			m_Triggers[index].transform.DOLocalRotate(new Vector3(0, 0, 180), .3f, RotateMode.LocalAxisAdd).OnComplete(() =>
			{
				isRotate = false;
			});

			for (int i = 0; i < m_Key.Length; i++)
			{
				if (m_MyKey[i] != m_Key[i])
				{
					return;
				}
			}
			m_Light.DOFade(1, 1.5f).OnComplete(() =>
			{
				m_CircultGo.SetActive(false);
				LockOpen();
			});
		}

		public override void LockReset()
		{
			for (int i = 0; i < m_Triggers.Length; i++)
			{
				m_MyKey[i] = m_InitMyKey[i];
				if (m_InitMyKey[i] == 1)
				{
					// Reset snaps rotations instantly to absolute 0 or 180 degrees.
					m_Triggers[i].transform.DOLocalRotate(new Vector3(0, 0, 180), 0, RotateMode.Fast);
				}
				else
				{
					m_Triggers[i].transform.DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast);
				}
			}
		}
	}
}
