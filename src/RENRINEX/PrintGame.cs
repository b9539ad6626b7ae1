/*
 * Printing puzzle with a left and a right wheel of images turned in 60° steps. Btn_CenterRotate
 * swings the centre piece over and back; when both wheels are on the same index and that left
 * image is unprinted, its sprite is copied to the right image and marked printed. CheckComplete
 * finishes once no left image has Type 1, and a separate spin completes m_HybridRotateOper.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

namespace RENRINEX
{
    public class PrintGame : OperationBase
    {
        public Image[] m_LeftImgs; //图片在左摆放隐藏
        public Image[] m_RightImgs; //图片在右摆放显示
        public Transform m_Left;//左下生成图片
        public Transform m_Right;
        /// <summary>
        /// Entry each wheel currently presents; both wrap modulo their array length as the wheels
        /// turn.
        /// </summary>
        int leftIndex = 4;
        int rightIndex = 1;
        public RectTransform m_LeftRt;
        public RectTransform m_CenterRt;
        public RectTransform m_RightRt;
        public OperationBase m_HybridRotateOper;
        public override void Init()
        {
            base.Init();
            // With m_Value 1, every right image takes its left counterpart's sprite and the left
            // images are hidden; m_LeftImgs needs at least as many entries as m_RightImgs.
            if (m_Value == 1)
            {
                for (int i = 0; i < m_RightImgs.Length; i++)
                {
                    m_RightImgs[i].sprite = m_LeftImgs[i].sprite;
                    m_RightImgs[i].SetNativeSize();
                    m_LeftImgs[i].gameObject.SetActive(false);
                }
            }
        }

        public void CheckComplete()
        {
            bool isComp = true;
            for (int i = 0; i < m_LeftImgs.Length; i++)
            {
                // Type 1 marks an image not yet printed; any left image still at 1 keeps the
                // puzzle open.
                if (m_LeftImgs[i].GetComponent<PrintGameItem>().Type == 1)
                {
                    isComp = false;
                }
            }
            if (isComp)
            {
                DoCompleteTween();
            }
        }

        public void Btn_CenterRotate()
        {
            if (m_Value == 1)
            {
                return;
            }
            CanTouch = false;
            // A copy of the current left image sits under m_Left while the originals are hidden;
            // RemoveAllChild clears these copies when the swing ends.
            Image showImg = Instantiate<Image>(m_LeftImgs[leftIndex], m_Left);
            showImg.rectTransform.anchoredPosition = Vector2.zero;
            showImg.rectTransform.rotation = Quaternion.EulerAngles(0, 0, 0);
            Image LeftImg = m_LeftImgs[leftIndex];
            Image RightImg = m_RightImgs[rightIndex];
            LeftImg.SetActive(false);
            RightImg.SetActive(false);
            m_CenterRt.DORotate(new Vector3(0, 0, -179), 1).SetEase(Ease.Linear).OnComplete(() =>
               {
                   // Printing needs matching indices and a left Type other than 0. E.g. with both
                   // indices at 2 and Type 1, the right image takes the sprite, the left image is
                   // hidden and set to 0, and CheckComplete runs after the return swing.
                   if (leftIndex == rightIndex && LeftImg.GetComponent<PrintGameItem>().Type != 0)
                   {
                       RightImg.sprite = LeftImg.sprite;
                       RightImg.SetNativeSize();
                       RemoveAllChild(m_Left.transform);
                       LeftImg.SetActive(false);
                       LeftImg.GetComponent<PrintGameItem>().Type = 0;
                       m_CenterRt.DORotate(new Vector3(0, 0, 0), 1).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            RightImg.SetActive(true);
                            RemoveAllChild(m_Left.transform);
                            RemoveAllChild(m_Right.transform);
                            CanTouch = true;
                            CheckComplete();
                        });

                   }
                   else
                   {
                       m_CenterRt.DORotate(new Vector3(0, 0, 0), 1).SetEase(Ease.Linear).OnComplete(() =>
                       {
                           // A miss brings back the left image unless it was printed earlier.
                           if (LeftImg.GetComponent<PrintGameItem>().Type != 0)
                           {
                               LeftImg.SetActive(true);
                           }

                           RightImg.SetActive(true);
                           RemoveAllChild(m_Left.transform);
                           RemoveAllChild(m_Right.transform);
                           CanTouch = true;
                       });
                   }
               });
        }

        public void Btn_LeftRotate()
        {
            if (m_Value == 1)
            {
                return;
            }
            CanTouch = false;
            m_LeftRt.DORotate(new Vector3(0, 0, -60), 0.5F, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
              {
                  CanTouch = true;
              });
            // The index advances by one per press and wraps: with 6 images, 4 goes to 5 and then
            // 0.
            leftIndex = (++leftIndex) % m_LeftImgs.Length;
            for (int i = 0; i < m_LeftImgs.Length; i++)
            {
                // Each image turns +60° against the wheel's -60° so the pictures keep their
                // orientation.
                m_LeftImgs[i].rectTransform.DOLocalRotate(new Vector3(0, 0, 60), 0.5F, RotateMode.LocalAxisAdd);
            }
        }

        public void Btn_RightRotate()
        {
            if (m_Value == 1)
            {
                return;
            }
            CanTouch = false;
            m_RightRt.DORotate(new Vector3(0, 0, -60), 0.5f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).OnComplete(() =>
              {
                  CanTouch = true;
              });
            rightIndex = (++rightIndex) % m_RightImgs.Length;
            for (int i = 0; i < m_RightImgs.Length; i++)
            {
                m_RightImgs[i].rectTransform.DOLocalRotate(new Vector3(0, 0, 60), 0.5F, RotateMode.LocalAxisAdd);
            }
        }

        public void Btn_HybridRotate()
        {
            CanTouch = false;
            // -2880° is eight full turns, so the right wheel ends where it began and rightIndex
            // stays valid; input returns and m_HybridRotateOper completes after 6 s, with no
            // m_Value check.
            m_RightRt.DORotate(new Vector3(0, 0, -2880), 6f, RotateMode.LocalAxisAdd).SetEase(Ease.InOutQuad).OnComplete(() =>
               {
                   CanTouch = true;
                   m_HybridRotateOper.DoCompleteTween();
               });
        }

        public void Btn_Skip()
        {
            m_HybridRotateOper.DoCompleteTween();
        }
    }
}
