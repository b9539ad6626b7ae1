/*
 * Fills one item tip row with a sprite, a name set from NameID and, optionally, a cost shown on a
 * gold background. The object is activated last.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class TipItem:MonoBehaviour
    {
        public Image m_Image;
        public Image m_GoldBg;
        public Text m_ConsumeText;
        public Text m_NameText;
        public Button m_Button;
        /// <summary>
        /// Kept so that RefershName can set the name text again from the same ID.
        /// </summary>
        private string m_NameID;
        public void InitTip(Sprite Sprite, string NameID)
        {
            m_NameID = NameID;
            m_Image.sprite = Sprite;
            m_ConsumeText.text = string.Empty;
            m_NameText.SetText(NameID);
            m_GoldBg.enabled = m_ConsumeText.enabled = false;
            this.gameObject.SetActive(true);
        }
        /// <summary>
        /// This overload shows Num as the cost and turns on the gold background; the other overload
        /// clears the cost and hides it.
        /// </summary>
        public void InitTip(Sprite Sprite, string NameID,int Num)
        {
            m_NameID = NameID;
            m_Image.sprite = Sprite;
            m_ConsumeText.text = Num.ToString();
            m_NameText.SetText(NameID);
            m_GoldBg.enabled = m_ConsumeText.enabled = true; 
            this.gameObject.SetActive(true);
        }

        public void RefershName()
        {
            m_NameText.SetText(m_NameID);
        }

        public void UnLockTip()
        {
            m_GoldBg.enabled = m_ConsumeText.enabled = false;
        }

    }



}
