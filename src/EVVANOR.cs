/*
 * Creates one persistent instance of itself the first time any static member is used, and serves
 * as the game's SDK entry point. Init runs once: it applies device settings and reads reachability
 * and server time before it creates analytics, ads, IAP and the toast. Start launches a periodic
 * network check and Update sends Escape to the ad manager. Privacy and unzip requests keep a
 * callback, and that callback, like OnAlertCallBack, is fired later by a method that takes a
 * string.
 */
using System.Collections;
using UnityEngine;
using EVVANOR;

using System;


public class EVVANORSDK : MonoBehaviour
{
    [HideInInspector]
    public bool m_IsInitAd = true;//广告是否初始化

    static EVVANORSDK m_Instance;//SDK实例
    //原画布
    [HideInInspector]
    public Canvas m_RootCanvas;

    //SDK是否初始化
    [HideInInspector]
    public bool IsSdkInit;
    [HideInInspector]
    public bool StartNetWorkCheck;
    /// <summary>
    /// Runs once, before the first use of Instance or any other static member. During play it
    /// builds a GameObject named EVVANOR with this component and keeps it across scenes; outside play
    /// it constructs the component directly.
    /// </summary>
    static EVVANORSDK()
    {
        try
        {
            if (UnityEngine.Application.isPlaying)
            {
                GameObject go = new GameObject("EVVANOR");
                m_Instance = go.AddComponent<EVVANORSDK>();
                GameObject.DontDestroyOnLoad(go);
            }
            else
            {
                m_Instance = new EVVANORSDK();
            }
        }
        catch (UnityEngine.UnityException)
        {
            UnityEngine.Debug.LogWarning("It looks like you have the EVVANOR on a GameObject in your scene. Please remove the script from your scene.");
        }
    }

    /// <summary>
    /// 获取SDK实例
    /// </summary>
    public static EVVANORSDK Instance
    {
        get
        {
            if (m_Instance == null)
            {
                Debug.LogWarning(" EVVANOR is NUll");
            }

            return m_Instance;
        }
    }

    public static string ChannelName
    {
        get
        {
            return EVVANORSetting.GetChannelName(false);
        }
    }

    /// <summary>
    /// 初始化SDK
    /// </summary>
    /// <param name="IsBreakUser">是否是破解用户</param>
    public void Init(bool IsBreakUser)
    {
        // The guard makes repeated calls do nothing. IsSdkInit is set only at the end, so if a
        // step throws, the flag stays false and a later call reruns every step.
        if (!IsSdkInit)
        {
            Application.targetFrameRate = 60;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            //延时的类
            DelayCallAction.Create();
            //检查网络
            GetServerData.HaveNetWork = Application.internetReachability != NetworkReachability.NotReachable;
            //获取服务器时间
            GetServerTime();
            Debug.Log("====当前使用了的宏:" + EVVANORSetting.GetDefineSymbols());

            //如果是破解用户-把渠道变成破解渠道-避免正常渠道的SDK初始化
            if (IsBreakUser)
            {
                // This must happen before AnalyzeInit, AdManager and IAPManager start, because the
                // channel decides which SDKs they initialise.
                Tools.SetChannelID(ChannelID.C_PoJie);
            }
            AnalyzeInit.Init();
            //广告
            AdManager.Create();
            //IAP
            IAPManager.Create();


            if (!Platform.IsEditor)
            {
                Debug.Log("====渠道: " + Tools.GetChannelStr() + " --渠道ID:" + (int)Tools.GetChannelID());
            }
            Debug.Log("====内部版本:" + Tools.GetUnityBuildVersion());

            // These listeners receive the adType string that AdBase sends before it shows a
            // rewarded, interstitial or full-screen ad, and they only log it.
            EventCenter.AddEvent(this, EventCenterName.PlayVideoName, (obj) =>
            {
                string str = (string)obj;
                Debug.LogFormat("EVVANOR====播放激励 {0} 广告", str);
            });
            EventCenter.AddEvent(this, EventCenterName.PlayInterstitialName, (obj) =>
            {
                string str = (string)obj;
                Debug.LogFormat("EVVANOR====播放插页 {0} 广告", str);
            });
            Toast.Create();
            IsSdkInit = true;
        }
    }


