/*
 * An operation finished by clicking it, possibly with a required bag item selected. It shows a tip
 * and stops when no item is selected, when the wrong item is selected, or when the step is done or
 * its item condition fails.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX {
    /// <summary>
    /// 点击即可.
    /// </summary>
    public class OperationItem : OperationBase, IPointerClickHandler {

        public virtual void OnPointerClick(PointerEventData eventData) {
            // Each tip check stops the click only when its tip id is set; with an empty id the
            // click falls through to the next check.
            if (!Bag.IsSelectItem()) {
                if (!string.IsNullOrEmpty(m_NoSelectItemTip)) {
                    UIRoot.Instance.ShowTopID(m_NoSelectItemTip);
                    return;
                }
            }

            if (!Bag.IsSelect(m_NeedSelectItem.m_NeedSelectItemName) && Bag.IsSelectItem()) {
                if (!string.IsNullOrEmpty(m_SelectErrorItemTip)) {
                    UIRoot.Instance.ShowTopID(m_SelectErrorItemTip);
                    return;
                }
            }

            if (m_Value == 1 || !IsNeedItemSelect()) {
                if (!string.IsNullOrEmpty(m_NoCluesTipID)) {
                    UIRoot.Instance.ShowTopID(m_NoCluesTipID);
                }

                return;
            }
            
            CompleteTween(() => {
                
            });
        }
    }
}
