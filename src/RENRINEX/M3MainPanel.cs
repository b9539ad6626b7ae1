/*
 * Bedroom-style main panel for this chapter whose only added behaviour shows a localized game text
 * by key.
 */
using UnityEngine;
namespace RENRINEX
{
    public class M3MainPanel : BedRoomBase
    {
        public GameObject m_BedBtn;
        public GameObject m_OpenDoor;
        public override void Open()
        {
            base.Open();
        }
        public void Btn_ShowText(string textKey)
        {
            UIRoot.Instance.ShowGameText(LanguageManager.GetText(textKey));
        }
        public void M3DoorLockComplete()
        {
        }

    }
}
