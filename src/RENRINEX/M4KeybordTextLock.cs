/*
 * Lock opened by typing a code on on-screen keys. Awake links each child of m_TriggerParent to
 * Btn_TriggerClick by its child index. Each press adds that key's M4KeybordItem letter to m_MyKey
 * and shows the result. A match with m_Key opens the lock, eight characters without a match clear
 * the input, and "QWER" or "WASD" start their own chats. Btn_Delete removes the last character.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace RENRINEX
{
    public class M4KeybordTextLock : LockBase
    {
        public string m_Key = "";
        public Transform m_TriggerParent;
        private string m_MyKey = "";
        public Text m_ShowText;
        private List<Transform> listTrs = new List<Transform>();
        void Awake()
        {
            for (int i = 0; i < m_TriggerParent.childCount; i++)
            {
                // listTrs keeps the same order as the child indices, so Btn_TriggerClick can find
                // the pressed key's M4KeybordItem by index.
                listTrs.Add(m_TriggerParent.GetChild(i));
                var button = m_TriggerParent.GetChild(i).GetComponent<Button>();
                button.onClick.RemoveAllListeners();
                // A copy per iteration is needed because the for-loop variable is shared, so
                // without it every listener would receive the final value of i.
                int index = i;
                button.onClick.AddListener(() => Btn_TriggerClick(index));
            }
        }

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
            }
            // When the lock is already open, the display shows the full code.
            m_ShowText.text = m_Key;
            base.OpenInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.PlayClickEffect();
            string keyValue = listTrs[index].GetComponent<M4KeybordItem>().m_KeyValue;
            m_MyKey += keyValue;
            // The match is checked before the length limit, so a code of exactly eight characters
            // can still open the lock. A longer code can never be reached, because the input is
            // cleared at eight.
            if (m_MyKey == m_Key)
            {
                LockOpen();
                for (int i = 0; i < m_Triggers.Length; i++)
                {
                    m_Triggers[i].raycastTarget = false;
                }
            }
            else if (m_MyKey.Length >= 8)
            {
                m_MyKey = "";
            }
            else if (m_MyKey == "QWER") {
                StartChat1("4016", null, false);
                //播对话
            }
            else if (m_MyKey == "WASD")
            {
                StartChat1("4017", null, false);
                //播对话
            }           
            // The display is updated on every path, including after a clear.
            m_ShowText.text = m_MyKey;
        }

        public void Btn_Delete() {
            // Does nothing when the input is empty, so Substring never receives a negative length.
            if (m_MyKey.Length > 0)
            {
                m_MyKey = m_MyKey.Substring(0, m_MyKey.Length - 1);
                m_ShowText.text = m_MyKey;
            }
        }
    }
}
