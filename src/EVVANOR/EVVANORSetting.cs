/*
 * Holds a channel name and a define-symbol string, read from a JSON text asset in Resources and
 * kept in one static instance. Create returns the cached instance unless asked to reload, and
 * falls back to empty defaults on failure. The getters reload by default. The save methods change
 * the cached instance, then write it back into the project's Resources folder.
 */
using UnityEngine;

namespace EVVANOR
{
    /// <summary>
    /// 配置文件
    /// </summary>
    [System.Serializable]
    public class EVVANORSetting
    {
        public string channelName = "";
        public string defineSymbols = "";

        static EVVANORSetting m_channel;

        public static EVVANORSetting Create(bool reLoad=false)
        {
            if (m_channel != null&&!reLoad)
            {
                return m_channel;
            }
            TextAsset asset = Resources.Load<TextAsset>("EVVANOR/EVVANORSetting");
            try
            {
                // ?? covers a null parse result. A missing asset leaves asset null, so asset.text
                // throws and the catch installs defaults.
                m_channel = JsonUtility.FromJson<EVVANORSetting>(asset.text) ?? new EVVANORSetting();
            }
            catch (System.Exception)
            {
                Debug.LogError("----------Resources/EVVANOR/EVVANORSetting.json 配置文件错误!----------");
                m_channel = new EVVANORSetting();
            }
            return m_channel;
        }

        /// <summary>
        /// 获取渠道标识
        /// </summary>
        public static string GetChannelName(bool reLoad= true)
        {
            return Create(reLoad).channelName;
        }

        /// <summary>
        /// 获取宏定义
        /// </summary>
        public static string GetDefineSymbols()
        {
            return Create(true).defineSymbols;
        }

        public static void Save(string channelName)
        {
            Create().channelName=channelName;
            // m_channel was just set by Create(), so each save also writes the other field's
            // cached value.
            string json = JsonUtil.ToJson(m_channel, true);
            FileUtil.WriteFileInProject("Assets/Resources/EVVANOR/EVVANORSetting.json", json);
        }

        public static void SaveDefineSymbols(string defineSymbols)
        {
            Create().defineSymbols = defineSymbols;
            string json = JsonUtil.ToJson(m_channel, true);
            FileUtil.WriteFileInProject("Assets/Resources/EVVANOR/EVVANORSetting.json", json);
        }
    }
}
