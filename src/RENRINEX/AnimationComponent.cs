/*
 * Builds a paused DOTween sequence from inspector-set steps and plays it on demand. With
 * m_SequenceType 0 the steps run one after another; with any other value each step starts at its
 * own delay. InitSequence (or Init) must run before PlayTweener or SetComplete, since both use
 * m_Tweener. PlayTweener blocks input through CanTouch and restarts the sequence. When it ends,
 * CompleteTween reopens input, fires the inspector event and then OnEndCall.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    [System.Serializable]
    public class AnimComInfo
    {
        /// <summary>
        /// Picks the DOTween call for the step. Types without a case in the switch add no tween.
        /// </summary>
        public AnimType m_AnimType;

        public Image m_Image;

        public CanvasGroup m_CanvasGroup;

        public RectTransform m_Trans;

        /// <summary>
        /// Target value: position for Move (only x and y are used), degrees for Rotate, local
        /// position for Jump, scale for Scale, and the z component as the alpha for both fades.
        /// </summary>
        public Vector3 m_Value;

        /// <summary>
        /// Read only in Insert mode. Append mode chains steps and ignores it.
        /// </summary>
        public float m_Delay;

        public float m_Time = 1;

        /// <summary>
        /// An optional per-step event, invoked after this step's tween finishes.
        /// </summary>
        public EventTrigger m_CallBack;
    }

    /// <summary>
    /// 动画
    /// </summary>
    [RequireComponent(typeof(OperationBase))]
    public class AnimationComponent : GameBase
    {
        /// <summary>
        /// 0 chains the steps in order; any other value places each step at its m_Delay.
        /// </summary>
        [Header("默认为 Append 其他值为Insert")]
        public int m_SequenceType;
        /// <summary>
        /// 动画数组
        /// </summary>
        public AnimComInfo[] m_AnimInfos;
        /// <summary>
        /// 动画执行完成后的回调
        /// </summary>
        [Header("动画执行完成后的回调")]
        public EventTrigger m_CompleteCall;

        /// <summary>
        /// Code-side completion hook, invoked after the inspector m_CompleteCall event.
        /// </summary>
        public Action OnEndCall;
        /// <summary>
        /// 序列对象
        /// </summary>
        protected Sequence m_Tweener;

        /// <summary>
        /// Shared position counter raised by the Insert callbacks; it is never reset, so the
        /// Move steps call back by their own index instead.
        /// </summary>
        private int index;//记录动画播放位置

        public virtual AnimationComponent InitSequence()
        {
            // Auto-kill is off so the same sequence survives completion and can be restarted. It
            // starts paused so building it does not play it.
            m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
            if (m_SequenceType == 0)
            {
                CreateAppend();
            }
            else
            {
                CreateInsert();
            }
            // Attached after all steps are added, so it fires only when the whole sequence reaches
            // its end.
            m_Tweener.OnComplete(() =>
            {
                CompleteTween();
            });
            return this;
        }

        /// <summary>
        /// Same as InitSequence, without returning the component.
        /// </summary>
        public void Init()
        {
            InitSequence();
        }

        /// <summary>
        /// Each step starts when the previous one ends, so with times 1 and 0.5 the second step
        /// runs from 1 s to 1.5 s.
        /// </summary>
        private void CreateAppend()
        {
            for (int i = 0; i < m_AnimInfos.Length; i++)
            {
                AnimType type = m_AnimInfos[i].m_AnimType;
                switch (type)
                {
                    case AnimType.Move:

                        // The Vector3 converts to a Vector2 anchored position, so z is dropped.
                        var moveTween = m_AnimInfos[i].m_Trans.DOAnchorPos(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time);

                        m_Tweener.Append(moveTween);

                        if (m_AnimInfos[i].m_CallBack != null)
                        {
                            // A per-iteration copy. The for-loop variable is shared by every
                            // closure and ends at m_AnimInfos.Length, which would index past the
                            // array.
                            int index = i;
                            m_Tweener.AppendCallback(() =>
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            });
                        }

                        break;
                    case AnimType.Rotate:

                        // LocalAxisAdd adds m_Value degrees to the current local rotation instead
                        // of rotating to an absolute angle.
                        var rotateTween = m_AnimInfos[i].m_Trans.DORotate(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, RotateMode.LocalAxisAdd);

                        m_Tweener.Append(rotateTween);
                        if (m_AnimInfos[i].m_CallBack != null)
                        {
                            int index = i;
                            m_Tweener.AppendCallback(() =>
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            });
                        }
                        break;
                    case AnimType.Jump:

                        // Jumps once with a power of 50 to the local position m_Value over m_Time,
                        // without snapping.
                        var jumpTween = m_AnimInfos[i].m_Trans.DOLocalJump(m_AnimInfos[i].m_Value, 50, 1, m_AnimInfos[i].m_Time, false);
                        m_Tweener.Append(jumpTween);
                        if (m_AnimInfos[i].m_CallBack != null)
                        {
                            int index = i;
                            m_Tweener.AppendCallback(() =>
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            });
                        }
                        break;
                    case AnimType.Fade:

                        // Fades the Image alpha to m_Value.z; for example, z = 0 fades it out.
                        var fadeTween = m_AnimInfos[i].m_Image.DOFade(m_AnimInfos[i].m_Value.z, m_AnimInfos[i].m_Time);
                        m_Tweener.Append(fadeTween);
                        if (m_AnimInfos[i].m_CallBack != null)
                        {
                            int index = i;
                            m_Tweener.AppendCallback(() =>
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            });
                        }
                        break;
                    case AnimType.FadeCanvasGroup:
                        // Same as Fade, but on a CanvasGroup, so every child fades together.
                        var fadeTween1 = m_AnimInfos[i].m_CanvasGroup.DOFade(m_AnimInfos[i].m_Value.z, m_AnimInfos[i].m_Time);
                        m_Tweener.Append(fadeTween1);
                        if (m_AnimInfos[i].m_CallBack != null)
                        {
                            int index = i;
                            m_Tweener.AppendCallback(() =>
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            });
                        }
                        break;
                    case AnimType.Scale:

                        var scaleTween = m_AnimInfos[i].m_Trans.DOScale(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time);
                        m_Tweener.Append(scaleTween);
                        if (m_AnimInfos[i].m_CallBack != null)
                        {
                            int index = i;
                            m_Tweener.AppendCallback(() =>
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            });
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Steps can overlap; the sequence lasts as long as its latest step ends. With delay 0 and
        /// time 1, plus delay 0.5 and time 1, it ends at 1.5 s.
        /// </summary>
        private void CreateInsert()
        {
            for (int i = 0; i < m_AnimInfos.Length; i++)
            {
                switch (m_AnimInfos[i].m_AnimType)
                {
                    case AnimType.Move:

                        // Only Move attaches OnComplete to the inner tween; the other cases attach
                        // it to the sequence that Insert returns, which replaces the handler set
                        // earlier. The step's own index: its tween completes again on every play.
                        int step = i;
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOAnchorPos(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time).OnComplete(() =>
                        {
                            if (m_AnimInfos[step].m_CallBack != null)
                            {
                                m_AnimInfos[step].m_CallBack.m_CallBackEvent.Invoke();
                            }
                            index++;
                            Debug.Log("Tweener Move OnComplete");
                        }));

                        break;
                    case AnimType.Rotate:
                        // FastBeyond360 rotates to m_Value and allows turns past 360 degrees
                        // instead of taking the shortest path.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DORotate(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, RotateMode.FastBeyond360)).OnComplete(() =>
                        {
                            if (m_AnimInfos[index].m_CallBack != null)
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            }
                            index++;
                            Debug.Log("Tweener Rotate OnComplete");
                        });

                        break;
                    case AnimType.Jump:

                        // A single jump with a power of 50 to local position m_Value.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOLocalJump(m_AnimInfos[i].m_Value, 50, 1, m_AnimInfos[i].m_Time, false)).OnComplete(() =>
                        {
                            if (m_AnimInfos[index].m_CallBack != null)
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            }
                            index++;
                            Debug.Log("Tweener Jump OnComplete");
                        });

                        break;
                    case AnimType.Fade:

                        // Alpha target comes from m_Value.z.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Image.DOFade(m_AnimInfos[i].m_Value.z, m_AnimInfos[i].m_Time)).OnComplete(() =>
                        {
                            if (m_AnimInfos[index].m_CallBack != null)
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            }
                            index++;
                            Debug.Log("Tweener Fade OnComplete");
                        });
                        break;
                    case AnimType.FadeCanvasGroup:
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_CanvasGroup.DOFade(m_AnimInfos[i].m_Value.z, m_AnimInfos[i].m_Time)).OnComplete(() =>
                        {
                            if (m_AnimInfos[index].m_CallBack != null)
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            }
                            index++;
                            Debug.Log("Tweener Fade OnComplete");
                        });
                        break;
                    case AnimType.Scale:

                        // Scales the RectTransform to m_Value over m_Time.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOScale(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time)).OnComplete(() =>
                        {
                            if (m_AnimInfos[index].m_CallBack != null)
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            }
                            index++;
                            Debug.Log("Tweener Fade OnComplete");
                        });

                        break;
                }
            }
        }


        /// <summary>
        /// Protected so subclasses with their own sequences can finish through the same path. The
        /// inspector event runs only when both the trigger and its event are assigned.
        /// </summary>
        protected void CompleteTween()
        {
            CanTouch = true;
            if (m_CompleteCall != null && m_CompleteCall.m_CallBackEvent != null)
            {
                m_CompleteCall.m_CallBackEvent.Invoke();
            } 
            if (OnEndCall != null)
            {
                OnEndCall();
            }
            CanTouch = true;
        }
        /// <summary>
        /// 播放动画
        /// </summary>
        public virtual void PlayTweener()
        {
            // With no steps the sequence is never touched, and the completion path still runs,
            // which also reopens input.
            if (m_AnimInfos.Length == 0)
            {
                CompleteTween();
            }
            else
            {
                // Input stays blocked until CompleteTween runs. Restart also plays a sequence that
                // has already completed, whose end would not come again.
                CanTouch = false;
                m_Tweener.Restart();
            }
        }

        /// <summary>
        /// 完成动画
        /// </summary>
        public virtual void SetComplete()
        {
            // Jumps the sequence to its end state; InitSequence must have built it first.
            m_Tweener.Complete();
        }



    }
}
