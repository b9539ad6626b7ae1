/*
 * In main-room mode, makes its Image clickable once the room reports the end puzzle finished,
 * checking at Awake and again on each RefreshEndPuzzle notification. Clicks forward to the room's
 * role click while the role is alive.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    public class EndClickTip : GameBase, IPointerClickHandler
    {
        public NormalRoomBase m_Room;
        public bool m_IsMainRoom = false;
        private void Awake()
        {
            if (m_IsMainRoom)
            {
                // The observer is added only in main-room mode, and OnDestroy removes it under the
                // same flag.
                NotificationCenter.Instance.addObserver(Notif, this, NotificationName.RefreshEndPuzzle);
            }

            if (m_IsMainRoom)
            {
                if (m_Room.IsEndPuzzle())
                {
                    // Raycast is only ever switched on here. The Image stays unclickable until the
                    // end puzzle is done, unless it was enabled elsewhere.
                    gameObject.GetComponent<Image>().raycastTarget = true;
                }
            }
        }

        private void OnDestroy()
        {
            if (m_IsMainRoom)
            {
                NotificationCenter.Instance.RemoveObserver(this);
            }
        }

        private void Notif(object obj)
        {
            if (m_IsMainRoom)
            {
                if (m_Room.IsEndPuzzle())
                {
                    gameObject.GetComponent<Image>().raycastTarget = true;
                }
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_Room.GetRoleDie() == false)
            {
                m_Room.OnRoleClick();
            }
        }
    }
}
