/*
 * Clicking starts chat C008; answer E1 completes m_Oper, while E2 or any other answer does nothing
 * here.
 */
using UnityEngine;

namespace RENRINEX
{
    public class M8Doo9Click : GameBase
    {
        public OperationBase m_Oper;
        public void Btn_Click()
        {
            StartChat("C008", (chatItem) =>
            {
                if (chatItem.AnswerID == "E1")
                {
                    m_Oper.DoCompleteTween();
                }
                else if (chatItem.AnswerID == "E2")
                {

                }

            }, true);
        }
    }
}
