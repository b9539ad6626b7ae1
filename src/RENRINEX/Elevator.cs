/*
 * Scripts the elevator room through chats. Open hides the tip button and starts chat "1001": item
 * "1004" fades the character and makes the door clickable with lock input off, and item "1007"
 * turns lock input on. The lock calls Say1008 once a full code is entered. Clicking the door
 * shrinks it and then reveals the corridor button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using DG.Tweening;

namespace RENRINEX
{
    public class Elevator : NormalRoomBase
    {
        public Image m_Role1001;
        public Image m_Door;
        public GameObject m_GoCorridorBtn;
        public M0LockTextSprClick m_LockPass;

        /// <summary>
        /// Overridden with an empty body, so the base initialization does not run for this room.
        /// </summary>
        public override void Init()
        {
        }

        public override void Open()
        {
            base.Open();

            Window_Common.GetWindow().m_TipBtnRt.gameObject.SetActive(false);

            // The callback fires per chat item and reacts only to specific ids.
            Window_Chat.StartChat("1001", (ChatEndItem chatItem) =>
            {
                if (chatItem.ChatId == "1004")
                {
                    //进入 打开密码锁
                    m_Role1001.DOFade(0, 0.5f);
                    m_Role1001.raycastTarget = false;
                    m_Door.raycastTarget = true;
                    m_LockPass.m_IsInput = false;

                }
                else if (chatItem.ChatId == "1007")
                {
                    //可以输入密码了
                    m_Role1001.raycastTarget = true;
                    m_LockPass.m_IsInput = true;
                }
            }, true);
        }

        public void Btn_DoorClick()
        {
            // The door width shrinks to 0 over 0.8 s at height 640; the corridor button appears
            // only when this finishes.
            m_Door.rectTransform.DOSizeDelta(new Vector2(0, 640), 0.8f).OnComplete(() =>
            {
                m_GoCorridorBtn.SetActive(true);
            });
        }

        public override void Btn_GoCorridor()
        {
            // Marks the elevator as finished and restores the tip button hidden by Open, then
            // continues to the corridor.
            DataMgr.SaveDo("电梯结束");
            Window_Common.GetWindow().m_TipBtnRt.gameObject.SetActive(true);
            base.Btn_GoCorridor();
        }

        public void Btn_Role1001Click()
        {
            if (DataMgr.IsDo("1008"))
            {
                // Chat "1007" plays; when item "1009" arrives the character fades, the door takes
                // clicks and lock input stops.
                Window_Chat.StartChat("1007", (ChatEndItem chatItem) =>
                {
                    if (chatItem.ChatId == "1009")
                    {
                        m_Role1001.DOFade(0, 0.5f);
                        m_Role1001.raycastTarget = false;
                        m_Door.raycastTarget = true;
                        m_LockPass.m_IsInput = false;
                    }
                }, true);
            }
            else
            {
                Window_Chat.StartChat("1007", (ChatEndItem chatItem) =>
                {
                    if (chatItem.ChatId == "1009")
                    {
                        m_Role1001.DOFade(0, 0.5f);
                        m_Role1001.raycastTarget = false;
                        m_Door.raycastTarget = true;
                        m_LockPass.m_IsInput = false;
                    }
                }, true);
            }
          
        }

        /// <summary>
        /// Called by the lock after a full code; item "1009" hands clicks from the character to the
        /// door.
        /// </summary>
        public void Say1008()
        {
            Window_Chat.StartChat("1008", (ChatEndItem chatItem) =>
            {
                if (chatItem.ChatId == "1009")
                {
                    m_Role1001.DOFade(0, 0.5f);
                    m_Role1001.raycastTarget = false;
                    m_Door.raycastTarget = true;
                    //进入 打开密码锁
                    m_LockPass.m_IsInput = false;
                }
            }, true);
        }
    }
}
