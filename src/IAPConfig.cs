/*
 * Holds the in-app purchase catalogue, deserialized from JSON as an array of IAPItem records, and
 * finds items by numeric ID or by product ID string. Both lookups return the first match, or null
 * if nothing matches. IAPResult packs an item's ID and its CN_BuyNum quantity for purchase
 * callbacks.
 */
using System;
using UnityEngine;
/// <summary>
/// IAP配置
/// </summary>
[Serializable]
public class IAPConfig 
{
    /// <summary>
    /// JsonUtility fills this by field name, so the JSON key must be "iAPConfig". Both lookups read
    /// Length, so they throw if the array was never filled.
    /// </summary>
    public IAPItem[] iAPConfig;
    public IAPItem GetIAPItemByID(int ID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            if (iAPConfig[i].ID == ID)
            {
                return iAPConfig[i];
            }
        }
        return null;
    }

    public IAPItem GetIAPItemByProductID(string ID)
    {
        for (int i = 0; i < iAPConfig.Length; i++)
        {
            if (iAPConfig[i].Product_ID == ID)
            {
                return iAPConfig[i];
            }
        }
        return null;
    }




}

[Serializable]
public class IAPItem
{
    public int ID;
    public string Product_ID;
    public int BuyNum;
    public string Describe;
    public string Price;


    public int CN_Price;
    public int CN_BuyNum;
    public string CN_Describe;

    public int CN_FirstBuyGiveNum;

    // 1消耗型，普通商品  2非消耗型  3订阅
    public int ProductType = 1;
}

/// <summary>
/// IAP结果
/// </summary>
public class IAPResult
{
    public int ID;
    public int BuyNum;

    public IAPResult()
    {

    }

    /// <summary>
    /// Looks the item up through IAPManager.Instance. An unknown id gives a null item, and Create
    /// then throws on iapItem.ID.
    /// </summary>
    public IAPResult(int id)
    {
        var item = IAPManager.Instance.GetIAPItemByID(id);
        Create(item);
    }

    public IAPResult Create(IAPItem iapItem)
    {
        this.ID = iapItem.ID;
        // The quantity comes from CN_BuyNum, not BuyNum.
        this.BuyNum = iapItem.CN_BuyNum;
        return this;
    }
}
