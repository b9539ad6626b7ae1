/*
 * Shows a value from 0 to 1 as the fill of m_BarImage. It can show or hide the bar together with
 * an optional child named Mask and its own background Image.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// 心绪栏..
    /// </summary>
    public class ProgressBar : MonoBehaviour 
    {
        public Image m_BarImage;

        Image m_MaskImage { get { var trans = transform.Find("Mask"); if (trans != null) { return trans.gameObject.GetComponent<Image>(); } return null; } }

        Image m_BgImage { get { return gameObject.GetComponent<Image>(); } }

        private float m_Value;

        public float Value { get { return m_Value; }
            set {
                // The value is clamped before use: 1.4 becomes 1 and -0.2 becomes 0, and then the
                // fill is updated.
                m_Value = value;
                if (m_Value > 1)
                {
                    m_Value = 1;
                }
                if (m_Value < 0)
                {
                    m_Value = 0;
                }
                UpdateImageFill();
            }
        }

        void UpdateImageFill() {
            m_BarImage.fillAmount = m_Value;
        }

        public void SetActive(bool flag) {
            m_BarImage.SetActive(flag);
            // The background is toggled only when a Mask child exists, and the Mask lookup runs
            // again on each access.
            if (m_MaskImage != null) {
                m_MaskImage.SetActive(flag);
                m_BgImage.SetActive(flag);
            }
        }
    }
}
