/*
 * Badge board behind two doors. Putting badges shows each saved badge's images and opens the left
 * door; having none opens the right door instead. Init repeats that outcome without animation when
 * m_OperBase.m_Value is 1. Btn_PutBadge plays it with Show and Hide, completes the operation,
 * blocks UI input for 0.5 s, closes the panel and starts the follow-up chats.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{

    public class M8PutBadgePanel : MPanelBase
    {
        public OperationBase m_OperBase;
        public Image[] m_ImgBadges; //按早期存储徽章顺序存储的图片
        public Image[] m_ImgBadges2;
        public Image m_DoorLeft;
        public Image m_DoorRight;
        public GameObject m_DoorBtnLeftGo;
        public GameObject m_DoorBtnRightGo;
        public override void Init()
        {
            base.Init();
            // Restores the finished board using Visiable and InVisiable instead of the animated
            // Show and Hide.
            if (m_OperBase.m_Value == 1)
            {
                List<string> list = GameDataManager.GetAllBadge();
                if (list.Count > 0)
                {
                    // Seven badges light every image slot; with fewer, only the slots for parsed
                    // badge ids light.
                    if (list.Count == 7)
                    {
                        for (int i = 0; i < m_ImgBadges.Length; i++)
                        {
                            m_ImgBadges[i].Visiable();
                            m_ImgBadges2[i].Visiable();
                        }
                        m_DoorLeft.raycastTarget = true;
                        m_DoorLeft.InVisiable();
                        m_DoorBtnLeftGo.SetActive(true);
                    }
                    else
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            int index;
                            // Badge ids are offset by 2, so "2" lights slot 0 and "5" lights slot
                            // 3; entries that don't parse as ints are skipped.
                            if (int.TryParse(list[i], out index))
                            {
                                m_ImgBadges[index - 2].Visiable();
                                m_ImgBadges2[index - 2].Visiable();
                            }
                        }
                        m_DoorLeft.raycastTarget = true;
                        m_DoorLeft.InVisiable();
                        m_DoorBtnLeftGo.SetActive(true);
                    }
                }
                else
                {
                    // With no badges, the right door opens instead of the left.
                    m_DoorRight.raycastTarget = true;
                    m_DoorRight.InVisiable();
                    m_DoorBtnRightGo.SetActive(true);
                }
            }
        }
        public override void Open()
        {
            base.Open();

        }
        /// <summary>
        /// Same branches as Init but animated, and each branch also completes m_OperBase.
        /// </summary>
        public void Btn_PutBadge()
        {
            List<string> list = GameDataManager.GetAllBadge();
            if (list.Count > 0)
            {
                if (list.Count == 7)
                {
                    for (int i = 0; i < m_ImgBadges.Length; i++)
                    {
                        m_ImgBadges[i].Show();
                        m_ImgBadges2[i].Show();
                    }
                    m_DoorLeft.raycastTarget = true;
                    m_DoorLeft.Hide();
                    m_DoorBtnLeftGo.SetActive(true);
                    m_OperBase.DoCompleteTween();
                    // UI input stays off for the 0.5 s before the panel closes and the chats
                    // begin.
                    CanUITouch = false;

                    DelayStart(0.5f, () =>
                     {
                         CanUITouch = true;
                         Btn_Close();
                         Chat8001();

                     });

                }
                else
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        int index;
                        if (int.TryParse(list[i], out index))
                        {
                            m_ImgBadges[index - 2].Show();
                            m_ImgBadges2[index - 2].Show();
                        }
                    }
                    m_DoorLeft.raycastTarget = true;
                    m_DoorLeft.Hide();
                    m_DoorBtnLeftGo.SetActive(true);
                    m_OperBase.DoCompleteTween();
                    CanUITouch = false;
                    DelayStart(0.5f, () =>
                    {
                        CanUITouch = true;
                        Btn_Close();
                        Chat8001();


                    });
                }

            }
            else
            {
                m_DoorRight.raycastTarget = true;
                m_DoorRight.Hide();
                m_DoorBtnRightGo.SetActive(true);
                m_OperBase.DoCompleteTween();
                // The no-badge branch grants achievement 114 and ends with chat 8020 rather than
                // the badge chats.
                AchievementMgr.Instance.ShowAchievement("114");
                CanUITouch = false;
                DelayStart(0.5f, () =>
                {
                    CanUITouch = true;
                    Btn_Close();
                    StartChat1("8020", null, true);
                });
            }
        }

        /// <summary>
        /// 选择徽章格子数量进行对话反应
        /// </summary>
        private void Chat8001()
        {

            // Builds one chat id per saved badge by prefixing "801", so badges "2" and "5" give
            // 8012 and 8015; chat 8011 plays first, then chat walks the list.
            List<string> badgeList = GameDataManager.GetAllBadge();
            List<string> chatList = new List<string>();
            for (int i = 0; i < badgeList.Count; i++)
            {
                chatList.Add("801" + badgeList[i]);
            }

            StartChat1("8011", () =>
            {
                chat(chatList);
            }, true);

        }
        /// <summary>
        /// Starts the chat at the head of the shared list and then removes that entry; that chat's
        /// end callback calls chat again with the same list. An empty list plays 8019 and then
        /// 8022.
        /// </summary>
        void chat(List<string> chatList)
        {
            if (chatList.Count > 0)
            {
                StartChat1(chatList[0], () =>
                {
                    chat(chatList);
                }, true);
                chatList.RemoveAt(0);
            }
            else
            {
                StartChat1("8019", () =>
                {
                    StartChat1("8022", null, true);
                }, true);
            }
        }
    }
}
