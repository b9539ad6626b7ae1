/*
 * Lazily builds one shared wrapper around Unity's current Android activity and a Java AppUtils
 * helper, then forwards package, version, signature, dialog, privacy, notification and permission
 * requests to that helper. The activity is captured once, when the instance is first requested,
 * and the helper is created on first use. Every public method checks the runtime platform first
 * and returns an empty string, true or nothing elsewhere, so no Java object is touched off
 * Android.
 */
using UnityEngine;

public class AndroidJavaClassMgr
{
    private static AndroidJavaClassMgr m_Instance;
    private AndroidJavaClass unityPlayer;
    private AndroidJavaObject currentActivity;

    private AndroidJavaObject appUtils; //APP工具类

    public static AndroidJavaClassMgr Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new AndroidJavaClassMgr();
                // Initialisation runs straight after construction, so currentActivity is set
                // before any forwarding call uses it.
                m_Instance.InitAndroidClass();
            }
            return m_Instance;
        }
    }

    private void InitAndroidClass()
    {
        // Off Android both fields stay null, and GetCurrentActivity then returns null.
        if (Application.platform != RuntimePlatform.Android)
        {
            return;
        }
        unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // The activity is read only once; later calls reuse this reference.
        currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// 获取当前活动的activity
    /// </summary>
    /// <returns></returns>
    public AndroidJavaObject GetCurrentActivity() { return currentActivity; }

    /// <summary>
    /// 获取应用的包名
    /// </summary>
    /// <returns></returns>
    public string GetPackageName()
    {
        if (Application.platform != RuntimePlatform.Android) { return ""; }
        return currentActivity.Call<string>("getPackageName");
    }

    /// <summary>
    /// 获取应用的包名
    /// </summary>
    /// <returns></returns>
    public string GetPackageName2()
    {
        if (Application.platform != RuntimePlatform.Android) { return ""; }
        // Asks the Java helper for the package name, passing the activity, instead of asking the
        // activity directly.
        return GetAppUtils().Call<string>("packageName", currentActivity);
    }
    public string GetAppVer()
    {
        if (Application.platform != RuntimePlatform.Android) { return ""; }
        return GetAppUtils().Call<string>("appVer", currentActivity);
    }
    public string GetAppVersionCode()
    {
        if (Application.platform != RuntimePlatform.Android) { return ""; }
        // The Java side returns an int, which is converted to text so it matches the other
        // getters.
        int val = GetAppUtils().Call<int>("versionCode", currentActivity);
        return val.ToString();
    }

    /// <summary>
    /// 获取公钥指纹
    /// </summary>
    /// <returns></returns>
    public string GetAppSha1()
    {
        if (Application.platform != RuntimePlatform.Android) { return ""; }
        // The Java method is looked up by the name getSingInfo exactly as written, so changing the
        // string breaks the lookup.
        return GetAppUtils().Call<string>("getSingInfo", currentActivity);
    }

    /// <summary>
    /// 显示 loading
    /// </summary>
    public void ShowLoading()
    {
        if (Application.platform != RuntimePlatform.Android) { return; }
    }
    /// <summary>
    /// 隐藏 loading
    /// </summary>
    public void HideLoading()
    {
        if (Application.platform != RuntimePlatform.Android) { return; }
    }

    /// <summary>
    /// 显示对话框
    /// </summary>
    public void ShowAlert(string sTitle, string sMsg, string sOneBtn, string sTwoBtn)
    {
        if (Application.platform != RuntimePlatform.Android) { return; }
        GetAppUtils().Call("ShowAlert", currentActivity, sTitle, sMsg, sOneBtn, sTwoBtn);
    }

    private AndroidJavaObject GetAppUtils()
    {
        if (appUtils == null)
        {
            // Created once and cached in appUtils for all later calls.
            appUtils = new AndroidJavaObject("com.norvario.sdk.AppUtils");
        }
        return appUtils;
    }

    /// <summary>
    /// 显示隐私协议
    /// </summary>
    /// <param name="sTitle"></param>
    /// <param name="sContent"></param>
    /// <param name="sProtocol"></param>
    /// <param name="sBtnText"></param>
    public void ShowPrivacy(string sTitle = "title", string sContent = "content", string sProtocol = "protocol1,protocol2", string sBtnText = "OK")
    {
        if (Application.platform != RuntimePlatform.Android) { return; }
        // Unlike most helper calls, no activity is passed here. The sProtocol default is a single
        // comma-separated string.
        GetAppUtils().Call("ShowPrivacyDialog", sTitle, sContent, sProtocol, sBtnText);
    }

    public void ShowPrivacyWeb(string sUrl = "")
    {
        if (Application.platform != RuntimePlatform.Android) { return; }
        GetAppUtils().Call("ShowWeb", sUrl);
    }

    /// <summary>
    /// 检查是否打开通知
    /// </summary>
    /// <returns></returns>
    public bool IsMessageNotificationServiceOpen()
    {
        // Off Android notifications are reported as open.
        if (Application.platform != RuntimePlatform.Android) { return true; }
        return GetAppUtils().Call<bool>("IsNotificationOpen", currentActivity);
    }
    /// <summary>
    /// 打开通知
    /// </summary>
    public void OpenNotification()
    {
        if (Application.platform != RuntimePlatform.Android) { return; }
        GetAppUtils().Call("OpenNotificationSetting", currentActivity);
    }

    //请求权限
    public void RequestPermissions(string permissions)
    {
        if (Application.platform != RuntimePlatform.Android) { return; }
        // All permissions go to the Java side as one string.
        GetAppUtils().Call("requestPermissions", permissions);
    }
}
