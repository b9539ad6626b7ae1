/*
 * Lever knob that moves one grid step at a time on a grid of m_ColCount by m_RowCount cells,
 * spaced m_OffsetDis apart. During a drag it locks to the dominant axis once it passes a small
 * dead zone. On release it either snaps back, or commits one step, tweens there, recomputes m_Min
 * and m_Max, and reports the new cell key and the tween to m_Lock. Its raycast target stays off
 * from the start of the drag until the tween finishes, which blocks a new drag in the middle of a
 * move.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


namespace RENRINEX
{
    public class RockerPart : DragBase
    {
        public int m_RowCount = 3;
        public int m_ColCount = 3;
        public int m_OffsetDis = 100;
        /// <summary>
        /// Row 0 is the top row, because moving up decreases the row index.
        /// </summary>
        public int m_NowRowIndex = 1;
        public int m_NowColIndex = 1;
        public LockRockerBase m_Lock;
        internal Image m_Trigger;
        float m_MinMoveDis;
        float m_MoveSpeed; 
        int m_DefaultRowIndex;
        int m_DefaultColIndex;
        protected Vector2 m_DefaultPos;
        Vector2 m_RegionPos; 
        public override void Init()
        {
            base.Init(); 
            // With m_OffsetDis 100, the tween speed is 200 units per second and the dead zone is
            // 15.
            m_MoveSpeed = m_OffsetDis*2;  
            m_MinMoveDis = m_OffsetDis * 0.15f;
            m_RegionPos = m_DefaultPos =  m_trans.anchoredPosition;
            m_DefaultRowIndex = m_NowRowIndex;
            m_DefaultColIndex = m_NowColIndex;
            m_Trigger = GetComponent<Image>();
            CalculateMinMax();
        }
        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);
            // The start cell is read again from the actual position at the start of each drag.
            m_RegionPos = m_trans.anchoredPosition;
            m_Trigger.raycastTarget = false;
        }
        public override void OnDrag(PointerEventData eventData)
        {
            base.OnDrag(eventData);  
            var change = m_NowPos - m_RegionPos;
            float xMove = Mathf.Abs(change.x);
            float yMove = Mathf.Abs(change.y);
            // Inside the dead zone the knob follows the pointer freely; beyond it, the smaller
            // axis is pinned to the start cell so the knob travels along one axis only.
            if (xMove>m_MinMoveDis|| yMove > m_MinMoveDis)
            {
                if (xMove > yMove)
                {
                    m_NowPos.y = m_RegionPos.y;
                }
                else
                {
                    m_NowPos.x = m_RegionPos.x;
                }
            }
            m_trans.anchoredPosition = m_NowPos;
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            var change = m_NowPos-m_RegionPos;
            float xMove =Mathf.Abs(change.x);
            float yMove = Mathf.Abs(change.y);
            Tweener tweener;
            int key;
            if (xMove>yMove)
            {
                // Under the dead zone the knob returns to its cell and no key is reported; a
                // 10-unit drag takes 10 / 200 = 0.05 s.
                if (xMove < m_MinMoveDis)
                {
                    tweener = m_trans.DOAnchorPos(m_RegionPos, xMove/m_MoveSpeed).
                        OnComplete(() => {
                            m_Trigger.raycastTarget = true;
                        } );
                }
                else
                { 
                    if ( change.x > 0)
                    {
                        m_NowColIndex++;
                        m_RegionPos.x += m_OffsetDis;
                    }
                    else
                    {
                        m_NowColIndex--;
                        m_RegionPos.x -= m_OffsetDis;
                    }
                    // The remaining distance sets the tween time: a 40-unit drag with an offset of
                    // 100 finishes in (100 - 40) / 200 = 0.3 s.
                    tweener = m_trans.DOAnchorPos(m_RegionPos, (m_OffsetDis - xMove)/m_MoveSpeed).
                      OnComplete(() =>
                      {
                          m_Trigger.raycastTarget = true;
                      });  
                    CalculateMinMax();
                    // The key counts cells row by row; on the default 3x3 grid, row 1 and column
                    // 2 give 5.
                    key = m_NowColIndex + m_NowRowIndex * m_ColCount;
                    m_Lock.AddMyKey(key,tweener);
                 }
            }
            else
            {
                if (yMove < m_MinMoveDis)
                {
                    tweener = m_trans.DOAnchorPos(m_RegionPos, yMove/m_MoveSpeed).
                            OnComplete(() => {
                                m_Trigger.raycastTarget = true;
                            });
                }
                else
                {
                    if (change.y > 0 )
                    {
                        m_NowRowIndex--;
                        m_RegionPos.y += m_OffsetDis;
                    }
                    else
                    {
                        m_NowRowIndex++;
                        m_RegionPos.y -= m_OffsetDis;
                    }
                    tweener = m_trans.DOAnchorPos(m_RegionPos, (m_OffsetDis - yMove)/m_MoveSpeed).
                        OnComplete(() => {
                            m_Trigger.raycastTarget = true;
                        });
                    CalculateMinMax();
                    key = m_NowColIndex + m_NowRowIndex * m_ColCount;
                    m_Lock.AddMyKey(key, tweener);
                }
            }
        }

        /// <summary>
        /// Restores the cell indices, the position captured in Init and the drag limits around it and
        /// turns raycasting back on, without tweening or reporting a key.
        /// </summary>
        public void ResetRocker()
        {   
                m_Trigger.raycastTarget = true; 
                m_NowColIndex= m_DefaultColIndex;
                m_NowRowIndex = m_DefaultRowIndex;
                m_trans.anchoredPosition = m_RegionPos = m_DefaultPos;
                CalculateMinMax();
        }
        /// <summary>
        /// Sets m_Min and m_Max one step away from the current cell only on sides where a
        /// neighbouring cell exists; at column 0 the minimum x stays at the cell itself.
        /// </summary>
        private void CalculateMinMax()
        {
            m_Max = m_Min = m_RegionPos;
            if (m_NowColIndex < m_ColCount-1)
            { 
                m_Max.x += m_OffsetDis;
            }
            if (m_NowColIndex > 0)
            { 
                 m_Min.x -= m_OffsetDis;
            }

            if (m_NowRowIndex < m_RowCount - 1)
            { 
                m_Min.y -= m_OffsetDis;
            }
            if ( m_NowRowIndex >0)
            { 
                m_Max.y += m_OffsetDis;
            }
        }
    }
}
