/*
 * Sends game analytics to TalkingData (TalkingDataGA and the TDGA* classes) and to BDTrackAdapter,
 * and routes in-app purchases through IAPManager. A purchase starts in IAPBuyProduct_Analysis,
 * which creates an order id, records the charge request, and calls IAPManager.BuyProduct; its
 * completion records the charge success and then invokes the caller's callback. The pending order
 * id and callback sit in static fields, which is how the request and success events share one id.
 * SetHXPoint turns story progress, given as a day number and an event key, into TalkingData
 * mission begin and complete calls.
 */
using EVVANOR;
using System.Collections.Generic;
using UnityEngine;

namespace RENRINEX
{
    /// <summary>
    /// 统计管理
    /// </summary>
    public static class GameAnalysis
    {
        /// <summary>
        /// 当前购买订单号
        /// </summary>
        private static string m_NowBuyOrderId;

        /// <summary>
        /// Holds the callback of the purchase in progress. The completion lambda only checks it for
        /// null and then calls its own captured callback, so whichever completion comes after the
        /// field is set runs its callback and clears the field.
        /// </summary>
        static System.Action<bool, string> OnPaySuccess;

        /// <summary>
        /// 初始化
        /// </summary>
        public static void Init()
        {
            string channelStr = "";
            // The channel string is only logged; nothing here stores it or passes it to an
            // analytics service.
            channelStr = Tools.GetChannelStr();
            Debug.Log("------------渠道----------" + channelStr);
        }

        /// <summary>
        /// IAP购买商品统计
        /// </summary>
        /// <param name="ID">商品</param>
        public static void IAPBuyProduct_Analysis(int ID, System.Action<bool, string> paySuccess)
        {

            // In free-buy mode the callback runs at once with true and the product ID as a string.
            // No order id, analytics event or store purchase is made, so nothing is charged or
            // tracked.
            if (GameManager.Instance.IsBuyFree)// 测试状态直接返回 true
            {
                paySuccess(true, ID.ToString());
                return;
            }

            // The order id is a GUID in its default 36-character hyphenated form followed by
            // Tools.RandomString(10, true). It is stored in a static field so the completion
            // lambda can pass the same id to OnChargeSuccess.
            m_NowBuyOrderId = System.Guid.NewGuid().ToString() + Tools.RandomString(10, true);
            OnPaySuccess = paySuccess;
            // The request event is sent before the store purchase starts, so TalkingData has the
            // order id before OnChargeSuccess reports it.
            OnChargeRequest(m_NowBuyOrderId, ID);

            Umeng_Event("Buy_gold_coins");


            // The lambda reads m_NowBuyOrderId when it runs, not when the purchase starts. If
            // another purchase begins before this one completes, the success event uses the newer
            // order id.
            IAPManager.Instance.BuyProduct(ID, (isSuss, iAPItem) =>
            {
                // Only a successful purchase records a charge success and the gold event. On
                // failure the request event stays without a matching success, and the callback
                // gets false.
                if (isSuss)
                {
                    OnChargeSuccess(m_NowBuyOrderId, ID);
                    Umeng_EventBuyGold(ID);
                }

                if (OnPaySuccess != null)
                {
                    // The callback gets the product ID as a string, as in the free-buy path, not
                    // the iAPItem given by IAPManager.
                    paySuccess(isSuss, ID.ToString());
                    OnPaySuccess = null;
                }
            });
        }

