/*
 * Rotates each trigger image by a fixed angle per click and calls LockOpen when every trigger's
 * step count equals m_Key. m_Power is -360 / m_MaxKey degrees per step, so m_MaxKey 4 gives -90;
 * integer division drops any remainder. CloseInit tweens each trigger to its m_InitKey step, or to
 * zero, and seeds the counts to match, and LockReset simply reruns it.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

namespace RENRINEX
{
    public class LockRotateBase : LockBase
    {
        protected RectTransform[] m_Trans;

        public int m_MaxKey;
        public int[] m_Key;

        [Header("初始位置")]
        public List<int> m_InitKey;

        protected int[] m_MyKey;

        protected int m_Power;

        protected override void OpenInit()
        {
            m_Trans = new RectTransform[m_Triggers.Length];
            m_Power = -360 / m_MaxKey;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Trans[i] = m_Triggers[i].rectTransform;
                // Rotate is relative, so this turns the trigger m_Key[i] steps from wherever it
                // currently points.
                m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_Key[i]));
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];

            m_Trans = new RectTransform[m_Triggers.Length];
            m_Power = -360 / m_MaxKey;
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Trans[i] = m_Triggers[i].rectTransform;
                // With no start positions given, the keys return to 0 and the triggers turn back
                // to zero. Otherwise m_InitKey needs one entry per trigger.
                if (m_InitKey.Count > 0)
                {
                    m_Trans[i].DORotate(new Vector3(0, 0, m_Power * m_InitKey[i]), 0.1f);
                    m_MyKey[i] = m_InitKey[i];
                }
                else
                {
                    m_Trans[i].DORotate(Vector3.zero, 0.1f);
                }
            }
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            // Clicks do nothing while the inherited m_Value is 1.
            if (m_Value == 1)
            {
                return;
            }

            m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;

            // The angle is added on every click and keeps accumulating, while the count wraps
            // modulo m_MaxKey.
            m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }

        public override void LockReset()
        {
            CloseInit();
        }
    }

}
