/*
 * Credits gold for completed in-app purchases. Both restore methods replace the single
 * OnExtraGameData callback with one that forwards successful results to UpdateData. Only
 * BtnRestorePurchases also starts a restore. UpdateData applies a one-time lucky bonus and a
 * first-purchase gift, then adds the gold and shows the amount.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
namespace RENRINEX
{
    public class StoreFactory
    {

        public static void RestorePurchases()
        {
            // Plain assignment replaces any earlier handler, and the restore itself is not started
            // here.
            IAPManager.Instance.OnExtraGameData = (bool isSuc, IAPResult iAPResult) =>
            {
                if (isSuc)
                {
                    UpdateData(iAPResult);
                }
            };
        }

        public static void BtnRestorePurchases()
        {
            IAPManager.Instance.OnExtraGameData = (bool isSuc, IAPResult iAPResult) =>
            {
                Debug.Log("------BtnRestorePurchases------:" + iAPResult.ID);
                if (isSuc)
                {
                    UpdateData(iAPResult);
                }
            };
            IAPManager.Instance.RestoreTransaction(null);
        }

        static public void UpdateData(IAPResult iAPResult)
        {
            int goldNum = iAPResult.BuyNum;
            Debug.Log("===============UpdateData======================:" + iAPResult.ID);
            GameDataManager.SaveSetting("BuyItem", "1");
            // The bonus is used once. ID 1 gains half, with integer division (15 becomes 22), and
            // any other ID doubles (15 becomes 30). The time is then set to -1 so the next
            // purchase gets no bonus.
            if (GameDataManager.LuckyDoubleBuyTime > 0)
            {
                if (iAPResult.ID == 1)
                {
                    goldNum = goldNum + goldNum / 2;
                }
                else
                {
                    goldNum = goldNum + goldNum;
                }
                GameDataManager.LuckyDoubleBuyTime = -1;
                GameDataManager.SaveSetting("LuckyDoubleBuyTime" + iAPResult.ID, "1");
            }
            //首充赠送金币
            if (!GameDataManager.GetSetttingData("FirstBuy" + iAPResult.ID, false))
            {
                // Only ID 1 receives the configured gift, but the first-buy flag is saved for
                // every ID. Example: BuyNum 100, bonus active and gift 20 gives 150, then 170.
                if (iAPResult.ID == 1)
                {
                    var iAPItem = IAPManager.Instance.GetIAPItemByID(iAPResult.ID);
                    goldNum += iAPItem.CN_FirstBuyGiveNum;
                    Debug.LogWarning("注意修改这里");

                }
                GameDataManager.SaveSetting("FirstBuy" + iAPResult.ID, "1");
            }

            GameDataManager.Gold += goldNum;


            string str = LanguageManager.GetText("110");
            str = str.Replace("[num]", goldNum + "");
            UIRoot.Instance.ShowFloatingText(str);
        }
    }
}
