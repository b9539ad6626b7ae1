/*
 * Shows one achievement row and lets the player reveal its description. SetData picks the unlock
 * button by channel, loads the achievement record, and reads its saved value to decide how much
 * text to show. Btn_LockAd reveals the description, either by paying one gold or through a reward
 * ad, and saves the value 1. SetData must run before Btn_LockAd, because the button handler reads
 * m_Data.
 */
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using EVVANOR;

namespace RENRINEX
{
    public class AchievementItem : MonoBehaviour
    {
        public Text m_NameText;
        public Text m_DesText;
        public GameObject m_AchieveOKGo;
        public GameObject m_TipGo;
        public GameObject m_ADBtnGo;
        public GameObject m_GoldBtnGo;

        AchievementItemData m_Data;

        public void SetData(string id) 
        {   
            // On the C_HuaWei channel the row offers a gold button; on every other channel it
            // offers the ad button, and Btn_LockAd follows the same split.
            if(Tools.GetChannelID()==EVVANOR.ChannelID.C_HuaWei)
            {
                m_GoldBtnGo.SetActive(true);
                m_ADBtnGo.SetActive(false);
            }
            else
            {
                m_ADBtnGo.SetActive(true);
                m_GoldBtnGo.SetActive(false);
            }
            
            m_Data = AchievementMgr.Instance.GetAchieveData(id);
            // The saved value sets what is shown. Above 1 shows everything, exactly 1 shows the
            // description but not the name, and anything else hides both behind question marks.
            int have = AchievementMgr.Instance.GetSaveData(m_Data.AchievementID);
            if (have > 1)
            {
                m_AchieveOKGo.SetActive(true);
                m_TipGo.SetActive(false);
                m_DesText.SetText(m_Data.Des);
                m_NameText.SetText(m_Data.Name);
            }
            else 
            {
                // The name stays hidden until the achievement is reached, even once the
                // description has been bought.
                m_NameText.text = "? ? ?";
                if (have == 1)
                {
                    m_DesText.SetText(m_Data.Des);
                    m_TipGo.SetActive(false);
                }
                else 
                {
                    m_DesText.text = "? ? ? ? ? ?";
                    m_TipGo.SetActive(true);
                }
                m_AchieveOKGo.SetActive(false);
            }
            
           
           
        }

        /// <summary>
        /// Handles the unlock button on both channels; it needs m_Data from an earlier SetData
        /// call.
        /// </summary>
        public void Btn_LockAd() 
        {
            //广告解锁
            if(Tools.GetChannelID()==EVVANOR.ChannelID.C_HuaWei)
            {
                // The price is one gold. With exactly 1 gold the purchase goes through and leaves
                // 0.
                if(GameDataManager.Gold>=1)
                {       
                    GameDataManager.Gold-=1;
                    m_DesText.SetText(m_Data.Des);
                    m_TipGo.SetActive(false);
                    // Saving 1 means the next SetData shows the description while the name stays
                    // masked.
                    AchievementMgr.Instance.SaveData(m_Data.AchievementID, 1, -1);
                }
                else 
                {
                    Window_CW.OpenWindow().ShowGoldNotEnough();
                }
                
            }
            else 
            {
                if (AdManager.Instance.IsRewardAdOk(ADTYPE.A_Auto))
                {
                    // The unlock runs inside the ad callback, so nothing changes until the ad
                    // reports back, and only when the flag reports success.
                    AdManager.Instance.ShowRewardAd((flag) =>
                    {
                        if (!flag) { return; }
                        m_DesText.SetText(m_Data.Des);
                        m_TipGo.SetActive(false);
                        AchievementMgr.Instance.SaveData(m_Data.AchievementID, 1, -1);
                    }, ADTYPE.A_Auto);
                }
                else
                {
                    // Shown when no reward ad is ready, and nothing is unlocked.
                    UIRoot.Instance.ShowFloatingText("108");
                }
            }
            
        }
        
    
    }
}
