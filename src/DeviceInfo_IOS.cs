using UnityEngine;
#if !UNITY_EDITOR && UNITY_IPHONE
using System.Runtime.InteropServices;
#endif

public class DeviceInfo_IOS
{
#if !UNITY_EDITOR && UNITY_IPHONE
    [DllImport("__Internal")]
    private static extern bool _IsJailBreak();
    [DllImport("__Internal")]
    private static extern bool _CheckCodesign(string APP_ID);
    [DllImport("__Internal")]
    private static extern void _hideLoading();
    [DllImport("__Internal")]
    private static extern void _showLoading();
    [DllImport("__Internal")]
    private static extern void _ShowPrivacy(string sTitle, string sContent, string sProtocol, string sBtnText);
    [DllImport("__Internal")]
    private static extern void _ShowPrivacyWeb(string sUrl);
    [DllImport("__Internal")]
    private static extern bool _IsMessageNotificationServiceOpen();
    [DllImport("__Internal")]
    private static extern void _OpenNotification();
    [DllImport("__Internal")]
    private static extern string _GetBundleVersion_IOS();
    [DllImport("__Internal")]
    private static extern string _GetAppInfo();
    [DllImport("__Internal")]
    private static extern void _ShowAlert(string sTitle, string sMsg, string sOneBtn, string sTwoBtn);
    [DllImport("__Internal")]
    private static extern void _UnZip(string sPath, string sDestination);
#endif

    public static bool IsJailBreak()
    {
#if !UNITY_EDITOR && UNITY_IPHONE
        return _IsJailBreak();
#else
        return false;
#endif
    }
    public static bool CheckCodesign(string APP_ID)
    {
#if !UNITY_EDITOR && UNITY_IPHONE
        return _CheckCodesign(APP_ID);
#else
        return false;
#endif
    }

    public static void hideLoading()
    {
#if !UNITY_EDITOR && UNITY_IPHONE
        _hideLoading();
#endif
    }

    public static void showLoading()
    {
#if !UNITY_EDITOR && UNITY_IPHONE
        _showLoading();
#endif
    }

    public static void ShowPrivacy(string sTitle = "title", string sContent = "content", string sProtocol = "protocol1,protocol2", string sBtnText = "OK")
    {
#if !UNITY_EDITOR && UNITY_IPHONE
        _ShowPrivacy(sTitle, sContent, sProtocol, sBtnText);
#endif
    }


    public static void ShowPrivacyWeb(string sUrl = "")
    {

#if !UNITY_EDITOR && UNITY_IPHONE
        _ShowPrivacyWeb(sUrl);
#endif

    }


    /// <summary>
    /// 通知服务是否开启
    /// </summary>
    /// <returns></returns>
    public static bool IsMessageNotificationServiceOpen()
    {
#if !UNITY_EDITOR && UNITY_IPHONE
        return _IsMessageNotificationServiceOpen();
#else
        return true;
#endif
    }

    public static void OpenNotification()
    {
#if !UNITY_EDITOR && UNITY_IPHONE
        _OpenNotification();
#endif
    }

    /// <summary>
    /// 获取 工程版本号
    /// </summary>
    /// <returns></returns>
    public static string GetBundleVersion_IOS()
    {
#if !UNITY_EDITOR && UNITY_IPHONE
        return _GetBundleVersion_IOS();
#else
        return "";
#endif
    }
    /// <summary>
    /// 获取SDK 打包时候的信息（个别应用需要）
    /// </summary>
    /// <returns></returns>
    public static string GetAppInfo()
    {
#if !UNITY_EDITOR && UNITY_IPHONE
        return _GetAppInfo();
#else
        return "";
#endif
    }

    public static void P_ShowAlert(string sTitle, string sMsg, string sOneBtn, string sTwoBtn)
    {
#if !UNITY_EDITOR && UNITY_IPHONE
        _ShowAlert(sTitle, sMsg, sOneBtn, sTwoBtn);
#endif
    }

    /// <summary>
    /// 在工程运行时候解压资源
    ///  sPath：zip包路径
    ///  sDestination：解压路径
    /// </summary>
    /// <param name="sPath"></param>
    /// <param name="sDestination"></param>
    public static void P_UnZip(string sPath, string sDestination)
    {
#if !UNITY_EDITOR && UNITY_IPHONE
        _UnZip(sPath, sDestination);
#endif
    }
}
