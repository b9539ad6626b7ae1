// Stand-in for UnityEngine's Application, Screen, SystemInfo, Input, Debug, PlayerPrefs and GUILayout (Unity engine, not on this machine).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, WebGLPlayer = 17 }
    public enum SystemLanguage
    {
        Chinese = 6, English = 10, Japanese = 22, ChineseSimplified = 40, ChineseTraditional, Unknown
    }
    public enum NetworkReachability { NotReachable }
    public enum ThreadPriority { BelowNormal = 1, High = 4 }
    public enum LogType { Error, Warning = 2, Log, Exception }
    public enum KeyCode
    {
        Escape = 27, F = 102
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;
        /// <summary>Asked before quitting; a handler that answers false cancels the quit.</summary>
        public static event Func<bool> wantsToQuit;
        /// <summary>
        /// Always Android here, and isEditor is always false, whereas Unity reports the platform
        /// the player actually runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        /// <summary>
        /// In Unity these paths can only be read. Here they can be set, and they start from the
        /// current and temp folders until SetPaths moves them.
        /// </summary>
        public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
        public static string streamingAssetsPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "StreamingAssets");
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityPlayer", "files");
        public static string temporaryCachePath { get; set; } = Path.Combine(Path.GetTempPath(), "UnityPlayer", "cache");
        /// <summary>Stand-in-only: the host points the player at its data root and save folder.</summary>
        public static void SetPaths(string data, string streamingAssets, string persistent)
        {
            dataPath = data; streamingAssetsPath = streamingAssets; persistentDataPath = persistent;
            temporaryCachePath = Path.Combine(persistent, "cache");
        }
        /// <summary>
        /// Settable fixed values here, whereas in Unity both are read-only and come from the
        /// build's player settings.
        /// </summary>
        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.company.product";
        /// <summary>The device's language, as the machine's locale (LANG) gives it; English when it names none.</summary>
        public static SystemLanguage systemLanguage { get; set; } = LanguageOf(Environment.GetEnvironmentVariable("LANG"));
        static SystemLanguage LanguageOf(string locale)
        {
            string l = (locale ?? "").ToLowerInvariant();
            if (l == "" || l == "c" || l.StartsWith("c.") || l == "posix" || l.StartsWith("en")) return SystemLanguage.English;
            if (l.StartsWith("zh")) return l.StartsWith("zh_tw") || l.StartsWith("zh_hk") || l.StartsWith("zh_mo") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            return l.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.Unknown;
        }
        /// <summary>
        /// Defaults to NotReachable and changes only when set, whereas Unity reports the device's
        /// actual connection.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.NotReachable;
        public static int targetFrameRate { get; set; } = -1;
        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
        /// <summary>Stand-in-only: set by Quit; the host stops when it sees it.</summary>
        public static bool IsQuitRequested { get; private set; }
        /// <summary>
        /// Only logged here, whereas Unity opens the URL in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void Quit() => Quit(0);
        /// <summary>
        /// Unlike Unity, which ends the player, this only sets IsQuitRequested and runs the quit
        /// notifications. The process goes on until the host sees the flag, and once the flag is
        /// set, further calls return at once.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (IsQuitRequested) return;
            if (wantsToQuit != null) foreach (Func<bool> ask in wantsToQuit.GetInvocationList()) if (!ask()) return;
            IsQuitRequested = true;
            Engine.BroadcastAll("OnApplicationQuit");
            quitting?.Invoke();
        }
        internal static void ResetState() { IsQuitRequested = false; }
        internal static void RaiseLog(string msg, string trace, LogType t) { try { logMessageReceived?.Invoke(msg, trace, t); } catch { } }
    }

    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1136 by 640 that can be set, whereas Unity's width and height are read-only and
        /// give the real screen size.
        /// </summary>
        public static int width { get; set; } = 1136;
        public static int height { get; set; } = 640;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SystemInfo
    {
        // An Android device of the kind the game targets reads ASTC textures.
        public static bool SupportsTextureFormat(TextureFormat format) => true;
    }

    // The pointer is where the last pointer event was sent; keys are pressed by the host.
    public static class Input
    {
        static int s_MouseDownFrame = -1;
        static readonly Dictionary<KeyCode, int> s_KeyDownFrame = new Dictionary<KeyCode, int>();
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && s_MouseDownFrame == Time.frameCount;
        public static bool GetKeyDown(KeyCode key) => s_KeyDownFrame.TryGetValue(key, out int f) && f == Time.frameCount;
        public static bool GetKeyUp(KeyCode key) => s_KeyDownFrame.TryGetValue(key, out int f) && f + 1 == Time.frameCount;
        /// <summary>Stand-in-only: the host presses a key, down on the next frame and up on the one after.</summary>
        public static void PressKey(KeyCode key) => s_KeyDownFrame[key] = Time.frameCount + 1;
        internal static void Point(Vector2 position, bool press)
        {
            mousePosition = position;
            if (press) s_MouseDownFrame = Time.frameCount + 1;
        }
    }

    public static class Debug
    {
        static void Write(LogType t, object message)
        {
            string s = message is null ? "Null" : message.ToString();
            Console.Out.WriteLine(t == LogType.Log ? s : $"[{t}] {s}");
            Application.RaiseLog(s, "", t);
        }
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception e) => Write(LogType.Exception, e);
    }

    // Kept in <persistentDataPath>/PlayerPrefs.json, written on every change.
    public static class PlayerPrefs
    {
        internal static string s_Path;
        static Dictionary<string, object> s_Data = new Dictionary<string, object>();
        static readonly object s_Lock = new object();
        static Dictionary<string, object> Data()
        {
            var p = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
            if (p == s_Path) return s_Data;
            s_Path = p; s_Data = new Dictionary<string, object>();
            if (File.Exists(p))
                try
                {
                    foreach (var kv in JObject.Parse(File.ReadAllText(p)))
                        s_Data[kv.Key] = kv.Value.Type == JTokenType.Integer ? (object)(int)kv.Value : kv.Value.Type == JTokenType.Float ? (float)kv.Value : (string)kv.Value;
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + p + ": " + e.Message); }
            return s_Data;
        }
        static T Get<T>(string key, T def) { lock (s_Lock) return Data().TryGetValue(key, out var v) && v is T t ? t : def; }
        static void Set(string key, object value) { lock (s_Lock) { Data()[key] = value; Save(); } }
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => Set(key, value);
        public static void Save()
        {
            lock (s_Lock)
            {
                var d = Data();
                Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
                File.WriteAllText(s_Path, JsonConvert.SerializeObject(d, Formatting.Indented));
            }
        }
    }

    public class GUIStyleState { public Color textColor { get; set; } = Color.black; }
    public class GUIStyle
    {
        public GUIStyle() { }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }
    public sealed class GUILayoutOption { }
    // Debug panels draw nothing: there is no screen.
    public static class GUILayout
    {
        public static void BeginVertical(params GUILayoutOption[] options) { }
        public static void EndVertical() { }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
    }
}
