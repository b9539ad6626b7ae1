/*
 * Clickable coin slot that toggles between filled and empty. Filling it needs the required bag
 * item selected, and emptying it returns the listed items to the bag. Only filling notifies
 * OnClickCall once its tween completes.
 */
using System;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    public class M3GetSetGold : OperationBase, IPointerClickHandler
    {
        public Action OnClickCall;
       
        public void OnPointerClick(PointerEventData eventData)
        {
            // An empty slot ignores clicks unless the needed item is selected, while a filled slot
            // can always be emptied.
            if (m_Value != 1 && !IsNeedItemSelect())
                return;
            if (m_Value == 1)
            {
                for (int i = 0; i < m_DeleteItemNames.Length; i++)
                {
                    Bag.GetItem(GameDataManager.GetItemInfo(m_DeleteItemNames[i]));
                }
                m_Value = 0;
                FlipTween();
            }
            else
            {
                m_Value = 1;
                CompleteTween(() =>
                {
                    OnClickCall?.Invoke();
                });
            }
        }
    }
}
