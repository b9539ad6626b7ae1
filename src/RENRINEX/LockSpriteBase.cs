/*
 * Cycles each trigger through m_Sprites on click and calls LockOpen when every trigger's sprite
 * index equals m_Key. OpenInit shows the key sprites. CloseInit starts the indices from
 * m_DefaultKey only when it has the same length as m_Key; otherwise the indices start at zero and
 * the sprites are left as they are.
 */
using UnityEngine;

namespace RENRINEX
{
    public class LockSpriteBase : LockBase
    {
        public Sprite[] m_Sprites;
        public int[] m_Key;

        public int[] m_DefaultKey;
        private int[] m_MyKey;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].sprite = m_Sprites[m_Key[i]];

            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            if (m_DefaultKey.Length == m_Key.Length)
            {
                for (int i = 0; i < m_DefaultKey.Length; i++)
                {
                    m_Triggers[i].sprite = m_Sprites[m_DefaultKey[i]];
                    m_MyKey[i] = m_DefaultKey[i];
                }
            }
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            // With 3 sprites, index 2 wraps to 0.
            m_MyKey[index] = ++m_MyKey[index] % m_Sprites.Length;
            m_Triggers[index].sprite = m_Sprites[m_MyKey[index]];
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
