/*
 * Singleton MonoBehaviour, created under the "EVVANOR" GameObject, that loads persisted purchase
 * settings and the IAP catalogue, hooks the channel SDK's replenishment callback, and routes
 * purchases. BuyProduct stores the caller's callback and buys through either VALDERIXQuickAdapter
 * or HuoXingRenMgr. BuyResult then reports the item and quantity to OnPaySuccess, falling back to
 * OnExtraGameData or to a static stack of pending IDs. A coroutine checks every 3 seconds and
 * hands one pending ID to OnExtraGameData once a handler is set. Settings are a static string
 * dictionary that is rewritten to the "IAPSetting" file as JSON on every save.
 */
using EVVANOR;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IAPManager : MonoBehaviour
{
    public static IAPManager Instance { get; private set; }
    private IAPConfig IAP_Config;
    public bool m_Inited;
    internal bool m_IsPurchasing = false;
    /// <summary>
    /// This field is public, so assigning it directly skips the set-once check in OnExtraGameData.
    /// </summary>
    public Action<bool, IAPResult> _extraGameData;
    public bool IsCloseIAPBuyFlag = false;
    public Action<bool, IAPResult> OnPaySuccess;

    /// <summary>
    /// The value is stored only while the field is still null. Later assignments are logged and
    /// dropped, so the first registered handler keeps receiving replenished orders.
    /// </summary>
    public Action<bool, IAPResult> OnExtraGameData
    {
        get { return _extraGameData; }
        set
        {
            if (_extraGameData == null)
            {
                _extraGameData = value;
            }
            else
            {
                Debug.Log("已经设置过 OnExtraGameData");
            }
        }
    }

    /// <summary>
    /// Reads false whenever IsCloseIAPBuyFlag is set; otherwise it reads the persisted "IAPBuy"
    /// flag, which is false if never saved. The setter ignores its value and always writes "1", so
    /// the flag can only be switched on.
    /// </summary>
    public bool IsIAPBuy
    {
        get
        {
            if (IsCloseIAPBuyFlag)
            {
                return false;
            }
            return GetIAPSettting("IAPBuy");
        }
        private set
        {
            Debug.Log("====付费用户状态保存=======");
            SaveIAPSetting("IAPBuy", "1");
        }
    }

    private int BuyID;
    /// <summary>
    /// Requires a scene object named "EVVANOR". Without it only a warning is logged, and Instance
    /// stays unassigned for every caller of Instance or IAPtype.
    /// </summary>
    public static void Create()
    {
        var f = GameObject.Find("EVVANOR");
        if (f != null)
        {
            GameObject obj = new GameObject("IAPManager");
            obj.transform.parent = f.transform;
            Instance = obj.AddComponent<IAPManager>();
            Instance.Init();
        }
        else
        {
            Debug.LogWarning("====== new IAPManager error! =========");
        }
    }

    /// <summary>
    /// Null until Init runs, so the static setting accessors below must not be called before
    /// Create.
    /// </summary>
    private static Dictionary<string, string> m_IAPSettingDic { get; set; }

    private void Init()
    {
        Dictionary<string, string> dic = null;
        // A missing or corrupt settings file is logged and replaced by an empty dictionary rather
        // than stopping initialisation.
        try
        {
            dic = JsonUtil.FromJson<Dictionary<string, string>>(FileUtil.ReadFile("IAPSetting"));
        }
        catch (Exception e)
        {
            Debug.LogError("存档损坏！" + e.ToString());
        }

        if (dic == null)
        {
            m_IAPSettingDic = new Dictionary<string, string>();
        }
        else
        {
            m_IAPSettingDic = dic;
        }

        bool _inied = true;

        // The catalogue is loaded only once; ReInit reruns Init only while it is still null.
        if (IAP_Config == null)
        {
            var data = Resources.Load<TextAsset>("EVVANOR/IAPConfig");
            if (data == null)
            {
                Debug.LogWarning("===========Resources/EVVANOR 下没有内购配置文件 [IAPConfig.json] ,跳过内购初始化===================");
                _inied = false;
                IAP_Config = null;
            }
            else
            {
                // If parsing yields null, the method returns here. m_IAPtype and the SDK hooks are
                // then not set up, and m_Inited stays false.
                IAP_Config = JsonUtility.FromJson<IAPConfig>(data.text);
                if (IAP_Config == null)
                {
                    Debug.LogError("=============[ 内购 ] 配置文件错误!=================");
                    _inied = true;
                    return;
                }
                else
                {
                    Debug.LogWarning("=============[ 内购 ] 配置初始成功=================");
                }
            }
        }

        // Reset to None here; InitIAPSdk then sets HuoXingRen if it runs.
        m_IAPtype = IAPTYPE.None;

        if (_inied)
        {
            InitIAPSdk();
        }
    }

    public static IAPTYPE IAPtype
    {
        get
        {
            return Instance.m_IAPtype;
        }
    }

    private IAPTYPE m_IAPtype = IAPTYPE.Free;

    /// <summary>
    /// Static LIFO store of catalogue IDs awaiting an OnExtraGameData handler, so the most recently
    /// queued ID is delivered first.
    /// </summary>
    private static Stack<int> buyResultStack = new Stack<int>();

    private void InitIAPSdk()
    {
        if (Platform.IsVALDERIXQuick)
        {
            if (VALDERIXQuickAdapter.Adapter != null)
            {
                //当前方法为接收从sdk外部传入的补单回调
                VALDERIXQuickAdapter.Adapter.OnExtraGameData = (bool isSuc, string id) =>
                {
                    Debug.Log("==火星人Quick补单来了-------ID:" + id);
                    int buyId;
                    if (int.TryParse(id, out buyId))
                    {
                        if (OnExtraGameData != null)
                        {
                            Debug.Log("==火星人Quick补单--处理补单中-------");
                            ExtraGameData(buyId);
                        }
                        else
                        {
                            Debug.Log("==火星人Quick补单--等待处理补单中-------");
                            buyResultStack.Push(buyId);
                        }
                    }
                    else
                    {
                        Debug.Log("==火星人Quick ID解析错误-------ID:" + id);
                    }
                };
            }
            else
            {
                Debug.Log("==火星人Quick 还未初始化-------");
            }
        }
        else
        {
            // Same routing for the non-Quick channel, except that an unparseable ID is dropped
            // without a log.
            HuoXingRenMgr.Instance.OnExtraGameData = (bool isSuc, string id) =>
            {
                Debug.Log("-----火星人补单来了-------ID:" + id);
                int buyId;
                if (int.TryParse(id, out buyId))
                {
                    if (OnExtraGameData != null)
                    {
                        Debug.Log("---火星人补单--处理补单中-------");
                        ExtraGameData(buyId);
                    }
                    else
                    {
                        Debug.Log("---火星人补单--等待处理补单中-------");
                        buyResultStack.Push(buyId);
                    }
                }
            };
        }


        // These are set even when the Quick adapter was not ready, so BuyProduct will not call
        // ReInit in that case.
        m_IAPtype = IAPTYPE.HuoXingRen;
        m_Inited = true;

        // InstallTime is written only on the first run; later runs keep the original timestamp.
        if (string.IsNullOrEmpty(GetIAPSetttingData("InstallTime")))
        {
            long now = Tools.GetNowTimeStamp();
            SaveIAPSetting("InstallTime", now.ToString());
        }
    }

    private void ReInit()
    {
        if (IAP_Config == null)
        {
            Init();
        }
        else
        {
            InitIAPSdk();
        }
    }
    
    void Start()
    {
        StartCoroutine(TimeDown());
    }
    
    /// <summary>
    /// When not yet initialised, this retries initialisation and returns without buying or invoking
    /// paySuccess, so the caller must try again.
    /// </summary>
    public void BuyProduct(int ID, Action<bool, IAPResult> paySuccess)
    {
        if (!m_Inited)
        {
            Debug.Log("内购还未初始化!");
            ReInit();
            return;
        }
        // Replaces any previous callback; only the latest purchase's callback is kept.
        OnPaySuccess = paySuccess;
        BuyID = ID;
        BuyProduct(ID);
    }
    
    private void BuyProduct(int ID)
    {
        // For an ID missing from the catalogue nothing happens: m_IsPurchasing is unchanged and
        // paySuccess is never called.
        IAPItem iap = IAP_Config.GetIAPItemByID(ID);
        if (iap != null)
        {
            m_IsPurchasing = true;

            if (Platform.IsVALDERIXQuick)
            {
                Debug.LogWarning("===VALDERIXQuick IAP");
                VALDERIXQuickAdapter.Adapter.PurchasGoods(iap, (isSuss, pid) =>
                {
                    // The result uses iap.ID captured here, not the pid returned by the SDK.
                    BuyResult(isSuss, iap.ID);
                });
            }
            else
            {
                Debug.LogWarning("===VALDERIX Old IAP");
                HuoXingRenMgr.Instance.BuyProduct(iap, (isSuss, pid) =>
                {
                    BuyResult(isSuss, iap.ID);
                });
            }
        }
    }

    /// <summary>
    /// Example: item ID 3 with CN_BuyNum 100 reports (true, {ID 3, BuyNum 100}) on success and
    /// (false, {ID 3, BuyNum 0}) on failure.
    /// </summary>
    private void BuyResult(bool IsSucc, int ID)
    {
        if (IsSucc)
        {
            IsIAPBuy = true;
        }
        m_IsPurchasing = false;
        IAPItem item = IAP_Config.GetIAPItemByID(ID);

        if (OnPaySuccess != null)
        {
            var result = new IAPResult().Create(item);
            if (!IsSucc)
            {
                result.BuyNum = 0;
            }
            OnPaySuccess(IsSucc, result);
        }
        else
        {
            Debug.LogError("OnPaySuccess is  NULL");
            if (OnExtraGameData != null)
            {
                var result = new IAPResult().Create(item);
                if (!IsSucc)
                {
                    result.BuyNum = 0;
                }
                OnExtraGameData(IsSucc, result);
            }
            else
            {
                // With no handler registered, the ID waits on the stack for TimeDown to deliver.
                buyResultStack.Push(item.ID);
            }
        }
    }

    public void RestoreTransaction(Action<bool> restoreCall = null)
    {
        m_IsPurchasing = true;
    }

    /// <summary>
    /// Runs forever from Start. After initialisation it delivers at most one queued ID per 3-second
    /// tick, so five pending IDs take about 15 seconds to drain.
    /// </summary>
    private IEnumerator TimeDown()
    {
        while (true)
        {
            yield return new WaitForSeconds(3f);
            if (m_Inited)
            {
                if (buyResultStack.Count > 0)
                {
                    if (OnExtraGameData != null)
                    {
                        var buyId = buyResultStack.Pop();
                        ExtraGameData(buyId);
                    }
                    else
                    {
                        Debug.Log("------你还没设置 补单回调函数--OnExtraGameData-------");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports success with the item's CN_BuyNum. An ID not in the catalogue makes item null, and
    /// Create then throws.
    /// </summary>
    private void ExtraGameData(int buyID)
    {
        if (OnExtraGameData != null)
        {
            Debug.LogWarning(string.Format("----补单成功,等待前端处理!----:{0}", buyID));
            IAPItem item = IAP_Config.GetIAPItemByID(buyID);
            OnExtraGameData(true, new IAPResult().Create(item));
        }
    }

    /// <summary>
    /// 获取商品价格
    /// </summary>
    /// <param name="ID">商品ID</param>
    /// <returns></returns>
    public string GetProdectPrice(int ID)
    {
        // Returns CN_Price as text, for example 6 becomes "6". It returns "" when the catalogue is
        // not loaded or the ID is unknown.
        var price = "";
        if (IAP_Config != null)
        {
            IAPItem iap = IAP_Config.GetIAPItemByID(ID);
            if (iap == null)
            {
                Debug.LogError("----------------- 获取商品价格错误!");
                price = "";
                return "";
            }
            else
            {
                price = "" + iap.CN_Price;
            }
        }
        return price;
    }
    
    
    /// <summary>
    /// Every path returns string.Empty; when not initialised it also reruns Init.
    /// </summary>
    public string GetProdectPrice2(int ID)
    {
        if (!m_Inited)
        {
            Debug.Log("----------------- 内购还未初始化-----------");
            Init();
            return string.Empty;
        }
        IAPItem iap = IAP_Config.GetIAPItemByID(ID);
        if (iap == null)
        {
            Debug.LogError("----------------- 获取商品价格错误!");
            return string.Empty;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// 根据商品ID获取商品获得数量
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public int GetBuyNumByID(int ID)
    {
        // -1 marks "not found". Every match overwrites it, so among duplicate IDs the last one
        // wins, unlike GetIAPItemByID. This throws if the catalogue was never loaded.
        var buyNnm = -1;

        for (int i = 0; i < IAP_Config.iAPConfig.Length; i++)
        {
            IAPItem iap = IAP_Config.iAPConfig[i];
            if (iap.ID == ID)
            {
                buyNnm = iap.CN_BuyNum;
            }
        }

        if (buyNnm == -1)
        {
            Debug.LogError("没有对应的ID_" + ID);
        }
        return buyNnm;
    }

    public IAPItem GetIAPItemByID(int ID)
    {
        if (IAP_Config == null)
        {
            return null;
        }
        return IAP_Config.GetIAPItemByID(ID);
    }
    /// <summary>
    /// Only the exact string "1" counts as true; any other stored value is false, and a missing key
    /// returns DefaultValue.
    /// </summary>
    public static bool GetIAPSettting(string Key, bool DefaultValue = false)
    {
        if (m_IAPSettingDic.TryGetValue(Key, out var value))
        {
            return value == "1" ? true : false;
        }
        else
        {
            return DefaultValue;
        }
    }

    public static string GetIAPSetttingData(string Key)
    {
        if (m_IAPSettingDic.TryGetValue(Key, out var value))
        {
            return value;
        }
        else
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Inserts or updates the key, then rewrites the whole settings file with every key.
    /// </summary>
    public static void SaveIAPSetting(string Key, string Value)
    {
        if (m_IAPSettingDic.ContainsKey(Key))
        {
            m_IAPSettingDic[Key] = Value;
        }
        else
        {
            m_IAPSettingDic.Add(Key, Value);
        }
        var dicStr = JsonUtil.ToJson(m_IAPSettingDic, false);
        FileUtil.WriteFile("IAPSetting", dicStr);

    }
}
