/*
 * Slides each trigger's RectTransform in steps of m_Distance and calls LockOpen once every
 * trigger's step count equals m_Key. CloseInit must run before any click, because it zeroes the
 * counts and records each transform's current anchored position as that trigger's base. OpenInit
 * instead turns off the triggers' raycasts and shifts each transform by its m_Key steps.
 */
using UnityEngine;
using DG.Tweening;

namespace RENRINEX
{
    public class LockMoveBase : LockBase
    {
        public RectTransform[] m_MoveTrans;

        public int m_MaxKey;
        public int[] m_Key;

        public Vector2 m_Distance;

        private Vector2[] m_RegionPos;
        private int[] m_MyKey;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
                Vector2 region = m_Key[i] * m_Distance;
                m_MoveTrans[i].anchoredPosition += region;
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];

            m_RegionPos = new Vector2[m_Triggers.Length];
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_RegionPos[i] = m_MoveTrans[i].anchoredPosition;
            }
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            // Counts wrap. With m_MaxKey 3, count 2 becomes 0 and the transform tweens back to its
            // base.
            m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
            Vector2 region = m_MyKey[index] * m_Distance;

            m_MoveTrans[index].DOAnchorPos(m_RegionPos[index] + region, 0.1f);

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
}
