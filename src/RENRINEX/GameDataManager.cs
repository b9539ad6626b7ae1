/*
 * Holds the game's configuration and save data in static dictionaries and lists, and writes each
 * change straight back to its save as JSON. Init reads the settings save first, then read-only
 * tables from an asset bundle and the badge, book and photo saves. GetMissionDatas then picks the
 * per-chapter file names and loads the bag and chapter saves. Chapter values are written through
 * SaveData into the current chapter's dictionary and a merged all-chapter dictionary. Reads go to
 * the merged dictionary or to a cache of every chapter's save, which each chapter save or clear
 * drops. Serializable helper classes let JsonUtility read and write the lists and dictionaries.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RENRINEX
{
    public class GameDataManager
    {
        private static GameDataManager m_Instance = null;
        /// <summary>
        /// Created on first read. It holds only the instance fields roleData and attackTimer; all
        /// other data here is static.
        /// </summary>
        public static GameDataManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new GameDataManager();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Role-click and skip-gold tables, filled by InitConfigData; each stays at its earlier
        /// value, null on the first Init, when its table fails to parse.
        /// </summary>
        public static RoleClickSay m_RoleClicSay;
        public static SkipGold m_SkipGold;
        /// <summary>
        /// Set by InitConfigData through Instance, and null when the role table failed to parse, so
        /// GetRoleNameByID needs a successful Init.
        /// </summary>
        private RoleData roleData;
        public static long ServerTime;
        /// <summary>
        /// Seconds left until Update next calls LuckyModel.FunUpdate. Its start value of 0 makes
        /// the first Update call fire at once.
        /// </summary>
        private float attackTimer;
        /// <summary>
        /// Base of every chapter save name, set by GetMissionDatas and read by InitMissionData, so
        /// InitMissionData depends on GetMissionDatas running first.
        /// </summary>
        private static string NormalName;
        /// <summary>
        /// Prefix of the settings key flagging a mission's ending puzzle as solved, e.g. "EndPuzzle3".
        /// </summary>
        public const string ENDING_PANEL_KEY = "EndPuzzle";

        #region SaveData
        public static Dictionary<string, BagInfo> m_BagItemDic { get; private set; }//道具配置数据
        public static Dictionary<string, ChatDataItem> m_ChatParagraphDic { get; private set; }//章节内容数据
        public static Dictionary<string, string> m_ChatManDic { get; private set; }//人物数据
        /// <summary>
        /// Starts null so that the first settings read or write loads the settings save through
        /// InitSetting. ClearData empties it but leaves it non-null, so no reload happens after
        /// that.
        /// </summary>
        public static Dictionary<string, string> m_SettingDic { get; private set; } = null;//全局设置数据 【声音开关】【语言设置】【广告购买设置】

        public static Dictionary<string, string> m_MissionDic { get; private set; }//当前关卡数据
        /// <summary>
        /// Merged entries of chapter saves 0 through LastMission. Init creates it once,
        /// InitMissionData refills it, and GetData reads from it.
        /// </summary>
        public static Dictionary<string, string> m_MissionAllDic { get; private set; }//已存档的全关卡数据【读取 FirstView】
        public static Dictionary<string, string> m_BadgeData { get; private set; } = null; //徽章数据
        /// <summary>
        /// Badges earned since the last ClearBadge, kept only in memory. GetAllBadge lists these in
        /// review mode.
        /// </summary>
        public static Dictionary<string, string> m_BadgeDataTemp = new Dictionary<string, string>();//当前关已经获得的徽章数
        public static List<string> m_BagData { get; private set; } //背包数据
        public static List<BookItemData> m_BookData { get; private set; } //书籍数据
        public static List<BookItemData> m_PhotoData { get; private set; } //照片数据
        public static bool ServerBackInfo = false;
        public static bool IsShowAd = true;
        public static int BaseLuckyCount = 0;
        /// <summary>
        /// When set, chapter save names get a "Review_" prefix, LastMission becomes an in-memory
        /// value, and GetAllBadge lists only the in-memory badges.
        /// </summary>
        public static bool IsReview = false;
        /// <summary>
        /// Backs LastMission while IsReview is set. It is never saved, so it is 0 at each program
        /// start until assigned.
        /// </summary>
        static int reviewMission = 0;
        public static bool IsDubug = false;
        #endregion


        /// <summary>
        /// Counts attackTimer down by frame time and runs LuckyModel.FunUpdate when it reaches
        /// zero, then rearms it at one second. The call therefore repeats about once a second for
        /// as long as something calls Update every frame.
        /// </summary>
        public void Update()
        {
            if (attackTimer > 0)
            {
                attackTimer -= Time.deltaTime;
            }

            // Clamping an overshoot to exactly 0 lets the equality test below match. Example: with
            // 0.3 left and a 0.5 s frame, the timer drops to -0.2, is set to 0 and fires in the
            // same call.
            if (attackTimer < 0)
            {
                attackTimer = 0;
            }

            if (attackTimer == 0)
            {
                LuckyModel.FunUpdate();
                attackTimer = 1;
            }
        }

        #region Init
        /// <summary>
        /// Order matters: settings load first, then the asset-bundle tables and the badge, book and
        /// photo saves, and TipManager last. m_MissionAllDic is created here; InitMissionData
        /// clears it, and GetData_Original2 builds its cache only once it exists.
        /// </summary>
        public static void Init()
        {
            IsDubug = false;
            BaseLuckyCount = 5;
            m_MissionAllDic = new Dictionary<string, string>();
            InitSetting();

            InitConfigData();

            TipManager.Instance.Init("TipConfig", "Tipsword", "RENRINEX_GameTips");

        }

        /// <summary>
        /// Reads the settings save. Any exception while reading or parsing is logged and shown as
        /// floating text, and settings start empty. That empty dictionary stays in memory, so the
        /// next SaveSetting writes a save holding only keys set from then on.
        /// </summary>
        static void InitSetting()
        {
            SerializationDictionary<string, string> setting = null;
            try
            {
                setting = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("RENRINEX_Setting"));
            }
            catch (System.Exception e)
            {
                Debug.LogError("设置存档损坏！" + e.ToString());
                UIRoot.Instance.ShowFloatingText("设置存档损坏！");
            }

            if (setting == null)
            {
                m_SettingDic = new Dictionary<string, string>();
            }
            else
            {
                m_SettingDic = setting.ToDictionary();
            }
        }

        /// <summary>
        /// Loads the bag item, chat, role, role-click and skip-gold tables from the
        /// renrinex_gamedatas asset bundle, then the badge, book and photo saves. The asset reads
        /// have no fallback here; the three saves fall back to empty collections when reading or
        /// parsing fails.
        /// </summary>
        static void InitConfigData()
        {
            BagData data = JsonUtility.FromJson<BagData>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.renrinex_gamedatas, "BagItem").text);
            m_BagItemDic = new Dictionary<string, BagInfo>();
            // Items are keyed by Name. Dictionary.Add throws ArgumentException on a repeated name,
            // which ends Init.
            for (int i = 0; i < data.bagItem.Length; i++)
            {
                if (data.bagItem[i].Name.IsNull() == false)
                {
                    m_BagItemDic.Add(data.bagItem[i].Name, data.bagItem[i]);
                }
            }

            m_ChatParagraphDic = new Dictionary<string, ChatDataItem>();
            m_ChatManDic = new Dictionary<string, string>();
            ChatData chatData = JsonUtility.FromJson<ChatData>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.renrinex_gamedatas, "ChatData").text);

            for (int i = 0; i < chatData.chatData.Length; i++)
            {
                // Rows with an empty ID are skipped. A repeated ID makes Add throw; the catch logs
                // that ID and rethrows, so one duplicate stops the whole table load.
                if (chatData.chatData[i].ID.Length > 0)
                {
                    try
                    {
                        if (chatData.chatData[i].ID.IsNull() == false)
                        {
                            m_ChatParagraphDic.Add(chatData.chatData[i].ID, chatData.chatData[i]);
                        }
                    }
                    catch (System.Exception)
                    {
                        Debug.LogError("ChatIDs:" + chatData.chatData[i].ID);
                        throw;
                    }
                }
            }

            RoleData roleData = JsonUtility.FromJson<RoleData>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.renrinex_gamedatas, "RoleData").text);

            // A failed role table is only logged and leaves roleData null.
            if (roleData != null)
            {
                roleData.Init();
                Instance.roleData = roleData;
            }
            else
            {
                Instance.roleData = null;
                Debug.LogError("初始角色失败");
            }

            SerializationDictionary<string, string> badge = null;
            try
            {
                badge = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile("RENRINEX_Badge"));
            }
            catch (System.Exception e)
            {
                Debug.LogError("徽章信息错误！" + e.ToString());
            }

            // When the badge save could not be read or parsed, badges start as an empty set
            // instead of raising an error.
            if (badge == null)
            {
                m_BadgeData = new Dictionary<string, string>();
            }
            else
            {
                m_BadgeData = badge.ToDictionary();
            }

            //roleClickSay
            RoleClickSay roleClickSay = JsonUtility.FromJson<RoleClickSay>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.renrinex_gamedatas, "RoleClickSay").text);
            // On failure only a log is written, and m_RoleClicSay keeps its earlier value.
            if (roleClickSay != null)
            {
                m_RoleClicSay = roleClickSay;
            }
            else
            {
                Debug.LogError("初始 RoleClickSay 失败");
            }


            //skipgold
            SkipGold skipGold = JsonUtility.FromJson<SkipGold>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.renrinex_gamedatas, "SkipGold").text);
            // As with the role-click table, a failure keeps the earlier m_SkipGold.
            // GetSkipGoldByID then returns 10 while it is null.
            if (skipGold != null)
            {
                m_SkipGold = skipGold;
            }
            else
            {
                Debug.LogError("初始 SkipGold.json 失败");
            }

            #region Diary

            SerializationList<BookItemData> books = null;
            // Read failures for books and photos are swallowed without a log. The list then starts
            // empty, and the next add or save call overwrites that save with it.
            try
            {
                books = JsonUtility.FromJson<SerializationList<BookItemData>>(FileManager.ReadFile("RENRINEX_GetBook"));
            }
            catch (System.Exception)
            {
            }

            if (books != null)
            {
                m_BookData = books.ToList();
            }
            else
            {
                m_BookData = new List<BookItemData>();
            }

            SerializationList<BookItemData> photos = null;
            try
            {
                photos = JsonUtility.FromJson<SerializationList<BookItemData>>(FileManager.ReadFile("RENRINEX_GetPhoto"));
            }
            catch (System.Exception)
            {
            }
            if (photos != null)
            {
                m_PhotoData = photos.ToList();
            }
            else
            {
                m_PhotoData = new List<BookItemData>();
            }

            #endregion
        }

        /// <summary>
        /// Current chapter and bag save names, both set by GetMissionDatas and empty until then.
        /// SaveData checks the chapter name before it writes.
        /// </summary>
        static string m_MissionFileName = "";
        static string m_MissionGlobalName = "";
        static string m_BagFileName = "";
        /// <summary>
        /// Number used in every chapter key prefix, "M" + index + "_", by SaveData and GetData.
        /// </summary>
        static int m_MissionIndex = 0;
        /// <summary>
        /// The file level is fixed at 1. Example: MissionIndex 3 gives "RENRINEX_1_Mission3" and
        /// "RENRINEX_1_Mission3_Bag", with "Review_" added in front during review. The bag is loaded
        /// before the mission data.
        /// </summary>
        public static void GetMissionDatas(int MissionIndex)
        {
            m_MissionIndex = MissionIndex;

            DataMgr.MissionIndex = MissionIndex;

            int Level = 1;
            NormalName = "RENRINEX_" + Level.ToString() + "_Mission";
            if (IsReview)
            {
                NormalName = "Review_" + NormalName;
            }
            m_MissionFileName = NormalName + MissionIndex;
            m_BagFileName = NormalName + MissionIndex + "_Bag";

            // The bag loads after the names are set because InitBagData reads m_BagFileName.
            // InitMissionData reads NormalName and LastMission; in review mode, with reviewMission
            // still 0, it reads only Review_RENRINEX_1_Mission0.
            InitBagData();
            InitMissionData();
        }

        /// <summary>
        /// Deletes the files GetMissionDatas saves outside review, e.g. "RENRINEX_1_Mission3" and
        /// "RENRINEX_1_Mission3_Bag".
        /// </summary>
        public static void ClearMissionDatas(int MissionIndex)
        {
            string key = "RENRINEX_1_Mission" + MissionIndex;
            // These locals hide the static names of the same spelling, so the current chapter's
            // save names stay as they were. In-memory chapter data is kept too; only the
            // all-chapter cache is dropped, so GetData_Original2 rereads from disk.
            string m_MissionFileName = key;
            string m_BagFileName = key + "_Bag";
            FileManager.DeleteFile(m_MissionFileName);
            FileManager.DeleteFile(m_BagFileName);
            m_MissionSavedDic = null;
        }

        #endregion

        #region Fun
        //获取背包道具
        public static ItemInfo GetItemInfo(string ItemName)
        {
            BagInfo bagInfo;
            // Looks the name up in the bag item table, which needs Init to have run. Each hit
            // builds a new ItemInfo, and an unknown name gives null after a warning.
            if (m_BagItemDic.TryGetValue(ItemName, out bagInfo))
            {
                int type = 0;
                int.TryParse(bagInfo.Type, out type);
                return new ItemInfo(bagInfo);
            }
            Debug.LogWarning("没有道具: " + ItemName + " 的信息");
            return null;
        }
        /// <summary>
        /// Loads the settings save on first use, then returns the stored string, or defaultValue
        /// when the key is absent. The int properties below call this overload with a string
        /// default and parse with int.Parse, which throws FormatException if a stored value is not
        /// a whole number.
        /// </summary>
        public static string GetSetttingData(string Key, string defaultValue = "")
        {
            if (m_SettingDic == null)
            {
                InitSetting();
            }

            string value;
            if (m_SettingDic.TryGetValue(Key, out value))
            {
                return value;
            }
            return defaultValue;
        }

        /// <summary>
        /// A stored value that does not parse gives 0, while an absent key gives defaultValue. With
        /// defaultValue 5, stored "abc" returns 0 and a missing key returns 5.
        /// </summary>
        public static int GetSetttingData(string Key, int defaultValue = 0)
        {
            if (m_SettingDic == null)
            {
                InitSetting();
            }

            string value;
            if (m_SettingDic.TryGetValue(Key, out value))
            {
                int result = 0;
                int.TryParse(value, out result);
                return result;
            }

            return defaultValue;
        }

        /// <summary>
        /// Any non-empty stored value counts as true, so stored "False" or "0" still returns true.
        /// Only an empty string gives false, and an absent key gives defaultValue.
        /// </summary>
        public static bool GetSetttingData(string Key, bool defaultValue = false)
        {
            if (m_SettingDic == null)
            {
                InitSetting();
            }

            string value;
            if (m_SettingDic.TryGetValue(Key, out value))
            {
                return string.IsNullOrEmpty(value) ? false : true;
            }

            return defaultValue;
        }

        /// <summary>
        /// Updates or adds the key, then rewrites the whole settings save as JSON. Every property
        /// setter below therefore costs one full write.
        /// </summary>
        public static void SaveSetting(string Key, string Value)
        {
            if (m_SettingDic == null)
            {
                InitSetting();
            }

            if (m_SettingDic.ContainsKey(Key))
            {
                m_SettingDic[Key] = Value;
            }
            else
            {
                m_SettingDic.Add(Key, Value);
            }

            SerializationDictionary<string, string> objectData = new SerializationDictionary<string, string>(m_SettingDic);
            string JsonStr = JsonUtility.ToJson(objectData);

            FileManager.WriteFile("RENRINEX_Setting", JsonStr);
        }
        /// <summary>
        /// Reads the bag save named by m_BagFileName, so GetMissionDatas must set that name first.
        /// A failed read or parse is logged and shown, and the bag starts empty.
        /// </summary>
        public static void InitBagData()
        {
            SerializationList<string> bagData = null;
            try
            {
                bagData = JsonUtility.FromJson<SerializationList<string>>(FileManager.ReadFile(m_BagFileName));
            }
            catch (System.Exception e)
            {
                Debug.LogError("道具存档信息损坏！" + e.ToString());
                UIRoot.Instance.ShowFloatingText("道具存档信息损坏！");
            }

            if (bagData == null)
            {
                m_BagData = new List<string>();
            }
            else
            {
                m_BagData = bagData.ToList();
            }
        }
        /// <summary>
        /// Appends without a duplicate check, so the same key can be held more than once. The whole
        /// list is then written to the current bag save.
        /// </summary>
        public static void SaveGetBagData(string Key)
        {
            m_BagData.Add(Key);

            SerializationList<string> bagData = new SerializationList<string>(m_BagData);
            string JsonStr = JsonUtility.ToJson(bagData);

            FileManager.WriteFile(m_BagFileName, JsonStr);
        }

        /// <summary>
        /// List.Remove drops only the first match: a bag of "Key", "Key" becomes "Key". A key that
        /// is not held changes nothing, but the save is still rewritten.
        /// </summary>
        public static void SaveUseBagData(string Key)
        {
            m_BagData.Remove(Key);

            SerializationList<string> bagData = new SerializationList<string>(m_BagData);
            string JsonStr = JsonUtility.ToJson(bagData);

            FileManager.WriteFile(m_BagFileName, JsonStr);
        }
        /// <summary>
        /// Loads chapter files 0 through LastMission and merges them into m_MissionAllDic. Only the
        /// last file loaded becomes m_MissionDic, the dictionary SaveData writes. Example:
        /// LastMission = 2 reads RENRINEX_1_Mission0, 1 and 2, and m_MissionDic holds Mission2's data.
        /// </summary>
        public static void InitMissionData()
        {
            // Clearing first keeps entries from an earlier load out of the merge. m_MissionAllDic
            // must already exist, which Init provides.
            m_MissionAllDic.Clear();
            // Saves 0 through LastMission inclusive are read, so LastMission 0 still reads one
            // save.
            int num = 1 + LastMission;

            for (int i = 0; i < num; i++)
            {
                Dictionary<string, string> MissionDic = new Dictionary<string, string>();
                SerializationDictionary<string, string> MissionData = null;
                try
                {
                    MissionData = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(NormalName + i));
                }
                catch (System.Exception e)
                {
                    Debug.LogError("关卡存档损坏！" + e.ToString());
                    UIRoot.Instance.ShowFloatingText("关卡存档损坏！");
                }

                // A save that fails to load leaves MissionDic empty. If that is the last one,
                // m_MissionDic starts empty and the next SaveData writes only new entries.
                if (MissionData != null)
                {
                    MissionDic = MissionData.ToDictionary();
                }

                if (i == num - 1)
                {
                    m_MissionDic = MissionDic;
                }

                // Merge copies entries rather than linking the dictionaries, which is why SaveData
                // updates m_MissionDic and m_MissionAllDic separately.
                Merge(m_MissionAllDic, MissionDic, NormalName + i);
            }
        }

        static Dictionary<string, string> m_MissionSavedDic = null;

        /// <summary>
        /// Builds a fresh cache instead of clearing a shared dictionary, and leaves m_MissionDic
        /// alone.
        /// </summary>
        static void InitAllMisionData()
        {
            m_MissionSavedDic = new Dictionary<string, string>();
            MissionName name = MissionName.Mission0;
            // One save per MissionName member: with eight members it reads RENRINEX_1_Mission0
            // through RENRINEX_1_Mission7.
            int num = System.Enum.GetNames(name.GetType()).Length;

            for (int i = 0; i < num; i++)
            {
                string normalName = "RENRINEX_1_Mission";
                Dictionary<string, string> MissionDic = new Dictionary<string, string>();
                SerializationDictionary<string, string> MissionData = null;
                try
                {
                    MissionData = JsonUtility.FromJson<SerializationDictionary<string, string>>(FileManager.ReadFile(normalName + i));
                }
                catch (System.Exception e)
                {
                    Debug.LogError("关卡存档损坏！" + e.ToString());
                    UIRoot.Instance.ShowFloatingText("关卡存档损坏！");
                }

                if (MissionData != null)
                {
                    MissionDic = MissionData.ToDictionary();
                }

                Merge(m_MissionSavedDic, MissionDic, normalName + i);
            }
        }

        /// <summary>
        /// Copies entries from second into first. Keys that first already has keep their values,
        /// and each clash is logged with the source name str. Example: first {A:1} and second {A:2,
        /// B:3} give {A:1, B:3} and one log for A. A null on either side makes the call do nothing.
        /// </summary>
        public static void Merge(Dictionary<string, string> first, Dictionary<string, string> second, string str)
        {
            if (second == null || first == null)
            {
                return;
            }

            foreach (KeyValuePair<string, string> my in second)
            {
                if (!first.ContainsKey(my.Key))
                {
                    first.Add(my.Key, my.Value);
                }
                else
                {
                    Debug.LogError("重复的关卡数据 " + str + " Key:" + my.Key + " Value:" + my.Value);
                }
            }
        }

        /// <summary>
        /// Does nothing until a chapter dictionary exists and GetMissionDatas has set the chapter
        /// save name. Keys are stored as "M" + m_MissionIndex + "_" + Key, so with index 2, "Door"
        /// becomes "M2_Door". The entry goes into both dictionaries, but only the current chapter's
        /// dictionary is written to disk; then the cache is dropped and role bubbles are told to
        /// refresh.
        /// </summary>
        public static void SaveData(string Key, string Value)
        {
            if (m_MissionDic != null && m_MissionFileName.IsNull() == false)
            {
                // The raw key "EndPuzzle" also marks a setting named by LastMission, not by
                // m_MissionIndex. With LastMission 3 it stores "EndPuzzle3" = "1" in settings.
                if (Key == "EndPuzzle")
                {
                    SaveSetting("EndPuzzle" + LastMission, 1.ToString());
                }

                // The tip check and the analytics call get the key without the chapter prefix.
                TipManager.Instance.CheckNeedSkipTip(Key);
                string Key2 = "M" + m_MissionIndex + "_" + Key;
                if (m_MissionDic.ContainsKey(Key2))
                {
                    m_MissionDic[Key2] = Value;
                }
                else
                {
                    m_MissionDic.Add(Key2, Value);
                }

                if (m_MissionAllDic.ContainsKey(Key2))
                {
                    m_MissionAllDic[Key2] = Value;
                }
                else
                {
                    m_MissionAllDic.Add(Key2, Value);
                }



                GameAnalysis.SetHXPoint(Key, m_MissionIndex);
                SerializationDictionary<string, string> objectData = new SerializationDictionary<string, string>(m_MissionDic);
                string JsonStr = JsonUtility.ToJson(objectData);

                FileManager.WriteFile(m_MissionFileName, JsonStr);
                // Dropping the cache makes the next GetData_Original2 reread every chapter save,
                // so it sees this write.
                m_MissionSavedDic = null;

                NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshRoleBubble, null);
            }
        }

        /// <summary>
        /// Uses the same storage steps as SaveData, but with the key as given and without the
        /// end-puzzle setting, tip check, analytics or refresh notice.
        /// </summary>
        public static void SaveData_Original(string Key, string Value)
        {
            if (m_MissionDic != null && m_MissionFileName.IsNull() == false)
            {
                string Key2 = Key;
                if (m_MissionDic.ContainsKey(Key2))
                {
                    m_MissionDic[Key2] = Value;
                }
                else
                {
                    m_MissionDic.Add(Key2, Value);
                }

                if (m_MissionAllDic.ContainsKey(Key2))
                {
                    m_MissionAllDic[Key2] = Value;
                }
                else
                {
                    m_MissionAllDic.Add(Key2, Value);
                }

                SerializationDictionary<string, string> objectData = new SerializationDictionary<string, string>(m_MissionDic);
                string JsonStr = JsonUtility.ToJson(objectData);

                FileManager.WriteFile(m_MissionFileName, JsonStr);
                m_MissionSavedDic = null;
            }
        }

        /// <summary>
        /// Looks the key up in the current chapter's "M" + index + "_" form in the merged
        /// dictionary, so it finds a value from any loaded chapter save whose prefix matches.
        /// Returns DefaultValue before Init or when the key is absent.
        /// </summary>
        public static string GetData(string Key, string DefaultValue = "")
        {
            string value;
            string Key2 = "M" + m_MissionIndex + "_" + Key;
            if (m_MissionAllDic != null && m_MissionAllDic.TryGetValue(Key2, out value))
            {
                return value;
            }
            return DefaultValue;
        }

        /// <summary>
        /// Uses the key exactly as given, with no chapter prefix. Only the value "1" is true;
        /// "true", "2" and an absent key all give false.
        /// </summary>
        public static bool GetData_Original(string Key)
        {
            string value;
            string Key2 = Key;
            if (m_MissionAllDic != null && m_MissionAllDic != null && m_MissionAllDic.TryGetValue(Key2, out value))
            {
                var result = false;
                if (!string.IsNullOrEmpty(value))
                {
                    result = (value == "1");
                }
                return result;
            }
            return false;
        }

        /// <summary>
        /// Reads every chapter from disk, using the non-review "RENRINEX_1_Mission" names, and
        /// keeps the result until the next chapter save or clear.
        /// </summary>
        public static bool GetData_Original2(string Key)
        {
            string value;
            string Key2 = Key;
            if (m_MissionAllDic != null && m_MissionSavedDic == null)
            {
                // The reload runs only when m_MissionAllDic already exists, meaning after Init,
                // and only when no loaded copy is held.
                InitAllMisionData();
            }

            // As in GetData_Original, only a stored "1" reads as true.
            if (m_MissionSavedDic != null && m_MissionSavedDic.TryGetValue(Key2, out value))
            {
                var result = false;
                if (!string.IsNullOrEmpty(value))
                {
                    result = (value == "1");
                }
                return result;
            }
            return false;
        }

        /// <summary>
        /// Records the badge in the in-memory set first, so review play sees it even when the saved
        /// set is missing. The saved set gets "1" only for a new room ID, but the badge save is
        /// rewritten on every call.
        /// </summary>
        public static void SaveBadge(string roomID)
        {
            SaveBadgeTemp(roomID);

            if (m_BadgeData == null)
            {
                Debug.LogError("m_BadgeData is NULL!");
                return;
            }

            if (!m_BadgeData.ContainsKey(roomID))
            {
                m_BadgeData.Add(roomID, 1.ToString());
            }

            SerializationDictionary<string, string> objectData =
                new SerializationDictionary<string, string>(m_BadgeData);
            string JsonStr = JsonUtility.ToJson(objectData);
            FileManager.WriteFile("RENRINEX_Badge", JsonStr);
        }

        /// <summary>
        /// Checks only the saved set, not the in-memory one, and treats any non-empty value as
        /// owned.
        /// </summary>
        public static bool HaveBadge(string roomID)
        {
            if (m_BadgeData == null)
            {
                Debug.LogError("m_BadgeData is NULL!");
                return false;
            }

            string value;
            if (m_BadgeData.TryGetValue(roomID, out value))
            {
                if (string.IsNullOrEmpty(value))
                {
                    return false;
                }
                return true;

            }

            return false;
        }

        /// <summary>
        /// Returns a new list of keys on each call, so callers can change it without touching
        /// either badge set.
        /// </summary>
        public static List<string> GetAllBadge()
        {
            List<string> keyList = null;
            if (IsReview)
            {
                keyList = m_BadgeDataTemp.Keys.ToList();
            }
            else
                keyList = m_BadgeData.Keys.ToList();

            return keyList;
        }

        static void SaveBadgeTemp(string roomID)
        {
            if (m_BadgeDataTemp == null)
            {
                Debug.LogError("m_BadgeData is NULL!");
                return;
            }

            if (!m_BadgeDataTemp.ContainsKey(roomID))
            {
                m_BadgeDataTemp.Add(roomID, 1.ToString());
            }

        }

        /// <summary>
        /// Empties only the in-memory set; saved badges stay.
        /// </summary>
        public static void ClearBadge()
        {
            m_BadgeDataTemp.Clear();
        }

        /// <summary>
        /// Needs roleData from a successful Init. Returns the matching role's NameID, or an empty
        /// string when no role matches.
        /// </summary>
        public string GetRoleNameByID(string RoleID)
        {
            RoleInfo role = roleData.GetRoleById(RoleID);
            if (role != null)
            {
                return role.NameID;
            }
            return "";
        }
        #endregion

        #region 游戏属性1

        #region 属性

        /// <summary>
        /// Kept as a string in settings. Reading parses it with int.Parse; writing saves settings
        /// and then sends RefreshGlod so views can redraw.
        /// </summary>
        public static int Gold
        {
            get { return int.Parse(GetSetttingData("Gold", "0")); }
            set
            {
                SaveSetting("Gold", value.ToString());

                //通知UI刷新
                NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshGlod, null);
            }
        }

        /// <summary>
        /// Stored as "1" or "0". Only "1" reads as true, and an absent key reads as false.
        /// </summary>
        public static bool IsBuyAd
        {
            get
            {
                if (GetSetttingData("BuyItem", "0") == "1")
                    return true;
                return false;
            }
            set
            {
                SaveSetting("BuyItem", value ? "1" : "0");
            }

        }
        /// <summary>
        /// 好评
        /// </summary>
        public static bool IsAppraise
        {
            // bool.ToString gives "True" or "False", and this case-sensitive comparison expects
            // exactly that form; the other bool properties follow the same rule.
            get
            {
                if (GetSetttingData("Appraise", "False") == "True")
                    return true;
                return false;
            }
            set
            {
                SaveSetting("Appraise", value.ToString());
            }
        }

        /// <summary>
        /// Unlike the other flags, this one defaults to true, so sound stays on until "False" or
        /// any other value is stored.
        /// </summary>
        public static bool IsOpenSound
        {
            get
            {
                if (GetSetttingData("OpenSound", "True") == "True")
                    return true;
                return false;
            }
            set
            {
                SaveSetting("OpenSound", value.ToString());
            }
        }

        public static bool IsPrivacyOk
        {
            get
            {
                if (GetSetttingData("IsPrivacyOk", "False") == "True")
                    return true;
                return false;
            }
            set
            {
                SaveSetting("IsPrivacyOk", value.ToString());
            }
        }

        /// <summary>
        /// Returns -1 while no language has been saved.
        /// </summary>
        public static int Language
        {
            get { return int.Parse(GetSetttingData("Language", "-1")); }
            set { SaveSetting("Language", value.ToString()); }
        }

        public static bool IsGuidOK
        {
            get
            {
                if (GetSetttingData("IsGuidOK", "False") == "True")
                    return true;
                return false;
            }
            set
            {
                SaveSetting("IsGuidOK", value.ToString());
            }
        }

        public static int FreeAdCount//框架不需要知道，存给游戏处理
        {
            get { return int.Parse(GetSetttingData("FreeAdCount", "0")); }
            set { SaveSetting("FreeAdCount", value.ToString()); }
        }

        /// <summary>
        /// When EVVANOR.Tools.IsGooglePlayOrIOS returns true, the free count becomes 999 and
        /// TTAdLockCount is reset to 0. Otherwise the count becomes 10 and TTAdLockCount is left as
        /// it was. Each assignment is a separate settings write.
        /// </summary>
        public static void ResetFreeAdCount()
        {
            if (EVVANOR.Tools.IsGooglePlayOrIOS())
            {
                FreeAdCount = 999;
                TTAdLockCount = 0;
            }
            else
            {
                FreeAdCount = 10;
            }
        }

        public static int TTAdLockCount//框架不需要知道，存给游戏处理
        {
            get { return int.Parse(GetSetttingData("TTAdLockCount", "0")); }
            set { SaveSetting("TTAdLockCount", value.ToString()); }
        }

        public static int TTAdLockCountResetTime//框架不需要知道，存给游戏处理
        {
            get { return int.Parse(GetSetttingData("TTAdLockCountResetTime", "0")); }
            set { SaveSetting("TTAdLockCountResetTime", value.ToString()); }
        }

        public static int LastWatchAdTime//框架不需要知道，存给游戏处理
        {
            get { return int.Parse(GetSetttingData("LastWatchAdTime", "0")); }
            set { SaveSetting("LastWatchAdTime", value.ToString()); }
        }

        public static int LuckyCount//框架不需要知道，存给游戏处理
        {
            get
            {
                return int.Parse(GetSetttingData("LuckyCount", "0"));
            }
            set
            {
                SaveSetting("LuckyCount", value.ToString());
            }
        }
        public static int LuckyTime//框架不需要知道，存给游戏处理
        {
            get
            {
                return int.Parse(GetSetttingData("LuckyTime", "0"));

            }
            set
            {
                SaveSetting("LuckyTime", value.ToString());
            }
        }
        public static int LuckyDoubleBuyTime//框架不需要知道，存给游戏处理
        {
            get
            {
                return int.Parse(GetSetttingData("LuckyDoubleBuyTime", "0"));

            }
            set
            {
                SaveSetting("LuckyDoubleBuyTime", value.ToString());
            }
        }

        /// <summary>
        /// In review mode this reads and writes reviewMission in memory only, so review play never
        /// changes the saved value; outside review it is a setting defaulting to 0.
        /// InitMissionData, the EndPuzzle setting and RoleClickSay all depend on it.
        /// </summary>
        public static int LastMission
        {
            get
            {
                if (IsReview)
                    return reviewMission;
                else
                    return int.Parse(GetSetttingData("LastMission", "0"));
            }
            set
            {
                if (IsReview)
                    reviewMission = value;
                else
                    SaveSetting("LastMission", value.ToString());
            }
        }


        #endregion
        #endregion

        #region Diary
        /// <summary>
        /// Each dot setter saves its count and then sends RefreshRedIcon.
        /// </summary>
        public static int AchievementDot
        {
            get
            {
                return int.Parse(GetSetttingData("AchievementDot", "0"));
            }
            set
            {
                SaveSetting("AchievementDot", value.ToString());
                NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshRedIcon, null);
            }
        }

        public static int PhotoDot
        {
            get
            {
                return int.Parse(GetSetttingData("PhotoDot", "0"));
            }
            set
            {
                SaveSetting("PhotoDot", value.ToString());
                NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshRedIcon, null);
            }
        }
        public static int DiaryDot
        {
            get
            {
                return int.Parse(GetSetttingData("DiaryDot", "0"));
            }
            set
            {
                SaveSetting("DiaryDot", value.ToString());
                NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshRedIcon, null);
            }
        }

        /// <summary>
        /// Sums the three counts, each read from settings at call time; counts of 2, 0 and 3 return
        /// 5.
        /// </summary>
        public static int DotCount()
        {
            return AchievementDot + PhotoDot + DiaryDot;
        }

        #endregion

        #region skipGold
        /// <summary>
        /// Falls back to 10, with an error log, while the skip-gold table is missing.
        /// </summary>
        public static int GetSkipGoldByID(string skipID)
        {
            if (m_SkipGold != null)
            {
                return m_SkipGold.GetSkipGoldByID(skipID);
            }
            else
            {
                Debug.LogError("m_SkipGold is NULL");
                return 10;
            }

        }

        #endregion

        #region 书画

        /// <summary>
        /// Returns the live list, not a copy, so a caller's edits reach the save only when an add
        /// or save call next writes the list.
        /// </summary>
        public static List<BookItemData> GetBooks()
        {
            return m_BookData;
        }

        /// <summary>
        /// Marks the book owned with its tip flag set, adding an entry for a new name or updating
        /// the existing one, then saves the whole list. Both branches add one to DiaryDot and show
        /// the A2 top tip, so adding an owned book again still raises the count.
        /// </summary>
        public static void AddBook(string name)
        {
            var item = GetBookByName(name);
            if (item == null)
            {
                BookItemData info = new BookItemData();
                info.Name = name;
                info.IsGet = 1;
                info.WatchTip = 1;

                m_BookData.Add(info);

                SerializationList<BookItemData> BookData = new SerializationList<BookItemData>(m_BookData);
                string JsonStr = JsonUtility.ToJson(BookData);

                FileManager.WriteFile("RENRINEX_GetBook", JsonStr);

                DiaryDot += 1;

                string campName = LanguageManager.GetText("A2");

                AchievementMgr.Instance.ShowTopTip(campName);
            }
            else
            {
                item.Name = name;
                item.IsGet = 1;
                item.WatchTip = 1;
                SerializationList<BookItemData> BookData = new SerializationList<BookItemData>(m_BookData);
                string JsonStr = JsonUtility.ToJson(BookData);

                FileManager.WriteFile("RENRINEX_GetBook", JsonStr);

                DiaryDot+=1;
                string campName = LanguageManager.GetText("A2");

                AchievementMgr.Instance.ShowTopTip(campName);
            }

            // The achievement fires on every call while exactly 7 books are owned.
            CheckGetAllBook();

        }

        /// <summary>
        /// Counts the owned photos. The achievement fires each time the count is exactly 5.
        /// </summary>
        static void CheckGetAllPhoto()
        {
            if (GetPhotos().FindAll(p => p.IsGet > 0).Count == 5)
            {
                AchievementMgr.Instance.ShowAchievement("113");
            }
        }

        /// <summary>
        /// Counts owned entries in the live book list. The test is for exactly 7, so an eighth
        /// owned book stops it from firing.
        /// </summary>
        static void CheckGetAllBook()
        {
            if(GetBooks().FindAll(b => b.IsGet > 0).Count == 7)
            {
                AchievementMgr.Instance.ShowAchievement("112");
            }
        }

        /// <summary>
        /// Records a book as not owned with the given WatchTip and saves the list. For a name
        /// already present it sets IsGet back to 0, so a book added earlier reads as not owned
        /// afterwards. No dot or tip is shown.
        /// </summary>
        public static void SaveBook(string name, int WatchTip = 0)
        {
            var item = GetBookByName(name);
            if (item == null)
            {
                BookItemData info = new BookItemData();
                info.Name = name;
                info.IsGet = 0;
                info.WatchTip = WatchTip;

                m_BookData.Add(info);

                SerializationList<BookItemData> BookData = new SerializationList<BookItemData>(m_BookData);
                string JsonStr = JsonUtility.ToJson(BookData);

                FileManager.WriteFile("RENRINEX_GetBook", JsonStr);
            }
            else
            {
                item.Name = name;
                item.IsGet = 0;
                item.WatchTip = WatchTip;
                SerializationList<BookItemData> BookData = new SerializationList<BookItemData>(m_BookData);
                string JsonStr = JsonUtility.ToJson(BookData);

                FileManager.WriteFile("RENRINEX_GetBook", JsonStr);
            }
        }

        /// <summary>
        /// Needs both a name match and IsGet above 0, so an entry created only by SaveBook is not
        /// owned.
        /// </summary>
        public static bool HaveBookByName(string name)
        {
            for (int i = 0; i < m_BookData.Count; i++)
            {
                if (m_BookData[i].Name == name && m_BookData[i].IsGet > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the first entry with this name as the live object, so changing it edits
        /// m_BookData without saving.
        /// </summary>
        public static BookItemData GetBookByName(string name)
        {
            for (int i = 0; i < m_BookData.Count; i++)
            {
                if (m_BookData[i].Name == name)
                {
                    return m_BookData[i];
                }
            }

            return null;
        }
        #endregion

        #region 照片

        public static List<BookItemData> GetPhotos()
        {
            return m_PhotoData;
        }

        /// <summary>
        /// Follows the same steps as AddBook on the photo list, raising PhotoDot, showing the A3
        /// top tip and then checking the photo achievement.
        /// </summary>
        public static void AddPhoto(string name)
        {
            var item = GetPhotoByName(name);
            if (item == null)
            {
                BookItemData info = new BookItemData();
                info.Name = name;
                info.IsGet = 1;
                info.WatchTip = 1;

                m_PhotoData.Add(info);

                SerializationList<BookItemData> PhotoData = new SerializationList<BookItemData>(m_PhotoData);
                string JsonStr = JsonUtility.ToJson(PhotoData);

                FileManager.WriteFile("RENRINEX_GetPhoto", JsonStr);

                PhotoDot += 1;
                string campName = LanguageManager.GetText("A3");

                AchievementMgr.Instance.ShowTopTip(campName);
            }
            else
            {
                item.Name = name;
                item.IsGet = 1;
                item.WatchTip = 1;
                SerializationList<BookItemData> PhotoData = new SerializationList<BookItemData>(m_PhotoData);
                string JsonStr = JsonUtility.ToJson(PhotoData);

                FileManager.WriteFile("RENRINEX_GetPhoto", JsonStr);

                PhotoDot += 1;
                string campName = LanguageManager.GetText("A3");

                AchievementMgr.Instance.ShowTopTip(campName);
            }

            CheckGetAllPhoto();
        }

        /// <summary>
        /// Works like SaveBook on photos: for a name already present it resets IsGet to 0.
        /// </summary>
        public static void SavePhoto(string name, int WatchTip = 0)
        {
            var item = GetPhotoByName(name);
            if (item == null)
            {
                BookItemData info = new BookItemData();
                info.Name = name;
                info.IsGet = 0;
                info.WatchTip = WatchTip;

                m_PhotoData.Add(info);

                SerializationList<BookItemData> PhotoData = new SerializationList<BookItemData>(m_PhotoData);
                string JsonStr = JsonUtility.ToJson(PhotoData);

                FileManager.WriteFile("RENRINEX_GetPhoto", JsonStr);
            }
            else
            {
                item.Name = name;
                item.IsGet = 0;
                item.WatchTip = WatchTip;
                SerializationList<BookItemData> PhotoData = new SerializationList<BookItemData>(m_PhotoData);
                string JsonStr = JsonUtility.ToJson(PhotoData);

                FileManager.WriteFile("RENRINEX_GetPhoto", JsonStr);
            }
        }

        /// <summary>
        /// Needs a name match with IsGet above 0, as HaveBookByName does for books.
        /// </summary>
        public static bool HavePhotoByName(string name)
        {
            for (int i = 0; i < m_PhotoData.Count; i++)
            {
                if (m_PhotoData[i].Name == name && m_PhotoData[i].IsGet > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns the live entry, as GetBookByName does, or null when no photo has this name.
        /// </summary>
        public static BookItemData GetPhotoByName(string name)
        {
            for (int i = 0; i < m_PhotoData.Count; i++)
            {
                if (m_PhotoData[i].Name == name)
                {
                    return m_PhotoData[i];
                }
            }

            return null;
        }
        #endregion



        /// <summary>
        /// Empties settings in memory only, without writing the save. The dictionary stays non-null
        /// and the save is not reread, so settings read their defaults until the next SaveSetting,
        /// which writes a save holding just that key.
        /// </summary>
        public static void ClearData()
        {
            if (m_SettingDic != null)
            {
                m_SettingDic.Clear();
            }
            m_MissionSavedDic = null;

            TipManager.Instance.Clear();
        }
    }

    /// <summary>
    /// JsonUtility cannot take a bare List as the top-level value, so the list is wrapped in an
    /// object whose serialized field target holds it. The constructor keeps the given list object,
    /// and ToList returns that same object, not a copy.
    /// </summary>
    [System.Serializable]
    public class SerializationList<T>
    {
        [SerializeField]
        List<T> target;

        public List<T> ToList()
        {
            return target;
        }
        public SerializationList(List<T> target)
        {
            this.target = target;
        }
    }

    /// <summary>
    /// JsonUtility does not serialize Dictionary, so the callbacks mirror it into the parallel keys
    /// and values lists. Dictionary.Keys and Values enumerate in the same order, which keeps index
    /// i of each list paired; serializing needs a non-null target.
    /// </summary>
    [System.Serializable]
    public class SerializationDictionary<TKey, TValue> : ISerializationCallbackReceiver
    {
        [SerializeField]
        public List<TKey> keys;
        [SerializeField]
        public List<TValue> values;
        Dictionary<TKey, TValue> target;
        public Dictionary<TKey, TValue> ToDictionary() { return target; }

        public SerializationDictionary(Dictionary<TKey, TValue> target)
        {
            this.target = target;
        }

        public void OnBeforeSerialize()
        {
            keys = new List<TKey>(target.Keys);
            values = new List<TValue>(target.Values);
        }

        /// <summary>
        /// Rebuilds from the shorter list, so 3 keys and 2 values give 2 entries and drop the third
        /// key. A repeated key makes Add throw; the key is logged and the exception rethrown.
        /// </summary>
        public void OnAfterDeserialize()
        {
            var count = System.Math.Min(keys.Count, values.Count);
            target = new Dictionary<TKey, TValue>(count);
            for (var i = 0; i < count; ++i)
            {
                try
                {
                    target.Add(keys[i], values[i]);
                }
                catch (System.Exception)
                {
                    Debug.Log("----------->: " + keys[i]);
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// Wrapper object, because JsonUtility reads only an object at the top level, not a bare array.
    /// </summary>
    [System.Serializable]
    public class ChatData
    {
        public ChatDataItem[] chatData;
    }

    [System.Serializable]
    public class ChatDataItem
    {        
        public string ID;
        public string[] ChatIDS;
        public string[] OverChoose;
        public string[] ChooseLeftTipText;
        public string[] ChooseGetSetItem;
        public string EndGetSetBagItem = "";
        public string AchievementID = "";//成就关键节点数据
    }

    [System.Serializable]
    public class RoleClickSay
    {
        /// <summary>
        /// Scans every entry whose ID starts with the character of LastMission and keeps the last
        /// one whose Condition DataMgr.IsDo accepts. Example: with LastMission 2 and passing
        /// entries "21" and "24", it returns "24". A two-digit LastMission never equals the
        /// one-character prefix, so it yields null.
        /// </summary>
        public RoleClickSayItem GetRoleSayByRoom(string RoomID)
        {
            RoleClickSayItem item = null;
            for (int i = 0; i < roleClickSay.Count; i++)
            {
                if (roleClickSay[i].ID.Substring(0, 1) == GameDataManager.LastMission.ToString())
                {
                    if (DataMgr.IsDo(roleClickSay[i].Condition) == true)
                    {
                        item = roleClickSay[i];
                    }
                }

            }
            return item;

        }

        public List<RoleClickSayItem> roleClickSay;

    }

    [System.Serializable]
    public class RoleClickSayItem
    {
        public string ID;
        public string Condition;
        public string Room2;
        public string Room3;
        public string Room4;
        public string Room5;
        public string Room6;
        public string Room7;
        public string Room8;
    }

    [System.Serializable]
    public class SkipGold
    {
        /// <summary>
        /// Returns Gold from the first entry with this SkipID, or 10 when none matches.
        /// int.TryParse sets value to 0 on failure, so a Gold that does not parse gives 0, not 10.
        /// </summary>
        public int GetSkipGoldByID(string skipID)
        {
            for (int i = 0; i < skipGold.Count; i++)
            {
                if (skipGold[i].SkipID == skipID)
                {
                    int value = 10;
                    int.TryParse(skipGold[i].Gold, out value);
                    return value;
                }

            }
            return 10;
        }
        public List<SkipGoldItem> skipGold;

    }

    [System.Serializable]
    public class SkipGoldItem
    {
        public string SkipID;
        public string Gold;
    }
}
