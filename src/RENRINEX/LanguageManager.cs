/*
 * Holds the localized strings for the chosen language. Init picks a language code once and stores
 * it in GameDataManager.Language. GetLanguageInfo then fills one text table from the LanguageText
 * asset and then the ChatTexts asset, taking the column that matches that code. It also records
 * each chat line's role in GameDataManager.m_ChatManDic. Lookups through GetText and GetText1
 * return the id itself when no text is found, and calling GetLanguageInfo again after changing the
 * code rebuilds the tables.
 */
using EVVANOR;
using System.Collections.Generic;
using UnityEngine;

namespace RENRINEX
{
    public class LanguageManager
    {
        private static LanguageManager m_Instance;
        public static LanguageManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new LanguageManager();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Keyed by ID; LanguageText rows use the indexer, so a repeated ID keeps the last row,
        /// while chat rows use Add and must not repeat any ID already present from either asset.
        /// </summary>
        Dictionary<string, TextsData> m_TextDic = new Dictionary<string, TextsData>();
        Dictionary<string, string> m_SpriteDic = new Dictionary<string, string>();

        public void Init()
        {
            // -1 means no language stored yet; non-Google-Play channels get 1, the others follow
            // the system language, and later runs keep the stored value.
            if (GameDataManager.Language == -1)
            {
                if (Tools.GetChannelID() != EVVANOR.ChannelID.C_GooglePlay)
                {
                    GameDataManager.Language = 1;
                }
                else
                {
                    GameDataManager.Language = GetNowLanguage();
                }
            }
            GetLanguageInfo();

        }

        public void GetLanguageInfo()
        {
            m_SpriteDic.Clear();
            m_TextDic.Clear();

            // Cleared together with the text table because AnalysisData adds to it with Add, which
            // would throw on keys left from an earlier load.
            GameDataManager.m_ChatManDic.Clear();

            // Needs the gamedatas bundle to be loaded already; GameManager only calls Init after
            // all bundles have finished.
            LanguageData languageData = JsonUtility.FromJson<LanguageData>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.renrinex_gamedatas, "LanguageText").text);
            for (int i = 0; i < languageData.languageText.Length; i++)
            {
                string text = "";
                // The code picks a column, e.g. 6 reads Ja and 2 reads En; any code outside 1 to 7
                // falls back to En.
                switch (GameDataManager.Language)
                {
                    case 1:
                        text = languageData.languageText[i].Ch;
                        break;
                    case 2:
                        text = languageData.languageText[i].En;
                        break;
                    case 3:
                        text = languageData.languageText[i].Ge;
                        break;
                    case 4:
                        text = languageData.languageText[i].Ru;
                        break;
                    case 5:
                        text = languageData.languageText[i].Fr;
                        break;
                    case 6:
                        text = languageData.languageText[i].Ja;
                        break;
                    case 7:
                        text = languageData.languageText[i].Rok;
                        break;
                    default:
                        text = languageData.languageText[i].En;
                        break;
                }

                TextsData textsData = new TextsData();
                textsData.text = text;
                m_TextDic[languageData.languageText[i].ID] = textsData;

            }

            ChatTexts chatTexts = JsonUtility.FromJson<ChatTexts>(AssetBundleManager.Instance.LoadAsset<TextAsset>(AssetBundleNames.renrinex_gamedatas, "ChatTexts").text);
            AnalysisData(chatTexts.chatTexts);
        }

        void AnalysisData(ChatText[] ChatsText)
        {

            for (int j = 0; j < ChatsText.Length; j++)
            {
                string text = "";
                switch (GameDataManager.Language)
                {
                    case 1:
                        text = ChatsText[j].Ch;
                        break;
                    case 2:
                        text = ChatsText[j].En;
                        break;
                    case 3:
                        text = ChatsText[j].Ge;
                        break;
                    case 4:
                        text = ChatsText[j].Ru;
                        break;
                    case 5:
                        text = ChatsText[j].Fr;
                        break;
                    case 6:
                        text = ChatsText[j].Ja;
                        break;
                    case 7:
                        text = ChatsText[j].Rok;
                        break;
                    default:
                        text = ChatsText[j].En;
                        break;
                }

                // Rows with an empty ID are skipped; a null ID would throw here instead.
                if (ChatsText[j].ID.Length > 0)
                {
                    TextsData textsData = new TextsData();
                    textsData.text = text;
                    try
                    {
                        // A duplicate ID, including one that also appears in LanguageText, makes
                        // Add throw; it is logged and rethrown, which stops the rest of the chat
                        // rows and leaves the role map without that row.
                        m_TextDic.Add(ChatsText[j].ID.ToString(), textsData);

                    }
                    catch (System.Exception)
                    {

                        Debug.LogError("------------>有相同的ID:  " + ChatsText[j].ID);
                        throw;
                    }

                    // Only rows whose text was added get a role entry, keyed by the same chat ID.
                    GameDataManager.m_ChatManDic.Add(ChatsText[j].ID, ChatsText[j].RoleID);


                }

            }
        }

        /// <summary>
        /// Returns the id unchanged when it is null, empty or unknown, and warns only for an
        /// unknown non-empty id; e.g. a missing "Foo" logs a warning and returns "Foo".
        /// </summary>
        public string GetText1(string id)
        {
            TextsData textsData = null;
            if (!string.IsNullOrEmpty(id))
            {
                if (m_TextDic.TryGetValue(id, out textsData) == false)
                {
                    Debug.LogWarning(string.Format("ID = \"{0}\" 没有多语言", id));
                }
            }
            if (textsData == null)
            {
                return id;
            }
            return textsData.text;
        }

        /// <summary>
        /// Number ids are looked up by their decimal string, so 12 finds the entry "12".
        /// </summary>
        public string GetText1(int id)
        {
            return Instance.GetText1(id.ToString());
        }

        public static string GetText(string id)
        {
            return Instance.GetText1(id);
        }

        public static string GetText(int id)
        {
            return Instance.GetText1(id);
        }

        /// <summary>
        /// A missing id logs an error but still calls LoadAsset with a null path.
        /// </summary>
        public Sprite GetSpriteText(string id)
        {
            string path = null;
            if (!m_SpriteDic.TryGetValue(id, out path))
            {
                Debug.LogError(string.Format("ID = {0} Language Not Found", id));
            }
            return AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.renrinex_textures, path);
        }

        /// <summary>
        /// Only Chinese variants, English and Japanese are mapped; every other system language gets
        /// 2.
        /// </summary>
        public int GetNowLanguage()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return 1;
                case SystemLanguage.English:
                    return 2;
                case SystemLanguage.Japanese:
                    return 6;
                default:
                    return 2;
            }
        }

    }

    /// <summary>
    /// JsonUtility fills these classes by field name, so the field names must match the keys in the
    /// JSON assets.
    /// </summary>
    [System.Serializable]
    public class ChatTexts
    {
        public ChatText[] chatTexts;
    }

    [System.Serializable]
    public class ChatText
    {
        public string ID;
        public string Des = "";
        public string Ch;
        public string En;
        public string Ge;
        public string Ru;
        public string Fr;
        public string Ja;
        public string Rok;
        public string RoleID;
    }

    [System.Serializable]
    public class LanguageData
    {
        public LanguageModel[] languageText;
    }

    [System.Serializable]
    public class LanguageModel
    {
        public string ID;
        public string Ch;
        public string En;
        public string Ge;
        public string Ru;
        public string Fr;
        public string Ja;
        public string Rok;
    }

    [System.Serializable]
    public class TextsData
    {
        public string text = "";
        public string Shake = "";
    }

}
