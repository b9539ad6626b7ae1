/*
 * Ending room: opening it removes the gun item from the bag, and choosing a door plays one of two
 * endings. Btn_GoDoor records progress and analytics, then chains callbacks so each step waits for
 * the one before. The steps are black fade in, UI swap, black fade out, ending setup, a 1.5-second
 * wait, the animation, a 2-second text fade, a 1-second wait, then puzzle end and the end window.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RENRINEX
{
    public class M8Room9 : NormalRoomBase
    {
        public Text m_Text;
        public AnimBase m_animBase;
        public Animator m_Animator;
        public GameObject m_EndGo;
        public Image m_Img;
        public Image m_MaskImg;
        public override void Open()
        {
            base.Open();
            Bag.DeleteItem("RENRINEX_GunItem");
        }
        public void Btn_GoDoor(int index)
        {
            GameAnalysis.SetUserLevel(11);
            DataMgr.SaveDo("M8Room9GoEndDoor");
            GameAnalysis.Umeng_Event("Passage_9_successful");
            UIRoot.Instance.ShowBlack(1, () =>
            {
                // The mask becomes a raycast target while the screen is black, so it catches
                // clicks for the rest of the sequence.
                m_MaskImg.raycastTarget = true;
                m_MaskImg.SetActive(true);
                Window_Common.CloseWindow();
                Window_Bag.CloseWindow();
                m_EndGo.SetActive(true);
                UIRoot.Instance.HideBlack(1, () =>
                {
                    // Index 0 selects text key E4, animator WhiteInt 2 and a red-tinted image. Any
                    // other index selects E3, WhiteInt 1 and white.
                    if(index == 0)
                    {
                        m_Text.SetText("E4");
                        m_Animator.SetInteger("WhiteInt", 2);
                        m_Img.SetColor(255, 80, 80, 255);
                    }
                    else
                    {
                        m_Text.SetText("E3");
                        m_Animator.SetInteger("WhiteInt", 1);
                        m_Img.SetColor(255, 255, 255, 255);
                    }
                    DelayStart(1.5f, () =>
                    {
                        m_animBase.gameObject.SetActive(true);
                        m_animBase.PlayAnim(() =>
                        {
                            m_Text.DOFade(1, 2).OnComplete(() =>
                            {
                                DelayStart(1, () =>
                                {
                                    // The ending objects are hidden and the end window opened only
                                    // after the text has fully faded in and a further second has
                                    // passed.
                                    EndPuzzle();
                                    m_animBase.gameObject.SetActive(false);
                                    m_EndGo.SetActive(false);
                                    m_Text.gameObject.SetActive(false);
                                    Window_End.OpenWindow();
                                });
                            });
                        });
                    });
                });
            });
        }
    }
}
