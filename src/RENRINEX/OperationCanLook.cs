/*
 * Inspector data classes with no logic. NeedSelectItem holds the item to select, a role to trigger
 * afterwards, and the chat and text IDs for a wrong choice. DeleteItem pairs an item name with
 * arrays of operations, locks and key names.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    [System.Serializable]
    public class NeedSelectItem
    {
        /// <summary>
        /// 这个组件执行完成后 会触发一个角色对话
        /// </summary>
        public NormalRoomBase m_RoleClickSay;

        /// <summary>
        /// 选中道具名称
        /// </summary>
        public string m_NeedSelectItemName = "";

        /// <summary>
        /// 选择错误的道具提示组件
        /// </summary>
        public string m_FailedChatID = "";
        //错误的道具文字提示组件

        public string m_FailedTopTextId = "";
    }

    [System.Serializable]
    public class DeleteItem
    {
        public string m_ItemName = "";

        public OperationBase[] m_OperationCompletes;

        public LockBase[] m_LockCompletes;

        public string[] m_KeyCompletes;
    }
}
