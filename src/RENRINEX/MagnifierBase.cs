/*
 * Draggable magnifier: a mask window follows the handle while a large picture inside it slides the
 * opposite way, scaled by m_PixelRate, so the window shows the matching part of the big picture.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace RENRINEX
{
    public class MagnifierBase : DragBase
    {
        public RectTransform m_MaskTrans;
        public RectTransform m_BigPicTrans;
        public Vector2 m_PixelRate;


        protected Vector2 m_MagnifierRegionPos;

        public override void Init()
        {
            base.Init();
            m_MagnifierRegionPos = m_trans.anchoredPosition;
            // The big picture's half-overhang past the mask, divided by the rate, sets m_Min and
            // m_Max around the start. For example, widths of 800 and 200 at rate 3 give 100 on
            // either side.
            var size = (m_BigPicTrans.sizeDelta-m_MaskTrans.sizeDelta)* 0.5f;
            m_Max.x = m_MagnifierRegionPos.x + size.x / m_PixelRate.x;
            m_Max.y = m_MagnifierRegionPos.y + size.y / m_PixelRate.y;
            m_Min.x = m_MagnifierRegionPos.x - size.x / m_PixelRate.x;
            m_Min.y = m_MagnifierRegionPos.y - size.y / m_PixelRate.y;
        }
        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);
            m_MaskTrans.anchoredPosition = m_trans.anchoredPosition;
            var pos = new Vector2((m_MagnifierRegionPos.x - m_trans.anchoredPosition.x) * m_PixelRate.x, (m_MagnifierRegionPos.y - m_trans.anchoredPosition.y) * m_PixelRate.y); 
            m_BigPicTrans.anchoredPosition = pos;
        } 
    }
}
