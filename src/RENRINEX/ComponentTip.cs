/*
 * When this object is clicked, shows the top tip m_TipId through UIRoot while m_Operation's
 * m_Value is zero or less; otherwise the click does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    public class ComponentTip : GameBase, IPointerClickHandler
    {
        [Header("Operation 没完成点击提示------------------------------")] public OperationBase m_Operation;
        public string m_TipId;

        public void OnPointerClick(PointerEventData eventData)
        {
            // m_Operation must be assigned; any value above zero suppresses the tip.
            if (m_Operation.m_Value <= 0)
            {
                UIRoot.Instance.ShowTopID(m_TipId);
            }
        }
    }
}
