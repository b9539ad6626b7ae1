/*
 * Drives one grill slot in a timed flipping game. After StartGame, LateUpdate ticks FunUpdate once
 * per second, and a tick may show the cooked sprite and open a click window. Btn_Click inside the
 * window closes it and sets the Flip animation; letting the window lapse calls Failed, which stops
 * the slot and reports false through m_Action. OnFlySurface toggles which side is up, and OnFlyEnd
 * clears Flip.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace RENRINEX
{
    public class M1BBQItem : MonoBehaviour
    {
        
        public Image m_Image;
        private int timeCount;
        private bool gameStart;
        private bool isTiming;
        private bool flySurface = true; //前面或者后面
        private float clickTime;
        private float attackTimer;
        /// <summary>
        /// Seconds between ticks; attackTimer counts down to zero and is then reloaded from this
        /// value.
        /// </summary>
        private float attackTime = 1f;
        public Action<bool> m_Action;
        public Animator m_animator;


        public void StartGame()
        {
            this.gameObject.SetActive(true);
            flySurface = true;
            gameStart = true;
            isTiming = false;
            clickTime = 0f;
            attackTimer = 0f;
            timeCount = 0;
            m_animator.SetBool("Flip", false);
            m_Image.SetSprite("RENRINEX_R2_snGrillFlyBack");
        }

        private void LateUpdate()
        {
            if (gameStart)
            {
                // While a window is open only clickTime runs down. The tick countdown pauses and
                // resumes after a successful click.
                if (isTiming)
                {
                    clickTime -= Time.deltaTime;
                    if (clickTime < 0)
                    {
                        Failed();
                    }
                }
                else
                {
                    if (attackTimer > 0)
                    {
                        attackTimer -= Time.deltaTime;
                    }
                    // Clamping a negative overshoot to exactly zero lets the equality test below
                    // fire. attackTimer starts at 0, so the first tick happens on the first frame.
                    if (attackTimer < 0)
                    {
                        attackTimer = 0;
                    }
                    if (attackTimer == 0)
                    {
                        FunUpdate();
                        attackTimer = attackTime;
                    }
                }
            }
        }

        public void FunUpdate()
        {
            timeCount++;
            // For the first four ticks, a 2 s window opens only when timeCount is a multiple of a
            // random 2 or 3; Range's integer upper bound is exclusive. Example: tick 1 never
            // opens, tick 2 opens if r = 2, tick 3 if r = 3, and tick 4 if r = 2. From tick 5 on,
            // every tick opens a 1 s window.
            if (timeCount < 5)
            {
                //生成一个2 - 3之间的整数
                int r = UnityEngine.Random.Range(2, 4);
                if (timeCount % r == 0)
                {
                    isTiming = true;
                    clickTime = 2f;
                    ChangeBakeSpr();
                }
            }
            else
            {
                isTiming = true;
                clickTime = 1f;
                ChangeBakeSpr();
            }
        }

        private void Failed()
        {
            // Clearing gameStart first stops LateUpdate from calling Failed again on later frames.
            gameStart = false;
            DataMgr.SaveDo("Oper_烤苍蝇", "0");
            m_animator.SetBool("Flip", false);
            m_Image.SetSprite("RENRINEX_R2_snGrillFlyBack");
            if (m_Action != null)
            {
                m_Action.Invoke(false);
            }
        }

        public void Btn_Click()
        {
            // Clicks outside a window do nothing. A click inside one starts Flip and shows the raw
            // sprite of the side that flySurface does not currently select.
            if (isTiming)
            {
                isTiming = false;
                if (flySurface)
                {
                    m_animator.SetBool("Flip", true);
                    m_Image.SetSprite("RENRINEX_R2_snGrillFly");
                }
                else
                {
                    m_animator.SetBool("Flip", true);
                    m_Image.SetSprite("RENRINEX_R2_snGrillFlyBack");
                }
            }
        }

        public void StopBBQ()
        {
            gameStart = false;
            this.gameObject.SetActive(false);
            m_animator.SetBool("Flip", false);
            m_Image.SetSprite("RENRINEX_R2_snGrillFlyBack");
        }

        public void OnFlySurface()
        {
            if (flySurface)
            {
                flySurface = false;
                m_Image.SetSprite("RENRINEX_R2_snGrillFly");
            }
            else
            {
                flySurface = true;
                m_Image.SetSprite("RENRINEX_R2_snGrillFlyBack");
            }
        }

        public void OnFlyEnd()
        {
            m_animator.SetBool("Flip", false);
        }

        private void ChangeBakeSpr()
        {
            if (flySurface)
            {
                m_Image.SetSprite("RENRINEX_R2_snGrillCookedFlyBack");
            }
            else
            {
                m_Image.SetSprite("RENRINEX_R2_snGrillCookedFly");
            }
        }
    }
}
