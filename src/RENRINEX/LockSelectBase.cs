/*
 * Toggles triggers in and out of a selection and calls LockOpen when the selected indices match
 * m_Key as a set, in any order. OpenInit greys every trigger. After that, a selected trigger is
 * grey and a deselected one is white.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace RENRINEX
{
    public class LockSelectBase : LockBase
    {
        public List<int> m_Key;

        private List<int> m_MyKey = new List<int>();

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].color = Color.grey;
            }
            base.OpenInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            if (m_MyKey.Contains(index))
            {
                m_MyKey.Remove(index);
                m_Triggers[index].color = Color.white;
            }
            else
            {
                m_MyKey.Add(index);
                m_Triggers[index].color = Color.grey;
            }

            // For example, with m_Key {1,3}, selecting 3 then 1 gives a count of 2 with both
            // contained, so the lock opens.
            if (m_MyKey.Count == m_Key.Count)
            {
                for (int i = 0; i < m_MyKey.Count; i++)
                {
                    if (!m_Key.Contains(m_MyKey[i]))
                    {
                        return;
                    }
                }
                LockOpen();
            }
        }
    }
}
