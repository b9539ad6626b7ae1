/*
 * A ComponentSkip that charges through its own child named "Button". IntSkip hooks that button's
 * click to OnBtnSkip, reads the cost through the base, and writes "x" plus the cost into
 * m_GoldText, or blank text while IsReview is set.
 */
using UnityEngine;
using UnityEngine.UI;


namespace RENRINEX
{
    public class CustomSkipBtn : ComponentSkip
    {
        public Text m_GoldText;

        void Awake()
        {
            IntSkip();
        }

        protected override void IntSkip()
        {
            // Order matters: the button is wired before base.IntSkip, and the text is written
            // after it, because m_Num is valid only once the base call has run.
            m_Btn = transform.Find("Button").GetComponent<Button>();
            if (m_Btn != null)
            {
                m_Btn.onClick.AddListener(OnBtnSkip);
            }

            base.IntSkip();

            if (GameDataManager.IsReview)
            {
                m_GoldText.text = "";
            }
            else
            {
                m_GoldText.text = "x" + m_Num;
            }
        }
    }
}
