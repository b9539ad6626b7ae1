/*
 * A panel whose completion is saved as the string "1" under m_OperationName; completing it
 * activates and hides configured objects. Open closes the panel at once if its complete-tip
 * conditions already hold. Otherwise it shows the panel and, after 0.3 s, plays the opening chats
 * one after another before marking completion; if they were already seen, it completes
 * immediately. On one room in Mission7 it also shows a one-time interstitial ad.
 */
using UnityEngine;
using EVVANOR;

namespace RENRINEX
{
    /// <summary>
    /// MissionScene PoPBase面板独立
    /// </summary>
    public class MPanelBase : PanelBase
    {

        #region param

        /// <summary>
        /// 是否操作完成 All Or Others
        /// </summary>
        public string m_OperationName;
        /// <summary>
        /// 是否激活状态
        /// </summary>
        public GameObject[] m_ObjActiveTrue;
        public GameObject[] m_ObjActiveFalse;
        /// <summary>
        /// 需要开启界面显示说的话  立即调用ID
        /// </summary>
        public string[] m_OpenChatID;
        /// <summary>
        /// 特殊点击完成 
        /// </summary>
        public CompleteClickTip m_CompleteOpenTip;

        /// <summary>
        /// Position of the next chat in m_OpenChatID; only OpenStartChat advances it.
        /// </summary>
        private int chat_index;

        /// <summary>
        /// Reads "0" when nothing is saved. "1" means the panel is complete.
        /// </summary>
        public string m_Value
        {
            get
            {
                return DataMgr.GetString(m_OperationName, "0");
            }
            set
            {
                DataMgr.SaveString(m_OperationName, value.ToString());
            }
        }

        #endregion

        #region  Unity_Act

        public override void Init()
        {
            base.Init();

            // Restores the completed look at Init without replaying any chats.
            if (m_Value == "1")
            {
                Complete();
            }
        }
        public virtual void Complete()
        {
            for (int i = 0; i < m_ObjActiveTrue.Length; i++)
            {
                if (m_ObjActiveTrue[i] != null)
                {
                    m_ObjActiveTrue[i].SetActive(true);
                }
            }
            for (int i = 0; i < m_ObjActiveFalse.Length; i++)
            {
                if (m_ObjActiveFalse[i] != null)
                {
                    m_ObjActiveFalse[i].SetActive(false);
                }
            }
        }

        public override void Open()
        {
            if (m_CompleteOpenTip != null && m_CompleteOpenTip.IsComplete() == true)
            {
                Btn_Close();
                return;
            }

            base.Open();

            // Only the last chat ID is checked. Once the final chat is recorded as done, the whole
            // sequence is skipped and ChatEnd runs directly.
            if (m_OpenChatID.Length > 0 && DataMgr.IsDo(m_OpenChatID[m_OpenChatID.Length - 1]) == false)
            {
                DelayCallAction.Instance.DelayStart(0.3f, () =>
                {
                    OpenStartChat();
                });
            }
            else
            {
                ChatEnd();
            }



            #region 6-8返回大厅插屏广告控制
            if (this.m_OperationName == "里屋" && MissionManager.Instance.m_NowMissionName == MissionName.Mission7)
            {
                // The saved flag "ShowInterstitialAd8" makes the ad show at most once. It needs an
                // ad that is ready for the A_Auto type, then shows one with the A_Config type.
                string doName = "ShowInterstitialAd" + 8;
                bool isDoAd = DataMgr.GetBool(doName);

                if (isDoAd == false && AdManager.Instance.IsInterAdOk(ADTYPE.A_Auto))
                {
                    AdManager.Instance.ShowInterstitialAd(ADTYPE.A_Config);
                    GameAnalysis.Event_InterstitialAd("M" + 7 + "_Room8_1");
                    DataMgr.SaveBool(doName, true);
                }
            }
            #endregion

        }

        /// <summary>
        /// Each chat's end callback starts the next one. With three IDs, the order is chats 0, 1
        /// and 2, and then ChatEnd.
        /// </summary>
        protected void OpenStartChat()
        {
            Window_Chat.StartChat(m_OpenChatID[chat_index], (ChatEndItem chatID) =>
            {
                chat_index++;
                if (chat_index < m_OpenChatID.Length)
                {
                    OpenStartChat();
                }
                else
                {
                    ChatEnd();
                }
            });
        }

        /// <summary>
        /// Saves completion before applying it. Overrides should call the base method so the saved
        /// state stays in step with the visuals.
        /// </summary>
        public virtual void ChatEnd()
        {
            m_Value = "1";
            Complete();
        }
        #endregion
    }
}
