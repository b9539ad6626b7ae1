/*
 * A needle slides up and down between y -183 and 183 at 120 units per second. Btn_Mend thrusts it
 * left, and what it collides with decides the outcome. Five distinct pinholes open the lock; a
 * miss resets progress.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
	/// <summary>
	/// 针刺锁
	/// </summary>
	public class M5StitchLock : LockBase
	{
		public RectTransform m_StitchRectTran;
		public M5StitchItem m_StitchItem;
		public Image[] m_Lines;
		public Image[] m_Bloods;
		public PopBase mPanel;

		private bool isH_Up;
		private bool startGame;
		private int m_Value;
		private int sucCount;
		private int MendCount;
		private int m_StitchedMask;
		private float ShootSpeed = 120f;

		private Tweener m_tweener;
		public override void Init()
		{
			base.Init();
			startGame = false;
			// The game starts on init only if this lock's operation is not yet done and the 使用羊皮纸
			// flag is set.
			if (!DataMgr.IsDo(m_OpreationName) && DataMgr.IsDo("使用羊皮纸"))
			{
				startGame = true;
			}

		}

		protected override void OpenInit()
		{
			base.OpenInit();
			m_Value = 1;
		}

		protected override void CloseInit()
		{
			base.CloseInit();
			m_Value = 0;
		}

		public void CallStartGame()
		{
			startGame = true;
		}

		private void Update()
		{
			// m_Value is 1 while the lock is open, which freezes the needle.
			if (!startGame || m_Value == 1)
			{
				return;
			}
			if (m_StitchRectTran.anchoredPosition.y < -183)
			{
				isH_Up = true;
			}
			if (m_StitchRectTran.anchoredPosition.y > 183)
			{
				isH_Up = false;
			}
			if (isH_Up)
			{
				m_StitchRectTran.anchoredPosition = new Vector2(214, ShootSpeed * Time.deltaTime + m_StitchRectTran.anchoredPosition.y);
			}
			else
			{
				m_StitchRectTran.anchoredPosition = new Vector2(214, m_StitchRectTran.anchoredPosition.y - ShootSpeed * Time.deltaTime);
			}
		}

		public void Btn_Mend()
		{
			if (startGame)
			{
				startGame = false;
				m_StitchItem.OnCollisionCall = (str) =>
				{
					m_tweener.Pause();
					m_tweener.Kill(false);
					// MendCount rises on each thrust and a miss zeroes it, so five distinct
					// pinholes must be hit in consecutive thrusts. A sixth thrust without success
					// clears all progress.
					if (MendCount > 5 && sucCount != 5)  //运针超过5次 却没有成功则失败 重置数据
					{
						Debug.Log("游戏失败!");
						sucCount = 0;
						m_StitchedMask = 0;
						MendCount = 0;
						for (int i = 0; i < m_Lines.Length; i++)
						{
							m_Lines[i].InVisiable();
						}
						for (int i = 0; i < m_Bloods.Length; i++)
						{
							m_Bloods[i].rectTransform.localScale = Vector3.zero;
						}
					}
					else if (str.Contains("Pinhole"))
					{
						// The hole number is the name's last character, so Pinhole3 gives index 2.
						// The bitmask keeps a repeated hole from counting twice.
						str = str.Substring(str.Length - 1, 1);
						int index = int.Parse(str) - 1;
						m_Lines[index].Show();
						if ((m_StitchedMask & (1 << index)) == 0)
						{
							m_StitchedMask |= 1 << index;
							sucCount++;
						}
					}
					else
					{
						int index = Random.Range(0, 5);
						m_Bloods[index].rectTransform.DOScale(Vector3.one, .25f).SetLoops(2, LoopType.Yoyo);
						LockReset();
					}

					if (sucCount == 5)
					{
						Debug.Log("游戏成功!");
						LockOpen();
					}
					else
					{
						// The needle returns to x 214 before swinging resumes.
						m_StitchRectTran.DOAnchorPosX(214, .5f).SetEase(Ease.Linear).OnComplete(() =>
						{
							startGame = true;
						});
					}
				};

				// The thrust moves the needle to x 90 over 0.5 s, and the tween is killed on
				// collision.
				m_tweener = m_StitchRectTran.DOAnchorPosX(90, .5f).SetEase(Ease.Linear);
				MendCount++;
			}
		}

		public override void LockOpen()
		{
			base.LockOpen();
			m_Value = 1;
			startGame = false;
			mPanel.Btn_Close();
		}

		public override void LockReset()
		{
			sucCount = 0;
			m_StitchedMask = 0;
			MendCount = 0;
			for (int i = 0; i < m_Lines.Length; i++)
			{
				m_Lines[i].InVisiable();
			}
			for (int i = 0; i < m_Bloods.Length; i++)
			{
				m_Bloods[i].rectTransform.localScale = Vector3.zero;
			}
		}
	}
}
