/*
 * Static helpers that store every setting as text through GameDataManager.SaveData and read it
 * back with GetData, converting to and from int, float, bool and long. Flags are written as "1" or
 * "0". The numeric getters fall back to their default when the stored text is empty or does not
 * parse. A few properties wrap fixed keys.
 */
using UnityEngine;

namespace RENRINEX
{
    public class DataMgr : MonoBehaviour
    {
        // 存储数据
        public static void SaveDo(string Key)
        {
            // Marks a flag by storing "1", which IsDo reads as set.
            SaveDo(Key, "1");
        }

        public static void SaveDo(string Key, string Value)
        {
            GameDataManager.SaveData(Key, Value);
        }

        public static void SaveInt(string Key, int Value)
        {
            GameDataManager.SaveData(Key, Value.ToString());
        }

        public static void SaveString(string Key, string Value)
        {
            GameDataManager.SaveData(Key, Value);
        }

        public static void SaveBool(string Key, bool Value)
        {
            string val = Value ? "1" : "0";
            GameDataManager.SaveData(Key, val);
        }

        public static void SaveFloat(string Key, float Value)
        {
            GameDataManager.SaveData(Key, Value.ToString());
        }

        public static void SaveLong(string Key, long Value)
        {
            GameDataManager.SaveData(Key, Value.ToString());
        }

        // 获取数据
        public static bool IsDo(string Key)
        {
            // A key counts as set only when its stored text parses as an integer above 0. "1" and
            // "7" count; "0", "-1" and non-numeric text do not, because TryParse leaves tempInt at
            // 0 on failure.
            string data = GameDataManager.GetData(Key, "");

            bool Value = false;

            if (!string.IsNullOrEmpty(data)) {
                int tempInt = 0;
                int.TryParse(data, out tempInt);
                Value = tempInt > 0 ? true : false;
            }

            return Value;
        }

        /// <summary>
        /// 确认是否有这个 Key
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static bool HaveKey(string Key) {
            // Relies on IsDo, so a key holding "0" or non-numeric text reads as absent.
            return IsDo(Key);
        }

        public static int GetInt(string Key, int defaultValue = 0)
        {
            string data = GameDataManager.GetData(Key, "");

            int result = defaultValue;

            // int.TryParse writes 0 into result when it fails, so the default is restored here.
            // "12" gives 12, and "abc" gives defaultValue rather than 0.
            if (!string.IsNullOrEmpty(data) && !int.TryParse(data, out result))
            {
                result = defaultValue;
            }

            return result;
        }

        public static string GetString(string Key, string DefaultValue = "")
        {
            string data = GameDataManager.GetData(Key, "");

            string result = DefaultValue;

            // Any non-null text that GetData returns replaces DefaultValue, so the default applies
            // only when GetData returns null.
            if (data != null)
            {
                result = data;
            }

            return result;
        }

        public static float GetFloat(string Key, float defaultValue = 0f)
        {
            string data = GameDataManager.GetData(Key, "");

            float result = defaultValue;

            if (!string.IsNullOrEmpty(data) && !float.TryParse(data, out result))
            {
                result = defaultValue;
            }

            return result;
        }

        public static bool GetBool(string Key, bool defaultValue = false)
        {
            string data = GameDataManager.GetData(Key, "");

            bool result = defaultValue;

            if (!string.IsNullOrEmpty(data))
            {
                // A stored "0" gives false; any other non-empty text gives true.
                if (data == "true" || data != "0")
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// A plain static field that is not saved, so it starts at 0 on each launch.
        /// </summary>
        public static int MissionIndex = 0;

        // 返回上层界面 的界面名称
        public static string ExitSceneName
        {
            get
            {
                // The key includes GameDataManager.LastMission, so each mission keeps its own exit
                // scene name.
                string exitSceneName = GetString("ExitSceneName" + GameDataManager.LastMission, "");

                return exitSceneName;
            }
            set { SaveString("ExitSceneName" + GameDataManager.LastMission, value); }
        }

        //记录 卧室滚动门的Y坐标
        public static int BedRoomPosY
        {
            get { return GetInt("BedRoomPosY", 0); }
            set { SaveInt("BedRoomPosY", value); }
        }
        //记录 走廊滚动门的Y坐标
        public static int CorridorPosY
        {
            get { return GetInt("CorridorPosY", 0); }
            set { SaveInt("CorridorPosY", value); }
        }
    }
}
