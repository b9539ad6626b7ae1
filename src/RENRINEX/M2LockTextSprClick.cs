/*
 * Digit lock that appends each button's index to the text and compares once the text is as long as
 * m_Key. A match opens the lock; a miss shakes the text, then restores its position and clears it.
 * isShake blocks input for the shake's duration.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace RENRINEX
{
    public class M2LockTextSprClick : LockBase
    {
        public Text m_Text;

        public string m_Key;
        
        bool isShake;
        float textApointy;
        float textApointx;
        /// <summary>
        /// Stores the text's resting position so it can be restored after a shake moves it.
        /// </summary>
        private void Awake()
        {
            textApointy = m_Text.rectTransform.anchoredPosition.y;
            textApointx = m_Text.rectTransform.anchoredPosition.x;
        }

        protected override void OpenInit()
        {
            m_Text.text = m_Key;
            base.OpenInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            if (isShake)
                return;

            SoundManager.PlayClickEffect();
            var s = m_Text.text;
            s += index;
            m_Text.text = s;
            // Example: with a 4-character key, entry is checked automatically once the text
            // reaches 4 characters; no enter press is needed.
            if (m_Key.Length == s.Length)
            {
                BtnEnter();
            }
        }

        public void Btn_Clear() {
            m_Text.text = "";
        }


        public void Btn_Delete() {
            var s = m_Text.text;
            if (s.Length > 0)
            {
                // On empty text nothing is removed.
                s = s.Substring(0, s.Length - 1);
            }
            m_Text.text = s;
        }

        public void BtnEnter() {
            if (m_Text.text == m_Key)
            {
                LockOpen();

            }
            else
            {
                isShake = true;
                // Five loops of 0.1 seconds each, so input is blocked for about half a second
                // before the completion restores and clears the text.
                m_Text.rectTransform.DOShakeAnchorPos(0.1f, new Vector2(8, 0), 50, 180, false, false).SetEase(Ease.Linear).SetLoops(5).SetAutoKill(true).OnComplete(()=> {
                    m_Text.rectTransform.anchoredPosition = new Vector2(textApointx, textApointy);
                    m_Text.text = "";
                    isShake = false;
                });
            }
        }

        public void DoSaveLockApp() {
            DataMgr.SaveDo("LockApp");
        }
    }
}
