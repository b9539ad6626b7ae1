/*
 * Popup that toggles a 9× zoom on its background, recording "BigPassword" each time it zooms in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M1IcePop : PopBase
    {
        public RectTransform m_RootBg;
        bool isBig;
        private void Awake()
        {
            isBig = false;
        }

        public void Btn_PassScaleBig()
        {
            if (!isBig)
            {
                isBig = true;
                float scale = 9;
                m_RootBg.DOScale(scale, 1);
                // The anchor offset is the point (-43.7, -98.8) multiplied by the scale, giving
                // (-393.3, -889.2) at 9×. Zooming out returns both scale and anchor to their
                // defaults.
                m_RootBg.DOAnchorPos(new Vector2(-43.7f * scale, -98.8f * scale), 1);
                DataMgr.SaveDo("BigPassword");
            }
            else
            {
                isBig = false;
                m_RootBg.DOScale(1, 1);
                m_RootBg.DOAnchorPos(new Vector2(0, 0), 1);
            }
        }
    }
}
