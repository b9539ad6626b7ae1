/*
 * Pans the scroll view so the door sits at the horizontal centre of the screen, then blinks it. It
 * then opens the door dot pop and starts chat 5015 or 5033, depending on the DataMgr flag checked
 * below. UI touch stays off for the whole sequence.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M5PhoneFlow : GameBase
    {
        public RectTransform m_ScrollViewContent;
        public PopBase m_DoorDotPop;
        public Image m_Door;

        public void ShowDoorClick()
        {
            CanUITouch = false;
            var point = UIPointConvert(m_Door.transform, m_ScrollViewContent);
            // For example, a door at x 800 in content space on a 1080-wide screen gives an
            // anchored x of -800 + 540 = -260.
            m_ScrollViewContent.DOAnchorPosX(-point.x+Screen.width/2, 1).SetEase(Ease.OutQuad).OnComplete(delegate {
                ExtendClass.SetActive(m_Door, true);
                m_Door.RunBlink(2, 6, delegate {
                    CanUITouch = true;
                    ExtendClass.SetActive(m_Door, false);
                    if (!DataMgr.IsDo("螺丝拆完"))
                    {
                        m_DoorDotPop.Btn_Open();
                        DelayStart(0.3f, () => { StartChat1("5015"); });
                    }
                    else
                    {
                        m_DoorDotPop.Btn_Open();
                        DelayStart(0.3f, () => { StartChat1("5033"); });
                    }
                });
            });
        }

    }
}
