/*
 * Colour-code lock. Each button press appends its index to m_MyKey and paints the next dot with
 * m_Colors[index]. When the entry reaches m_Key's length it is compared: a match opens the lock,
 * and a mismatch blinks every dot, blocks touch for 2.1 s and clears the entry.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M7DotColorLock : LockBase
    {
        public Image[] m_Dots;
        public string m_Key;
        public Color[] m_Colors;
        string m_MyKey;
        protected override void CloseInit()
        {
            base.CloseInit();
            m_MyKey = "";
            for (int i = 0; i < m_Dots.Length; i++)
            {
                m_Dots[i].SetColor(125, 125, 125);
            }
        }
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.PlayClickEffect();
            // Presses after the entry is full are ignored, though the click sound still plays.
            if (m_MyKey.Length == m_Key.Length)
            {
                return;
            }

            // E.g. after presses 3 and 1, pressing 2 colours dot 2 and makes "312".
            int currentIndex = m_MyKey.Length;
            m_MyKey = m_MyKey + index;
            m_Dots[currentIndex].color = m_Colors[index];

            if (m_MyKey.Length == m_Key.Length)
            {

                if (m_MyKey == m_Key)
                {
                    LockOpen();
                }
                else
                {
                    CanTouch = false;
                    for (int i = 0; i < m_Dots.Length; i++)
                    {
                        m_Dots[i].RunBlink(1.5f, 8);
                    }
                    DelayStart(2.1f, () =>
                    {
                        CloseInit();
                        CanTouch = true;
                    });

                }

            }





        }
        public override void LockReset()
        {
            CloseInit();
        }

    }
}
