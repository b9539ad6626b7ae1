/*
 * Stores editor string settings as a key-to-value map in a JSON file under the LocalSettings
 * folder of the current directory. Every public call reloads the file: GetData() deserializes it
 * or, when it is missing or empty, creates a blank instance, and makes sure the map is non-null.
 * GetBool reads through that new instance, while SetBool writes a single key into it and rewrites
 * the whole file. Separate calls therefore see each other's changes through the file, not through
 * shared memory. Only booleans are exposed, stored as their ToString text.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace EVVANOR
{
    /// <summary>
    /// 存储编辑器本地数据（除了用户数据）
    /// </summary>
    public class EditorLocalData
    {
        /// <summary>
        /// JsonProperty includes this private map in both the saved JSON and the loaded object.
        /// </summary>
        [JsonProperty]
        private Dictionary<string, ValueItem> data;


        /// <summary>
        /// Each value is held in its own object, so SaveData can change an existing entry in place.
        /// </summary>
        public class ValueItem
        {
            public string Value = "";
        }

        private static EditorLocalData GetData()
        {
            EditorLocalData editorLocalData = null;
            string hData = FileUtil.ReadFileInProject("LocalSettings/EVVANOR/EditorLocalData.json");
            if (!string.IsNullOrEmpty(hData))
            {
                editorLocalData = JsonUtil.FromJson<EditorLocalData>(hData);
            }
            else
            {
                // Used when the file is missing, empty or unreadable, since ReadFileInProject
                // returns an empty string in each of these cases; the instance is created by type
                // name through reflection.
                string typeName = typeof(EditorLocalData).ToString();
                editorLocalData = (EditorLocalData)Assembly.GetExecutingAssembly().CreateInstance(typeName);
            }
            editorLocalData.data = editorLocalData.data ?? new Dictionary<string, ValueItem>();
            return editorLocalData;
        }
        /// <summary>
        /// Reloads the file and replaces this instance's map with the loaded one before the lookup;
        /// a missing key returns defaultValue.
        /// </summary>
        private string GetData(string key, string defaultValue)
        {
            EditorLocalData editorLocalData = GetData();
            data = editorLocalData.data;
            string value = defaultValue;
            if (data.TryGetValue(key, out ValueItem valueItem))
            {
                value = valueItem.Value;
            }
            return value;
        }

        /// <summary>
        /// Writes into this instance's map, then serializes the whole instance and replaces the
        /// file. A null or empty key is refused with a warning and returns false.
        /// </summary>
        private bool SaveData(string key, string value)
        {
            if (!string.IsNullOrEmpty(key))
            {
                if (data.TryGetValue(key, out ValueItem valueItem))
                {
                    valueItem.Value = value;
                }
                else
                {
                    data.Add(key, new ValueItem()
                    {
                        Value = value
                    });
                }
                string content = JsonUtil.ToJson(this, true);
                FileUtil.WriteFileInProject("LocalSettings/EVVANOR/EditorLocalData.json", content);
                return true;
            }
            else
            {
                UnityEngine.Debug.LogWarning("---⚠️警告--保存的Key为空 放弃保存---");
                return false;
            }
        }


        public static bool GetBool(string key, bool defaultValue = false)
        {
            // Stored values come from bool.ToString ("True" or "False") and are compared in lower
            // case, so any text other than a case-insensitive "true" reads as false. For an absent
            // key with default false, "False" becomes "false" and the method returns false.
            if (GetData().GetData(key, defaultValue.ToString()).ToLower() == "true")
            {
                return true;
            }
            return false;
        }
        public static void SetBool(string key, bool Value)
        {
            // Loads a current copy first, so the write keeps every other key already in the file.
            GetData().SaveData(key, Value.ToString());
        }
    }
}
