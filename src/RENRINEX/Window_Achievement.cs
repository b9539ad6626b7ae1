/*
 * Builds the achievement list window from AchievementMgr data. Init makes one row per achievement,
 * and Open reuses those rows each time the window shows. Open sorts achievement IDs by saved
 * state: state 1 first, then state 0, then state 2, keeping the manager's order within each group.
 * It then sets the completed-count label and clears the achievement dot.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;

namespace RENRINEX
{
    public class Window_Achievement : WindowBase
    {
        public Transform m_Content;
        public GameObject m_Item;
        public Text m_NumText;

        private List<AchievementItem> m_ItemList;

        public override void Init(WindowName name)
        {
            base.Init(name);
            m_ItemList = new List<AchievementItem>();
            var list = AchievementMgr.Instance.GetAchieveList();
            for (int i = 0; i < list.Count; i++)
            {
                // m_Item is a template: each clone is activated, parented under m_Content, and its
                // AchievementItem is kept in list order.
                var tmp = Instantiate(m_Item, m_Content);
                tmp.SetActive(true);
                m_ItemList.Add(tmp.GetComponent<AchievementItem>());
            }
        }

        public override void Open()
        {
            base.Open();
            List<string> noCompleteArrray = new List<string>();
            List<string> rewardArrray = new List<string>();
            List<string> completeArrray = new List<string>();

            var list = AchievementMgr.Instance.GetAchieveList();

            for (int i = 0; i < list.Count; i++)
            {
                var data = AchievementMgr.Instance.GetSaveData(list[i].AchievementID);
                if (data == 0)
                {
                    noCompleteArrray.Add(list[i].AchievementID);
                }
                else if (data == 1)
                {
                    rewardArrray.Add(list[i].AchievementID);
                }
                else if (data == 2)
                {
                    completeArrray.Add(list[i].AchievementID);
                }
            }

            // Example: states A=0, B=2, C=1, D=0 give the row order C, A, D, B.
            rewardArrray.InsertRange(rewardArrray.Count, noCompleteArrray);
            rewardArrray.InsertRange(rewardArrray.Count, completeArrray);

            for (int i = 0; i < m_ItemList.Count; i++)
            {
                m_ItemList[i].SetData(rewardArrray[i]);
            }

            int num = AchievementMgr.Instance.GetAchieveOkCount();
            // The label reads "(done/total)", for example "(3/10)", with the total taken from the
            // row count.
            m_NumText.text = "(" + num + "/" + m_ItemList.Count + ")";

            // Clears the shared achievement dot counter once the list has been viewed.
            GameDataManager.AchievementDot = 0;

        }
    }
}
