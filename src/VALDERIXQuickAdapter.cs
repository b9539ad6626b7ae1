// ---- .NET系统库 ---
using System;
// ---- Unity专用库 ---
using UnityEngine;
// ---- 其它类库 ---
using Martian;
using LitJson;
using quicksdk;

/// <summary>
/// Order payload that PurchasGoods fills and sends to the native side as JSON through ToString.
/// </summary>
public class Goods
{
    public string goodsName { get; set; }

    public string goodsID { get; set; }

    public double price { get; set; }

    public string extrasParams { get; set; }

    public string cpOrderID { get; set; }

    public Goods()
    {
        goodsName = "";
        goodsID = "";
        price = 0;
        extrasParams = "";
        cpOrderID = "";
    }

    /// <summary>
    /// Unlike the parameterless constructor, this leaves cpOrderID null; the float price is widened
    /// to double.
    /// </summary>
    public Goods(string goodsName, string goodsId, float price)
    {
        this.goodsName = goodsName;
        this.goodsID = goodsId;
        this.price = price;
        this.extrasParams = "";
    }

    /// <summary>
    /// Builds a LitJson object. The ID is written under the key "goodsId", whose casing differs
    /// from the property name goodsID.
    /// </summary>
    public override string ToString()
    {
        JsonData data = new JsonData();
        data["goodsName"] = goodsName;
        data["goodsId"] = goodsID;
        data["price"] = price;
        data["extrasParams"] = extrasParams;
        data["cpOrderID"] = cpOrderID;

        return data.ToJson();
    }
}

public class VALDERIXQuickAdapter : NativeInterface, IAdInterface
{
    /// <summary>
    /// Set once by Create; IAPManager reads it to attach its replenishment handler and to place
    /// Quick purchases.
    /// </summary>
    public static VALDERIXQuickAdapter Adapter;

    public GameRoleInfo m_GameRoleInfo;

    /// <summary>
    /// Lazily creates one GameObject that survives scene loads and registers it as
    /// NativeInterface.Instance; later calls return the same adapter.
    /// </summary>
    public static IAdInterface Create()
    {
        if (Adapter == null)
        {
            var adapterObject = new GameObject("VALDERIXQuickAdapter");
            var adapter = adapterObject.AddComponent<VALDERIXQuickAdapter>();
            NativeInterface.Instance = adapter;
            Adapter = adapter;
            GameObject.DontDestroyOnLoad(adapterObject);
        }

        return Adapter;
    }

    /// <summary>
    /// Start runs on a later frame, so the native interface is registered after Create has already
    /// returned.
    /// </summary>
    void  Start()
    {
        NativeControl.GetInstance().initNavInterface(this);
    }
    
    public void Init()
    {
    }
    
    public void RetryInitSdk()
    {
    }

