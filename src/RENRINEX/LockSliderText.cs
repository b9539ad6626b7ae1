/*
 * Scrolls each content column vertically so its value steps up on each click, and calls LockOpen
 * once every column's value equals m_Key. A column's Y is its value times m_ItemSpace. OpenInit
 * places the columns at the key and CloseInit zeroes the values.
 */
using DG.Tweening;
using UnityEngine;

namespace RENRINEX
{
    public class LockSliderText : LockBase
    {
        public RectTransform[] m_ContentTrans;

        public int[] m_Key;
        private int[] m_MyKey;

        public int m_MaxKey = 10;
        public float m_ItemSpace;
        protected override void OpenInit()
        {
            for (int i = 0; i < m_Key.Length; i++)
            {
                m_ContentTrans[i].anchoredPosition = new Vector2(m_ContentTrans[i].anchoredPosition.x, m_Key[i] * m_ItemSpace);
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            // Wraps modulo m_MaxKey. With a spacing of 50, value 9 becomes 0 and Y tweens to 0.
            m_MyKey[index] = ++m_MyKey[index] % m_MaxKey;
            var tween=m_ContentTrans[index].DOAnchorPosY(m_ItemSpace * m_MyKey[index], 0.1f);
            for (int i = 0; i < m_Key.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            // Opening waits for the last scroll tween to complete.
            tween.OnComplete(()=> { LockOpen(); });
        }
    }

}
