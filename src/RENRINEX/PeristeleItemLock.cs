/*
 * Drag handle for the lock puzzle. It forwards begin, move and end drag events to its
 * LockUnlockingRoom, passing itself and the pointer delta. It does nothing when no lock is
 * assigned or the lock has been destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    /// <summary>
    /// 解锁钥匙
    /// </summary>
    public class PeristeleItemLock : MonoBehaviour, IBeginDragHandler,IDragHandler,IEndDragHandler
    {
        public LockUnlockingRoom m_Lock;
        Vector2 m_TargetPos;
        public void OnBeginDrag(PointerEventData eventData)
        {
            if (m_Lock)
                m_Lock.DragBegin(this);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_Lock)
                m_Lock.DragMove(this, eventData.delta);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_Lock)
                m_Lock.DragEnd(this);
        }
    }
}