        /// <summary>
        /// Reports a charge request to TalkingData and a checkout event to BDTrackAdapter. It needs
        /// an IAPItem for ID: unlike OnChargeSuccess, this method does not check the item for null
        /// before reading its fields.
        /// </summary>
        public static void OnChargeRequest(string nowBuyOrderId, int ID)
        {
            string paymentType = "其他";
            IAPItem iAPItem = IAPManager.Instance.GetIAPItemByID(ID);
            string moneyStr = "";
            moneyStr = iAPItem.Price;
            // A missing price is only logged and execution continues. The parse below then fails,
            // the exception is caught, and money stays 0, so the events are still sent with an
            // amount of 0.
            if (moneyStr.IsNull())
            {
                Debug.LogError("获取价格错误--->ID:" + ID);
            }

            double money = 0;
            try
            {
                // double.Parse uses the current culture, so "6" gives 6.0. Any parse failure is
                // swallowed and leaves money at 0.
                money = double.Parse(moneyStr);
            }
            catch (System.Exception // 捕获异常
            )
            {
                Debug.LogError("获取价格错误2--->ID:" + ID + " --->" + moneyStr);
            }

            // The reported coin count starts from IAPManager's base amount for the product. It
            // must be computed the same way as in OnChargeSuccess so that the request and success
            // events report the same coins.
            int coinAmount = IAPManager.Instance.GetBuyNumByID(ID);
            // While the lucky-double timer is above zero, product 1 gains half its base in integer
            // division and every other product gains its full base. A base of 60 gives 90 for ID 1
            // and 120 otherwise; a base of 7 for ID 1 gives 7 + 3 = 10.
            if (GameDataManager.LuckyDoubleBuyTime > 0)
            {
                if (ID == 1)
                {
                    coinAmount += (coinAmount / 2);
                }
                else
                {
                    coinAmount += coinAmount;
                }
            }

            // The first-buy bonus applies only to product 1, and only while the setting "FirstBuy"
            // plus the item ID is false. Example: a base of 60 doubled to 90, plus a
            // CN_FirstBuyGiveNum of 10, reports 100. This method reads the flag but never sets it.
            if (GameDataManager.GetSetttingData("FirstBuy" + iAPItem.ID, false) == false)
            {
                if (ID == 1)
                {
                    coinAmount += iAPItem.CN_FirstBuyGiveNum;
                }
            }
            // CN_Describe is used as the item name for both services, so the request and checkout
            // events are keyed by the same text.
            string key = iAPItem.CN_Describe;
            // The amount is always reported in CNY with a fixed payment type, whatever store
            // currency the price string came from.
            TDGAVirtualCurrency.OnChargeRequest(nowBuyOrderId, key, money, "CNY", coinAmount, paymentType);
            Debug.Log("-----发起充值请求统计-------");
            // The cast to int drops the fraction, so a price of 6.99 is sent to BDTrackAdapter as
            // 6, while TalkingData received 6.99.
            BDTrackAdapter.checkoutEvent("gold", key, iAPItem.ID.ToString(), coinAmount, (int)money);

        }

        /// <summary>
        /// Records the charge success against the order id from IAPBuyProduct_Analysis, then sends
        /// a BDTrackAdapter purchase event. The TalkingData success is sent even if the product ID
        /// has no IAPItem.
        /// </summary>
        public static void OnChargeSuccess(string nowBuyOrderId, int ProductId)
        {
            TDGAVirtualCurrency.OnChargeSuccess(nowBuyOrderId);
            IAPItem iPData = IAPManager.Instance.GetIAPItemByID(ProductId);
            if (iPData != null)
            {
                int coinAmount = IAPManager.Instance.GetBuyNumByID(ProductId);
                // Same lucky-double and first-buy rules as OnChargeRequest. Both copies must
                // change together or the two events will disagree.
                if (GameDataManager.LuckyDoubleBuyTime > 0)
                {
                    if (ProductId == 1)
                    {
                        coinAmount += (coinAmount / 2);
                    }
                    else
                    {
                        coinAmount += coinAmount;
                    }
                }
                if (GameDataManager.GetSetttingData("FirstBuy" + iPData.ID, false) == false)
                {
                    if (ProductId == 1)
                    {
                        coinAmount += iPData.CN_FirstBuyGiveNum;
                    }
                }
                int num;
                // Here the price is parsed as an int, not a double. A price like "6.99" fails
                // TryParse and no purchase event is sent to BDTrackAdapter, while the request for
                // the same order was sent with a truncated 6.
                if (int.TryParse(iPData.Price, out num))
                {
                    BDTrackAdapter.purchaseEvent("gold", iPData.CN_Describe, ProductId.ToString(), coinAmount, "IAP", num);
                }
            }

            CheckGoldNum();
            Debug.Log("-----充值成功统计-------");
        }

