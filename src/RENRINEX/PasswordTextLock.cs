/*
 * A code lock that adds each pressed key to the typed entry and shows it. It opens when the entry
 * matches m_Key, ignoring case. When a full-length entry is wrong, it blinks, blocks input for 1 s
 * and then clears.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace RENRINEX
{
    public class PasswordTextLock : LockBase
    {
        public Text m_ContentText;
        /// <summary>
        /// 可开启的密码
        /// </summary>
        public int m_maxKey = 4;
        public string m_Key = string.Empty;
        private string m_CorrectKeys;

        protected override void OpenInit()
        {
            // Shows m_Key in the text when the lock opens, before the base initialisation runs.
            m_ContentText.text = m_Key;
            base.OpenInit();
        }
        protected override void CloseInit()
        {
            base.CloseInit();
            // Closing drops the typed entry, so each opening starts empty.
            m_CorrectKeys = "";
        }

        public virtual void Btn_TriggerClick(string key)
        {
            // Presses after the entry reaches m_maxKey are ignored. With m_maxKey 4 and m_Key
            // "ab12", typing A, B, 1, 2 matches and opens the lock. A wrong fourth key blinks the
            // text, blocks touch for 1 s and then clears.
            if (m_CorrectKeys.Length < m_maxKey)
            {
                m_CorrectKeys += key;
                m_ContentText.text = m_CorrectKeys;

                if (m_Key.ToLower().Equals(m_CorrectKeys.ToLower()))
                {
                    LockOpen();
                }
                else
                {
                    if (m_CorrectKeys.Length == m_maxKey)
                    {
                        CanTouch = false;
                        m_ContentText.RunBlink(0.6f, 4, null);
                        DelayStart(1, () =>
                        {
                            Btn_Clear();
                            CanTouch = true;
                        });
                    }
                }
            }

        }
        public void Btn_Delete()
        {
            if (m_CorrectKeys.Length >= 1)
            {
                // Removes only the last typed character; an empty entry is left alone.
                m_CorrectKeys = m_CorrectKeys.Remove(m_CorrectKeys.Length - 1);
                m_ContentText.text = m_CorrectKeys;
            }
        }

        public virtual void Btn_Clear()
        {
            m_ContentText.text = m_CorrectKeys = string.Empty;
        }
    }
}
