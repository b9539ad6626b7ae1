/*
 * Lets the player pick up a photo on click after a chain of checks. The checks are: an item must
 * be selected, it must be the required one, and the operation must be unfinished with its needed
 * selection met. When all pass, it plays the pickup sound and then the completion tween, which
 * adds m_PhotoName.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    public class OperationGetPhoto : OperationBase,IPointerClickHandler
   {
        [UnityEngine.HeaderAttribute("获得的照片名称--------------")]
        public string m_PhotoName;


        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Each tip check blocks only when its tip ID is set; with an empty tip the click falls
            // through to the next check.
            if (!Bag.IsSelectItem() && !string.IsNullOrEmpty(m_NoSelectItemTip))
            {
                UIRoot.Instance.ShowTopID(m_NoSelectItemTip);
                return;
            }

            // Shows its tip when the selected bag item is not the one m_NeedSelectItem names.
            if (!Bag.IsSelect(m_NeedSelectItem.m_NeedSelectItemName) && !string.IsNullOrEmpty(m_SelectErrorItemTip))
            {
                UIRoot.Instance.ShowTopID(m_SelectErrorItemTip);
                return;
            }

            // If the operation is already done or IsNeedItemSelect fails, shows the clue tip when
            // one is set and stops.
            if (m_Value == 1 || !IsNeedItemSelect())
            {
                if (!string.IsNullOrEmpty(m_NoCluesTipID))
                {
                    UIRoot.Instance.ShowTopID(m_NoCluesTipID);
                }
                return;
            }

            SoundManager.Instance.PlayEffect(SoundName.pickup);
            // The photo is added only after the completion tween finishes.
            CompleteTween(() =>
            {
                GameDataManager.AddPhoto(m_PhotoName);
            });
        }
   }
}
