/*
 * Groups child operations that are each finished by clicking this area with their required item
 * selected. When every child's m_Value is 1, the group fires m_ItemsCompleteCall and runs its own
 * completion.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RENRINEX {
    public class OperationItemGroup : OperationBase, IPointerClickHandler {
        public OperationBase[] m_Operations;

        /// 所有子项完成后回调函数  (默认最后点击的为最后完成)
        [Header("子项全完成回调")] public EventTrigger m_ItemsCompleteCall;

        public string m_SelectItemName;

        public string m_SelectItemTipID;

        public virtual void OnPointerClick(PointerEventData eventData) {
            if (m_Value == 1) {
                return;
            }

			OperationBase   current    = null;
			// Only unfinished children are matched, and if several match the selected item, the
			// loop keeps the last one.
			List<OperationBase> operations = m_Operations.Where(p => p.m_Value != 1).ToList();
			for (int i = 0; i < operations.Count; i++) {
				if (Bag.IsSelect(operations[i].m_NeedSelectItem.m_NeedSelectItemName)) {
					current = operations[i];
				}
			}

			// Selecting m_SelectItemName shows its tip and blocks the click even when a child
			// matched.
			if (!string.IsNullOrEmpty(m_SelectItemName)) {
				if (Bag.IsSelect(m_SelectItemName)) {
					UIRoot.Instance.ShowTopID(m_SelectItemTipID);
					return;
				}
			}
			
			if (current != null) {
				current.CompleteTween(() => {
					CheckItemComplete();
				});
			} else {
				if(operations.Count > 0)
				{
					current = operations.First();
					// With no match, IsNeedItemSelect is called on the first unfinished child and
					// its result is ignored.
					current.IsNeedItemSelect();
				}
				else
				{
					RunCompleteTween();
				}
			}
        }

        private void CheckItemComplete() {
            var allcompelte = m_Operations.Where(p => p.m_Value == 1);
            
            // Where never returns null, so this completes only when all children report an m_Value
            // of 1.
            if (allcompelte != null && allcompelte.Count() == m_Operations.Length) {
                RunCompleteTween();
            }
        }
        private void RunCompleteTween()
        {
			if (m_Value == 1 || !IsNeedItemSelect()) {
				return;
			}

			// This callback runs before the group's own CompleteTween.
			if (m_ItemsCompleteCall != null && m_ItemsCompleteCall.m_CallBackEvent != null) {
				m_ItemsCompleteCall.m_CallBackEvent.Invoke();
			}

			CompleteTween(() => {

			});
		}
    }
}
