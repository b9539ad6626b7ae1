/*
 * Once the item is completed (m_Value 1), it runs a set of endless effects. It plays every listed
 * animation and fades both light images up and down in a loop. It also spins the earth transform
 * and starts a lamp blink that keeps rescheduling itself. Init brings these effects back when the
 * saved value is already 1. A click only completes the item when an item is selected. After the
 * completion tween it starts the effects, and 1.5 seconds later it opens chat "4015" and closes
 * m_Panel. EarthRotate checks m_Value itself, so it only spins once the value reads 1.
 */
using DG.Tweening;
using RENRINEX;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M4FireOper : OperationItem, IPointerClickHandler
    {
        public Image m_LightImg;
        public Image m_LightImgBigScene;
        public Image m_lamp;
        public Transform m_EarthTransform;
        public AnimBase[] m_Anims;
        public PopBase m_Panel;
        public override void Init()
        {
            base.Init();
            // A saved value of 1 means the effects must be restarted after loading, because tweens
            // are not stored.
            if (m_Value == 1)
            {
                LightFade();
            }
        }
        public override void OnPointerClick(PointerEventData eventData)
        {
            // Ignores clicks once completed, and also when IsNeedItemSelect reports that the
            // needed item is not selected.
            if (m_Value == 1||!IsNeedItemSelect())
            {
                return;
            }

            CompleteTween(() =>
            {
                LightFade();
                // The delay starts when the completion tween ends, so the chat follows the first
                // light fade, which also lasts 1.5 seconds.
                DelayStart(1.5f, () => {
                    StartChat1("4015");
                    m_Panel.Btn_Close();
                });
            });
        }

        private void LightFade()
        {
            for (int i = 0; i < m_Anims.Length; i++)
            {
                m_Anims[i].PlayAnim();
            }
            m_LightImg.SetAlpha(0.5f);
            // With SetLoops(-1, Yoyo) the fade never ends: alpha goes from 0.5 to 1 in 1.5 seconds
            // and back, so one full cycle takes 3 seconds.
            m_LightImg.DOFade(1f, 1.5f).SetLoops(-1, LoopType.Yoyo);
            m_LightImgBigScene.SetAlpha(0.5f);
            m_LightImgBigScene.DOFade(1f, 1.5f).SetLoops(-1, LoopType.Yoyo);
            EarthRotate();
            LampBlink();
        }
        private void LampBlink()
        {
            // Each round draws new random values: a blink time of 1 to 2 seconds, 4 to 7 blinks
            // (int Range excludes its maximum), and a 0.5 to 1.5 second pause before the next
            // round.
            float blinkTime = UnityEngine.Random.Range(1f, 2f);
            int blink = UnityEngine.Random.Range(4, 8);
            float delayRuntime = UnityEngine.Random.Range(0.5f, 1.5f);
            m_lamp.RunBlink(blinkTime, blink, () =>
            {
                DelayStart(delayRuntime, () =>
                {
                    var blinkComponent = m_lamp.GetComponent<Blink>();
                    // The chain only goes on while the lamp's Blink component still has an
                    // OnEndAction; M4MotorbikePanel clears it before stopping the blink, and that
                    // ends the loop at the next check.
                    if(blinkComponent!=null && blinkComponent.OnEndAction != null)
                    {
                        LampBlink();
                    }
                });
            });
        }

        public void EarthRotate()
        {
            if (m_Value == 1)
            {
                if (DataMgr.IsDo("Get齿轮2"))//地球转速加快
                {
                    // With this flag set, the earth makes one full turn every 8 seconds (45
                    // degrees a second) and restarts each loop.
                    m_EarthTransform.DOLocalRotate(new Vector3(0, 360), 8, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                }
                else
                {
                    // Without the flag, each loop adds 8 degrees in 0.7 seconds, about 11.4
                    // degrees a second, so one turn takes roughly 31.5 seconds, about four times
                    // slower.
                    m_EarthTransform.DOLocalRotate(new Vector3(0, 8), 0.7f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
                }
            }
        }
    }
}
