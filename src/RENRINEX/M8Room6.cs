/*
 * On opening, unless the role is dead, runs chat 8008 when DataMgr has no record of it; otherwise
 * it shows m_Tip directly. In that chat, answer "L_S" shows the gun and achievement 119, and any
 * other answer shows m_Tip.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M8Room6 : NormalRoomBase
    {
        public GameObject m_Tip;
        public override void Open()
        {
            base.Open();
            if (GetRoleDie() == false)
            {
                if (!DataMgr.IsDo("8008"))
                {
                    StartChat("8008", (x) =>
                    {
                        if (x.AnswerID == "L_S")
                        {
                            ShowGun();
                            AchievementMgr.Instance.ShowAchievement("119");
                        }
                        else if (x.AnswerID != "L_S")
                        {
                            m_Tip.SetActive(true);
                        }
                    });
                }
                else
                {
                    m_Tip.SetActive(true);
                }
            }
          
        }
    }
}
