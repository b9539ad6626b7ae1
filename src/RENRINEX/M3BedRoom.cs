/*
 * Bedroom screen for this chapter. Tapping the bed fades to black with a next-day caption and
 * removes the bed button. Two door callbacks reveal the opened door when their saved bool is set.
 */
using UnityEngine;
namespace RENRINEX
{
    public class M3BedRoom : BedRoomBase
    {
        public GameObject m_BedBtn;
        public GameObject m_OpenDoor;
        public override void Open()
        {
            base.Open();
        }

        public override void Btn_BedClick()
        {
            UIRoot.Instance.ShowBlack(1, () =>
            {
                // Runs inside the fade callback, so the button vanishes while the screen is black,
                // before HideBlackEx fades back.
                m_BedBtn.SetActive(false);
                UIRoot.Instance.HideBlackEx(1);
            },"The Next Day");
        }

        public void Btn_ShowText(string textKey)
        {
            UIRoot.Instance.ShowGameText(LanguageManager.GetText(textKey));
        }

        /// <summary>
        /// The two door methods test different keys, M3UseKeyOpenDoor here and M3DoorLock below;
        /// either one being true shows the door.
        /// </summary>
        public void M3DoorLockComplete()
        {
            if (DataMgr.GetBool("M3UseKeyOpenDoor"))
            {
                m_OpenDoor.SetActive(true);
            }
        }

        public void OpenDoorKey()
        {
            if (DataMgr.GetBool("M3DoorLock"))
            {
                m_OpenDoor.SetActive(true);
            }
        }
    }
}
