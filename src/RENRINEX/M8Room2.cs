/*
 * On opening with the role alive, plays chat 8004 if DataMgr doesn't yet record it. Answer L_S
 * shows the gun and grants achievement 115, and any other answer reveals m_Tip. If 8004 is already
 * recorded, m_Tip is shown straight away.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M8Room2 : NormalRoomBase
    {
        public GameObject m_Tip;
        public override void Open()
        {
            base.Open();
            // Nothing happens when GetRoleDie reports death.
            if (!GetRoleDie())
            {
                if (!DataMgr.IsDo("8004"))
                {
                    StartChat("8004", (chatItem) =>
                    {
                        if (chatItem.AnswerID == "L_S")
                        {
                            ShowGun();
                            AchievementMgr.Instance.ShowAchievement("115");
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
