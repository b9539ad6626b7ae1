/*
 * Keeps a singleton that holds the tip configuration, localized tip text, skip rules and the
 * player's unlocked tips. The string Init must run first: it sets the save file name, loads three
 * JSON assets from the game-data bundle, and reads the saved unlock list through FileManager.
 * AddUnLock and CheckNeedSkipTip add or flag AlreadyBuyTip records and rewrite the whole list as
 * JSON to that file. The lookup methods read only the in-memory lists. Records use IDs of the form
 * mission_number, which the sort and the mission filters parse.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace RENRINEX
{
    public class TipManager : MonoBehaviour
    {
        /// <summary>
        /// Created by the static constructor, and stays null if that creation throws.
        /// </summary>
        private static TipManager m_Instance;

        private TipData m_TipData;

        public NeedSkipTip m_NeedSkipTip;

        private Tipsword m_Tipsword;

        /// <summary>
        /// Set by the string Init before the save file is read. Every later read and write of the
        /// unlock list uses this name.
        /// </summary>
        private string m_SaveName = "";
        /// <summary>
        /// Unlocked tips. Entries added directly start incomplete, and entries pulled in by skip
        /// rules are marked complete.
        /// </summary>
        private List<AlreadyBuyTip> m_GameTips;
        /// <summary>
        /// Runs on first use of the type and creates a persistent GameObject holding the component.
        /// If an object named TipManager already exists, a random suffix from 0 to 999 is added to
        /// the name.
        /// </summary>
        static TipManager()
        {
            try
            {
                string name = "TipManager";
                if (GameObject.Find(name))
                {
                    name = "TipManager" + UnityEngine.Random.Range(0, 1000);
                }

                GameObject singletonObject = new GameObject(name);
                m_Instance = singletonObject.AddComponent<TipManager>();
                DontDestroyOnLoad(singletonObject);
            }
            catch (UnityException e)
            {
                // Creation failed, so m_Instance stays null and Instance warns on every access.
                Debug.LogWarning("It looks like you have the TipManager on a GameObject in your scene. Please remove the script from your scene.");
            }
            
        }

        public static TipManager Instance
        {
            get
            {
                // Only logs; callers still receive null and must not dereference it.
                if(m_Instance == null)
                {
                    Debug.LogWarning(" TipManager is NUll");               
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Parses the tip config, which becomes null if the asset is missing or bad. It then loads
        /// and sorts the saved unlock list. Any failure there is swallowed and ends in an empty
        /// list, so m_GameTips is non-null when this returns.
        /// </summary>
        public void Init(TextAsset textAsset)
        {
            TipData data = null;
            if (textAsset != null)
            {
                try
                {
                    data = JsonUtility.FromJson<TipData>(textAsset.text);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("提示配置文件错误!" + e);
                    data = null;
                }
            }
            m_TipData = data;

            //从本地获取数据
            var str = FileManager.ReadFile(m_SaveName);

            try
            {
                m_GameTips = JsonUtility.FromJson<SerializationList<AlreadyBuyTip>>(str).ToList();
                // Saved files can be out of order because AddUnLock writes before sorting, so the
                // list is sorted on load.
                ShortGameTips();
            }
            catch (Exception e)
            {
            }

            if (m_GameTips == null)
            {
                m_GameTips = new List<AlreadyBuyTip>();
            }
        }

        public void Init(string tipConfigName, string tipwordName, string saveName = "GameTips")
        {
            // Must be set before Init(textAsset), which reads the save file with this name.
            m_SaveName = saveName;

            TextAsset textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.renrinex_gamedatas, tipConfigName);
            Init(textAsset);

            textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.renrinex_gamedatas, tipwordName);
            InitTipWord(textAsset);

            //新加的
            textAsset = AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.renrinex_gamedatas, "NeedSkipTip");
            // The skip-rule asset name is fixed, unlike the two names passed in.
            InitNeedSkipTip(textAsset);
        }

        /// <summary>
        /// A null asset clears m_NeedSkipTip, but a parse error returns early and keeps the
        /// previous value. AddUnLock and CheckNeedSkipTip read this field and need it loaded.
        /// </summary>
        private void InitNeedSkipTip(TextAsset textAsset)
        {
            NeedSkipTip data = null;
            if (textAsset != null)
            {
                try
                {
                    data = JsonUtility.FromJson<NeedSkipTip>(textAsset.text);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("配置文件错误!" + e);
                    return;
                }
            }
            m_NeedSkipTip = data;
        }

        /// <summary>
        /// Same pattern for tip text: a null asset clears it, and a parse error keeps the old
        /// value.
        /// </summary>
        private void InitTipWord(TextAsset textAsset)
        {
            Tipsword data = null;
            if (textAsset != null)
            {
                try
                {
                    data = JsonUtility.FromJson<Tipsword>(textAsset.text);
                }
                catch (System.Exception e)
                {
                    Debug.LogError("提示多语言配置文件错误!" + e);
                    return;
                }
            }
            m_Tipsword = data;
        }

        /// <summary>
        /// Empties only the in-memory list. The file changes on the next save by
        /// ClearDataByMission, AddUnLock or a matching CheckNeedSkipTip.
        /// </summary>
        public void ClearData()
        {
            m_GameTips.Clear();
        }

        public void ClearDataByMission(int mission)
        {
            // Walks backward so RemoveAt does not shift entries not yet visited. IDs of two
            // characters or fewer are kept. The whole prefix is compared, so for mission 3, "3_1"
            // is removed but "13_1" is not.
            for (int i = m_GameTips.Count - 1; i > -1; i--)
            {
                if (m_GameTips[i].ID.Length > 2)
                {
                    int msNum;
                    string msStr = m_GameTips[i].ID.Split('_')[0];
                    if (int.TryParse(msStr, out msNum))
                    {
                        if (msNum == mission)
                        {
                            m_GameTips.RemoveAt(i);
                        }
                    }
                }
            }

            // Writes the file even when nothing was removed.
            var str = JsonUtility.ToJson(new SerializationList<AlreadyBuyTip>(m_GameTips));
            FileManager.WriteFile(m_SaveName, str);
        }
        /// <summary>
        /// 获取当前关卡全部提示信息
        /// </summary>
        /// <param name="mission">关卡Id</param>
        /// <returns></returns>
        public List<TipsInfo> GetNowMissionAllTipsInfo(int mission)
        {
            List<TipsInfo> infoList = new List<TipsInfo>();
            // Needs m_TipData from Init; a missing or bad config leaves it null.
            for (int i = 0; i < m_TipData.tipConfig.Count; i++)
            {
                if (m_TipData.tipConfig[i].GetMissionId() == mission)
                {
                    infoList.Add(m_TipData.tipConfig[i]);
                }
            }
            // Callers get null instead of an empty list when no tip matches the mission.
            if (infoList.Count > 0)
            {
                return infoList;
            }
            return null;
        }
        /// <summary>
        /// 获取当前关卡已经购买的全部提示信息 TipID
        /// </summary>
        /// <param name="mission">关卡Id</param>
        /// <returns></returns>
        public List<string> GetMissionAreadyBuyTips(int mission)
        {
            List<string> bylist = new List<string>();
            for (int i = 0; i < m_GameTips.Count; i++)
            {
                string id0 = m_GameTips[i].ID;
                string msStr = id0.Split('_')[0];
                int msNum = 0;
                // A failed parse leaves 0, so IDs with a non-numeric prefix fall under mission 0.
                int.TryParse(msStr, out msNum);
                if (msNum == mission)
                {
                    // Each ID appears once in the result even if it is stored twice.
                    if (!bylist.Contains(id0))
                    {
                        bylist.Add(id0);
                    }
                }
            }
            return bylist;
        }


        /// <summary>
        /// Orders by numeric mission, then by the numeric second part, so "2_9" comes before "2_10"
        /// and "9_5" before "10_1". Both parts are read from the split, so non-empty IDs need an
        /// underscore. A null or empty ID compares equal to anything.
        /// </summary>
        public void ShortGameTips()
        {
            m_GameTips.Sort(new Comparison<AlreadyBuyTip>((AlreadyBuyTip a, AlreadyBuyTip b) =>
            {
                string aID = a.ID;
                string bID = b.ID;
                if (!string.IsNullOrEmpty(aID) && !string.IsNullOrEmpty(bID))
                {
                    string[] aIDValues = aID.Split('_');
                    string[] bIDValues = bID.Split('_');
                    int aM = 0;
                    int.TryParse(aIDValues[0], out aM);
                    int aN = 0;
                    int.TryParse(aIDValues[1], out aN);

                    int bM = 0;
                    int.TryParse(bIDValues[0], out bM);
                    int bN = 0;
                    int.TryParse(bIDValues[1], out bN);
                    if (aM == bM)
                    {
                        if (aN == bN)
                        {
                            return 0;
                        }
                        if (aN >= bN)
                        {
                            return 1;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        if (aM >= bM)
                        {
                            return 1;
                        }
                        else
                        {
                            return -1;
                        }
                    }
                }
                return 0;
            }));
        }



        /// <summary>
        /// 提示是否解锁
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public bool IsUnLock(string ID)
        {
            // Any record counts, complete or not, so tips closed by skip rules also read as
            // unlocked.
            for (int i = 0; i < m_GameTips.Count; i++)
            {
                if (m_GameTips[i].ID == ID)
                {
                    return true;
                }
            }
            return false;
        }

        public AlreadyBuyTip GetAlreadyBuyTip(string ID)
        {
            for (int i = 0; i < m_GameTips.Count; i++)
            {
                if (m_GameTips[i].ID == ID)
                {
                    return m_GameTips[i];
                }
            }
            return null;
        }


        /// <summary>
        /// 进入解锁状态
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        private bool AddUnLock(string ID)
        {
            // A null or empty ID is the only case that returns false. An ID already present logs
            // an error, adds nothing and still returns true.
            if (string.IsNullOrEmpty(ID))
            {
                return false;
            }
            bool isHave = false;
            for (int i = 0; i < m_GameTips.Count; i++)
            {
                if (m_GameTips[i].ID == ID)
                {
                    Debug.LogError("=====当前提示已经购买过了:" + ID + "======");
                    isHave = true;
                    break;
                }
            }
            if (!isHave)
            {
                // The new tip starts incomplete and is saved at once, before skip rules are
                // applied.
                AlreadyBuyTip alreadyBuyTip = new AlreadyBuyTip();
                alreadyBuyTip.ID = ID;
                alreadyBuyTip.IsComplete = false;
                m_GameTips.Add(alreadyBuyTip);//add Begin

                string str = JsonUtility.ToJson(new SerializationList<AlreadyBuyTip>(m_GameTips));
                FileManager.WriteFile(m_SaveName, str);

                bool isComplete = false;
                // For each skip rule whose ID equals the new tip, every listed ID not yet present
                // is added as complete. Existing records keep their IsComplete value. Example:
                // rule 2_1 listing "2_3,2_4" adds both when 2_1 is unlocked.
                for (int i = 0; i < m_NeedSkipTip.needSkipTip.Count; i++)
                {
                    if (m_NeedSkipTip.needSkipTip[i].ID == ID)
                    {
                        string closeTips = m_NeedSkipTip.needSkipTip[i].CloseTips;
                        if (!string.IsNullOrEmpty(closeTips))
                        {
                            string[] closeTipArray = closeTips.Split(',');
                            for (int j = 0; j < closeTipArray.Length; j++)
                            {
                                if (!IsUnLock(closeTipArray[j]) && !string.IsNullOrEmpty(closeTipArray[j]))
                                {
                                    AlreadyBuyTip tip = new AlreadyBuyTip();
                                    tip.ID = closeTipArray[j];
                                    tip.IsComplete = true;
                                    m_GameTips.Add(tip);
                                }
                                // Set for every listed entry, including empty or already present
                                // ones, which triggers the second save.
                                isComplete = true;
                            }
                        }

                    }
                }

                if (isComplete)
                {
                    var aLStr = JsonUtility.ToJson(new SerializationList<AlreadyBuyTip>(m_GameTips));
                    FileManager.WriteFile(m_SaveName, aLStr);
                }

            }
            // Runs after saving, so newly added records sit at the end of the written file until
            // the next load sorts it.
            ShortGameTips();
            return true;
        }


        public static void AddUnLockTip(string ID)
        {
            // Discards the bool result and needs Instance to be non-null.
            Instance.AddUnLock(ID);
        }

        /// <summary>
        /// Matches skip rules by Condition rather than ID. Unlike AddUnLock, it also marks existing
        /// records complete, and it does not re-sort.
        /// </summary>
        public void CheckNeedSkipTip(string condition)
        {
            bool isComplete = false;
            for (int i = 0; i < m_NeedSkipTip.needSkipTip.Count; i++)
            {
                if (m_NeedSkipTip.needSkipTip[i].Condition == condition)
                {
                    string closeTips = m_NeedSkipTip.needSkipTip[i].CloseTips;
                    if (!string.IsNullOrEmpty(closeTips))
                    {
                        string[] closeTipArray = closeTips.Split(',');
                        for (int j = 0; j < closeTipArray.Length; j++)
                        {
                            AlreadyBuyTip alreadyBuyUnlock = GetAlreadyBuyTip(closeTipArray[j]);
                            if (alreadyBuyUnlock==null)
                            {
                                AlreadyBuyTip alreadyBuyTip = new AlreadyBuyTip();
                                alreadyBuyTip.ID = closeTipArray[j];
                                alreadyBuyTip.IsComplete = true;
                                m_GameTips.Add(alreadyBuyTip);
                            }
                            else
                            {
                                alreadyBuyUnlock.IsComplete = true;
                            }                           
                            isComplete = true;
                        }
                    }

                }
            }

            // One save covers every matching rule that had non-empty CloseTips.
            if (isComplete)
            {
                var aLStr = JsonUtility.ToJson(new SerializationList<AlreadyBuyTip>(m_GameTips));
                FileManager.WriteFile(m_SaveName, aLStr);
            }
        }

        public TipsInfo GetTipInfoByID(string id)
        {
            // Needs Init to have loaded the tip config.
            return m_TipData.GetTipInfoByID(id);
        }

        public string GetTipWord(string id)
        {
            // Needs Init to have loaded the tip-word asset.
            return m_Tipsword.GetTipWord(id);
        }

        public void Clear()
        {
            // Null-checked, unlike ClearData, and it also leaves the save file untouched.
            if (m_GameTips != null)
            {
                m_GameTips.Clear();
            }
        }

    }
}
