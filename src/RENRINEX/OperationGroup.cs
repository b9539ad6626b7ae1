/*
 * Runs a puzzle step that counts as finished once every OperationBase has a positive m_Value and
 * every lock's operation is recorded as done in DataMgr. Init sends an already saved step straight
 * to its end state without chats or tweens, then initialises the m_AfterInit components.
 * On_Complete rechecks the conditions and, when they are met, removes items, saves m_OperationName
 * and runs CompleteTween. CompleteTween chains a before-chat, the image and object changes and the
 * animation in a chosen order, then an end-chat and CompleteEnd. Touch stays off from the start of
 * CompleteTween until CompleteEnd runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class OperationGroup : GameBase
    {
        [Header("Init之后调用初始化 Init")]
        public GameBase[] m_AfterInit;

        public string m_OperationName;

        public OperationBase[] m_OperationBase;

        public LockBase[] m_LockBase;

        /// <summary>
        /// Item names removed from the bag when On_Complete finds the step finished.
        /// </summary>
        public string[] m_DeleteItemNames;

        /// <summary>
        /// These lists describe the end state: RunTween, Complete and DoComplete apply them, and
        /// FlipTween applies the reverse of each one.
        /// </summary>
        public Image[] m_HideImages;
        public Image[] m_RayCastFalseImages;
        public Image[] m_ShowImages;
        public Image[] m_RayCastTrueImages;
        public Image[] m_InVisiableImages;
        public Image[] m_VisiableImages;
        public GameObject[] m_ObjActiveTrue;
        public GameObject[] m_ObjActiveFalse;

        /// <summary>
        /// When true, RunTween's changes are applied before the AnimationComponent plays; otherwise
        /// they wait for the animation's end callback.
        /// </summary>
        [Header("Tween先执行还是动画先执行(默认动画)")] public bool isTweenFirstRun = false;

        [Header("动画&Tween之前对话")] public string m_BeforChat;
        /// <summary>
        /// An OperChat here takes precedence over the m_BeforChat id, and m_EndOperChat likewise
        /// takes precedence over m_EndChat.
        /// </summary>
        public OperChat m_BeforOperChat;
        [Header("动画&Tween完成后对话")] public string m_EndChat;
        public OperChat m_EndOperChat;

        [Header("全部执行完成没有保存状态之前执行")]
        [Tooltip("完成后回调")]
        public EventTrigger m_CompleteCall = null;

        AnimationComponent m_AnimCom = null;

        /// <summary>
        /// False when Init found the step already done, which stops m_CompleteCall from firing in
        /// CompleteEnd for a restored step.
        /// </summary>
        bool canCall = true;

        public override void Init()
        {
            base.Init();

            m_AnimCom = gameObject.GetComponent<AnimationComponent>();

            if (m_AnimCom != null)
            {
                m_AnimCom.InitSequence();
            }

            // Starts true and is cleared by any operation whose m_Value is 0 or less, or by any
            // lock whose operation name isn't done yet. With both arrays empty, the step counts as
            // done.
            var AllOperDo = true;
            for (int i = 0; i < m_OperationBase.Length; i++)
            {
                if (m_OperationBase[i] == null)
                {
                    Debug.LogError(gameObject.name);
                }
                if (m_OperationBase[i].m_Value <= 0)
                {
                    AllOperDo = false;
                }
                m_OperationBase[i].Init();
            }
            for (int i = 0; i < m_LockBase.Length; i++)
            {
                if (m_LockBase[i] == null)
                {
                    Debug.LogError(gameObject.name);
                }
                if (!DataMgr.IsDo(m_LockBase[i].m_OpreationName))
                {
                    AllOperDo = false;
                }
                m_LockBase[i].Init();
            }

            if (AllOperDo)
            {
                canCall = false;
                // Applies the end state and saves the step directly, with no chats or tweens, and
                // then calls SetComplete on the animation component.
                DoComplete();
                if (m_AnimCom != null)
                {
                    m_AnimCom.SetComplete();
                }
            }
            else
            {
                canCall = true;
            }

            // Runs after this group's own state is set, so dependent components see the restored
            // state.
            for (int i = 0; i < m_AfterInit.Length; i++)
            {
                if (m_AfterInit[i] == null)
                {
                    Debug.LogError("");
                }
                if (m_AfterInit[i])
                {
                    m_AfterInit[i].Init();
                }
            }
        }

        public void On_Complete()
        {
            // The check is deferred by 0.05 seconds through DelayCallAction. If the conditions
            // still fail then, nothing happens and a later call has to try again.
            DelayCallAction.Instance.DelayStart(0.05f, () =>
            {
                var AllOperDo = true;
                for (int i = 0; i < m_OperationBase.Length; i++)
                {
                    if (m_OperationBase[i].m_Value <= 0)
                    {
                        AllOperDo = false;
                    }
                }
                for (int i = 0; i < m_LockBase.Length; i++)
                {
                    if (!DataMgr.IsDo(m_LockBase[i].m_OpreationName))
                    {
                        AllOperDo = false;
                    }
                }

                if (AllOperDo)
                {
                    // On success the order is: remove the bag items, save m_OperationName, then
                    // play the completion sequence. The save therefore happens before any chat or
                    // animation finishes.
                    GetDeleteItem();
                    DataMgr.SaveDo(m_OperationName);
                    CompleteTween();
                }

                return;
            });
        }

        protected void GetDeleteItem()
        {
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                Bag.DeleteItem(m_DeleteItemNames[i]);
            }
        }

        public virtual void CompleteTween(System.Action callBack = null)
        {
            // Stays false until CompleteEnd runs at the end of the chain, so a chat or animation
            // that never calls back leaves touch disabled.
            CanTouch = false;

            RunBeforChat(() =>
            {
                // With tween first, the order is RunTween's changes, then the animation, then the
                // end chat. Otherwise it is the animation, then RunTween's changes in its end
                // callback, then the end chat. Without an AnimationComponent, only the changes and
                // the end chat run.
                if (isTweenFirstRun)
                {
                    DelayAction(RunTween(), () =>
                    {
                        if (m_AnimCom != null)
                        {
                            m_AnimCom.OnEndCall = () =>
                            {
                                RunEndChat(callBack);
                            };
                            m_AnimCom.PlayTweener();
                        }
                        else
                        {
                            RunEndChat(callBack);
                        }
                    });
                }
                else
                {
                    if (m_AnimCom != null)
                    {
                        m_AnimCom.OnEndCall = () =>
                        {
                            DelayAction(RunTween(), () =>
                            {
                                RunEndChat(callBack);
                            });
                        };
                        m_AnimCom.PlayTweener();
                    }
                    else
                    {
                        DelayAction(RunTween(), () =>
                        {
                            RunEndChat(callBack);
                        });
                    }
                }
            });
        }

        float RunTween()
        {
            HideImages(m_HideImages, false);
            ShowImages(m_ShowImages, false);
            RayCastImages(m_RayCastTrueImages, true);
            RayCastImages(m_RayCastFalseImages, false);
            ActiveObject(m_ObjActiveTrue, true);
            ActiveObject(m_ObjActiveFalse, false);
            Visiable(m_VisiableImages);
            InVisiable(m_InVisiableImages);

            return (m_HideImages.Length != 0 || m_ShowImages.Length != 0) ? 0f : 0f;
        }

        /// <summary>
        /// Runs the OperChat and leaves calling callBack to it; with no OperChat the callback runs
        /// at once.
        /// </summary>
        void OperChatRun(OperChat operchat, System.Action callBack)
        {
            if (operchat != null)
            {
                operchat.RunChat(callBack);
            }
            else
            {
                if (callBack != null)
                {
                    callBack();
                }
            }
        }

        void RunBeforChat(System.Action callBack)
        {
            if (m_BeforOperChat != null)
            {
                OperChatRun(m_BeforOperChat, callBack);
            }
            else
            {
                if (!string.IsNullOrEmpty(m_BeforChat))
                {
                    // Falls back to the m_BeforChat id, and runs the callback at once when neither
                    // source is set.
                    StartChat1(m_BeforChat, callBack, false);
                }
                else
                {
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            }
        }

        void RunEndChat(System.Action callBack = null)
        {
            if (m_EndOperChat != null)
            {
                // CompleteEnd always follows the end chat, whichever source it comes from, and
                // receives the caller's callback.
                OperChatRun(m_EndOperChat, () =>
                {
                    CompleteEnd(callBack);
                });
            }
            else
            {
                if (!string.IsNullOrEmpty(m_EndChat))
                {
                    StartChat1(m_EndChat, () =>
                    {
                        CompleteEnd(callBack);
                    }, false);
                }
                else
                {
                    CompleteEnd(callBack);
                }
            }
        }

        /// <summary>
        /// Sets the end state instantly without saving. Unlike RunTween, it makes m_HideImages
        /// invisible and m_ShowImages visible instead of calling HideImages and ShowImages.
        /// </summary>
        public virtual void Complete()
        {
            InVisiable(m_HideImages);
            Visiable(m_ShowImages);
            RayCastImages(m_RayCastTrueImages, true);
            RayCastImages(m_RayCastFalseImages, false);
            ActiveObject(m_ObjActiveTrue, true);
            ActiveObject(m_ObjActiveFalse, false);
            Visiable(m_VisiableImages);
            InVisiable(m_InVisiableImages);
        }

        protected virtual void CompleteEnd(System.Action callBack = null)
        {
            // m_CompleteCall fires before touch is restored and before the caller's callback.
            if (canCall)
            {
                if (m_CompleteCall != null)
                {
                    if (m_CompleteCall.m_CallBackEvent != null)
                    {
                        m_CompleteCall.m_CallBackEvent.Invoke();
                    }
                }
            }

            CanTouch = true;

            if (callBack != null)
            {
                callBack();
            }
        }

        /// <summary>
        /// Reverses the end state: shown images are hidden, hidden ones are shown, and every
        /// raycast, active and visibility list is flipped. Nothing is saved.
        /// </summary>
        public virtual void FlipTween()
        {
            HideImages(m_ShowImages, false);
            ShowImages(m_HideImages, false);
            RayCastImages(m_RayCastTrueImages, false);
            RayCastImages(m_RayCastFalseImages, true);
            ActiveObject(m_ObjActiveTrue, false);
            ActiveObject(m_ObjActiveFalse, true);
            Visiable(m_InVisiableImages);
            InVisiable(m_VisiableImages);
        }

        void DoComplete()
        {
            InVisiable(m_HideImages);
            Visiable(m_ShowImages);
            InVisiable(m_InVisiableImages);
            Visiable(m_VisiableImages);
            RayCastImages(m_RayCastTrueImages, true);
            RayCastImages(m_RayCastFalseImages, false);
            ActiveObject(m_ObjActiveTrue, true);
            ActiveObject(m_ObjActiveFalse, false);

            DataMgr.SaveDo(m_OperationName);            ///保存状态!!!
        }
    }
}
