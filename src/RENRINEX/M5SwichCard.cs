/*
 * Each click slides the image between x 19 and x -7 over 0.3 s. isMove is true at 19, so the first
 * click goes to 19.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M5SwichCard : MonoBehaviour
    {
        public  Image m_Img;
        float x1 = 19;
        float x2 = -7;
        bool isMove;
        public void Btn_Swich()
        {
            if (isMove)
            {
                m_Img.rectTransform.DOAnchorPosX(x2,0.3f);
                isMove = false;
            }
            else
            {
                m_Img.rectTransform.DOAnchorPosX(x1, 0.3f);
                isMove = true;
            }

        }
    }
}
