/*
 * Runs the gold store window. Init hooks both item lists to one purchase handler and shows either
 * the regular or the discounted list. Open refreshes the items and the gold label. While the lucky
 * double-buy time is positive, Open also starts a once-per-second countdown. The purchase handler
 * adds gold plus any double or first-buy bonus, saves the flags that consume those bonuses, and
 * updates the display. Close runs a one-shot callback. The static helpers reach the single window
 * through WindowManager.
 */
using EVVANOR;
using UnityEngine.UI;
using UnityEngine;
using System;

namespace RENRINEX
{
    public class Window_Store : WindowBase
    {
        public Text m_GoldCount;
        public RectTransform m_MaskTrans;
        public StoreItem[] m_StoreItems;
        public StoreItem[] m_StoreOffItems;
        public GameObject m_OneBuyOneObj;
        public Text m_OneBuyOneTxt;
        public Action onCloseAction;
        public bool m_ShowOff;

        public override void Init(WindowName Name)
        {
            base.Init(Name);

            // Stretches the mask to the full screen size reported by UIRoot.
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;

            for (int i = 0; i < m_StoreItems.Length; i++)
            {
                m_StoreItems[i].OnBuyCallBack = BuyPuoductCall;
                // m_ShowOff is read only here, so changing it after Init does not swap which list
                // is visible.
                m_StoreItems[i].gameObject.SetActive(!m_ShowOff);
            }

            for (int i = 0; i < m_StoreOffItems.Length; i++)
            {
                m_StoreOffItems[i].OnBuyCallBack = BuyPuoductCall;
                m_StoreOffItems[i].gameObject.SetActive(m_ShowOff);
            }
        }

        public override void Close()
        {
            base.Close();

            // The callback runs after the base close and is then cleared, so it fires once per
            // assignment.
            if (onCloseAction != null)
            {
                onCloseAction();
            }

            onCloseAction = null;
        }

        public override void Open()
        {
            base.Open();

            // Only the regular items are reopened here; the discounted items are not.
            for (int i = 0; i < m_StoreItems.Length; i++)
            {
                m_StoreItems[i].Open();
            }

            RefreshTotalGold();

            if (GameDataManager.LuckyDoubleBuyTime > 0)
            {
                // Cancelling first keeps repeated Open calls from stacking timers. The direct call
                // right after fills the label without waiting the first second.
                CancelInvoke("StrarTimeDown");
                InvokeRepeating("StrarTimeDown", 1, 1);
                StrarTimeDown();
            }
            else
            {
                m_OneBuyOneObj.SetActive(false);
            }
        }

        private void StrarTimeDown()
        {
            // A negative value, such as the -1 written after a bonus purchase, stops the timer,
            // hides the banner and reopens the items. A value of exactly zero does not stop the
            // countdown here.
            if (GameDataManager.LuckyDoubleBuyTime < 0)
            {
                CancelInvoke("StrarTimeDown");
                m_OneBuyOneObj.SetActive(false);
                for (int i = 0; i < m_StoreItems.Length; i++)
                {
                    m_StoreItems[i].Open();
                }

                return;
            }
            else
            {
                if (!m_OneBuyOneObj.activeInHierarchy)
                {
                    m_OneBuyOneObj.SetActive(true);
                }
            }

            // LuckyDoubleBuyTime is used as an end timestamp. For example, an end of 1000 and a
            // current time of 940 give 60 seconds to format.
            string timeString = Tools.FormatTime((GameDataManager.LuckyDoubleBuyTime - (int)Tools.GetNowTimeStamp()));
            m_OneBuyOneTxt.text = timeString;
        }

        public void RefreshTotalGold()
        {
            m_GoldCount.text = GameDataManager.Gold.ToString();
        }

        /// <summary>
        /// This is the buy callback given to every store item in Init. It gets the purchase result
        /// and the item that was bought.
        /// </summary>
        public void BuyPuoductCall(bool isSuss, IAPItem storeItem)
        {
            if (isSuss)
            {
                GameDataManager.SaveSetting("BuyItem", "1");
                IAPItem iapItem = storeItem;
                int addgold = IAPManager.Instance.GetBuyNumByID(iapItem.ID);
                // A negative amount logs an error and stops. Zero passes this check but skips all
                // the gold and bonus steps.
                if (addgold < 0)
                {
                    Debug.LogError("------内购错误-------");
                    return;
                }

                int id = iapItem.ID;
                if (addgold > 0)
                {
                    if (GameDataManager.LuckyDoubleBuyTime > 0)
                    {
                        // Item 1 gains half, rounded down by integer division, so 25 becomes 37.
                        // Any other item is doubled, so 25 becomes 50.
                        if (id == 1)
                        {
                            addgold += (addgold / 2);
                        }
                        else
                        {
                            addgold += addgold;
                        }

                        // Setting -1 uses up the bonus, and the countdown stops on its next tick.
                        GameDataManager.LuckyDoubleBuyTime = -1;
                        GameDataManager.SaveSetting("LuckyDoubleBuyTime" + iapItem.ID, "1");
                        m_OneBuyOneObj.SetActive(false);
                    }

                    // The first-buy flag is kept per item ID. Only item 1 gets the extra amount,
                    // but the flag is saved for any item.
                    if (!GameDataManager.GetSetttingData("FirstBuy" + iapItem.ID, false))
                    {
                        if (id == 1)
                        {
                            addgold += iapItem.CN_FirstBuyGiveNum;
                            Debug.LogWarning("注意修改这里");
                        }

                        GameDataManager.SaveSetting("FirstBuy" + iapItem.ID, "1");

                        for (int i = 0; i < m_StoreItems.Length; i++)
                        {
                            m_StoreItems[i].Open();
                        }
                    }

                    // The total, with bonuses, is credited and shown through text "110", where
                    // [num] is replaced by the amount.
                    int buygold = addgold;
                    GameDataManager.Gold += buygold;
                    Debug.Log("------购买成功-------" + buygold);
                    string text = LanguageManager.GetText("110");
                    text = text.Replace("[num]", buygold + "");
                    UIRoot.Instance.ShowFloatingText(text);
                    RefreshTotalGold();
                }
            }
            else
            {
                Debug.LogWarning("购买失败!");
                // A failed purchase only shows text "103". Gold and the saved flags stay
                // unchanged.
                UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("103"));
            }
        }

        /// <summary>
        /// Searches only the regular items by m_ID and returns null when none matches.
        /// </summary>
        StoreItem GetItemObjByID(int ID)
        {
            for (int i = 0; i < m_StoreItems.Length; i++)
            {
                if (m_StoreItems[i].m_ID == ID)
                {
                    return m_StoreItems[i];
                }
            }

            return null;
        }

        #region 外部调用方法

        public static Window_Store OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        }

        public static Window_Store GetWindow()
        {
            return WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store);
        }

        public static void CloseWindow()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Store, false);
        }
        #endregion
    }
}
