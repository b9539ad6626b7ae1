/*
 * A click operation that explains wrong input before completing. It shows m_NoSelectItemTip when
 * nothing is selected, m_SelectErrorItemTip when another item is selected, and m_NoCluesTipID when
 * the operation is already done or the item check fails, each only if its ID is set. Otherwise
 * CompleteTween runs.
 */
using UnityEngine.EventSystems;

namespace RENRINEX
{
    public class OperationGetSet : OperationBase, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!Bag.IsSelectItem() && !string.IsNullOrEmpty(m_NoSelectItemTip))
            {
                UIRoot.Instance.ShowTopID(m_NoSelectItemTip);
                return;
            }

            if (!Bag.IsSelect(m_NeedSelectItem.m_NeedSelectItemName) && Bag.IsSelectItem()
                                                                     && !string.IsNullOrEmpty(m_SelectErrorItemTip))
            {
                UIRoot.Instance.ShowTopID(m_SelectErrorItemTip);
                return;
            }

            if (m_Value == 1 || !IsNeedItemSelect())
            {
                if (!string.IsNullOrEmpty(m_NoCluesTipID))
                {
                    UIRoot.Instance.ShowTopID(m_NoCluesTipID);
                }

                return;
            }

            CompleteTween();
        }
    }
}
