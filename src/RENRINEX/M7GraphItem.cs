/*
 * Drag handler on each door-puzzle tile. A drag that moves more than 10 pixels vertically from its
 * start asks M7DoorGame to slide this tile one slot: up for a rise, down for a fall. m_itemIndex
 * tracks the tile's slot, m_index its image number, and m_itemPoint the home position used on
 * reset.
 */
using UnityEngine;
using UnityEngine.UI; 

using UnityEngine.EventSystems;

namespace  RENRINEX
{
	public class M7GraphItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
		
{

        public M7DoorGame gameLock;
        private bool m_isBeginTouch;
        private Vector2 m_touchPoint;
        public int m_itemIndex;
        public int m_index;  //组件索引
        public int m_Key;
        public Vector2 m_itemPoint;
      
        public void OnBeginDrag(PointerEventData eventData)
        {
            m_isBeginTouch = true;
            Debug.Log("OnBeginDragy ="+eventData.position);
            m_touchPoint = eventData.position;
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_isBeginTouch)
            {
                Vector2 _curPoint = eventData.position;
             
                if (_curPoint.y - m_touchPoint.y > 10)
                {
                    // Cleared before the call so that one drag triggers at most one slide.
                    m_isBeginTouch = false;
                    gameLock.GraphSlide(m_index,m_itemIndex, 0);
                }
                else if (_curPoint.y - m_touchPoint.y < -10)
                {
                    m_isBeginTouch = false;
                    gameLock.GraphSlide(m_index,m_itemIndex, 1);//图片往下移动
                }
            }
        }

     

        public void OnEndDrag(PointerEventData eventData)
        {
           
       
        }
}
}
