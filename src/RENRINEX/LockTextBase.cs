/*
 * Drives a code lock in one of two modes, chosen by whether there are as many text boxes as
 * triggers. With unequal counts the triggers act as a keypad: each press appends a character to
 * StrMyKey, the boxes show it, and a full entry is compared with m_Key's digits joined together. A
 * wrong entry runs RunBlink, sets CanTouch false and is cleared after one second. With equal
 * counts each trigger is a dial cycling its own value modulo m_MaxKey, and LockOpen is called when
 * all values equal m_Key. CloseInit resets both inputs and must run before clicks.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    // 锁文字形式为普通文字的父类
    public class LockTextBase : LockBase
    {
        // 输出文字框 如果没有则是 有多少个触发点击的物体就会输出多少个文字
        public Text[] m_Texts;

        // 密码
        public int[] m_Key;

        public int m_MaxKey = 10;

        public string m_KeyStr;

        protected int[] m_MyKey;

        /// <summary>
        /// 输入的值，自动检测是否合格
        /// </summary>
        private string StrMyKey;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Texts.Length; i++)
            {
                // Shows m_Key[i] in box i, so m_Key needs at least one entry per box.
                m_Texts[i].text = m_Key[i].ToString();
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            StrMyKey = "";
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayButtonEffect();

            //有m_Texts就没有让m_Texts跳动的特效，有多个m_Trigger则是有输出文本的
            if (m_Texts.Length != m_Triggers.Length)
            {
                if (!string.IsNullOrEmpty(m_KeyStr))
                {
                    // m_KeyStr maps a trigger index to the character it types; without m_KeyStr,
                    // the index itself is typed.
                    StrMyKey += m_KeyStr[index];
                }
                else
                {
                    StrMyKey += index.ToString();
                }

                // Input longer than the box count is neither shown nor checked.
                if (StrMyKey.Length <= m_Texts.Length)
                {
                    //更新m_Texts Str 在输出框内输出
                    for (int i = 0; i < StrMyKey.Length; i++)
                    {
                        m_Texts[i].text = StrMyKey.Substring(i, 1);
                    }

                    //输入长度等于密码长度
                    if (StrMyKey.Length == m_Texts.Length)
                    {
                        // For example, m_Key {1,2,3} gives "123", so a match needs exactly as many
                        // boxes as this string has characters.
                        string LockKey = "";
                        for (int i = 0; i < m_Key.Length; i++)
                        {
                            LockKey += m_Key[i];
                        }

                        //输入密码正确
                        if (StrMyKey == LockKey)
                        {
                            LockOpen();
                        }
                        //输入密码错误，文字闪烁，1秒后清空
                        else
                        {
                            CanTouch = false;
                            for (int i = 0; i < m_Texts.Length; i++)
                            {
                                m_Texts[i].RunBlink(0.6f, 4);
                            }
                            DelayStart(1, () =>
                            {
                                // Runs a second later and clears the boxes covered by the input at
                                // that moment.
                                for (int i = 0; i < StrMyKey.Length; i++)
                                {
                                    m_Texts[i].text = "";
                                }
                                StrMyKey = "";
                                CanTouch = true;
                            });
                        }
                    }
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(m_KeyStr))
                {
                    // m_KeyStr needs at least m_MaxKey characters. With "ABCD" and m_MaxKey 4,
                    // value 3 shows D and the next click wraps to A.
                    m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
                    m_Texts[index].text = m_KeyStr[m_MyKey[index]].ToString();
                    for (int i = 0; i < m_MyKey.Length; i++)
                    {
                        if (m_MyKey[i] != m_Key[i])
                        {
                            return;
                        }
                    }
                    LockOpen();
                    return;
                }
                m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
                m_Texts[index].text = m_MyKey[index].ToString();
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    if (m_MyKey[i] != m_Key[i])
                    {
                        return;
                    }
                }
                LockOpen();
            }
        }

        public virtual void Btn_Delete()
        {
            //有m_Texts的话就没有触发的特效， 所以m_Texts.Length不是对应m_Trigger
            if (m_Texts.Length != m_Triggers.Length)
            {
                //如果没有可删除的字符，就不删除字符了
                if (StrMyKey != null && StrMyKey.Length > 0)
                {
                    // 首先清空m_Texts
                    for (int j = 0; j < m_Texts.Length; j++)
                    {
                        // Every box is blanked because the refresh below writes only as many boxes
                        // as the shortened input has characters.
                        m_Texts[j].text = "";
                    }

                    // 删除最后一个字符
                    StrMyKey = StrMyKey.Substring(0, StrMyKey.Length - 1);

                    // 刷新m_Texts
                    for (int i = 0; i < StrMyKey.Length; i++)
                    {
                        m_Texts[i].text = StrMyKey.Substring(i, 1);
                    }
                }
            }
        }
    }
}