        public static void CheckGoldNum()
        {
        }

        /// <summary>
        /// 下载量
        /// </summary>
        /// <param name="name"></param>
        public static void DownEvent(string name)
        {
            // The given name is both the event id and the single parameter key, with value 1. Each
            // distinct name therefore shows up as a separate TalkingData event.
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            string key = name;
            dictionary.Add(key, 1);
            TalkingDataGA.OnEvent(key, dictionary);
        }

        /// <summary>
        /// // 抽奖
        /// </summary>
        /// <param name="name"></param>
        public static void LuckyEvent(string name)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // All draws share one fixed event id; the name argument goes in as the parameter
            // value, so results are split by value instead of by event.
            dictionary.Add("抽奖", name);
            TalkingDataGA.OnEvent("抽奖", dictionary);
        }

        /// <summary>
        /// 广告加金币
        /// </summary>
        /// <param name="name"></param>
        public static void AdEvent(string name)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            // Same shape as LuckyEvent: a fixed event id and the name as the only parameter value.
            dictionary.Add("广告加金币", name);
            TalkingDataGA.OnEvent("广告加金币", dictionary);
        }

        /// <summary>
        /// 激励视频
        /// </summary>
        /// <param name="name"></param>
        public static void Event_Video(string name)
        {
            // The same trigger name goes to both services: to TalkingData under a Chinese
            // parameter key, and to BDTrackAdapter under "Trigger" with event "RewardVideoAd".
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("触发方式", name);
            TalkingDataGA.OnEvent("激励广告", dictionary);

            Dictionary<string, string> bdTrack = new Dictionary<string, string>();
            bdTrack.Add("Trigger", name);
            EventBDTrack("RewardVideoAd", bdTrack);

        }

        public static void Event_InterstitialAd(string name)
        {
            // Same shape as Event_Video, with the interstitial event ids, plus a Umeng_Event call
            // that Event_Video does not make.
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("触发方式", name);
            TalkingDataGA.OnEvent("插页广告", dictionary);


            Dictionary<string, string> bdTrack = new Dictionary<string, string>();
            bdTrack.Add("Trigger", name);
            EventBDTrack("InterstitialAd", bdTrack);

            Umeng_Event("Fullscreen_video_advertising_display");
        }


        public static void OpenMoreGame()
        {
            Umeng_Event("More_games");
        }

        public static void OnPurchase(string item, int itemNumber, int priceInVirtualCurrency)
        {
            // Forwards the item purchase priced in virtual currency straight to TDGAItem. No
            // conversion or validation is done here.
            TDGAItem.OnPurchase(item, itemNumber, priceInVirtualCurrency);
            CheckGoldNum();
        }

        public static void OnUse(string item, int itemNumber)
        {
            TDGAItem.OnUse(item, itemNumber);
            CheckGoldNum();
        }

        public static void OnBegin(string id)
        {
            // Mission ids are passed as given. The log line lets begin and complete calls from
            // SetHXPoint be followed in the console.
            Debug.Log("开始任务:" + id);
            TDGAMission.OnBegin(id);
        }

        public static void OnCompleted(string id)
        {
            Debug.Log("结束任务:" + id);
            TDGAMission.OnCompleted(id);
        }
        /// <summary>
        /// Sends a free-form level-mission string under one fixed event id, separate from the
        /// TDGAMission calls made by OnBegin and OnCompleted.
        /// </summary>
        public static void MissionEvent(string str)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            dictionary.Add("关卡任务", str);
            TalkingDataGA.OnEvent("关卡任务", dictionary);
        }

        /// <summary>
        /// 玩家等级
        /// </summary>
        /// <param name="level"></param>
        public static void SetUserLevel(int level)
        {
            // Each level has its own stored flag, so a level is processed at most once while that
            // data persists. "HXUserLv" keeps the highest level sent to TalkingData.
            string key = "RENRINEX_" + level;

            int userLastLv = GameDataManager.GetSetttingData("HXUserLv", 0);
            if (!DataMgr.GetBool(key, false))
            {
                // A level below the stored one is marked as seen but not reported, so the account
                // level never goes down. Example: stored 5; level 3 only sets its flag; level 7
                // sets the account to 7 and stores 7.
                if (userLastLv <= level)
                {
                    // The account is keyed by the TalkingData device id and marked anonymous, so
                    // the level belongs to the device rather than to a signed-in user.
                    TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId());
                    account.SetAccountType(AccountType.ANONYMOUS);
                    account.SetLevel(level);
                    GameDataManager.SaveSetting("HXUserLv", level.ToString());
                }
                // The flag is saved even when the level was not reported, so a lower level is
                // never reconsidered later.
                DataMgr.SaveBool(key, true);
            }

        }

        /// <summary>
        /// 玩家任务统计
        /// </summary>
        /// <param name="key"></param>
        /// <param name="day"></param>
        public static void SetHXPoint(string key, int day)
        {
            // The day selects the mapping, so one key can mean different missions on different
            // days. "OpenLight" begins 1002 on day 1, 1011 and 1012 on day 2, and 1019 to 1021 on
            // day 3. Unmatched keys and days do nothing. Nothing records which missions were
            // already sent, so a repeated key repeats its calls.
            if (day == 0)
            {
                if (key == "ShowGuide")
                {
                    // Day 0 tracks only the guide, as mission 1001 between showing and closing it.
                    OnBegin("1001");
                }
                else if (key == "CloseGuide")
                {
                    OnCompleted("1001");
                }
            }
            else if (day == 1)
            {
                if (key == "OpenLight")
                {
                    OnBegin("1002");
                }
                else if (key == "OpenBedRoomDoor")
                {
                    OnCompleted("1002");
                }
                else if (key == "SayChat1035")
                {
                    // One key can begin several missions that then finish in any order, each
                    // through its own key. Here 1003 to 1005 each end on a different item event.
                    OnBegin("1003");
                    OnBegin("1004");
                    OnBegin("1005");
                }
                else if (key == "M2_获得苍蝇")
                {
                    OnCompleted("1003");
                }
                else if (key == "M2_PhoneWifi")
                {
                    OnCompleted("1004");
                }
                else if (key == "M2work苍蝇")
                {
                    OnCompleted("1005");
                    OnBegin("1006");
                }
                else if (key == "D1_Room3")
                {
                    OnCompleted("1006");
                }
                else if (key == "SayChat1043")
                {
                    OnBegin("1007");
                    OnBegin("1008");
                    OnBegin("1009");
                }
                else if (key == "获得顿苍蝇")
                {
                    OnCompleted("1007");
                }
                else if (key == "完成烤苍蝇")
                {
                    OnCompleted("1008");
                }
                else if (key == "获得蒸苍蝇")
                {
                    OnCompleted("1009");
                }
                else if (key == "使用食物")
                {
                    // This key begins and completes 1010 together, so the mission is recorded with
                    // no time between its start and end.
                    OnBegin("1010");
                    OnCompleted("1010");
                }
            }
            else if (day == 2)
            {
                if (key == "OpenLight")
                {
                    OnBegin("1011");
                    OnBegin("1012");
                }
                else if (key == "M3UseKeyOpenDoor")
                {
                    OnCompleted("1011");
                }
                else if (key == "LockDoor下")
                {
                    OnCompleted("1012");
                }
                else if (key == "M2_Room3")
                {
                    OnBegin("1013");
                }
                else if (key == "Room3LeftRoom")
                {
                    // Completing 1013 opens two branches. 1014 ends on its own, while 1015 leads
                    // through 1016 and 1017 to 1018.
                    OnCompleted("1013");
                    OnBegin("1014");
                    OnBegin("1015");
                }
                else if (key == "M3GetGear2")
                {
                    OnCompleted("1014");
                }
                else if (key == "Get_饲料")
                {
                    OnCompleted("1015");
                    OnBegin("1016");
                }
                else if (key == "M3GetLiquorCup")
                {
                    OnCompleted("1016");
                    OnBegin("1017");
                }
                else if (key == "M2_Room4")
                {
                    OnCompleted("1017");
                    OnBegin("1018");
                }
                else if (key == "SayChat2063")
                {
                    OnCompleted("1018");
                }
            }
            else if (day == 3)
            {
                if (key == "OpenLight")
                {
                    OnBegin("1019");
                    OnBegin("1020");
                    OnBegin("1021");
                }
                else if (key == "SetDoorKey4")
                {
                    OnCompleted("1020");
                }
                else if (key == "SetDoorKey5")
                {
                    OnCompleted("1021");
                }
                else if (key == "M4_上面门锁_pop")
                {
                    OnCompleted("1019");
                }
                else if (key == "Room4")
                {
                    OnBegin("1022");
                    OnBegin("1023");
                    OnBegin("1024");
                }
                else if (key == "Get徽章")
                {
                    OnCompleted("1023");
                }
                else if (key == "收音机调节示意图")
                {
                    OnCompleted("1024");
                }
                else if (key == "Get门把手")
                {
                    OnCompleted("1022");
                    OnBegin("1025");
                }
                else if (key == "老虎机安装门把手")
                {
                    OnCompleted("1025");
                    // Two chains run in parallel here: 1026 leads through 1028, 1029, 1031, 1036
                    // and 1037, and 1027 leads through 1030 and 1032 to 1033 and 1034. Mission ids
                    // are therefore not begun in numeric order.
                    OnBegin("1026");
                    OnBegin("1027");
                }
                else if (key == "获得铜钱")
                {
                    OnCompleted("1026");
                    OnBegin("1028");
                }
                else if (key == "Get获得美元")
                {
                    OnCompleted("1027");
                    OnBegin("1030");
                }
                else if (key == "Get钥匙")
                {
                    OnCompleted("1028");
                    OnBegin("1029");
                }
                else if (key == "Room5")
                {
                    // On day 3 "Room5" moves the coin chain forward; on day 4 the same key begins
                    // 1045 and 1046 instead.
                    OnCompleted("1029");
                    OnBegin("1031");
                }
                else if (key == "点击人物使用美元")
                {
                    OnCompleted("1030");
                    OnBegin("1032");
                }
                else if (key == "点击吉他")
                {
                    OnCompleted("1031");
                    OnBegin("1036");
                }
                else if (key == "M3ECGLock")
                {
                    OnCompleted("1032");
                    OnBegin("1033");
                    OnBegin("1034");
                }
                else if (key == "Get获得保险柜里的书")
                {
                    OnCompleted("1033");
                    OnBegin("1038");
                }
                else if (key == "Get火钳")
                {
                    OnCompleted("1034");
                    OnBegin("1035");
                }
                else if (key == "使用火钳得到照片")
                {
                    OnCompleted("1035");
                    OnBegin("1039");
                }
                else if (key == "录音的磁带")
                {
                    OnCompleted("1036");
                    OnBegin("1037");
                }
                else if (key == "RENRINEX_D3Tape")
                {
                    OnCompleted("1037");
                }
                else if (key == "RENRINEX_D3Book")
                {
                    OnCompleted("1038");
                }
                else if (key == "RENRINEX_D3Photo")
                {
                    OnCompleted("1039");
                }
                else if (key == "天平放置物品")
                {
                    OnBegin("1040");
                }
                else if (key == "天平OK进入房间5")
                {
                    OnCompleted("1040");
                    OnBegin("1041");
                }
                else if (key == "使用二极管")
                {
                    // The diode key ends 1041 on day 3. On day 4 it ends 1047 and begins 1048.
                    OnCompleted("1041");
                }
            }
            else if (day == 4)
            {
                if (key == "OpenLight")
                {
                    OnBegin("1042");
                }
                else if (key == "M5_Plug")
                {
                    OnCompleted("1042");
                    OnBegin("1043");
                }
                else if (key == "M5OpenMKMLib")
                {
                    OnCompleted("1043");
                    OnBegin("1044");
                }
                else if (key == "OpenDoor")
                {
                    OnCompleted("1044");
                }
                else if (key == "Room5")
                {
                    OnBegin("1045");
                    OnBegin("1046");
                }
                else if (key == "光敏二极管")
                {
                    OnCompleted("1045");
                    OnBegin("1047");
                }
                else if (key == "Get齿轮3")
                {
                    OnCompleted("1046");
                }
                else if (key == "使用二极管")
                {
                    OnCompleted("1047");
                    OnBegin("1048");
                }
                else if (key == "Get扳手")
                {
                    OnCompleted("1048");
                    OnBegin("1049");
                }
                else if (key == "Get齿轮2")
                {
                    OnCompleted("1049");
                }
                else if (key == "Room2")
                {
                    OnBegin("1050");
                }
                else if (key == "获得菜刀")
                {
                    OnCompleted("1050");
                    OnBegin("1051");
                }
                else if (key == "拾取炉子")
                {
                    OnCompleted("1051");
                    OnBegin("1052");
                }
                else if (key == "获得煤炭")
                {
                    OnCompleted("1052");
                    OnBegin("1053");
                }
                else if (key == "SetCoal")
                {
                    OnCompleted("1053");
                    OnBegin("1054");
                }
                else if (key == "Combine_RENRINEX_D4Key")
                {
                    // Here the next mission begins before the current one is completed, the
                    // reverse of the order used by the other keys.
                    OnBegin("1055");
                    OnCompleted("1054");
                }
                else if (key == "Get齿轮")
                {
                    OnCompleted("1055");
                }
                else if (key == "齿轮安装完成")
                {
                    OnBegin("1056");
                }
                else if (key == "获得核心驱动")
                {
                    OnCompleted("1056");
                }
            }
            else if (day == 5)
            {
                if (key == "OpenLight")
                {
                    OnBegin("1057");
                }
                else if (key == "Combine_RENRINEX_RoomItem_Magnet2")
                {
                    OnCompleted("1057");
                    OnBegin("1058");
                }
                else if (key == "M6Maze")
                {
                    OnCompleted("1058");
                }
                else if (key == "Room6")
                {
                    // Entering room 6 begins five missions at once, and each completes on its own
                    // pickup key below.
                    OnBegin("1059");
                    OnBegin("1060");
                    OnBegin("1061");
                    OnBegin("1062");
                    OnBegin("1063");
                }
                else if (key == "得到钥匙")
                {
                    OnCompleted("1059");
                }
                else if (key == "Get金线")
                {
                    OnCompleted("1060");
                }
                else if (key == "取下羊皮")
                {
                    OnCompleted("1061");
                }
                else if (key == "Get装酒")
                {
                    OnCompleted("1062");
                }
                else if (key == "Get拿取灯泡")
                {
                    OnCompleted("1063");
                }
                else if (key == "OkSayChat4022")
                {
                    OnBegin("1064");
                }
                else if (key == "Room7")
                {
                    // "Room7" completes 1064 on day 5 but begins 1067 on day 6.
                    OnCompleted("1064");
                }
            }
            else if (day == 6)
            {
                if (key == "OpenLight")
                {
                    OnBegin("1065");
                    OnBegin("1066");
                }
                else if (key == "M7横向机关")
                {
                    OnCompleted("1065");
                }
                else if (key == "M7UseDoorKey8")
                {
                    OnCompleted("1066");
                }
                else if (key == "Room7")
                {
                    OnBegin("1067");
                }
                else if (key == "使用小螺丝")
                {
                    OnCompleted("1067");
                    OnBegin("1068");
                }
                else if (key == "SetD6Hammer")
                {
                    OnCompleted("1068");
                    OnBegin("1069");
                }
                else if (key == "拿遥控器")
                {
                    OnCompleted("1069");
                    OnBegin("1070");
                }
                else if (key == "解锁小红花")
                {
                    OnCompleted("1070");
                    // Mission 1071 is skipped in this chain; it is begun and completed on its own
                    // by the phone and print lock keys.
                    OnBegin("1072");
                }
                else if (key == "PhoneLock")
                {
                    OnBegin("1071");
                }
                else if (key == "PrintLock")
                {
                    OnCompleted("1071");
                }
                else if (key == "Get获得陶土")
                {
                    OnCompleted("1072");
                    OnBegin("1073");
                }
                else if (key == "打印好了的陶罐")
                {
                    OnCompleted("1073");
                    OnBegin("1074");
                }
                else if (key == "GetFlowers")
                {
                    OnCompleted("1074");
                }
            }
            else if (day == 7)
            {
                if (key == "OpenLight")
                {
                    OnBegin("1075");
                }
                else if (key == "BedRoomOpen")
                {
                    OnCompleted("1075");
                }
                else if (key == "Room8")
                {
                    OnBegin("1076");
                }
                else if (key == "门上密码锁")
                {
                    // Opening the code lock completes 1076 and begins four missions, one for each
                    // part of the final puzzle.
                    OnCompleted("1076");
                    OnBegin("1077");
                    OnBegin("1078");
                    OnBegin("1079");
                    OnBegin("1080");
                }
                else if (key == "Get机械手臂")
                {
                    OnCompleted("1077");
                }
                else if (key == "Get右手臂")
                {
                    OnCompleted("1078");
                }
                else if (key == "Get绿色血液")
                {
                    OnCompleted("1079");
                }
                else if (key == "HandBloodPutOK")
                {
                    OnCompleted("1080");
                }
            }
        }


        /// <summary>
        /// BD跟踪事件
        /// </summary>
        /// <param name="sEventID">事件ID</param>
        /// <param name="param">请求参数</param>
        static void EventBDTrack(string sEventID, Dictionary<string, string> param)
        {

            // Private wrapper so every BDTrackAdapter custom event in this class goes through one
            // call path with string-only parameters.
            BDTrackAdapter.EventV3(sEventID, param);
        }


        /// <summary>
        /// 友盟事件
        /// </summary>
        /// <param name="eventId">事件ID</param>
        static public void Umeng_Event(string eventId)
        {

        }

        /// <summary>
        /// Maps gold product IDs 1 to 4 to fixed event names; any other ID sends nothing.
        /// IAPBuyProduct_Analysis calls it only after a successful purchase.
        /// </summary>
        static public void Umeng_EventBuyGold(int buyID)
        {
            if (buyID == 1)
            {
                Umeng_Event("6_gold_coins");
            }
            else if (buyID == 2)
            {
                Umeng_Event("14_gold_coins");
            }
            else if (buyID == 3)
            {
                Umeng_Event("30_gold_coins");
            }
            else if (buyID == 4)
            {
                Umeng_Event("70_gold_coins");
            }
        }

        static public void Umeng_EventBuyTip(int buyID)
        {
            // Tip IDs 1, 2 and 5 have event names; other IDs are ignored. The same number maps to
            // different names here and in Umeng_EventBuyGold.
            if (buyID == 1)
            {
                Umeng_Event("Buy_12_tips");
            }
            else if (buyID == 2)
            {
                Umeng_Event("Buy_26_tips");
            }
            else if (buyID == 5)
            {
                Umeng_Event("Buy_4_tips");
            }
        }

        static public void Umeng_EventBuyTicket(int buyID)
        {
            // Only ticket IDs 17 and 18 are mapped; any other ID sends no event.
            if (buyID == 17)
            {
                Umeng_Event("Buy_3_tickets");
            }
            else if (buyID == 18)
            {
                Umeng_Event("Buy_6_tickets");
            }
        }
    }
}
