/*
 * Groups static helpers used across the game: XML deep copy, colour building, time stamps and
 * duration text based on a server time plus seconds since startup, MD5 and Base64 strings,
 * shuffles and random strings, a signature check, channel detection from the package name, native
 * alerts and permissions, and recursive folder delete and copy. The channel ID and app version
 * strings are cached in static fields on first lookup, and later calls reuse them until
 * SetChannelID overrides the channel. Device queries go to AndroidJavaClassMgr.Instance, and alert
 * replies come back through EVVANORSDK.Instance.OnAlertCallBack.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using UnityEngine;
using Object = System.Object;

namespace EVVANOR
{
    /// <summary>
    /// 工具类
    /// </summary>
    public class Tools
    {
        static string channelStr = "";
        /// <summary>
        /// Cached channel; GetChannelID and GetChannelStr treat its zero value as not yet detected
        /// and run GetChannel in that case.
        /// </summary>
        static ChannelID channelID = ChannelID.C_None;
        /// <summary>
        /// Null means not fetched yet; the getters fill these on their first call and return the
        /// cached string afterwards.
        /// </summary>
        static string AppVersion = null;
        static string AppVersionCode = null;

        /// <summary>
        /// 深度拷贝
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static T DeepCopy<T>(T obj)
        {
            object retval;
            using (MemoryStream ms = new MemoryStream())
            {
                // XmlSerializer copies only public read-write fields and properties and needs a
                // public parameterless constructor, so no other state reaches the copy.
                XmlSerializer xml = new XmlSerializer(typeof(T));
                xml.Serialize(ms, obj);
                // Serialize leaves the position at the end of the stream, so the stream must be
                // rewound before Deserialize can read the XML back.
                ms.Seek(0, SeekOrigin.Begin);
                retval = xml.Deserialize(ms);
                ms.Close();
            }
            return (T)retval;
        }

        /// <summary>
        /// #hex转Unity颜色
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static Color GetColorHex(string strHexColor)
        {
            //先声明一个Color rgb类型的数据
            Color color;
            //给该rgb类型的数据用十六进制字符串进行赋值
            ColorUtility.TryParseHtmlString(strHexColor, out color);
            //返回该rgb的值
            return color;
        }

        /// <summary>
        /// 通过 rgb 颜色值设置颜色
        /// </summary>
        public static Color GetColorFloat(float r, float g, float b, float a)
        {
            // Starting from white has no effect because all four channels are overwritten; values
            // are not clamped, so inputs outside 0 to 1 pass straight through.
            Color color = Color.white;
            color.r = r;
            color.g = g;
            color.b = b;
            color.a = a;
            return color;
        }
        /// <summary>
        /// rgb 整数转 float 
        /// </summary>
        /// <param name="r"></param>
        /// <param name="g"></param>
        /// <param name="b"></param>
        /// <param name="a"></param>
        /// <returns></returns>
        public static Color GetColor255(int r, int g, int b, int a)
        {
            // Divides each channel by 255, e.g. (255, 128, 0, 255) becomes (1, about 0.502, 0, 1).
            return GetColorFloat(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        /// <summary>
        /// 服务器时间是否获取成功
        /// </summary>
        /// <returns></returns>
        public static bool IsGetServerTime()
        {
            return GetServerData.IsGetServerTime;
        }

        /// <summary>
        /// 获取时间
        /// </summary>
        public static long GetNowTimeStamp()
        {
            // Adds the whole seconds since startup to the stored server time, with the int cast
            // dropping the fraction, so the result moves forward while the game runs.
            return GetServerData.NTPServerTime + (int)Time.realtimeSinceStartup;
        }

        /// <summary>
        /// 获取现在时间距明天的时间戳
        /// UTC时间
        /// </summary>
        /// <returns></returns>
        public static int GetNow24OverTimeStamp()
        {
            // Subtracts now from the next midnight given by GetNow24TimeStamp and narrows the
            // result to int, e.g. when now converts to 22:30 the result is 5400 seconds.
            return (int)(GetNow24TimeStamp() - GetNowTimeStamp());
        }

        /// <summary>
        /// 获取明天0点的时间戳
        /// </summary>
        /// <returns></returns>
        public static long GetNow24TimeStamp()
        {
            var dt = GetDateTime(GetNowTimeStamp());
            dt = dt.AddDays(1);
            // Rebuilding the DateTime from year, month and day drops the time of day, so any
            // moment on a date maps to the following midnight; the new value has
            // DateTimeKind.Unspecified.
            return GetTimeStamp(new DateTime(dt.Year, dt.Month, dt.Day));
        }

        public static long GetAfterTime(int hour = 1)
        {
            long c = GetNowTimeStamp();
            // Converts hours at 3600 seconds each, e.g. hour = 2 adds 7200; a negative hour gives
            // an earlier time.
            c += 3600 * hour;
            return c;
        }

        /// <summary>
        /// 转换为时间戳 UTC时间
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public static long GetTimeStamp(DateTime dt)
        {
            return DateTimeExtension.ToTimestamp(dt);
        }

        /// <summary>
        /// 转换为DateTime
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public static DateTime GetDateTime(long timeStamp, bool toLocal = false)
        {
            DateTime? dateTime = DateTimeExtension.ToDateTime(timeStamp, toLocal);
            if (!dateTime.HasValue)
                return new DateTime(1970, 1, 1, 0, 0, 0);
            return dateTime.Value;
        }

        /// <summary>
        /// 字符串转换int
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int Str2Int(string str)
        {
            int v;
            // A failed parse leaves v at 0, so null, empty, non-numeric or out-of-range text such
            // as "3000000000" all return 0.
            int.TryParse(str, out v);
            return v;
        }
        /// <summary>
        ///  时间格式化   00：00：00
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string FormatTime1(int value)
        {
            // Zero and negative inputs both return "00:00".
            if (value <= 0)
                return "00:00";

            // Only the Hours, Minutes and Seconds components are read below, so hours run from 0
            // to 23 and whole days do not appear in the text.
            TimeSpan span = new TimeSpan(0, 0, value);
            string str = "";

            if (span.Hours > 0)
            {
                // Hours are not zero-padded: for 3725 seconds this appends "1", and the steps
                // below add ":02" and ":05" to give "1:02:05".
                str += span.Hours;
            }

            if (span.Minutes > 0)
            {

                if (str.Length > 0)
                {
                    str += ":";
                }
                if (span.Minutes < 10)
                {
                    str += "0" + span.Minutes;
                }
                else
                    str += span.Minutes;
            }

            // When no hours or minutes were written, the seconds get a "00:" prefix, so 5 seconds
            // becomes "00:05"; 75 seconds gives "01" for minutes and then "01:15".
            if (span.Seconds > 0)
            {
                if (str.Length > 0)
                {
                    str += ":";
                }
                else
                    str += "00:";

                if (span.Seconds < 10)
                {
                    str += "0" + span.Seconds;
                }
                else
                    str += span.Seconds;
            }
            else
            {
                // Zero seconds still end the text with ":00", e.g. 120 gives "02:00".
                if (str.Length > 0)
                    str += ":00";
                else
                    str += ("00:00");
            }
            return str;
        }

        /// <summary>
        /// 格式化时间 00:00:00 前面的0 不显示
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static string FormatTime(int time)
        {
            // Splits time into hours, minutes and seconds, e.g. 3725 gives h = 1, m = 2, s = 5 and
            // the text "01:02:05".
            int h = Mathf.FloorToInt(time / 3600f);//十进制向下取整
            int m = Mathf.FloorToInt(time / 60f - h * 60);
            int s = Mathf.FloorToInt(time - m * 60 - h * 3600);
            string timeStr = "";
            if (h >= 1)
            {
                timeStr = h.ToString("00") + ":";
            }
            // Minutes are written when there are hours or minutes, e.g. 600 gives "10:00";
            // seconds are always written as two digits.
            if (h >= 1 || m >= 1)
            {
                timeStr = timeStr + m.ToString("00") + ":";
            }

            timeStr = timeStr + s.ToString("00");
            return timeStr;
        }


        #region--------------通用-------

        /// <summary>
        /// 32位md5加密
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string md5(string source)
        {
            // Hashes the UTF-8 bytes of source; a null source makes GetBytes throw
            // ArgumentNullException.
            MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
            byte[] data = Encoding.UTF8.GetBytes(source);
            byte[] md5Data = md5.ComputeHash(data, 0, data.Length);
            md5.Clear();

            string destString = "";
            for (int i = 0; i < md5Data.Length; i++)
            {
                // Each of the 16 hash bytes becomes two lowercase hex digits, padded so that 0x0A
                // gives "0a", for 32 characters in all.
                destString += System.Convert.ToString(md5Data[i], 16).PadLeft(2, '0');
            }
            destString = destString.PadLeft(32, '0');
            return destString;
        }

        /// <summary>
        /// md5文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static string md5file(string file)
        {
            try
            {
                FileStream fs = new FileStream(file, FileMode.Open);
                System.Security.Cryptography.MD5 md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                // Hashes the whole file stream; FileMode.Open requires the file to exist already.
                byte[] retVal = md5.ComputeHash(fs);
                fs.Close();

                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    sb.Append(retVal[i].ToString("x2"));
                }
                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing file, is rethrown as a plain Exception whose
                // message includes the original message.
                throw new Exception("md5file() fail, error:" + ex.Message);
            }
        }

        /// <summary>
        /// Base64加密
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static string Base64Encode(string message)
        {
            byte[] bytes = Encoding.GetEncoding("utf-8").GetBytes(message);
            return Convert.ToBase64String(bytes);
        }

        /// <summary>
        /// Base64解密
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static string Base64Decode(string message)
        {
            // Throws FormatException when message is not valid Base64; the decoded bytes are then
            // read as UTF-8.
            byte[] bytes = Convert.FromBase64String(message);
            return Encoding.GetEncoding("utf-8").GetString(bytes);
        }

        /// <summary>
        /// 随机排序
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array"></param>
        /// <returns></returns>
        public static T[] RandomSort<T>(T[] array)
        {
            int length = array.Length;

            System.Random rd = new System.Random();

            List<int> _list = new List<int>();
            T[] _ret = new T[length];

            int index = 0;
            // Draws random indices and skips those already used until every index has been taken
            // once, so _ret is a permutation of array; the input array is left unchanged, and an
            // empty array returns an empty one.
            while (_list.Count < length)
            {
                int _rt = rd.Next(0, length);
                if (_list.Contains(_rt)) continue;

                _list.Add(_rt);
                _ret[index++] = array[_rt];
            }
            return _ret;
        }

        public static List<T> RandomSortList<T>(List<T> ListT)
        {
            List<T> newList = new List<T>();
            // A null list yields an empty new list; the input list itself is never reordered.
            if (ListT != null)
            {
                System.Random ran = new System.Random();
                foreach (T item in ListT)
                {
                    //ran.Next(newList.Count);取出0到新集合数目的随机数，
                    //由于newList集合一直再添加，该集合数目每次都会增加，那么，insert()方法插入位置则被打乱
                    newList.Insert(ran.Next(newList.Count + 1), item);
                }

            }
            return newList;
        }
        /// <summary>
        /// 随机字符串
        /// </summary>
        /// <param name="size"></param>
        /// <param name="lowerCase"></param>
        /// <returns></returns>
        public static string RandomString(int size, bool lowerCase)
        {
            System.Random _rd = new System.Random();
            StringBuilder builder = new StringBuilder(size);
            int startChar = lowerCase ? 97 : 65;
            for (int i = 0; i < size; i++)
            {
                // NextDouble is below 1, so the offset runs from 0 to 25 and each character is a
                // letter counted from startChar, where 97 is 'a' and 65 is 'A'.
                builder.Append((char)(26 * _rd.NextDouble() + startChar));
            }
            return builder.ToString();
        }

        /// <summary>
        /// 安卓 是否越狱
        /// </summary>
        /// <param name="keyStoreSha1"></param>
        /// <returns></returns>
        public static bool IsBreak_Android(string keyStoreSha1)
        {
            // On any platform other than Android the comparison is skipped and the method returns
            // false.
            if (Application.platform == RuntimePlatform.Android)
            {

                bool b = true;
                string temp = AndroidJavaClassMgr.Instance.GetAppSha1();
                string t = keyStoreSha1;
                // Only the given value is lowercased, so it must exactly match what GetAppSha1
                // returns; a null keyStoreSha1 throws here.
                t = t.ToLower();

                if (temp != t)
                {
                    b = false;
                }

                // Returns true when the two strings differ and false when they match.
                return b == false;
            }
            return false;

        }

        /// <summary>
        /// ios越狱
        /// </summary>
        /// <param name="signCodes"></param>
        /// <returns></returns>
        public static bool IsBreak_IOS(System.Collections.Generic.List<string> signCodes)
        {
            return false;
        }
        #region ------- 渠道-------

        /// <summary>
        /// 设置ID
        /// </summary>
        /// <param name="ID"></param>
        public static void SetChannelID(ChannelID ID)
        {
            // Overrides any detected channel; while the stored value is non-zero, GetChannel is
            // not called again.
            channelID = ID;
            Debug.Log("-------Set渠道: " + channelID + " -----渠道ID:" + (int)channelID);
        }

        /// <summary>
        /// 获取渠道ID
        /// </summary>
        /// <returns></returns>
        public static ChannelID GetChannelID()
        {
            // Detection runs lazily: while the stored value is non-zero it is returned directly,
            // otherwise GetChannel fills it first.
            if (channelID != 0)
            {
                return channelID;
            }
            GetChannel();
            return channelID;
        }

        /// <summary>
        /// 获取渠道名字
        /// </summary>
        /// <returns></returns>
        public static string GetChannelStr()
        {
            // Concatenating with an empty string yields the enum member's name, e.g.
            // "C_GooglePlay".
            if (channelID != 0)
                return "" + channelID;
            GetChannel();
            return "" + channelID;
        }

       
        /// <summary>
        /// 是否为谷歌版本的包
        /// </summary>
        /// <returns></returns>
        public static bool IsGooglePlayOrIOS()
        {
            ChannelID id = GetChannelID();
            if (id == ChannelID.C_GooglePlay || id == ChannelID.C_IOS)
                return true;
            return false;
        }

        /// <summary>
        /// 是否显示幸运抽奖
        /// </summary>
        /// <returns></returns>
        public static bool IsShowLuckyBtn()
        {
            ChannelID id = GetChannelID();
            // The HuaWei and MI channels hide the lucky draw button; every other channel,
            // including C_Other, shows it.
            if (id == ChannelID.C_HuaWei || id == ChannelID.C_MI)
                return false;
            return true;
        }

        /// <summary>
        /// 当前渠道
        /// </summary>
        static void GetChannel()
        {
            string packename = "";
            packename = AndroidJavaClassMgr.Instance.GetPackageName();
            // A ChannelName of "GooglePlay" or "TapTap" replaces the package name; after
            // lowercasing, these match the exact checks near the end.
            if (EVVANORSDK.ChannelName== "GooglePlay")
                packename = "GooglePlay";
            else if (EVVANORSDK.ChannelName == "TapTap")
                packename = "TapTap";

            // Lowercasing makes every check below case-insensitive.
            packename = packename.ToLower();

            // Checks run in this fixed order and the first substring found wins, so a name
            // containing both ".huawei" and ".mi" resolves to C_HuaWei; reordering the checks can
            // change results.
            if (packename.Contains(".nearme.gamecenter"))
            {
                channelID = ChannelID.C_OPPO;
                return;
            }

            if (packename.Contains(".vivo"))
            {
                channelID = ChannelID.C_VIVO;
                return;
            }

            if (packename.Contains(".huawei"))
            {
                channelID = ChannelID.C_HuaWei;
                return;
            }

            // ".m4399" and ".m3839" do not contain ".mi", so testing ".mi" first does not capture
            // those names.
            if (packename.Contains(".mi"))
            {
                channelID = ChannelID.C_MI;
                return;
            }

            if (packename.Contains(".tx"))
            {
                channelID = ChannelID.C_TX;
                return;
            }

            if (packename.Contains(".uc"))
            {
                channelID = ChannelID.C_UC;
                return;
            }

            if (packename.Contains(".mz"))
            {
                channelID = ChannelID.C_MZ;
                return;
            }

            if (packename.Contains(".m4399"))
            {
                channelID = ChannelID.C_M4399;
                return;
            }

            if (packename.Contains(".m3839"))
            {
                channelID = ChannelID.C_M3839;
                return;
            }
            if (packename.Contains(".samsung"))
            {
                channelID = ChannelID.C_Samsung;
                return;
            }
            if (packename.Contains(".baidu"))
            {
                channelID = ChannelID.C_Baidu;
                return;
            }
            if (packename.Contains(".nubia"))
            {
                channelID = ChannelID.C_Nubia;
                return;
            }
            if (packename.Contains(".qihoo"))
            {
                channelID = ChannelID.C_Qihoo360;
                return;
            }
            if (packename.Contains(".yyh"))
            {
                channelID = ChannelID.C_YYH;
                return;
            }
            // Both ".aibei" and ".tt" map to C_TapTap, as does the exact name "taptap" below.
            if (packename.Contains(".aibei"))
            {
                channelID = ChannelID.C_TapTap;
                return;
            }
            if (packename.Contains(".tt"))
            {
                channelID = ChannelID.C_TapTap;
                return;
            }
            // From here on the whole lowercased string is compared, so only exact values match.
            if (packename == "taptap")
            {
                channelID = ChannelID.C_TapTap;
                return;
            }
            if (packename == "&ios&")
            {
                channelID = ChannelID.C_IOS;
                return;
            }
            if (packename == "googleplay")
            {
                channelID = ChannelID.C_GooglePlay;
                return;
            }
            // Any name that matched nothing becomes C_Other, so every detection run assigns a
            // value.
            channelID = ChannelID.C_Other;
        }

        /// <summary>
        /// 是否是中文语言
        /// </summary>
        public static bool IsChinese()
        {
            // Only Chinese and ChineseSimplified count; ChineseTraditional and every other
            // language return false.
            if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取版本Ver
        /// </summary>
        /// <returns></returns>
        public static string GetAppVersion()
        {
            // Queried once and then cached; if the query returns null, the next call asks again.
            if (AppVersion == null)
            {
                AppVersion = AndroidJavaClassMgr.Instance.GetAppVer();
            }

            return AppVersion;
        }


        public static string GetAppVersionCode()
        {
            if (AppVersionCode == null)
            {
                AppVersionCode = AndroidJavaClassMgr.Instance.GetAppVersionCode();
            }

            return AppVersionCode;
        }

        /// <summary>
        /// 获取系统通知开启状态
        /// </summary>
        /// <returns></returns>
        public static bool IsNotificationOpen()
        {
            return AndroidJavaClassMgr.Instance.IsMessageNotificationServiceOpen();
        }

        /// <summary>
        /// 打开系统的通知设置页面
        /// </summary>
        public static void OpenNotificationSetting()
        {
            AndroidJavaClassMgr.Instance.OpenNotification();
        }
        #region--------------------native-----------------------------   


        /// <summary>
        /// 显示原生弹框
        /// </summary>
        /// <param name="sTitle"></param>
        /// <param name="sMsg"></param>
        /// <param name="sOneBtn"></param>
        public static void ShowNativeAlert(string sTitle, string sMsg, string sOneBtn, string sTwoBtn = "", Action btnOneCall = null, Action btnTwoCall = null)
        {
            Action btnOne = btnOneCall;
            Action btnTwe = btnTwoCall;

            // Replaces the shared callback on every call, so a reply reaches only the buttons of
            // the most recent alert; it is set before ShowAlert so the handler is already in place
            // when the reply arrives.
            EVVANORSDK.Instance.OnAlertCallBack = (btnID) => {

                // The reply is matched against the strings "1" and "2"; any other ID, or a missing
                // callback for the pressed button, does nothing.
                if (btnID == "1"&& btnOne!=null)
                    btnOne();
                else if (btnID == "2" && btnTwe != null)
                    btnTwe();
            };

            AndroidJavaClassMgr.Instance.ShowAlert(sTitle, sMsg, sOneBtn,sTwoBtn);

        }

        /// <summary>
        /// 动态请求权限
        /// </summary>
        /// <param name="permissions">权限名字</param>
        public static void RequestPermissions(string permissions)
        {
            // Null or empty permission text is skipped without calling the native side.
            if (!string.IsNullOrEmpty(permissions))
                AndroidJavaClassMgr.Instance.RequestPermissions(permissions);
        }
        #endregion

        /// <summary>
        /// 获取平台名字
        /// </summary>
        /// <returns></returns>
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "IOS";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                default:
                    break;
            }
            // Every platform not listed above, including the editor, returns null.
            return null;
        }
        #endregion
        #endregion
        /// <summary>
        /// 删除文件夹
        /// </summary>
        public static void DeleteDirectory(string directoryPath, bool isDeleteRoot = false)
        {
            if (Directory.Exists(directoryPath))
            {
                // Empties the folder first; the folder itself is removed only when isDeleteRoot is
                // true, and a path that does not exist does nothing.
                DeleteAllFile(new DirectoryInfo(directoryPath));
                if (isDeleteRoot)
                {
                    Directory.Delete(directoryPath, true);
                }
            }
        }

        /// <summary>
        /// 删除文件夹中的文件
        /// </summary>
        public static void DeleteAllFile(DirectoryInfo dir)
        {
            // Subfolders are listed before any files are deleted; each one is emptied recursively
            // and then deleted, because DirectoryInfo.Delete without recursion needs an empty
            // folder.
            DirectoryInfo[] dirsInfo = dir.GetDirectories();
            foreach (var fileInfo in dir.GetFiles())
            {
                fileInfo.Delete();
            }
            foreach (var dirInfo in dirsInfo)
            {
                DeleteAllFile(dirInfo);
                dirInfo.Delete();
            }
        }

        /// <summary>
        /// 拷贝文件夹
        /// </summary>
        public static void CopyFolder(string sourcePath, string destPath)
        {
            if (Directory.Exists(sourcePath))
            {
                if (!Directory.Exists(destPath))
                {
                    // A missing destination folder is created at each level, and a missing source
                    // copies nothing.
                    Directory.CreateDirectory(destPath);
                }
                List<string> _strs = new List<string>(Directory.GetFiles(sourcePath));
                _strs.ForEach(f =>
                {
                    string destName = Path.Combine(destPath, Path.GetFileName(f));
                    // Overwrite is true, so files with the same name in the destination are
                    // replaced, while files that exist only in the destination are kept.
                    File.Copy(f, destName, true);
                });
                List<string> _dStrs = new List<string>(Directory.GetDirectories(sourcePath));
                _dStrs.ForEach(f =>
                {
                    string destName = Path.Combine(destPath, Path.GetFileName(f));
                    // Recurses with the subfolder's own name under destPath, which reproduces the
                    // whole tree.
                    CopyFolder(f, destName);
                });
            }
        }

        /// <summary>
        ///  获取build时的版本号
        /// </summary>
        /// <returns></returns>
        public static string GetUnityBuildVersion()
        {
            string resPathVersion = "";
            TextAsset ta = Resources.Load<TextAsset>("SelfVersion");
            // Returns the text of the Resources asset SelfVersion, or an empty string when that
            // asset is missing or empty.
            if (ta != null && !string.IsNullOrEmpty(ta.text))
            {
                resPathVersion = ta.text;
            }
            return resPathVersion;
        }

        /// <summary>
        /// 解压缩
        /// </summary>
        /// <param name="sPath"></param>
        /// <param name="sDestination"></param>
        public static void P_UnZip(string sPath, string sDestination)
        {
        }
    }
}
