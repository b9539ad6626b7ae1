/*
 * A clickable object that plays its configured tween steps forward and can be played back to undo
 * them. All steps are placed by their delay. A forward finish runs CompleteTween and then
 * OnEndCall. A click when m_Value is 1 swaps the bag items back, clears the flag and plays the
 * sequence backwards, and the rewind handler calls FlipTween. Init builds the sequence and, if
 * m_Value is already 1, jumps straight to the end state.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    [System.Serializable]
    public class AnimationInfo
    {
        public AnimType m_AnimType;

        public Image m_Image;

        public RectTransform m_Trans;

        public Vector3 m_Value;

        public float m_Delay;

        public float m_Time = 1;

        /// <summary>
        /// Passed to DOPunchRotation as the vibration count for PunchRotate steps.
        /// </summary>
        public int m_Vibrato = 10;

        public int m_Randomness = 90;

        public EventTrigger m_CallBack;
    }

    /// <summary>
    /// 操作动画
    /// </summary>
    public class OperationAnimaion : OperationBase, IPointerClickHandler
    {
        /// <summary>
        /// 动画数据数组
        /// </summary>
        public AnimationInfo[] m_AnimInfos;

        /// <summary>
        /// 动画是否可逆
        /// </summary>
        public bool m_CanRewind;

        /// <summary>
        /// Made visible right before a forward play. An unassigned field is skipped by Unity's null
        /// check.
        /// </summary>
        [Tooltip("执行动画之前把图片改为显示状态")]
        public Image m_BeforeAinmationShow;

        /// <summary>
        /// Runs after the base completion logic in CompleteTween.
        /// </summary>
        public Action OnEndCall;
        /// <summary>
        /// 序列对象
        /// </summary>
        protected Sequence m_Tweener;

        private int index;//记录动画播放位置

        public override void Init()
        {
            base.Init();

            GenerateSequence();

            // Restores the finished look when m_Value is 1; the completion handler's m_Value check
            // keeps this from counting as a new completion.
            if (m_Value == 1)
            {
                //是动画已经执行过了 
                m_Tweener.Complete();
            }
        }
        /// <summary>
        /// 生成序列
        /// </summary>
        public virtual void GenerateSequence()
        {
            // Kept alive and paused so it can be played forward and backward any number of times.
            m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
            for (int i = 0; i < m_AnimInfos.Length; i++)
            {
                switch (m_AnimInfos[i].m_AnimType)
                {
                    case AnimType.Move:

                        // The step's own index: its tween completes again on every forward play.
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
                    case AnimType.PunchRotate:

                        // Shakes the rotation by m_Value and returns to the start, with m_Vibrato
                        // vibrations and elasticity fixed at 1.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DOPunchRotation(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, m_AnimInfos[i].m_Vibrato, 1)).OnComplete(() =>
                        {
                            if (m_AnimInfos[index].m_CallBack != null)
                            {
                                m_AnimInfos[index].m_CallBack.m_CallBackEvent.Invoke();
                            }
                            index++;
                            Debug.Log("Tweener PunchRotate OnComplete");
                        });

                        break;
                    case AnimType.Rotate:

                        // RotateMode.Fast turns to the target angle by the shortest way, never
                        // beyond 360 degrees.
                        m_Tweener.Insert(m_AnimInfos[i].m_Delay, m_AnimInfos[i].m_Trans.DORotate(m_AnimInfos[i].m_Value, m_AnimInfos[i].m_Time, RotateMode.Fast)).OnComplete(() =>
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

                        // The Image alpha goes to m_Value.z.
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
                }
            }

            // Completion and rewind hooks make the object reversible: forward finishes it,
            // backwards undoes it. A saved finish completed by Init does not finish it again.
            m_Tweener.OnComplete(() =>
            {
                if (m_Value == 0)
                {
                    CompleteTween();
                }
            });

            m_Tweener.OnRewind(() =>
            {
                FlipTween();
            });
        }

        /// <summary>
        /// The base completion runs first, then the code-side hook.
        /// </summary>
        public override void CompleteTween(Action callBack = null)
        {
            base.CompleteTween(callBack);
            if (OnEndCall != null)
            {
                OnEndCall();
            }
        }


        /// <summary>
        /// Does nothing unless IsNeedItemSelect passes; its check is made first.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsNeedItemSelect())
            {
                return;
            }

            // Second click on a finished object: returns the items it took, takes back the ones it
            // gave, clears the flag and plays back; the rewind handler runs when it reaches the start.
            if (m_Value == 1)
            {
                //是动画已经执行过了 
                for (var i = 0; i < m_DeleteItemNames.Length; i++)
                {
                    Bag.GetItem(m_DeleteItemNames[i]);
                }

                for (var i = 0; i < m_GetItemNames.Length; i++)
                {
                    Bag.DeleteItem(m_GetItemNames[i]);
                }
                m_Value = 0;
                // Plays from the current position back to the start, where the OnRewind handler
                // fires.
                m_Tweener.PlayBackwards();
            }
            else
            {
                if (m_BeforeAinmationShow)
                {
                    m_BeforeAinmationShow.Visiable();
                }

                //是动画没有执行过了 
                if (m_AnimInfos.Length == 0)
                {
                    //不做动画 直接调用完成方法
                    CompleteTween();
                }
                else
                {
                    // Plays from the current position toward the end; if a backward play was
                    // running, it turns around from there.
                    m_Tweener.PlayForward();
                }
            }
        }
    }
}
