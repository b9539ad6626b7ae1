/*
 * Runs a four-digit code lock where every digit of the code differs and the player gets six tries.
 * Init and LockReset each draw a fresh code into m_Keys. Btn_TriggerClick cycles one entered
 * digit. Btn_Check colours each slot by how its digit relates to the code, then opens the lock on
 * an exact match or draws a new code after the sixth miss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// 图片锁
    /// </summary>
    public class M4ImageTextLock : LockTextBase
    {
        //四位密码
        [HideInInspector]
        public List<int> m_Keys;
        //剩余次数
        private int m_CheckCount = 6;
        public Text m_TryText;
        public Image[] m_DotImgs;
        public override void Init()
        {
            base.Init();
            m_Keys = new List<int>();
            for (int i = 0; i < m_Key.Length; i++)
            {
                m_Keys.Add(m_Key[i]);
            }
            m_Keys.Clear();
            // Range(0, 10) gives 0 to 9. i only advances when an undrawn digit comes up, so
            // duplicates are drawn again until four distinct digits exist.
            for (int i = 0; i < 4;)
            {
                //0-10的数
                int key = UnityEngine.Random.Range(0, 10);
                if (!m_Keys.Contains(key))
                {
                    m_Keys.Add(key);
                    i++;
                }
            }
            m_CheckCount = 6;
            UpdateTryText();
        }
        //更新剩余次数

        private void UpdateTryText()
        {
            m_TryText.text = "剩余次数:" + m_CheckCount;
        }
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.PlayClickEffect();
            if (m_Value == 1)
            {
                return;
            }
            // Increments and then wraps, so with m_MaxKey 10 a slot showing 9 goes back to 0.
            m_MyKey[index] = (++m_MyKey[index]) % m_MaxKey;
            m_Texts[index].text = m_MyKey[index].ToString();
            //触发二极管
            DataMgr.IsDo("使用二极管");
        }
        /// <summary>
        /// 点击确认
        /// </summary>
        public void Btn_Check()
        {
            if (m_Value == 1)
            {
                return;
            }
            bool isRight = true;
            // Each slot gets the first colour for the right digit in the right place, the second
            // for a code digit in another place, and the third for a digit not in the code. For
            // code 3,7,0,5 and guess 3,0,9,5, slots 0 and 3 get the first colour, slot 1 the
            // second and slot 2 the third.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                //输入正确
                if (m_Keys.Contains(m_MyKey[i]))
                {
                    if (m_MyKey[i] == m_Keys[i])
                    {
                        m_Triggers[i].SetColor(0, 152, 21);
                    }
                    else
                    {
                        m_Triggers[i].SetColor(180, 131, 0);
                    }
                }
                else
                {
                    m_Triggers[i].SetColor(178, 39, 2);
                }
                if (m_MyKey[i] != m_Keys[i])
                {
                    isRight = false;
                }
            }
            //全部正确
            if (isRight)
            {
                LockOpen();
                return;
            }
            m_CheckCount--;
            //剩余次数为0
            if (m_CheckCount == 0)
            {
                // The sixth miss clears the input and draws a new code, so earlier colour clues no
                // longer apply.
                LockReset();

            }
            UpdateTryText();
        }

        public override void LockReset()
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = 0;
                m_Triggers[i].SetColor(152, 152, 152);
                m_Texts[i].text = m_MyKey[i].ToString();
            }
            m_Keys.Clear();
            for (int i = 0; i < 4;)
            {
                //0-10的数
                int key = UnityEngine.Random.Range(0, 10);
                if (!m_Keys.Contains(key))
                {
                    m_Keys.Add(key);
                    i++;
                }
            }
            m_CheckCount = 6;
            UpdateTryText();
        }
    }
}
