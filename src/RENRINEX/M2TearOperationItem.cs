/*
 * Click handler that refuses either filled cup with a tip. Otherwise, when an item is required and
 * m_Value isn't 1, it runs the completion tween; in the other case it shows the optional tip and
 * requires the empty cup to be selected.
 */
using UnityEngine.EventSystems;

namespace RENRINEX
{
    public class M2TearOperationItem : OperationBase, IPointerClickHandler
    {
        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_Value == 1 || !IsNeedItemSelect()) //执行当前操作
            {
                if (!string.IsNullOrEmpty(m_NoCluesTipID))
                {
                    UIRoot.Instance.ShowTopID(m_NoCluesTipID);
                }

                
                // Filled cups are checked before the empty cup, so selecting one of them gives
                // Top2004 rather than the missing-tool tip.
                if (Bag.IsSelect("RENRINEX_Room3Item_TearCup") || Bag.IsSelect("RENRINEX_Room3Item_NosebleedCup")) {
                    //需要正确的收集器材
                    UIRoot.Instance.ShowTopID("Top2004");
                    return;
                }
                if (!Bag.IsSelect("RENRINEX_Room3Item_Cup"))
                {
                    //需要正确的收集器材
                    UIRoot.Instance.ShowTopID("需要一个收集的器材");
                    return;
                }

                
            }
            else
            {
                if (Bag.IsSelect("RENRINEX_Room3Item_TearCup") || Bag.IsSelect("RENRINEX_Room3Item_NosebleedCup"))
                {
                    //需要正确的收集器材
                    UIRoot.Instance.ShowTopID("Top2004");
                    return;
                }
                // Runs whenever neither filled cup is selected, with an empty completion callback.
                CompleteTween(() => {
                });
            }
        }
    }
}
