/*
 * Handles a click that needs both the stove and the forge tongs. CompleteTween runs when either
 * item is selected in the bag while the other is owned.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// 二楼组件实例---------------------------
    /// </summary>
    public class M4R2OperationItem : OperationBase, IPointerClickHandler
    {
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Once the item is done, a click only shows the optional no-clues tip.
            if (m_Value >= 1)
            {
                if (!string.IsNullOrEmpty(m_NoCluesTipID))
                {
                    UIRoot.Instance.ShowTopID(m_NoCluesTipID);
                }
                return;
            }
            bool isCanTween = false;
            if (Bag.IsSelect("RENRINEX_D4Stove"))
            {
                // If the partner item is missing, Top4003 is shown for the tongs and Top4004 for
                // the stove, and the click stops there.
                if (!Bag.HasItem("RENRINEX_D4ForgeTongs"))
                {
                    UIRoot.Instance.ShowTopID("Top4003");
                    return;
                }
                isCanTween = true;
            }
            else if (Bag.IsSelect("RENRINEX_D4ForgeTongs"))
            {
                if (!Bag.HasItem("RENRINEX_D4Stove"))
                {
                    UIRoot.Instance.ShowTopID("Top4004");
                    return;
                }
                isCanTween = true;
            }

            if (isCanTween)
            {
                CompleteTween(() =>
                {
                });
            }
            else
            {
                // With no item selected Top4003 is shown. Any other selected item is ignored.
                if (!Bag.IsSelectItem())
                {
                    UIRoot.Instance.ShowTopID("Top4003");
                }
            }


        }
    }
}
