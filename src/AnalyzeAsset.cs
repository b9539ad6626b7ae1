/*
 * Editor asset holding crash-report, analytics and attribution IDs. It is loaded from Resources by
 * platform and channel, then cached in static fields after the first successful load. GetConfig
 * builds the load path from the platform name and EVVANORSDK.ChannelName. The three Check methods take
 * that asset and return true when their IDs are all empty. When any of their IDs is set, they show
 * a native warning that the build switch is off and return false. Callers gate their start-up on
 * these results.
 */
using System.IO;
using EVVANOR;
using UnityEngine;

///文件名,与类名

[CreateAssetMenu(menuName = "EVVANOR/AnalyzeAsset", fileName = "AnalyzeAsset")]
public class AnalyzeAsset : ScriptableObject
{
    #region -------------以下为日志统计配置--------------

    /// <summary>
    /// AnalyzeInit reads BuglyAppID to decide whether to start crash reporting.
    /// </summary>
    [Header("BuglyFor--AppID")] public string BuglyAppID = "";
    [Header("TalkingData--AppID")] [Space(20)] public string TalkingDataAppId = "";
    [Header("TalkingData--渠道名称,可以不填会有默认设置")] public string TalkingDataChannel = "";
    [Header("友盟--AppKey")] [Space(20)] public string UmengAppKey = "";
    [Header("友盟--渠道名称")] public string UmengChannel = "";

    #endregion

    #region -------------以下为归因平台配置--------------

    [Header("-------------归因部分---------------")]
    [Header("优量汇归因安卓--AppID")]
    [Space(30)]
    public string GDTActionAppID = "";

    /// <summary>
    /// 现在可以为空
    /// </summary>
    [Header("优量汇归因安卓--SecretKey")] public string GDTActionSecretKey = "";
    [Header("优量汇归因安卓--渠道名称")] public string GDTActionChannel = "";
    
    [Header("-------------归因部分---------------")]
    [Header("巨量引擎&穿山甲归因安卓--AppID")]
    [Space(30)]
    public string BDActionAppID = "";
    public string BDActionAppName = "";

    #endregion
    /// <summary>
    /// 获取AnalyzeAsset配置文件
    /// </summary>
    /// <returns></returns>
    public static AnalyzeAsset GetConfig()
    {
        // After one successful load, later calls return the cached asset without touching
        // Resources. A failed load leaves isGet false, so the next call tries again.
        if (isGet) return m_config;

        AnalyzeAsset _asset = null;
        string _path = "";
        // Example: if GetPlatformName returned Android and the channel were ch1, an Android build
        // would load EVVANOR/Android/ch1/AnalyzeAsset.
        string platformName = "EVVANOR/" + Tools.GetPlatformName();
        string _channel = EVVANORSDK.ChannelName;
        // An empty channel skips loading entirely, so _asset stays null and the method returns
        // null.
        if (!string.IsNullOrEmpty(_channel))
        {
            if (Platform.IsAndroid)
            {
                _path = Path.Combine(platformName, _channel);
            }
            else if (Platform.IsiOS)
            {
                // On iOS the channel is left out of the path, so every iOS channel shares one
                // asset.
                _path = platformName; //暂时只有android有注册配置文件
            }

            // On a platform that is neither Android nor iOS, _path is still empty here.
            // Path.Combine then yields just AnalyzeAsset, which loads from the Resources root.
            _path = Path.Combine(_path, "AnalyzeAsset");
            _asset = Resources.Load<AnalyzeAsset>(_path);
        }

        if (_asset == null)
        {
            string _text = "==渠道 [" + platformName + "/" + _channel + "] 缺少 AnalyzeAsset 配置" + "\n" +
                           "请在" + _path + " 添加";
            Debug.LogWarning(_text);
            return _asset;
        }

        isGet = true;
        m_config = _asset;
        return _asset;
    }

    /// <summary>
    /// Shared static cache. isGet turns true only after a non-null load, and from then on m_config
    /// is returned as is.
    /// </summary>
    static AnalyzeAsset m_config;
    static bool isGet;


    /// <summary>
    /// 判断友盟是否使用
    /// </summary>
    /// <returns></returns>
    public static bool CheckUmeng(AnalyzeAsset aconfig)
    {
        string _appKey = "";
        string _channel = "";

        AnalyzeAsset _asset1 = aconfig;
        if(_asset1!=null)
        {
            _appKey = _asset1.UmengAppKey;
            _channel = _asset1.UmengChannel;
        }

        // The result depends on the app key alone. A null asset or an empty key gives true; any
        // key shows the alert and gives false.
        if (!string.IsNullOrEmpty(_appKey))
        {
            Tools.ShowNativeAlert("警告", "你配置了友盟统计ID,但是你没有使用宏定义", "确定");
            return false;
        }

        return true;
    }

    /// <summary>
    /// 检查优量ID是否存在
    /// </summary>
    /// <param name="aconfig"></param>
    /// <returns></returns>
    public static bool CheckGDTAction(AnalyzeAsset aconfig)
    {
        string _appKey = "";
        string _ServerUrl = "";

        string _channel = "";
        AnalyzeAsset _asset = aconfig;
        if(_asset!=null)
        {
            _appKey = _asset.GDTActionAppID;
            _ServerUrl = _asset.GDTActionSecretKey;

            _channel = _asset.GDTActionChannel;
        }
            
        // Either the app ID or the secret key being set is enough to warn and return false;
        // _ServerUrl holds the secret key. Both empty, or a null asset, gives true.
        if (!string.IsNullOrEmpty(_appKey)||!string.IsNullOrEmpty(_ServerUrl))
        {
            Tools.ShowNativeAlert("警告", "你配置 [广点通] 归因ID,但是你没有使用[宏定义]", "确定");
            return false;
        }

        return true;
    }
    
    /// <summary>
    /// 检测巨量引擎ID
    /// </summary>
    /// <param name="aconfig"></param>
    /// <returns></returns>
    public static bool CheckBDAction(AnalyzeAsset aconfig)
    {
        string _appKey = "";
        string _ServerUrl = "";

        AnalyzeAsset _asset = aconfig;
        if(_asset!=null)
        {
            _appKey = _asset.BDActionAppID;
            _ServerUrl = _asset.BDActionAppName;
        }
            
        // The second field here is BDActionAppName, so a filled-in name alone also triggers the
        // warning. BDTrackAdapter.Init goes ahead only when this returns true.
        if (!string.IsNullOrEmpty(_appKey)||!string.IsNullOrEmpty(_ServerUrl))
        {
            Tools.ShowNativeAlert("警告", "你配置 [数说] 归因[ID],但是你没有使用[宏定义]", "确定");
            return false;
        }

        return true;
    }
}
