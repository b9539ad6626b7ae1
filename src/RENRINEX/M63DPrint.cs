/*
 * Starts a print animation once every listed operation holds a positive value, every listed lock's
 * operation is recorded done and the group is not yet done; otherwise tip Top6007 is shown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace RENRINEX
{
	public class M63DPrint : GameBase
	{
        
		public OperationBase[] m_OperationBase;
		public LockBase[] m_LockBase;

		public Image m_PrintLine;

		public Image m_PrintPen;

		public OperationGroup m_Group;

		public void Btn_StartPrint()
		{
			if (CanPrint() && !DataMgr.IsDo(m_Group.m_OperationName))
			{
				CanTouch = false;
				
				m_PrintLine.Show();
				// Four yoyo loops of 0.5 s move the pen out and back twice, two seconds in all,
				// before touch returns and the group completes.
				m_PrintPen.rectTransform.DOAnchorPosX(-34f, 0.5f).SetLoops(4, LoopType.Yoyo).SetEase(Ease.Linear).OnComplete(delegate()
				{
					CanTouch = true;
					m_Group.On_Complete();
				});
			}
			else
			{
				UIRoot.Instance.ShowTopID("Top6007");
			}
		}

		private bool CanPrint()
		{
			bool result = true;
			for (int i = 0; i < m_OperationBase.Length; i++)
			{
				if (m_OperationBase[i].m_Value <= 0)
				{
					result = false;
				}
			}

			for (int i = 0; i < m_LockBase.Length; i++)
			{
				if (!DataMgr.IsDo(m_LockBase[i].m_OpreationName))
				{
					result = false;
				}
			}
			return result;
		}
	}
}
