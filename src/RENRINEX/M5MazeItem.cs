/*
 * Receives begin-drag, drag and end-drag events for a maze piece, and keeps a reference to its
 * M5LockMazeBase and a target position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
namespace RENRINEX
{
    public class M5MazeItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public M5LockMazeBase m_Lock;
        private Vector2 m_TargetPos;
        public void OnBeginDrag(PointerEventData eventData)
        {

        }

        public void OnDrag(PointerEventData eventData)
        {

        }

        public void OnEndDrag(PointerEventData eventData)
        {

        }
    }
}
