/*
 * Ball-turntable lock: three turntables each hold a ring of ball positions, and turning one shifts
 * its balls by one position. Turntable 0's position 1 is shared with turntable 1's position 3, and
 * turntable 1's position 1 with turntable 2's position 3. After a turn, the shared value is copied
 * across and the neighbour's sprites are refreshed. The lock opens when every turntable's current
 * key equals its target, and turns are accepted only once "M7UseBall" is done.
 */
using UnityEngine;
using UnityEngine.UI; 
using System.Collections.Generic;
using DG.Tweening;
using System;


namespace RENRINEX
{
	/// <summary>
	/// m_MyKey is the current ball at each position, m_Key the target, and m_index maps each
	/// position to the ball image now showing it; a negative key means no ball.
	/// </summary>
	[Serializable]
	public class SlateBallInfo
	{
		public int[] m_MyKey;
		public int[] m_Key;
		private int[] m_initKey;
		public Image[] m_ballImage;
		private int[] m_index;
		private int[] m_MyInitKey;
		public Image m_turntableImage;

		public void CopyKey()
		{
			// The first call snapshots the inspector layout; later calls restore m_MyKey from that
			// snapshot, so a reset returns to the starting balls with an identity image map.
			if (m_MyInitKey == null || m_MyInitKey.Length < m_MyKey.Length)
			{
				m_MyInitKey = new int[m_MyKey.Length];
				m_MyKey.CopyTo(m_MyInitKey, 0);
			}
			m_MyInitKey.CopyTo(m_MyKey, 0);
			m_initKey = new int[m_MyKey.Length];
			m_MyKey.CopyTo(m_initKey, 0);
			m_index = new int[m_MyKey.Length];
			for (int i = 0; i < m_MyKey.Length; i++)
			{
				m_index[i] = i;
			}
		}

		public void SetBallImage(Sprite[] ballSprite, bool show = false)
		{
			for (int i = 0; i < m_MyKey.Length; i++)
			{
				if (m_MyKey[i] >= 0)
				{
					m_ballImage[m_index[i]].sprite = ballSprite[m_MyKey[i]];
					if (show == true)
					{
						m_ballImage[m_index[i]].Visiable();
					}
				}
			}
		}

		public void SetBallImageComplete(Sprite[] ballSprite)
		{
			for (int i = 0; i < m_Key.Length; i++)
			{
				if (m_Key[i] >= 0)
				{
					m_ballImage[i].sprite = ballSprite[m_Key[i]];
				}
			}
		}

		public void BallImageVisiable()
		{
			for (int i = 0; i < m_ballImage.Length; i++)
			{
				m_ballImage[i].Visiable();
			}
		}

		public bool isComplete()
		{
			for (int i = 0; i < m_MyKey.Length; i++)
			{
				if (m_MyKey[i] != m_Key[i])
				{
					return false;
				}
			}
			return true;
		}

		public int[] getIndex()
		{
			return this.m_index;
		}

		/// <summary>
		/// Rotates both arrays left by one: keys [a,b,c,d] become [b,c,d,a] and the map [0,1,2,3]
		/// becomes [1,2,3,0], so images follow their balls without new sprites.
		/// </summary>
		public void TurnAction()
		{
			int temp = m_MyKey[0];
			for (int i = 0; i < m_MyKey.Length - 1; i++)
			{
				m_MyKey[i] = m_MyKey[i + 1];
			}
			m_MyKey[m_MyKey.Length - 1] = temp;

			temp = m_index[0];
			for (int i = 0; i < m_index.Length - 1; i++)
			{
				m_index[i] = m_index[i + 1];
			}
			m_index[m_index.Length - 1] = temp;
		}
	}

	public class M6SlateLock : LockBase
	{

		public SlateBallInfo[] m_slateBallInfo;

		public Sprite[] m_ballSprite;
		public int m_angle;

		protected override void CloseInit()
		{
			for (int i = 0; i < m_slateBallInfo.Length; i++)
			{
				m_slateBallInfo[i].CopyKey();
				m_slateBallInfo[i].SetBallImage(m_ballSprite, true);

			}
			base.CloseInit();
		}

