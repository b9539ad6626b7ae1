/*
 * A saved, one-shot scene operation. Its completed flag lives in DataMgr under m_OperationName,
 * and completing it plays an optional chat, animations and a batch of image and object state
 * changes, then applies bag changes and saved flags. Init restores the finished look when the flag
 * is already 1, without replaying chats or callbacks. CompleteTween drives the live sequence
 * through callbacks: before-chat, then tween and animation in the configured order, then end-chat,
 * then CompleteEnd, which saves the flag and turns touch back on. Subclasses decide when to call
 * CompleteTween, usually after IsNeedItemSelect passes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class OperationBase : GameBase
    {
        [Header("Init之后调用初始化 Init")]
        public GameBase[] m_AfterInit;
        [Tooltip("参数名称")]
        public string m_OperationName;

        [Header("完成后再次点击,没有更多线索提示ID")]
        public string m_NoCluesTipID;
        [Header("没有选择道具点击提示---------------------")]
        public string m_NoSelectItemTip;
        [Header("选择了错误的道具点击提示------------------")]
        public string m_SelectErrorItemTip;
        public string m_DeleteOperationName;
        /// <summary>
        /// Item the player must have selected before the operation proceeds; it is checked by
        /// IsNeedItemSelect.
        /// </summary>
        public NeedSelectItem m_NeedSelectItem;
        public string[] m_GetItemNames;
        public string[] m_DeleteItemNames;
        /// <summary>
        /// Each entry is removed only once every one of its listed conditions is met; GetDeleteItem
        /// evaluates them.
        /// </summary>
        public DeleteItem[] m_DeleteItems;
        public Image[] m_HideImages;
        public Image[] m_RayCastFalseImages;
        public Image[] m_ShowImages;
        public Image[] m_RayCastTrueImages;
        public Image[] m_InVisiableImages;
        public Image[] m_VisiableImages;
        public GameObject[] m_ObjActiveTrue;
        public GameObject[] m_ObjActiveFalse;
        [Header("Tween先执行还是动画先执行(默认动画)")]
        public bool isTweenFirstRun;
        [Header("动画&Tween之前对话")]
        public string m_BeforChat;
        public OperChat m_BeforOperChat;
        [Header("动画&Tween完成后对话")]
        public string m_EndChat;
        public OperChat m_EndOperChat;
        [Header("全部执行完成没有保存状态之前执行")]
        public EventTrigger m_NoSaveDataCompleteCall;
        [Header("全部执行完成并保存状态后执行")]
        public EventTrigger m_CompleteCall;

        private AnimationComponent m_AnimCom;
        private UnityAnimComponent m_UnityAnimCom;

        /// <summary>
        /// Saved completion flag. It is stored as a string under m_OperationName and read back as
        /// an int defaulting to 0, so an unsaved operation reads 0 and a finished one reads 1.
        /// </summary>
        public int m_Value
        {
            set => DataMgr.SaveDo(m_OperationName, value.ToString());
            get => DataMgr.GetInt(m_OperationName, 0);
        }

        public override void Init()
        {
            base.Init();

            m_UnityAnimCom = gameObject.GetComponent<UnityAnimComponent>();
            m_AnimCom = gameObject.GetComponent<AnimationComponent>();
            m_AnimCom?.InitSequence();
            // Already finished in saved data: animations jump to their end and the final visual
            // state is applied directly. No chats, events or bag changes run again.
            if (m_Value == 1)
            {
                m_AnimCom?.SetComplete();
                Complete();
            }

            // OperationX 最后初始化
            for (var i = 0; i < m_AfterInit.Length; i++)
            {
                if (m_AfterInit[i] == null)
                {
                    Debug.LogError("");
                }

                m_AfterInit[i]?.Init();
            }
        }

        /// <summary>
        /// Parameterless entry to CompleteTween, so it can be bound where a method taking an Action
        /// parameter can't be.
        /// </summary>
        public void DoCompleteTween()
        {
            CompleteTween();
        }

        public virtual void CompleteTween(Action callBack = null)
        {
            // Touch stays off for the whole chained sequence and is turned back on only at the end
            // of CompleteEnd. If a chat or animation never calls back, touch stays off.
            CanTouch = false;
            RunBeforChat(() =>
            {
                if (isTweenFirstRun)
                {
                    // Tween first: RunTween's state changes apply first. Then the
                    // AnimationComponent tweener plays if present, otherwise the
                    // UnityAnimComponent clip, and the end chat follows whichever finishes.
                    DelayAction(RunTween(), () =>
                    {
                        if (m_AnimCom != null)
                        {
                            m_AnimCom.OnEndCall = () => RunEndChat(callBack);
                            m_AnimCom.PlayTweener();
                        }
                        else if (m_UnityAnimCom != null)
                        {
                            m_UnityAnimCom.PlayAnim(() => RunEndChat(callBack));
                        }
                        else
                        {
                            RunEndChat(callBack);
                        }
                    });
                }
                else
                {
                    // 先动画在Tween
                    if (m_AnimCom != null)
                    {
                        // With both components present, the Unity clip plays first, then the
                        // tweener, then RunTween's state changes, then the end chat.
                        if (m_UnityAnimCom != null)
                        {
                            m_UnityAnimCom.PlayAnim(() =>
                            {
                                m_AnimCom.OnEndCall = () => { DelayAction(RunTween(), () => { RunEndChat(callBack); }); };
                                m_AnimCom.PlayTweener();
                            });
                        }
                        else
                        {
                            m_AnimCom.OnEndCall = () => { DelayAction(RunTween(), () => { RunEndChat(callBack); }); };
                            m_AnimCom.PlayTweener();
                        }
                    }
                    else
                    {
                        if (m_UnityAnimCom != null)
                        {
                            m_UnityAnimCom.PlayAnim(() =>
                            {
                                DelayAction(RunTween(), () => { RunEndChat(callBack); });
                            });
                        }
                        else
                        {
                            // With no animation component at all, the state changes apply and the
                            // end chat starts straight after.
                            DelayAction(RunTween(), () => { RunEndChat(callBack); });
                        }
                    }
                }
            });
        }


        /// <summary>
        /// Applies the same image, raycast, active and visibility changes as Complete, except that
        /// HideImages and ShowImages get false where Complete passes true. The 0 it returns is the
        /// delay handed to DelayAction.
        /// </summary>
        private float RunTween()
        {
            HideImages(m_HideImages, false);
            ShowImages(m_ShowImages, false);
            RayCastImages(m_RayCastTrueImages, true);
            RayCastImages(m_RayCastFalseImages, false);
            ActiveObject(m_ObjActiveTrue, true);
            ActiveObject(m_ObjActiveFalse, false);
            Visiable(m_VisiableImages);
            InVisiable(m_InVisiableImages);

            return 0f;
        }

        /// <summary>
        /// A missing OperChat doesn't stall the chain, because the callback runs at once.
        /// </summary>
        private void OperChatRun(OperChat operchat, Action callBack)
        {
            if (operchat != null)
            {
                operchat.RunChat(callBack);
            }
            else
            {
                callBack?.Invoke();
            }
        }

        private void RunBeforChat(Action callBack)
        {
            // An OperChat object takes precedence over the chat ID string, and with neither the
            // callback runs immediately. RunEndChat follows the same rule.
            if (m_BeforOperChat != null)
            {
                OperChatRun(m_BeforOperChat, callBack);
            }
            else if (!string.IsNullOrEmpty(m_BeforChat))
            {
                StartChat1(m_BeforChat, callBack);
            }
            else
            {
                callBack?.Invoke();
            }
        }

        private void RunEndChat(Action callBack = null)
        {
            if (m_EndOperChat != null)
            {
                OperChatRun(m_EndOperChat, () => CompleteEnd(callBack));
            }
            else if (!string.IsNullOrEmpty(m_EndChat))
            {
                StartChat1(m_EndChat, () => { CompleteEnd(callBack); });
            }
            else
            {
                CompleteEnd(callBack);
            }
        }

        /// <summary>
        /// Final visual state without animation or chat. Init uses it when restoring a saved
        /// completion, and subclasses override it to add their own final look.
        /// </summary>
        public virtual void Complete()
        {
            HideImages(m_HideImages, true);
            ShowImages(m_ShowImages, true);
            RayCastImages(m_RayCastTrueImages, true);
            RayCastImages(m_RayCastFalseImages, false);
            ActiveObject(m_ObjActiveTrue, true);
            ActiveObject(m_ObjActiveFalse, false);
            Visiable(m_VisiableImages);
            InVisiable(m_InVisiableImages);
        }

        /// <summary>
        /// Order matters here. The no-save event runs before m_Value is set to 1, so its listeners
        /// still see the unsaved flag, while the saved-complete event and the caller's callback run
        /// after it.
        /// </summary>
        protected virtual void CompleteEnd(Action callBack = null)
        {
            m_NoSaveDataCompleteCall?.m_CallBackEvent?.Invoke();
            GetDeleteItem();
            if (!string.IsNullOrEmpty(m_DeleteOperationName))
            {
                // Resets another operation's saved flag to 0, so that operation reads as not done.
                DataMgr.SaveDo(m_DeleteOperationName, "0");
            }

            m_Value = 1;
            if (m_CompleteCall != null)
            {
                m_CompleteCall?.m_CallBackEvent?.Invoke();
            }

            callBack?.Invoke();
            CanTouch = true;
        }

        /// <summary>
        /// Reverse of RunTween: it swaps the shown and hidden lists and inverts every raycast,
        /// active and visibility setting.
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


        /// <summary>
        /// Returns true when no item is required or the required item is selected. Otherwise it
        /// shows one piece of feedback, preferring the role click reaction, then a failure chat,
        /// then a top text, and returns false. Calling it therefore has visible side effects.
        /// </summary>
        public bool IsNeedItemSelect()
        {
            if (string.IsNullOrEmpty(m_NeedSelectItem.m_NeedSelectItemName) ||
                Bag.IsSelect(m_NeedSelectItem.m_NeedSelectItemName))
            {
                return true;
            }

            if (m_NeedSelectItem.m_RoleClickSay != null)
            {
                m_NeedSelectItem.m_RoleClickSay.OnRoleClick();
            }
            else if (!string.IsNullOrEmpty(m_NeedSelectItem.m_FailedChatID))
            {
                StartChat1(m_NeedSelectItem.m_FailedChatID);
            }
            else if (!string.IsNullOrEmpty(m_NeedSelectItem.m_FailedTopTextId))
            {
                UIRoot.Instance.ShowTopID(m_NeedSelectItem.m_FailedTopTextId);
            }

            return false;
        }

        /// <summary>
        /// Grants m_GetItemNames and removes m_DeleteItemNames unconditionally. It then removes
        /// each named m_DeleteItems entry only if all of that entry's conditions hold.
        /// </summary>
        protected void GetDeleteItem()
        {
            for (var i = 0; i < m_GetItemNames.Length; i++)
            {
                Bag.GetItem(m_GetItemNames[i]);
            }

            for (var i = 0; i < m_DeleteItemNames.Length; i++)
            {
                Bag.DeleteItem(m_DeleteItemNames[i]);
            }

            for (var i = 0; i < m_DeleteItems.Length; i++)
            {
                var nName = m_DeleteItems[i].m_ItemName;
                if (!string.IsNullOrEmpty(nName))
                {
                    // Starts true, so an entry whose three condition lists are all empty is
                    // deleted at once. Example: with operations at 1 and 0, the second fails the
                    // check, allDone turns false and the item stays.
                    var allDone = true;
                    for (var j = 0; j < m_DeleteItems[i].m_OperationCompletes.Length; j++)
                    {
                        // Any value of 0 or less counts as not done.
                        if (m_DeleteItems[i].m_OperationCompletes[j].m_Value <= 0)
                        {
                            allDone = false;
                            break;
                        }
                    }

                    for (var j = 0; j < m_DeleteItems[i].m_LockCompletes.Length; j++)
                    {
                        if (m_DeleteItems[i].m_LockCompletes[j].m_Value <= 0)
                        {
                            allDone = false;
                            break;
                        }
                    }

                    for (var j = 0; j < m_DeleteItems[i].m_KeyCompletes.Length; j++)
                    {
                        if (!DataMgr.IsDo(m_DeleteItems[i].m_KeyCompletes[j]))
                        {
                            allDone = false;
                            break;
                        }
                    }

                    if (allDone)
                    {
                        Bag.DeleteItem(nName);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Serializable wrapper around a parameterless UnityEvent so listeners can be set in the
    /// inspector. The field starts as a new event, so it isn't null unless replaced.
    /// </summary>
    [Serializable]
    public class EventTrigger
    {
        [Serializable]
        public class CallBackEvent : UnityEngine.Events.UnityEvent
        {
        }

        [SerializeField]
        public CallBackEvent m_CallBackEvent = new();
    }
}
