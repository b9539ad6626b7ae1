/*
 * Bedroom that shows localized text on demand and reveals the open-door object once either of two
 * saved flags is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
namespace RENRINEX
{
    public class M2BedRoom : BedRoomBase
    {
        public GameObject m_BedBtn;
        public GameObject m_OpenDoor;
        public override void Open()
        {
            base.Open();
        }

        public void Btn_ShowText(string textKey) {
            UIRoot.Instance.ShowGameText(LanguageManager.GetText(textKey));
        }

        /// <summary>
        /// Both door methods only activate m_OpenDoor; they differ only in which saved flag they
        /// check.
        /// </summary>
        public void M3DoorLockComplete() {
            if (DataMgr.IsDo("M3UseKeyOpenDoor")) {
                m_OpenDoor.SetActive(true);
            }
        }

        public void OpenDoorKey() {
            if (DataMgr.IsDo("M3DoorLock"))
            {
                m_OpenDoor.SetActive(true);
            }
        }
    }
}
