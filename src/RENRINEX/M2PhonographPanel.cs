/*
 * Phonograph panel whose first play spins the record and arm and loops particles. After a delay it
 * saves a played flag, blinks the backdrop and closes, then tells M1Room3 to fade its backdrop and
 * start the chat. Once the flag is saved, Btn_Play skips the animation and calls the room
 * directly.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX {
    public class M2PhonographPanel : M2PanelBase
    {
        public Image m_image;
        public Image m_BackImage;
        public Image m_LiuShengJi;
        public Transform m_RockerTr;
        public GameObject m_BackObj;
        public ParticleSystem m_Particle;
        public M1Room3 m_pPanel;
        /// <summary>
        /// Set on the first play and not cleared here, so repeated taps during the animation are
        /// ignored.
        /// </summary>
        private bool m_Playing;

        public override void Init()
        {
            base.Init();

           
        }

        public override void Open()
        {
            base.Open();
            m_BackImage.SetActive(false);
            m_LiuShengJi.SetActive(false);
            if (DataMgr.IsDo("M2留声机_Panel_Play")) {
                m_BackObj.SetActive(true);
            }
        }

        public void Btn_Play() {
            if (DataMgr.IsDo("M2留声机_Panel_Play")) //播放过就往后跳过
            {
                m_BackObj.SetActive(true);
                m_BackImage.SetActive(true);
                m_LiuShengJi.SetActive(false);
                m_pPanel.ShowPanel();
            }
            else {
                if (m_Playing) return;
                m_Playing = true;
                // Both rotations loop indefinitely (-1) with linear easing, so the spin has no
                // visible restart.
                m_image.rectTransform.DORotate(new Vector3(28.398f, 0, 360), 3, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
                m_RockerTr.DORotate(new Vector3(360, 0, 0), 3, RotateMode.FastBeyond360).SetLoops(-1).SetEase(Ease.Linear);
                ParticleSystem.MainModule mm = m_Particle.main;
                mm.loop = true;
                m_Particle.gameObject.SetActive(true);
                m_Particle.Play();
                DelayAction(3, () => {
                    m_BackImage.SetActive(true);
                    m_LiuShengJi.SetActive(false);
                    //走特效
                    DataMgr.SaveDo("M2留声机_Panel_Play");
                    m_BackImage.RunBlink(0.5f, 6, () => {
                        // The room's ShowPanel runs only after the panel has closed.
                        Btn_Close(() => {
                            m_pPanel.ShowPanel();
                        });
                    });

                });
            }
        }

       
    }
}
