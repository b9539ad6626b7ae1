/*
 * Panel with a left door that slides to local x 200 over 1.5 seconds. When the door-lock flag is
 * saved, opening the panel places the door there at once, so its moved state holds when the panel
 * is reopened.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX {
    public class M2LeftDoorPanel : M2PanelBase
    {
        public Image m_leftDoorImage;
        public void LeftDoorMove() {
            Sequence m_sequence = DOTween.Sequence();
            m_sequence.Append(m_leftDoorImage.rectTransform.DOLocalMoveX(200, 1.5f));
        }

        public override void Open()
        {
            base.Open();
            if (DataMgr.IsDo("M3LeftDoorLock"))
            {
                m_leftDoorImage.rectTransform.anchoredPosition = new Vector2(200, m_leftDoorImage.rectTransform.anchoredPosition.y);
            }
        }
    }
}
