/*
 * Drag handler for one disc of a tower puzzle: during a drag the disc leaves its layout group, and
 * on release it hands itself to m_Lock.ChargeMove to judge the move before rejoining the layout.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    public class HanoiTowerPart : DragBase
    {
        public int m_ColIndex;
        public int m_Key; 
        private LayoutElement m_LayoutElement;
        public LockHanoiTowerBase m_Lock;
        internal Image m_Trigger;

        public override void Init()
        {
            base.Init();
            m_LayoutElement = GetComponent<LayoutElement>();
            m_Trigger = GetComponent<Image>();
        }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            m_LayoutElement.ignoreLayout = true;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            m_Lock.ChargeMove(this);
            m_LayoutElement.ignoreLayout = false;
        }
    }
}
