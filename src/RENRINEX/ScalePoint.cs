/*
 * Toggles a zoom on m_ScaleTransform centred on this object. The first click scales it up and
 * moves it so this point comes to the container's anchor; the next click scales back and returns
 * it to its starting position. Clicks while a tween runs are ignored.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace RENRINEX
{
    public class ScalePoint : GameBase
    {
        public RectTransform m_ScaleTransform;
        public float m_Scale = 1f;

        Vector2 initPoint;

        bool isScale;
        bool scaleing;
        private void Awake()
        {
            isScale = false;
            initPoint = m_ScaleTransform.anchoredPosition;
        }

        public void On_ClickScale() {
            if (scaleing) {
                return;
            }
            if (!isScale)
            {
                scaleing = true;
                isScale = true;
                float time = 1;
                m_ScaleTransform.DOScale(m_Scale,time);
                // Reparenting briefly expresses this object's position in m_ScaleTransform's
                // space; the original parent is restored right after.
                Transform PrentTransform = transform.parent;
                transform.SetParent(m_ScaleTransform);
                Vector2 pos = (transform as RectTransform).anchoredPosition;
                transform.SetParent(PrentTransform);
                // Example: a point at (100, -50) with scale 2 moves the container to (-200, 100).
                m_ScaleTransform.DOAnchorPos(new Vector2(-pos.x * m_Scale, -pos.y * m_Scale), time).OnComplete(()=> {
                    // Only the position tween clears scaleing; both tweens use the same 1-second
                    // duration.
                    scaleing = false;
                });  //让当前选中的坐标 移动到中心显示

            }
            else {
                scaleing = true;
                isScale = false;
                float time = 1;
                m_ScaleTransform.DOScale(1, time);
                m_ScaleTransform.DOAnchorPos(initPoint, time).OnComplete(() => {
                    scaleing = false;
                });
            }
        }

    }
}