    public static void InitBugly(string BuglyAppIDForAndroid = "", string BuglyAppIDForiOS = "", bool isDebug = false)
    {
        EVVANOR_Factory.InitBugly(BuglyAppIDForAndroid, BuglyAppIDForiOS, isDebug);
    }
    //获取服务器时间
    public static void GetServerTime()
    {
        // A non-positive NTPServerTime means no server time has been stored yet, so once a value
        // exists the request is skipped.
        if (GetServerData.NTPServerTime <= 0)
        {
            GetServerData.DataStandardTime();
        }
    }
    private void Start()
    {
        StartCoroutine(CheckNetWork());
    }

    /// <summary>
    /// Unity maps the Android back button to KeyCode.Escape, so this also handles hardware back
    /// presses.
    /// </summary>
    void Update()
    {
        //按下 返回键 
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            //调用 内部类 退出游戏接口
            ExitGame();
        }
    }

    private void ExitGame()
    {
        AdManager.Instance.ExitGame();
    }
    /// <summary>
    /// Runs for as long as the object lives: the first check happens three seconds after Start,
    /// then one every three seconds.
    /// </summary>
    IEnumerator CheckNetWork()
    {
        while (true)
        {
            yield return new WaitForSeconds(3f);
            EVVANOR_Factory.CheckAndShowNetworkError();
        }
    }


    public System.Action<string> OnAlertCallBack;
    /// <summary>
    /// Takes a single string, the form used by Unity's SendMessage, which can reach private methods
    /// by name.
    /// </summary>
    void AlertCallBack(string str)
    {
        if (OnAlertCallBack != null)
        {
            OnAlertCallBack(str);
        }
    }


    System.Action OnPrivacyCall;
    /// <summary>
    /// Fires the stored callback before it saves GamePrivacyOk as 1, so if the callback throws, the
    /// flag is not saved.
    /// </summary>
    void PrivacyCall(string str)
    {
        Debug.Log("=====同意了隐私协议========");
        if (OnPrivacyCall != null)
        {
            OnPrivacyCall();
        }
        PlayerPrefs.SetInt("GamePrivacyOk", 1);
    }

    /// <summary>
    /// 显示隐私协议
    /// </summary>
    /// <param name="privacyData"></param>
    /// <param name="onPrivacyCall"></param>
    /// <param name="isAllLanguage">是否按照全语言的文案显示 为兼容没有内遇到改 默认为false</param>
    public void ShowPrivacy(PrivacyData privacyData, System.Action onPrivacyCall = null, bool isAllLanguage = false)
    {
        // Only the latest callback is kept; a second ShowPrivacy call replaces the first.
        this.OnPrivacyCall = onPrivacyCall;
        EVVANOR_Factory.ShowPrivacy(privacyData, onPrivacyCall, isAllLanguage);
    }

    /// <summary>
    /// 显示隐私条款-- 以WebView的形式展示网页
    /// </summary>
    /// <param name="Url"></param>
    public void ShowPrivacyWeb(string Url)
    {
        EVVANOR_Factory.ShowWebView(Url);
    }

    /// <summary>
    /// 显示 WebView
    /// </summary>
    /// <param name="Url"></param>
    public void ShowWeb(string Url)
    {
        ShowPrivacyWeb(Url);
    }

    public bool CheckSupportASTC()
    {
        return EVVANOR_Factory.CheckSupportASTC();
    }

    System.Action<bool> OnUnZipCallBack;

    /// <summary>
    /// 调用原生方法 解压文件 path:zip包路径 destination:解压路径
    /// </summary>
    /// <param name="path"></param>
    /// <param name="destination"></param>
    /// <param name="onUnZipCallBack"></param>
    public void UnZip(string path, string destination, Action<bool> onUnZipCallBack)
    {
        // Overwrites any earlier callback, so when unzips overlap only the last caller is
        // notified.
        OnUnZipCallBack = onUnZipCallBack;
        EVVANOR.Tools.P_UnZip(path, destination);
    }

    void UnZipCallBack(string isSuc)
    {
        if (OnUnZipCallBack != null)
        {
            // Only the exact string "1" counts as success; "0", null or anything else reports
            // false.
            OnUnZipCallBack(isSuc == "1" ? true : false);
        }
    }
}
