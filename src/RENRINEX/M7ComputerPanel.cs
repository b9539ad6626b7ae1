/*
 * When opened after HandBloodPutOK and before chat 8023 is recorded, the panel starts 8023. Answer
 * L_7009 completes m_Oper8024 and sets the end puzzle, and L_7010 sets it by the role's death. On
 * the last item the panel closes and, if m_M8Room reports a death, badge 8 is shown.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M7ComputerPanel : MPanelBase
    {
        public OperationBase m_Oper8024;
        public M8Room m_M8Room;
        public EndPuzzle1 m_EndPuzzle1;
        public override void Open()
        {
            base.Open();
            if (DataMgr.IsDo("HandBloodPutOK") && !DataMgr.IsDo("8023"))
            {
                StartChat("8023", (chatItem) =>
                {
                    if (chatItem.AnswerID == "L_7009")
                    {
                        m_Oper8024.DoCompleteTween();
                        m_EndPuzzle1.OnSetEndPuzzle();
                    }
                    else if (chatItem.AnswerID == "L_7010")
                    {
                        m_EndPuzzle1.OnSetEndPuzzleByRoleDie();
                    }
                    if (chatItem.IsLast)
                    {
                        Close();
                        if (m_M8Room.GetRoleDie())
                        {
                            // ShowBadge(8) leads to chat C7 unless the last mission is 8.
                            UIRoot.Instance.getBadge.ShowBadge(8);
                        }
                    }
                }, true);
            }

        }
        public override void Close()
        {
            base.Close();

        }
    }
}
