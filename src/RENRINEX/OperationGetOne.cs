/*
 * A click that grants m_GetItemNames once. After the item check, if any of those items is already
 * in the bag it shows HasItemTipID instead; otherwise it completes, saves its flag and records a
 * fixed extra key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    public class OperationGetOne : OperationBase, IPointerClickHandler
    {
        public string HasItemTipID = "";

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsNeedItemSelect())
            {
                return;
            }

            //如果已经获得 就提示已经获得新线索禁止点击
            for (var i = 0; i < m_GetItemNames.Length; i++)
            {
                if (Bag.HasItem(m_GetItemNames[i]))
                {
                    UIRoot.Instance.ShowTopID(HasItemTipID);
                    return;
                }
            }

            CompleteTween();
            m_Value = 1;
            DataMgr.SaveDo("GetFlyFood");
        }
    }
}
