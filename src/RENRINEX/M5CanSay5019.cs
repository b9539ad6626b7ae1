/*
 * Say5019 completes the tween of the linked operation m_Oper.
 */
using UnityEngine;

namespace RENRINEX
{
    public class M5CanSay5019 : MonoBehaviour
    {
        public OperationBase m_Oper;

        public void Say5019()
        {
            m_Oper.DoCompleteTween();
        }
    }
}
