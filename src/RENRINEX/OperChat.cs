/*
 * Applies scripted world changes when a chat reaches set points. Each ChatOperation rule names a
 * chat end, a chosen chat or an answer. RunChat starts m_ChatID, and for each chat item it
 * reports, CheckDo runs every matching rule that has not yet run through RunAction. RunAction
 * waits, grants and removes bag items, and applies image and object changes. When the last item
 * arrives, run rules are saved under m_OperationName. On the next load, Init replays the visual
 * changes of saved rules without granting items again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

namespace RENRINEX
{
    /// <summary>
    /// One rule. It fires when any non-empty one of m_EndChatID, m_AnswerChatID or m_AnswerID
    /// equals the chat item's value; m_AnswerID is also tried with an "L_" prefix. m_OperationName
    /// is the rule's save key.
    /// </summary>
    [Serializable]
    public class ChatOperation
    {
        public string m_Name;

        [UnityEngine.Header("参数名称")]
        public string m_OperationName;
        [UnityEngine.Header("一段对话结束 对话ID")]
        public string m_EndChatID;
        [UnityEngine.Header("选择的对话ID ChatID")]
        public string m_AnswerChatID;
        [UnityEngine.Header("选择回答的ID L_xxxx")]
        public string m_AnswerID;

        public string[] m_GetItemNames;

        public string[] m_DeleteItemNames;

        public Image[] m_HideImages;
        public Image[] m_RayCastFalseImages;
        public Image[] m_ShowImages;
        public Image[] m_RayCastTrueImages;
        public Image[] m_InVisiableImages;
        public Image[] m_VisiableImages;
        public GameObject[] m_ObjActiveTrue;
        public GameObject[] m_ObjActiveFalse;

        public EventTrigger m_BeforTweenCall;
        public float m_WaitTimeRun;
        public EventTrigger m_CompleteCall;


        [UnityEngine.HeaderAttribute("完成后 删除保存的操作")]
        public string[] m_DeleteOperationNames;

        /// <summary>
        /// Set once the rule has applied. CheckDo skips such rules, and Save persists them.
        /// </summary>
        [HideInInspector]
        public bool isRuned = false;
    }

    /// <summary>
    /// 执行一段对话操作 
    /// </summary>
    public class OperChat : GameBase
    {
        [UnityEngine.Header("Init之后调用初始化 Init")]
        public GameBase[] m_AfterInit;
        public string m_ChatID;
        public ChatOperation[] m_Items; 

        /// <summary>
        /// Operation names queued by rules during one RunChat. The list is reset at its start and
        /// removed from storage when the last chat item arrives.
        /// </summary>
        private List<string> deleteOperationNames;

        public override void Init()
        {
            base.Init();

            deleteOperationNames = new List<string>();

            // Restores the visible state of saved rules only. GetSetItem is not called, so bag
            // items are not granted a second time.
            for (int i = 0; i < m_Items.Length; i++)
            {
                if (DataMgr.GetBool(m_Items[i].m_OperationName))
                {
                    m_Items[i].isRuned = true;
                    DoTweener(m_Items[i]);
                }
            }

            // These run after the rules so they initialise against the restored state.
            for (int i = 0; i < m_AfterInit.Length; i++)
            {
                m_AfterInit[i].Init();
            }
        }

        public void BtnTest()
        {
            RunChat();
        }

        /// <summary>
        /// IsLastCall chooses whether endCall fires for every chat item or only for the last one.
        /// </summary>
        public virtual void RunChat(Action endCall = null, bool IsLastCall = false)
        {
            deleteOperationNames.Clear();
            if (!string.IsNullOrEmpty(m_ChatID))
            {
                Window_Chat.StartChat(m_ChatID, (chatItem) =>
                {
                    CheckDo(chatItem, () =>
                    {
                        // On the last item the order is: save run rules, call endCall, then clear
                        // the queued operations.
                        if (chatItem.IsLast)
                        {
                            Save();
                        }

                        if(IsLastCall)
                        {
                            if (chatItem.IsLast)
                            {
                                endCall?.Invoke();
                            }
                        }
                        else
                        {
                            endCall?.Invoke();
                        }


                        if (chatItem.IsLast)
                        {
                            // 删除保存的操作
                            for (int i = 0; i < deleteOperationNames.Count; i++)
                            {
                                // Each queued name is stored as "0", and any rule with that name
                                // is marked not run so it can trigger again.
                                DataMgr.SaveString(deleteOperationNames[i], "0");
                                for (int j = 0; j < m_Items.Length; j++)
                                {
                                    if (m_Items[j].m_OperationName == deleteOperationNames[i])
                                    {
                                        m_Items[j].isRuned = false;
                                    }
                                }
                            }
                        }
                    });
                });
            }
        }

        private void CheckDo(ChatEndItem endItem, Action action)
        {
            // pending starts at 1 as a guard, so the continuation cannot fire while rules are
            // still being dispatched; the done() after the loop removes the guard. Example: two
            // matches raise pending to 3. The guard's done() brings it to 2, and the two finished
            // rules bring it to 0, running the action once.
            int pending = 1;
            Action done = () =>
            {
                pending--;
                if (pending == 0)
                {
                    action?.Invoke();
                }
            };
            bool isRun = false; 
            for (int i = 0; i < m_Items.Length; i++)
            {
                if (m_Items[i].isRuned)
                {
                    continue;
                }
                // The else-if chain fires each rule at most once per item. An empty field never
                // matches, even against an empty value on the item.
                if (m_Items[i].m_EndChatID == endItem.ChatId && !string.IsNullOrEmpty(m_Items[i].m_EndChatID))
                {
                    // When several rules match, the continuation runs once after all of them
                    // finish.
                    pending++;
                    RunAction(m_Items[i], done);
                    isRun = true;
                }
                else if (m_Items[i].m_AnswerChatID == endItem.AnswerChatID && !string.IsNullOrEmpty(m_Items[i].m_AnswerChatID))
                {
                    pending++;
                    RunAction(m_Items[i], done);
                    isRun = true;
                }
                else if (m_Items[i].m_AnswerID == endItem.AnswerID && !string.IsNullOrEmpty(m_Items[i].m_AnswerID))
                {
                    pending++;
                    RunAction(m_Items[i], done);
                    isRun = true;
                }
                else if ("L_" + m_Items[i].m_AnswerID == endItem.AnswerID && !string.IsNullOrEmpty(m_Items[i].m_AnswerID))
                {
                    pending++;
                    RunAction(m_Items[i], done);
                    isRun = true;
                }
            }
            // With no match the continuation runs immediately.
            if (!isRun && action != null)
            {
                action.Invoke();
            }
            if (isRun)
            {
                done();
            }
        }

        private void GetSetItem(ChatOperation info)
        {
            for (int i = 0; i < info.m_GetItemNames.Length; i++)
            {
                Bag.GetItem(GameDataManager.GetItemInfo(info.m_GetItemNames[i]));
            }

            for (int i = 0; i < info.m_DeleteItemNames.Length; i++)
            {
                Bag.DeleteItem(info.m_DeleteItemNames[i]);
            }

            for (int i = 0; i < info.m_DeleteOperationNames.Length; i++)
            {
                deleteOperationNames.Add(info.m_DeleteOperationNames[i]);
            }
        }

        private void RunAction(ChatOperation info, Action action)
        {
            // Touch stays blocked for m_WaitTimeRun seconds between the before-call and the
            // changes.
            CanTouch = false;
            if(info.m_BeforTweenCall != null && info.m_BeforTweenCall.m_CallBackEvent != null)
            {
                info.m_BeforTweenCall.m_CallBackEvent.Invoke();
            }
            DelayStart(info.m_WaitTimeRun, () =>
            {
                CanTouch = true;
                // Order after the wait: items, visuals, the completion event, then the pending
                // counter's done.
                GetSetItem(info);
                DoTweener(info);
                if(info.m_CompleteCall != null && info.m_CompleteCall.m_CallBackEvent != null)
                {
                    info.m_CompleteCall.m_CallBackEvent.Invoke();
                }
                action?.Invoke();
            });
        }

        private void DoTweener(ChatOperation info)
        {
            HideImages(info.m_HideImages, false);
            ShowImages(info.m_ShowImages, false);
            RayCastImages(info.m_RayCastTrueImages, true);
            RayCastImages(info.m_RayCastFalseImages, false);
            ActiveObject(info.m_ObjActiveTrue, true);
            ActiveObject(info.m_ObjActiveFalse, false);
            // A rule that lists its own name for deletion stays not run, so it can fire again in
            // later chats.
            info.isRuned = true;
            for (int i = 0; i < info.m_DeleteOperationNames.Length; i++)
            {
                if (info.m_DeleteOperationNames[i] == info.m_OperationName)
                {
                    info.isRuned = false;
                }
            }
        }

        /// <summary>
        /// 保存数据
        /// </summary>
        private void Save()
        {
            // Only rules marked run are written; other keys keep whatever is stored.
            for (int i = 0; i < m_Items.Length; i++)
            {
                if (m_Items[i].isRuned)
                {
                    DataMgr.SaveBool(m_Items[i].m_OperationName, true);
                }
            }
        }
    }
}