    #region Banner
    /// <summary>
    ///检查是否Banner广告  -- true 是  false 否
    /// </summary>
    public bool IsBannerReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        // Always reports ready; ShowBannerAd and HideBannerAd just toggle visibility.
        return true;
    }
    
    /// <summary>
    /// 显示Banner广告
    /// </summary>
    public void ShowBannerAd(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        setBannerVisible(true);
    }
    
    /// <summary>
    /// 隐藏Banner广告
    /// </summary>
    public void HideBannerAd()
    {
        setBannerVisible(false);
    }
    #endregion

    #region 方块广告
    /// <summary>
    ///检查是否立方块广告  -- true 是  false 否
    /// </summary>
    public bool IsCubeReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        return false;
    }

    /// <summary>
    /// 显示立方块广告
    /// </summary>
    public void ShowClueAd(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
    }

    /// <summary>
    /// 隐藏猜你喜欢
    /// </summary>
    public void HideClueAd()
    {

    }
    #endregion
    
    #region 插屏广告
    /// <summary>
    /// 是否有插屏
    /// </summary>
    public bool IsInterAdReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        return getIntersFlag();
    }

    /// <summary>
    /// 是否有插屏 延迟
    /// </summary>
    public bool IsInterAd_WaitTimeReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        // Has no separate wait-time check; it uses the same ready flag as IsInterAdReady.
        return IsInterAdReady();
    }

    /// <summary>
    /// 展示插屏
    /// </summary>
    public void ShowInterstitialAd_WaitTime(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        ShowInterstitialAd();
    }

    /// <summary>
    /// 展示插屏
    /// </summary>
    public void ShowInterstitialAd(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        showInterstitialAd();
    }
    #endregion
    
    #region 激励视频
    /// <summary>
    /// 检查是否全屏广告 -- true 是  false 否
    /// </summary>
    public bool IsRewardAdReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        return getVideoFlag();
    }

    /// <summary>
    /// 进入全屏广告
    /// </summary>
    public void ShowRewardAd(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        // Only ADResult.Success fires RewardComplete; any other result is just logged, so
        // listeners get no event on failure.
        showVideoAd((result) =>
        {
            if (result == ADResult.Success)
            {
                ///看完广告
                EVVANOR.EventCenter.SendEvent(EVVANOR.EventCenterName.RewardComplete);
            }
            else
            {
                Debug.Log("播放视频失败");
            }
        });
    }

    public void ShowRewardAdConfig()
    {
        ShowRewardAd();
    }

    public void ShowRewardAd2()
    {
        ShowRewardAd();
    }
    #endregion
    
    #region 全屏视频
    /// <summary>
    /// 视频广告是否已经准备好
    /// </summary>
    public bool IsFullScreenVideoAdReady()
    {
        // Full-screen video reuses the interstitial flag and display call.
        return IsInterAdReady();
    }

    /// <summary>
    /// 显示全屏视频广告
    /// </summary>
    public void ShowFullScreenVideoAd()
    {
        showInterstitialAd();
    }
    #endregion
    
    #region 信息流
    /// <summary>
    /// 显示信息流
    /// </summary>
    public void ShowExpressFeedAd(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {

    }

    /// <summary>
    /// 隐藏信息流
    /// </summary>
    public void HideExpressFeedAd()
    {

    }

    /// <summary>
    /// 信息流是否准备好
    /// </summary>
    public bool IsExpressFeedReady(EVVANOR.ADTYPE adtype = EVVANOR.ADTYPE.A_Auto)
    {
        return false;
    }
    #endregion

    public void OnExitGame()
    {

    }

    /// <summary>
    /// 播放插屏广告结束  --火星SDK 插屏，退游戏SDK
    /// </summary>
    public override void interstitialClose()
    {
        // The base handler runs first, then InterstitialClose is broadcast.
        base.interstitialClose();
        EVVANOR.EventCenter.SendEvent(EVVANOR.EventCenterName.InterstitialClose);
    }

    /// <summary>
    /// 播放视频广告 结束
    /// </summary>
    public override void videoClose()
    {
        base.videoClose();
        EVVANOR.EventCenter.SendEvent(EVVANOR.EventCenterName.RewardClose);
    }

    /// <summary>
    /// Builds both a QuickSDK OrderInfo and a Goods payload from the same item. The goods ID is the
    /// catalogue ID as a string, not Product_ID, and the price comes from CN_Price. Example: ID 5
    /// with CN_Price 6 gives goodsID "5", price 6, amount 6 and count 1.
    /// </summary>
    public void PurchasGoods(IAPItem iapitem, Action<bool, string> callBackAction)
    {
        // 1.1 获取CP订单号
        var cpOrderID = NativeControl.GetInstance().sendMessage<string>("getCpOrderID");
        Debug.LogError("Unity ---------- Pay CpOrderID " + cpOrderID);

        // Replaces any earlier callback, so only the latest purchase receives onPayResult.
        OnCallBackAction = callBackAction;

        var roleInfo = m_GameRoleInfo;       // 获取GameRoleInfo对象

        OrderInfo orderInfo = new OrderInfo();          // 创建OrderInfo对象

        string goodsId = iapitem.ID.ToString();
        string productId = iapitem.ID.ToString();
        double price = iapitem.CN_Price;
        string pName = iapitem.Describe;
        var goods = new Goods();
        goods.cpOrderID = cpOrderID;
        goods.goodsID = goodsId;
        goods.goodsName = pName;
        goods.price = price;
        goods.extrasParams = "norvario";

        orderInfo.goodsID = goodsId;                            // 产品ID
        orderInfo.goodsName = pName;                       // 产品名称
        orderInfo.price = price;                             // 价格，单位元
        // The order's extra parameters carry the item description, while the Goods payload carries
        // a fixed string.
        orderInfo.extrasParams = pName;        // 扩展参数，游戏启动时设置在 QUICKSDK 平台的扩展参数
        orderInfo.cpOrderID = cpOrderID;                        // 游戏ID, 此处是CPOrderID ,CP调用接口生成订单时传的游戏订单号
        orderInfo.goodsDesc = pName;                       // 游戏商品描述
        orderInfo.quantifier = "";                          // 单位（可空）
        orderInfo.count = 1;                             // 数量，当前写死为1，即1个单位的产品
        orderInfo.amount = price;                            // 订单总额，和price字段同时赋值相等
        orderInfo.callbackUrl = "";                         // 游戏服务器的回调地址, 必须以http://开头的完整地址

        // 调用对应渠道Unity API 支付接口：
        //      SDK提供的唯一支付接口，需使用生成的OrderInfo对象之后再调用
        QuickSDK.getInstance().pay(orderInfo, roleInfo);

        // 2.1 向渠道SDK发起充值请求
        NativeControl.GetInstance().sendMessage(21, goods.ToString());
        
        var isEditor = EVVANOR.Platform.IsEditor;
    }
    
    /// <summary>
    /// A result of 0 is success. Success goes to OnCallBackAction, or, if that is unset, to
    /// OnExtraGameData with a false flag, which IAPManager's handler ignores. Failure reaches only
    /// OnCallBackAction. The order result is sent back to the native side in every case, and the
    /// callback is not cleared, so a later result reuses it.
    /// </summary>
    public override void onPayResult(int result, string goodsId, string orderId)
    {
        Debug.Log("===onPayResult ---- " + result + " goodsId:" + goodsId + " orderId:" + orderId);
        if (result == 0)
        {
            //2.2 执行充值操作
            if (OnCallBackAction != null)
            {
                Debug.Log("==VALDERIXQuick Pay==SUCCEED==OnCallBackAction==:" + goodsId);
                OnCallBackAction(true, goodsId.ToString());
            }
            else if (OnExtraGameData != null)
            {
                Debug.Log("==VALDERIXQuick Pay==SUCCEED==OnExtraGameData==:" + goodsId);
                OnExtraGameData(false, goodsId.ToString());
            }
        }
        else
        {
            if (OnCallBackAction != null)
            {
                Debug.Log("==VALDERIXQuick Pay--Failed---OnCallBackAction--:" + goodsId);
                OnCallBackAction(false, goodsId.ToString());
            }
        }

        // 向渠道SDK返回订单消费结果
        NativeControl.GetInstance().sendMessage(22, orderId);

    }

    /// <summary>
    /// Assigned by IAPManager.InitIAPSdk to receive replenished orders.
    /// </summary>
    public System.Action<bool, string> OnExtraGameData;
    private System.Action<bool, string> OnCallBackAction;


    //---------礼品兑换码
    private System.Action<bool, int, string> OnGiftCall;

    /// <summary>
    /// The callback is stored even when the code is rejected. The only local check is length:
    /// "ABCD1234" is sent to the native side and returns true, while "ABC", null or empty return
    /// false without a native call.
    /// </summary>
    public bool GiftExchange(string giftCode, Action<bool, int, string> giftCall)
    {
        OnGiftCall = giftCall;
        if (string.IsNullOrEmpty(giftCode) || giftCode.Length != 8)
        {
            Debug.Log("==Unity GiftExchange 兑换码格式错误");
            return false;
        }


        NativeControl.GetInstance().sendMessage(24, giftCode);
        return true;
    }

    /// <summary>
    /// 兑换结果
    /// </summary>
    /// <param name="result">  1 兑换成功 -1未知错误 -100兑换码已失效 -101兑换码已使用</param>
    /// <param name="msg"></param>
    /// <param name="propType"></param>
    public override void onGiftResult(int result, string propType, string msg)
    {

        // Success is decided by msg being "success", not by the result code; result and propType
        // are passed through unchanged.
        Debug.Log("==Unity onGiftResult: 兑换结果 --- result:" + result + " proType:" + propType + " msg:" + msg);
        if (msg == "success")
        {
            Debug.Log("兑换成功");
            OnGiftCall?.Invoke(true, result, propType);
        }
        else
        {
            Debug.Log("兑换失败");
            OnGiftCall?.Invoke(false, result, propType);
        }

        // result, propType, msg
        // result 状态码 1 成功，
        // propType 道具类型 和你服务器对应
    }
}
