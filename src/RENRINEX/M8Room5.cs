/*
 * On opening, unless the role is dead, runs chat 8007 if DataMgr has no record of it, otherwise
 * shows m_Tip directly. In that chat, answer "L_S" shows the gun and achievement 118, and any
 * other answer shows m_Tip.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M8Room5 : NormalRoomBase
    {
        public GameObject m_Tip;
        public override void Open()
        {
            base.Open();
            if(GetRoleDie() == false)
            {
                if (!DataMgr.IsDo("8007"))
                {
                    StartChat("8007", (x) =>
                    {
                        if (x.AnswerID == "L_S")
                        {
                            ShowGun();
                            AchievementMgr.Instance.ShowAchievement("118");
                        }
                        else if(x.AnswerID != "L_S")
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