		protected override void OpenInit()
		{
			for (int i = 0; i < m_slateBallInfo.Length; i++)
			{

				m_slateBallInfo[i].SetBallImageComplete(m_ballSprite);
			}
			base.OpenInit();
		}

		public override void Btn_TriggerClick(int index)
		{
			SoundManager.PlayClickEffect();
			if (DataMgr.IsDo("M7UseBall"))
			{
				TurnAction(index);
			}
		}

		private void TurnAction(int index)
		{
			// Triggers ignore touches until the turn finishes.
			SetTrigger(false);
			// Before turning, the turned trigger is drawn on top and the neighbour's images at the
			// shared positions are hidden, while all of this turntable's balls are shown.
			m_Triggers[index].rectTransform.SetAsLastSibling();
			if (index == 0)
			{
				int lastNumber = m_slateBallInfo[1].getIndex()[3];
				m_slateBallInfo[1].m_ballImage[lastNumber].InVisiable(); //让第二个转盘的最后一个弹珠先透明掉
			}
			else if (index == 1)
			{
				int frontOneNumber = m_slateBallInfo[0].getIndex()[1];
				int lastNumber = m_slateBallInfo[2].getIndex()[3];
				m_slateBallInfo[0].m_ballImage[frontOneNumber].InVisiable();  //让第一个转盘的第2个弹珠先透明掉
				m_slateBallInfo[2].m_ballImage[lastNumber].InVisiable();  //让第三个转盘的最后一个弹珠先透明掉
			}
			else if (index == 2)
			{
				int frontOneNumber = m_slateBallInfo[1].getIndex()[1];
				m_slateBallInfo[1].m_ballImage[frontOneNumber].InVisiable();   //让第二个转盘的第2个弹珠先透明掉
			}  
			m_slateBallInfo[index].BallImageVisiable();
			m_Triggers[index].rectTransform.DOLocalRotate(new Vector3(0, 0, m_angle), 0.5f, RotateMode.LocalAxisAdd).OnComplete(delegate ()
			{
				m_slateBallInfo[index].TurnAction();
				SetTrigger(true);
				if (index == 0)
				{
					// Example: turning 0 moves its old position 2 into position 1, which is then
					// written into turntable 1's position 3.
					m_slateBallInfo[1].m_MyKey[3] = m_slateBallInfo[0].m_MyKey[1];
					m_slateBallInfo[1].SetBallImage(m_ballSprite);
				}
				else if(index == 1)
				{
					m_slateBallInfo[0].m_MyKey[1] = m_slateBallInfo[1].m_MyKey[3];
					m_slateBallInfo[0].SetBallImage(m_ballSprite);
					m_slateBallInfo[2].m_MyKey[3] = m_slateBallInfo[1].m_MyKey[1];
					m_slateBallInfo[2].SetBallImage(m_ballSprite);
				}
				else if (index == 2)
				{
					m_slateBallInfo[1].m_MyKey[1] = m_slateBallInfo[2].m_MyKey[3];
					m_slateBallInfo[1].SetBallImage(m_ballSprite);
				}
				for (int i = 0; i < m_slateBallInfo.Length; i++)
				{
					SlateBallInfo _slate = m_slateBallInfo[i];
					for (int j = 0; j < _slate.m_MyKey.Length; j++)
					{
						Debug.Log(i + "i=" + j + "m_MyKey[i] = " + _slate.m_MyKey[j]);
					}
				}

				// Any turntable still off its target stops the check here.
				for (int i = 0; i < m_slateBallInfo.Length; i++)
				{
					if (!m_slateBallInfo[i].isComplete())
					{
						return;
					}
				}

				LockOpen();
			});
		}

		private void SetTrigger(bool touch)
		{
			for (int i = 0; i < m_Triggers.Length; i++)
			{
				m_Triggers[i].raycastTarget = touch;
			}
		}


		public override void LockReset()
		{
			CloseInit();
			for (int i = 0; i < m_Triggers.Length; i++)
			{
				// Zero duration snaps each trigger back to its unrotated angle at once.
				m_Triggers[i].rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0, RotateMode.Fast);
			}
		}
	}

}
