/*
 * Gathers SDK helpers in one static class. It keeps a random device id on disk and checks ASTC
 * texture support on iOS devices, offering to quit when support is missing. It shows a privacy
 * consent dialog through AndroidJavaClassMgr until consent is recorded, opens a web view, updates
 * GetServerData.HaveNetWork and picks alert text by system language. PointConfiglist is a plain
 * recharge record.
 */
using EVVANOR;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;

public static class EVVANOR_Factory
{
    public static void InitBugly(string BuglyAppIDForAndroid = "", string BuglyAppIDForiOS = "", bool isDebug = false)
    {
        // A null or empty read means no id is stored yet, so a 10-character string from
        // Tools.RandomString is written back under "device" and later launches reuse it.
        string DeviceString = EVVANOR.FileUtil.ReadFile("device");
        if (string.IsNullOrEmpty(DeviceString))
        {
            DeviceString = Tools.RandomString(10, true);
            EVVANOR.FileUtil.WriteFile("device", DeviceString);
        }
    }


    /// <summary>
    /// 检查是否能使用ASTC格式
    /// </summary>
    /// <returns></returns>
    public static bool CheckSupportASTC()
    {
        // Only iOS device builds rely on the real capability query; the else branch forces true
        // for every other platform and the editor.
        bool ret = SystemInfo.SupportsTextureFormat(TextureFormat.ASTC_RGBA_4x4);
        if (Platform.IsiOS && Platform.IsEditor == false)
        {
            if (ret == false)
            {
                Debug.Log("设备不支持ASTC");
                string title = "错误";
                string content = "此设备不支持ASTC贴图格式,请更换设备!";
                string okString = "退出";
                string cancelString = "";
                // Any language other than Simplified or Traditional Chinese switches the alert to
                // English.
                if (Application.systemLanguage != SystemLanguage.ChineseSimplified && Application.systemLanguage != SystemLanguage.ChineseTraditional)
                {
                    title = "Error";
                    content = "This device does not support ASTC map format, please change the device!";
                    okString = "Quit";
                }

                // The cancel label is empty and its callback null, so only the quit button acts;
                // the method returns false either way.
                Tools.ShowNativeAlert(title, content, okString, cancelString,
                 delegate ()
                 {
                     Application.Quit();
                 },
                 null
                 );
            }
        }
        else
        {
            ret = true;
        }


        return ret;
    }

    public static void ShowPrivacy(PrivacyData privacyData, Action onPrivacyCall = null, bool isAllLanguage = false)
    {
        // Chinese and Simplified Chinese trigger the dialog, as does isAllLanguage; Traditional
        // Chinese alone does not.
        bool showPrivacy = false;
        if (UnityEngine.Application.systemLanguage == SystemLanguage.Chinese || UnityEngine.Application.systemLanguage == SystemLanguage.ChineseSimplified)
        {
            showPrivacy = true;
        }
        if (isAllLanguage)
        {
            showPrivacy = true;
        }
        if (showPrivacy)
        {
            // A stored GamePrivacyOk of 1 skips the dialog; this is the only path here that
            // invokes onPrivacyCall.
            if (PlayerPrefs.GetInt("GamePrivacyOk", 0) == 1)
            {
                Log.w("Privacy 显示过了");
                if (onPrivacyCall != null)
                {
                    onPrivacyCall();
                }

            }
            else
            {
                if (privacyData != null)
                {
                    string privacyUrls = "";
                    if (privacyData.Protocols != null && privacyData.Protocols.Count > 0)
                    {
                        string titlestrs = "";
                        string urlstrs = "";
                        // Titles and URLs become two comma lists joined by a semicolon, in
                        // dictionary order: {A: u1, B: u2} gives "A,B;u1,u2" once trailing commas
                        // are trimmed.
                        foreach (KeyValuePair<string, string> entry in privacyData.Protocols)
                        {
                            titlestrs += entry.Key + ",";
                            urlstrs += entry.Value + ",";
                        }
                        titlestrs = titlestrs.Substring(0, titlestrs.Length - 1);
                        urlstrs = urlstrs.Substring(0, urlstrs.Length - 1);
                        privacyUrls = titlestrs + ";" + urlstrs;
                    }

                    // With null Protocols, privacyUrls stays empty and the dialog is sent without
                    // links.
                    AndroidJavaClassMgr.Instance.ShowPrivacy(privacyData.Title, privacyData.Content, privacyUrls, privacyData.BtnText);
                }
                else
                {
                    // Null data falls back to built-in Chinese text with agreement and policy
                    // links, recursing once with the same callback.
                    ShowPrivacy(new PrivacyData { Title = "欢迎使用我们的游戏", Content = "点击接受并继续,即表示您确认您已经查看并接受我们的", BtnText = "接受并继续", Protocols = new System.Collections.Generic.Dictionary<string, string> { { "《用户协议》", "http://www.game-studio.example/terms_cn.html" }, { "《隐私政策》", "http://www.game-studio.example/privacy_cn.html" } } }, onPrivacyCall);
                }
            }
        }
    }

    public static void ShowWebView(string Url)
    {
        AndroidJavaClassMgr.Instance.ShowPrivacyWeb(Url);
    }


    public static void CheckAndShowNetworkError()
    {
        // HaveNetWork is refreshed on every call, whether or not the start-up check is enabled.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            GetServerData.HaveNetWork = false;
        }
        else
        {
            GetServerData.HaveNetWork = true;
        }

        if (EVVANORSDK.Instance.StartNetWorkCheck == true && Application.internetReachability == NetworkReachability.NotReachable)
        {
            string title = "Network error";
            string content = "Please enable network and try again, indie game development is not easy, please understand and support us!";
            string okString = "Exit";

            // Code 1 selects Chinese and 6 Japanese; any other code keeps the English defaults.
            if (GetNowLanguage() == 1)
            {
                title = "网络错误";
                content = "请打开网络后重启游戏，独立游戏不易，广告是我们唯一的收入来源，还请支持与理解，谢谢！";
                okString = "退出游戏";
            }
            else if (GetNowLanguage() == 6)
            {
                title = "ネットワークエラー";
                content = "ネットを開けってゲームを再開してください、ゲームの開発をサポートしてありがとうございます。";
                okString = "クローズ";
            }

            if (alertIsShow == false)
            {
                alertIsShow = true;
                Tools.ShowNativeAlert(title, content, okString, "",
                    delegate ()
                    {
                        Application.Quit();
                    },
                    null
                    );
            }
        }
    }

    private static bool alertIsShow = false;


    private static int GetNowLanguage()
    {
        SystemLanguage language = Application.systemLanguage;

        if (language == SystemLanguage.Japanese)
        {
            return 6;
        }

        if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional)
        {
            return 1;
        }

        return 2;
    }
}





/// <summary>
/// 充值配置
/// </summary>
public class PointConfiglist
{
    /// <summary>
    /// 数量（显示）
    /// </summary>
    public int Quantity { get; set; }
    /// <summary>
    /// 充值点（计费点）
    /// </summary>
    public int BillingPoint { get; set; }
    /// <summary>
    /// 价格
    /// </summary>
    public int Price { get; set; }
}
