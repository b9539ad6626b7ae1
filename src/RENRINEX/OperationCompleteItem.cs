/*
 * A parent operation completed through child operations. Each click first checks prerequisite
 * saved keys, then completes whichever unfinished child matches the selected bag item, and once
 * every child reads 1 it runs its own completion. CheckItemComplete is passed as each child's
 * CompleteTween callback, so the parent finishes right after the last child's sequence ends.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    [Serializable]
    public class CompleteOper
    {
        public string m_Name;
        public NormalRoomBase m_RoleClickSay;
        public string m_CompleteOperName = "";
        public string m_FailedChatID = "";
        public string m_FailedTopTextId = "";
    }

    public class OperationCompleteItem : OperationBase, IPointerClickHandler
    {
        public CompleteOper[] m_CompleteOpers;
        public OperationBase[] m_Operations;
        [Header("子项全完成回调")]
        public EventTrigger m_ItemsCompleteCall;
        public string m_SelectItemName;
        public string m_SelectItemTipID;

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The first unmet prerequisite shows its feedback and ends the click, and later
            // entries aren't checked.
            for (var i = 0; i < m_CompleteOpers.Length; i++)
            {
                if (!DataMgr.IsDo(m_CompleteOpers[i].m_CompleteOperName))
                {
                    if (m_CompleteOpers[i].m_RoleClickSay != null)
                    {
                        m_CompleteOpers[i].m_RoleClickSay.OnRoleClick();
                    }
                    else if (!string.IsNullOrEmpty(m_CompleteOpers[i].m_FailedChatID))
                    {
                        StartChat1(m_CompleteOpers[i].m_FailedChatID);
                    }
                    else if (!string.IsNullOrEmpty(m_CompleteOpers[i].m_FailedTopTextId))
                    {
                        UIRoot.Instance.ShowTopID(m_CompleteOpers[i].m_FailedTopTextId);
                    }

                    return;
                }
            }

            OperationBase operation = null;
            var notFinishList = m_Operations.Where(p => p.m_Value != 1).ToList();
            // 完成选择组件道具
            for (var i = 0; i < notFinishList.Count; i++)
            {
                // If several unfinished children match the selected item, the last one in
                // m_Operations wins.
                if (Bag.IsSelect(notFinishList[i].m_NeedSelectItem.m_NeedSelectItemName))
                {
                    operation = notFinishList[i];
                }
            }

            // 需要最后选择道具
            if (!string.IsNullOrEmpty(m_SelectItemName) && Bag.IsSelect(m_SelectItemName))
            {
                // Selecting this item shows its tip and stops the click, even when a child
                // matched.
                UIRoot.Instance.ShowTopID(m_SelectItemTipID);
                return;
            }

            if (operation != null)
            {
                operation.CompleteTween(CheckItemComplete);
            }
            else
            {
                if (notFinishList.Count > 0)
                {
                    // When no child matches the selection, the first unfinished child's
                    // IsNeedItemSelect is called only for its failure feedback, and its result is
                    // ignored.
                    operation = notFinishList.First();
                    operation.IsNeedItemSelect();
                }
                else
                {
                    RunCompleteTween();
                }
            }
        }

        private void CheckItemComplete()
        {
            var finishes = m_Operations.Where(p => p.m_Value == 1);
            // Counts children whose flag is exactly 1. Example: with 3 children and 2 finished, 2
            // ≠ 3 and nothing happens.
            if (finishes != null && finishes.Count() == m_Operations.Length)
            {
                RunCompleteTween();
            }
        }

        private void RunCompleteTween()
        {
            // Guards against finishing twice and applies this object's own item requirement.
            if (m_Value == 1 || !IsNeedItemSelect())
            {
                return;
            }

            m_ItemsCompleteCall?.m_CallBackEvent?.Invoke();
            CompleteTween();
        }
    }
}
