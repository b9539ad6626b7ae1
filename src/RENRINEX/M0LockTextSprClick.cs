/*
 * Keypad lock for the elevator. Clicks are ignored until Elevator sets m_IsInput. Each button
 * press appends a digit and redraws all digit images. When the entry's length matches m_Key, input
 * pauses, the display clears and the elevator plays chat "1008".
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using DG.Tweening;

namespace RENRINEX
{
    public class M0LockTextSprClick : LockBase
    {
        /// <summary>
        /// The digits entered so far, one character per press; cleared by Btn_Clear.
        /// </summary>
        private string m_MyKey = "";
        public string m_Key;
        public Image[] m_TextImgs;
        public Sprite[] m_TextSprs;
        public bool m_IsInput;
        public Elevator m_Elevator;
        protected override void OpenInit()
        {
            base.OpenInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            if (!m_IsInput)
            {
                return;
            }

            SoundManager.PlayClickEffect();
            // Button index 2 appends "3", which is later shown with m_TextSprs[2].
            m_MyKey = m_MyKey + (index + 1);
            for (int i = 0; i < m_TextImgs.Length; i++)
            {
                m_TextImgs[i].enabled = false;
            }
            string tmpStr = m_MyKey;
            int id = 0;
            for (int i = 0; i < tmpStr.Length; i++)
            {
                string tmpI = tmpStr[i].ToString();
                int.TryParse(tmpI, out id);
                id = id - 1;//因为按钮反向排序的

                // The digit string is redrawn from scratch on each press. Slot i shows the sprite
                // for digit d at m_TextSprs[d - 1].
                m_TextImgs[i].sprite = m_TextSprs[id];
                m_TextImgs[i].enabled = true;
            }

            // Triggers on length alone: a 4-character m_Key calls BtnEnter on the fourth press.
            if (m_Key.Length == tmpStr.Length)
            {
                BtnEnter();
            }
        }

        public void Btn_Clear()
        {
            for (int i = 0; i < m_TextImgs.Length; i++)
            {
                m_TextImgs[i].enabled = false;
            }

            m_MyKey = "";
        }

        public void Btn_Delete()
        {
        }

        public void BtnEnter()
        {
            // Touch stays off for 0.3 s, then the display clears and the elevator chat starts.
            CanTouch = false;
            DelayStart(0.3f, () =>
            {
                Btn_Clear();
                m_Elevator.Say1008();
                CanTouch = true;
            }); 
        }
    }
}
