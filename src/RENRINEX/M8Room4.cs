/*
 * On opening with the role alive, plays chat 8006 unless DataMgr already records it. Answering L_S
 * shows the gun and grants achievement 117, and other answers reveal m_Tip. With 8006 recorded,
 * m_Tip appears directly.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M8Room4 : NormalRoomBase
    {
        public GameObject m_Tip;
        public override void Open()
        {
            base.Open();
            // A dead role skips both the chat and the tip.
            if (!GetRoleDie())
            {
                if (!DataMgr.IsDo("8006"))
                {
                    StartChat("8006", (chatItem) =>
                    {
                        if (chatItem.AnswerID == "L_S")
                        {
                            ShowGun();
                            AchievementMgr.Instance.ShowAchievement("117");
                        }
                        else
                        {
                            if (chatItem.AnswerID != "L_S")
                            {
                                m_Tip.SetActive(true);
                            }
                        }
                    }, true);
                }
                else
                {
                    m_Tip.SetActive(true);
                }
            }

        }
    }
}
