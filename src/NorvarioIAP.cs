/*
 * Bridges Unity to a Java payment class on Android. A static constructor creates one persistent
 * GameObject that hosts the component, and init forwards setup to Java. BuyProduct fills a
 * NorvarioPayParams with the caller's product data plus fixed role and server values, and Buy
 * serializes it to JSON and passes it to the Java Pay method. The result comes back as a JSON
 * string in OnPaySuc, which reports success and the product ID through the callback that Buy kept
 * in a static field.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using MiniJSON;
using System.Text;

public class NorvarioIAP : MonoBehaviour
{
    public static NorvarioIAP Instance;
    private static AndroidJavaClass androidCall;
    private static Action<bool, string> onPaySuccess;
    static int m_productID = -1;
    /// <summary>
    /// Runs once, on first use of the type, so Instance exists before any member is touched, and
    /// DontDestroyOnLoad keeps the object across scene loads. A UnityException thrown here is
    /// caught and only logged as a warning.
    /// </summary>
    static NorvarioIAP()
    {
        try
        {
            GameObject egg = new GameObject("NorvarioIAP");
            Instance = egg.AddComponent<NorvarioIAP>();

            AndroidJavaClassMgr.Instance.GetCurrentActivity();

            androidCall = new AndroidJavaClass("com.norvario.paysdk.NorvarioIAP");
            DontDestroyOnLoad(egg);
        }
        catch (UnityException ue)
        {
            Debug.LogWarning("It looks like you have the NorvarioIAP on a GameObject in your scene. Please remove the script from your scene.");
        }
    }

    //初始化SDK
    public static void init(string appId,string privateKey, string publicKey, string acid = "")
    {
        // Only on Android is the Java class called; on any other platform this method returns
        // without doing anything.
        if (Application.platform == RuntimePlatform.Android)
        {
            string s = "YOUR_PRIVATE_KEY";
            androidCall.CallStatic("init", "YOUR_APP_ID", "", s); // 调用安卓端方法
        }
    }

    /// <summary>
    /// Reads payResult and productId from the JSON text through int.Parse, so a non-integer value
    /// throws. Only payResult 0 counts as success. A payload that deserializes to null, or a
    /// missing key, leaves the value at -1. For example {"payResult":0,"productId":12} gives
    /// onPaySuccess(true, "12"), while {"payResult":1} gives (false, "-1").
    /// </summary>
    void OnPaySuc(string resultInfo)
    {
        object dict = Json.Deserialize(resultInfo);
        int payResultCode = -1;
        int m_productID = -1;
        if (dict != null)
        {
            Dictionary<string, object> info = dict as Dictionary<string, object>;
            // 支付状态码
            if (info.ContainsKey("payResult"))
            {
                payResultCode = int.Parse(info["payResult"].ToString());
            }
            // 商品ID
            if (info.ContainsKey("productId"))
            {
                m_productID = int.Parse(info["productId"].ToString());
            }
            // 订单ID
            if (info.ContainsKey("orderID"))
            {
                string orderID = info["orderID"].ToString();
            }
        }
        if (payResultCode == 0)
            onPaySuccess(true, m_productID.ToString());
        else
            onPaySuccess(false, m_productID.ToString());
    }

    /// <summary>
    /// The callback is stored before Pay is called so it is in place when the result arrives. There
    /// is a single static slot, so a second purchase started before the first result replaces the
    /// first callback.
    /// </summary>
    void Buy(NorvarioPayParams param, Action<bool, string> paySuccess)
    {
        string message = encodePayParams(param);
        Debug.Log(message);
        onPaySuccess = paySuccess;
        androidCall.CallStatic("Pay", message);
    }

    /// <summary>
    /// Puts each property under a JSON key of the same name and serializes the dictionary with
    /// MiniJSON into one JSON object whose values are all strings.
    /// </summary>
    string encodePayParams(NorvarioPayParams data)
    {
        Dictionary<string, object> entries = new Dictionary<string, object>();
        // 商品ID
        entries.Add("productId", data.productId);
        // 商品标题
        entries.Add("productName", data.productName);
        // 商品描述
        entries.Add("productDesc", data.productDesc);
        // 商品价格
        entries.Add("price", data.price);
        // 购买数量
        entries.Add("buyNum", data.buyNum);
        // 支付数量
        entries.Add("coinNum", data.coinNum);
        // 服务器ID
        entries.Add("serverId", data.serverId);
        // 服务器名称
        entries.Add("serverName", data.serverName);
        // 角色ID
        entries.Add("roleId", data.roleId);
        // 角色名称
        entries.Add("roleName", data.roleName);
        // 角色等级
        entries.Add("roleLevel", data.roleLevel);
        // 支付结果回调地址
        entries.Add("payNotifyUrl", data.payNotifyUrl);
        // VIP
        entries.Add("vip", data.vip);
        // 透传参数
        entries.Add("extension", data.extension);
        return Json.Serialize(entries);
    }

    /// <summary>
    /// s_ID and s_price go through int.Parse, so values such as "6.00" or "" throw FormatException
    /// before any payment starts. The price is still sent as the original string. Title and
    /// description both come from des, the role level comes from the saved LevelNow preference
    /// (default "1"), and the remaining fields are fixed values.
    /// </summary>
    public void BuyProduct(string s_ID, string productId, string s_price, string des, Action<bool, string> callBackAction)
    {
        Debug.Log("ID:" + s_ID + ",productId:" + productId + ",s_price" + s_price + "元,des" + des);
        int ID = int.Parse(s_ID);
        int price = int.Parse(s_price);
        NorvarioPayParams m_productParams = new NorvarioPayParams();
        string productName = des;        // 商品标题
        string productDesc = des;        // 商品描述
        string count = "1";               // 购买数量
        string roleId = "asc_24532452";              // 角色ID
        string productPrice = s_price;       // 商品价格
        string serverId = "1";              // 服务器ID
        string serverName = "全平台";            // 服务器名称
        string roleName = "角色1";               // 角色名称
        string roleLevel = PlayerPrefs.GetString("LevelNow", "1");            // 角色等级
        string payNotifyUrl = "0";    // 支付结果回调地址
        string vip = "0";                   // VIP
        string extension = "0";             // 透传参数
        m_productParams.productId = productId;
        m_productParams.productName = productName;
        m_productParams.productDesc = productDesc;
        m_productParams.price = productPrice;
        m_productParams.buyNum = count;
        m_productParams.coinNum = "1";
        m_productParams.serverId = serverId;
        m_productParams.serverName = serverName;
        m_productParams.roleId = roleId;
        m_productParams.roleName = roleName;
        m_productParams.roleLevel = roleLevel;
        m_productParams.payNotifyUrl = payNotifyUrl;
        m_productParams.vip = vip;
        m_productParams.extension = extension;
        Buy(m_productParams, callBackAction);
        Debug.Log("------发起支付");
    }
}

/// <summary>
/// Holds the string fields for one purchase; encodePayParams writes every property under its own
/// name.
/// </summary>
public class NorvarioPayParams
{
    // 商品ID
    public string productId { get; set; }
    // 商品标题
    public string productName { get; set; }
    // 商品描述
    public string productDesc { get; set; }
    // 商品价格
    public string price { get; set; }
    // 购买数量
    public string buyNum { get; set; }
    // 支付数量
    public string coinNum { get; set; }
    // 服务器ID
    public string serverId { get; set; }
    // 服务器名称
    public string serverName { get; set; }
    // 角色ID
    public string roleId { get; set; }
    // 角色名称
    public string roleName { get; set; }
    // 角色等级
    public string roleLevel { get; set; }
    // 支付结果回调地址
    public string payNotifyUrl { get; set; }
    // VIP
    public string vip { get; set; }
    // 透传参数
    public string extension { get; set; }
}
