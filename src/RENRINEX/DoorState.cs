/*
 * Serializable per-door settings carried in CorridorRun.m_DoorState.
 */
using System;
using UnityEngine;

namespace RENRINEX
{
    [Serializable]
    public class DoorState
    {
        public string name;//门的名字
        [Header("默认是否为打开状态")]
        public bool defaultOpen;//默认是否为打开状态
        [Header("是否能打开")]
        public bool canOpen;//是否能打开

        [Header("能打开门的前提条件")]
        public string OpenCondition;//能打开门的前提条件
        [Header("门打开前的对话")]
        public string BeforeOpenChatID;//门打开前的对话

        [Header("门打开后的对话")]
        public string EndOpenChatID;//门打开后的对话

        [Header("能打开的条件没满足时的对话")]
        public string ConditionChatID;//能打开的条件没满足时的对话

        [Header("门不能打开点击后提示的对话")]
        public string tipChat;//门不能打开点击后提示的对话
        [Header("门不能打开点击后提示ID")]
        public string tipID;//门不能打开点击后提示ID

        /// <summary>
        /// 1-based. CorridorBase passes this state to m_DoorItems[doorID - 1]; the default of 1
        /// means the first door.
        /// </summary>
        public int doorID =1;//门id
       
    }
}
