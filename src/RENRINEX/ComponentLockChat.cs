/*
 * Waits for m_Lock to open, then starts the chat paragraph m_ParagraphId once with saving on and
 * disables itself. If the lock is already open, it disables itself without any chat.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RENRINEX
{
    public class ComponentLockChat : MonoBehaviour {
        public LockBase m_Lock;

        public string m_ParagraphId;


        void OnEnable()
        {
            if (!m_Lock.m_LockOpend)
            {
                StartCoroutine(ChargeCondition());
            }
            else
            {
                this.enabled = false;
            }
        }

        IEnumerator ChargeCondition()
        {
            while (!m_Lock.m_LockOpend)
            {
                // Checks the lock again every frame.
                yield return 0;
            }
            Window_Chat.StartChat(m_ParagraphId, null, true);
            this.enabled = false;
        }
    }
}
