/*
 * Keeps each achievement's state in a small save file and announces achievements with a text
 * banner that slides in and out. Awake loads the achievement list from the renrinex_gamedatas bundle
 * and the saved states from disk. ShowAchievement marks an unannounced achievement as done, writes
 * the file at once and queues its banner. Banners play one at a time from a first-in, first-out
 * queue, and each starts only after the previous one has slid away.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class AchievementMgr : MonoBehaviour
    {
        public static AchievementMgr Instance { get; private set; }

        void Awake()
        {
            Instance = this;
            m_AchievementIDList = new List<string>();
            InitAchievement();
        }

        //===========成就数据============
        private AchievementData m_AchievementData;//读取的成就数据
        private Dictionary<string, int> m_SaveData;//保存的成就数据
        private string m_fileName = "RENRINEX_SaveAchievement"; //存档的名字
        //初始化成就数据
        public void InitAchievement()
        {
            // This runs from Awake, so the renrinex_gamedatas bundle must already be loaded; otherwise
            // LoadAsset returns null and reading .text throws. A save file that fails to parse is
            // logged and, like a null result, leaves an empty record.
            AchievementData Data = JsonUtility.FromJson<AchievementData>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.renrinex_gamedatas,"Achievement").text);
            if (Data != null)
            {
                m_AchievementData = Data;
            }

            SerializationDictionary<string, int> mSaveData = null;
            try
            {
                mSaveData = JsonUtility.FromJson<SerializationDictionary<string, int>>(FileManager.ReadFile(m_fileName));
            }
            catch (Exception e)
            {
                Debug.LogError("存档信息损坏！" + e.ToString());
            }
            if (mSaveData != null)
            {
                m_SaveData = mSaveData.ToDictionary();
            }
            else
            {
                m_SaveData = new Dictionary<string, int>();
            }
        }

        public List<AchievementItemData> GetAchieveList()
        {
            return m_AchievementData.achievement;
        }

        public AchievementItemData GetAchieveData(string ID)
        {
            for (int i = 0; i < m_AchievementData.achievement.Count; i++)
            {
                if (m_AchievementData.achievement[i].AchievementID == ID)
                {
                    return m_AchievementData.achievement[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Counts only entries whose state is 2, the achieved value that SaveData writes.
        /// </summary>
        public int GetAchieveOkCount()
        {
            int count = 0;
            foreach (var item in m_SaveData)
            {
                if (item.Value == 2)
                {
                    count++;
                }
            }
            return count;
        }

        // 获取 玩家的成就数据
        public int GetSaveData(string ID) 
        {
            int value;
            if (m_SaveData.TryGetValue(ID, out value))
            {
                return value;
            }
            return 0;
        }

        /// <summary>
        /// Any existing state is overwritten, and achieve takes priority over lookAd: (1,1) gives
        /// 2, (1,0) gives 1, and (0,0) gives 0 even for an entry that was 2. The whole record is
        /// then written to disk through OnApplicationQuit.
        /// </summary>
        public void SaveData(string ID, int lookAd,int achieve)
        {
            int value;
            if (m_SaveData.TryGetValue(ID, out value))
            {
                int lastvalue = 0;
                if (lookAd == 1)
                {
                    lastvalue = 1;
                }
                if (achieve == 1)
                {
                    lastvalue = 2;
                }
                m_SaveData[ID] = lastvalue;
            }
            else
            {
                int lastvalue = 0;
                if (lookAd == 1)
                {
                    lastvalue = 1;
                }
                if (achieve == 1)
                {
                    lastvalue = 2;
                }
                m_SaveData.Add(ID, lastvalue);
            }
            OnApplicationQuit();
        }

        //===============成就展示==============
        public RectTransform m_AchievementRt;
        public Text m_AchievementText;
        public void ShowAchievement(string ID)
        {
            // Achievements already at state 2 are skipped, so each is announced once. An ID
            // missing from the data makes tempData null, and the next line then throws. The banner
            // text is the "A1" language text followed by the text LanguageManager gives for the
            // achievement's Name.
            if (GetSaveData(ID)!=2)
            {
                var tempData = GetAchieveData(ID);
                
                string tempText = LanguageManager.GetText("A1") + LanguageManager.GetText(tempData.Name);

                ShowTopTip(tempText);

                SaveData(tempData.AchievementID, 0, 1);
                // ShowTopTip has already tried to start the queue, so this call does nothing while
                // a banner is playing.
                Show();
                GameDataManager.AchievementDot++;
                SoundManager.Instance.PlayEffect(SoundName.pickup);
            }     
        }
        private List<string> m_AchievementIDList;
        public void ShowTopTip(string TextID)
        {
            m_AchievementIDList.Add(TextID);
            Show();
        }
        private bool isShowing = false;
        /// <summary>
        /// Shows the oldest queued text. The panel slides to y 256 over 0.5 s, waits through
        /// DelayStart(2f), and slides back to 425 over 0.5 s; then isShowing is cleared and Show
        /// calls itself for the next entry. isShowing stops a second call from starting a parallel
        /// tween in the middle of a banner.
        /// </summary>
        private void Show()
        {
            if (m_AchievementIDList.Count > 0&& !isShowing)
            {
                isShowing = true;
                var tempID = m_AchievementIDList[0];
                m_AchievementIDList.RemoveAt(0);
                m_AchievementText.text = tempID;
                m_AchievementRt.DOAnchorPosY(256, 0.5f).OnComplete(() => {
                    DelayCallAction.Instance.DelayStart(2f,()=> {
                        m_AchievementRt.DOAnchorPosY(425, 0.5f).OnComplete(() =>
                        {
                            isShowing = false;
                            Show();
                        });
                    });
                    
                });
            }
        }
        void OnApplicationPause(bool pauseStatus)
        {
        }
        void OnApplicationQuit()
        {
            string str = JsonUtility.ToJson(new SerializationDictionary<string, int>(m_SaveData));
            FileManager.WriteFile(m_fileName, str);
        }

        /// <summary>
        /// Empties only the in-memory record; the file keeps its old contents until the next
        /// SaveData or quit rewrites it.
        /// </summary>
        public void Clear()
        {
            m_SaveData = new Dictionary<string, int>();
        }
    }
}
