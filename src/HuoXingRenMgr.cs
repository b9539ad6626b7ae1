/*
 * The 火星人 (VALDERIX) channel when its Quick SDK is not in the build. Ads go through the Martian
 * native adapter as in VALDERIXQuickAdMgr, but without the Quick login; a purchase is sent to the
 * phone's Java side as a Martian pay event, and its reply ({"payResult":0 for paid,"goodsId"})
 * answers the caller.
 */
using System;
using System.Collections.Generic;
using EVVANOR;
using LitJson;
using Martian;
using UnityEngine;

public class HuoXingRenMgr : AdBase
{
    public static HuoXingRenMgr Instance { get; private set; }

    /// <summary>
    /// Set by IAPManager for purchases that the channel reports outside a BuyProduct call.
    /// </summary>
    public Action<bool, string> OnExtraGameData;

    public static new void Create(ADTYPE adType, ref Dictionary<ADTYPE, AdBase> dic)
    {
        if (!Platform.IsVALDERIXQuick)
        {
            Instance = CreateObj<HuoXingRenMgr>(adType, ref dic);
        }
    }

    public override void Init()
    {
        NativeControl.GetInstance();
        m_IAd = VALDERIXQuickAdapter.Create();
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void BuyProduct(IAPItem iapItem, Action<bool, string> callBackAction)
    {
        var goods = new Goods(iapItem.CN_Describe, iapItem.ID.ToString(), iapItem.CN_Price);
        goods.cpOrderID = NativeControl.GetInstance().sendMessage<string>("getCpOrderID");
        NativeControl.GetInstance().sendMessage(Martian.EventType.Pay, goods.ToString(), (content) =>
        {
            JsonData jsonData = JsonMapper.ToObject(content);
            callBackAction(jsonData["payResult"].ToString() == "0", jsonData["goodsId"].ToString());
        });
    }
}
