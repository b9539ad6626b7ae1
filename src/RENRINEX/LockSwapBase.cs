/*
 * Swaps the values under two clicked triggers and calls LockOpen when the joined sequence matches
 * any entry of m_Keys. The first click marks a trigger grey as selected; the second swaps both
 * values and texts and clears the selection. OpenInit calls InVisiable on every text, and LockOpen
 * calls Hide(1) on them after the base runs.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RENRINEX
{
    public class LockSwapBase : LockBase
    {
        public Text[] m_Texts;
        public int m_NowSelect = -1;
        public string[] m_Keys;
        public int[] m_MyKey;

        protected override void OpenInit()
        {
            base.OpenInit();
            for (int i = 0; i < m_Texts.Length; i++)
            {
                m_Texts[i].InVisiable();
            }
        }
        public override void LockOpen()
        {
            base.LockOpen();
            for (int i = 0; i < m_Texts.Length; i++)
            {
                m_Texts[i].Hide(1);
            }
        }
        public override void Btn_TriggerClick(int index)
        {
            if (m_NowSelect == -1)
            {
                m_NowSelect = index;
                m_Triggers[index].color = Color.gray;
            }
            else
            {
                // Clicking the selected trigger again swaps it with itself, which only clears the
                // selection.
                int key = m_MyKey[m_NowSelect];
                m_MyKey[m_NowSelect] = m_MyKey[index];
                m_MyKey[index] = key;
                m_Texts[m_NowSelect].text = m_MyKey[m_NowSelect].ToString();
                m_Texts[index].text = m_MyKey[index].ToString();

                m_Triggers[m_NowSelect].color = Color.white;
                m_NowSelect = -1;

                string TempString = string.Empty;
                // Values are joined with no separator: {3,2,1} gives "321", and a value of 12 adds
                // two characters.
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    TempString += m_MyKey[i];
                }
                for (int i = 0; i < m_Keys.Length; i++)
                {
                    if (m_Keys[i] == TempString)
                    {
                        LockOpen();
                        return;
                    }
                }
            }
        }
    }
}
