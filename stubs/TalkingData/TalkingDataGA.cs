// Stand-in for the TalkingData game analytics SDK (not on this machine): every report is logged with Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TalkingDataGA
{
    public static void OnStart(string appId, string channelId) { Debug.Log("[TalkingData] OnStart " + appId + " " + channelId); }
    /// <summary>
    /// A fixed string for every device, whereas the real SDK returns an id unique to the device.
    /// </summary>
    public static string GetDeviceId() { return "stand-in-device"; }

    public static void OnEvent(string actionId, Dictionary<string, object> parameters)
    {
        Debug.Log("[TalkingData] OnEvent " + actionId + " {" + string.Join(", ", (parameters ?? new Dictionary<string, object>()).Select(p => p.Key + "=" + p.Value)) + "}");
    }
}

public enum AccountType { ANONYMOUS }

public class TDGAAccount
{
    public static TDGAAccount SetAccount(string accountId) { Debug.Log("[TalkingData] SetAccount " + accountId); return new TDGAAccount(); }
    public void SetAccountType(AccountType type) { Debug.Log("[TalkingData] SetAccountType " + type); }
    public void SetGameServer(string gameServer) { Debug.Log("[TalkingData] SetGameServer " + gameServer); }
    public void SetLevel(int level) { Debug.Log("[TalkingData] SetLevel " + level); }
}

public static class TDGAVirtualCurrency
{
    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Debug.Log("[TalkingData] OnChargeRequest " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " " + virtualCurrencyAmount + " " + paymentType);
    }

    public static void OnChargeSuccess(string orderId) { Debug.Log("[TalkingData] OnChargeSuccess " + orderId); }
}

public static class TDGAItem
{
    public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency) { Debug.Log("[TalkingData] OnPurchase " + item + " x" + itemNumber + " " + priceInVirtualCurrency); }
    public static void OnUse(string item, int itemNumber) { Debug.Log("[TalkingData] OnUse " + item + " x" + itemNumber); }
}

public static class TDGAMission
{
    public static void OnBegin(string missionId) { Debug.Log("[TalkingData] OnBegin " + missionId); }
    public static void OnCompleted(string missionId) { Debug.Log("[TalkingData] OnCompleted " + missionId); }
}
