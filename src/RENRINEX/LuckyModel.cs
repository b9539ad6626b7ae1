/*
 * Static facade for reward ads and the lucky spin. Its properties read and write GameDataManager
 * values, and ShowRewardAd wraps the ad manager with failure messages. FunUpdate first expires the
 * doubled-buy window, then compares today against the saved "DayTime". On a new day, or when that
 * value is empty or malformed, it refills the spin count, resets the free ad counts and saves
 * today.
 */
using EVVANOR;
using System;
using UnityEngine;
namespace RENRINEX
{
    public class LuckyModel
    {
        public static bool IsRewardAdOK
        {
            get
            {
                return AdManager.Instance.IsRewardAdOk( EVVANOR.ADTYPE.A_Auto);
            }
        }
        /// <summary>
        /// The action runs only after a successful ad and always receives true; a failure shows
        /// floating text instead of calling it.
        /// </summary>
        public static void ShowRewardAd(Action<bool> action)
        {
            if (IsRewardAdOK)
            {
                AdManager.Instance.ShowRewardAd((isSuc) =>
                {
                    if (isSuc) { action.Invoke(isSuc); }
                    else
                    {
                        UIRoot.Instance.ShowFloatingText("广告还未准备好或播放错误");
                    }
                },EVVANOR.ADTYPE.A_Auto);
            }
            else
            {
                // When no ad is available, the text "108" is shown and the action is never called.
                UIRoot.Instance.ShowFloatingText("108");
            }
        }


        public static int LuckyCount
        {
            get { return GameDataManager.LuckyCount; }
            set { GameDataManager.LuckyCount = value; }
        }

        public static int LuckyTime
        {
            get { return GameDataManager.LuckyTime; }
            set { GameDataManager.LuckyTime = value; }
        }

        /// <summary>
        /// Tools.GetNowTimeStamp is cast to int to match the int fields it is compared against.
        /// </summary>
        public static int Timestamp()
        {
            return (int)Tools.GetNowTimeStamp();
        }

        public static string FormatTime(int time) 
        {
            return Tools.FormatTime(time);
        }

        /// <summary>
        /// 转盘二倍购买时间 保存数据
        /// </summary>
        public static int LuckyDoubleBuyTime
        {
            get { return GameDataManager.LuckyDoubleBuyTime; }
            set { GameDataManager.LuckyDoubleBuyTime = value; }
        }

        public static int Gold
        {
            get { return GameDataManager.Gold; }
            set { GameDataManager.Gold = value; }
        }

        public static void Open1Buy1()
        {
            Window_1Buy1.OpenWindow();
        }

        public static void FunUpdate()
        {
            // Each new day resets the spin count to 5.
            int luckyCount = 5;
            int time = (int)Tools.GetNowTimeStamp();
            // Once the saved time has passed it becomes -1, and since now minus -1 stays positive,
            // every later call writes "0" to the four settings again.
            if( time - LuckyDoubleBuyTime > 0)
            {
                LuckyDoubleBuyTime = -1;
                GameDataManager.SaveSetting("LuckyDoubleBuyTime1","0");
                GameDataManager.SaveSetting("LuckyDoubleBuyTime2", "0");
                GameDataManager.SaveSetting("LuckyDoubleBuyTime3", "0");
                GameDataManager.SaveSetting("LuckyDoubleBuyTime4", "0");
            }
            // Saved as year#month#day with no padding, and built the same way in all three
            // branches below.
            string data = GameDataManager.GetSetttingData("DayTime","");
            if( !ExtendClass.IsNull(data))
            {
                string[] vs = data.Split('#');
                if(vs.Length == 3)
                {
                    DateTime date = Tools.GetDateTime(time);
                    int Year = 0;
                    int Month = 0;
                    int Day = 0;
                    int.TryParse(vs[0], out Year);
                    int.TryParse(vs[1], out Month);
                    // TryParse leaves 0 for a part it cannot read, so any unreadable field counts
                    // as a new day.
                    int.TryParse(vs[2], out Day);
                    // Fields are compared one by one: a stored day of 20 against a current day of
                    // 21 resets, and entering a new month or year resets even when the day number
                    // is lower.
                    if (date.Year > Year || date.Month > Month || date.Day > Day)
                    {
                        LuckyCount = luckyCount;
                        GameDataManager.ResetFreeAdCount();
                        string str = "";
                        str = date.Year.ToString() + "#";
                        str = str + date.Month.ToString() + "#";
                        str += date.Day.ToString();
                        GameDataManager.SaveSetting("DayTime", str);
                    }
                }
                else
                {
                    // A value that does not split into three parts is treated like a first run and
                    // overwritten.
                    LuckyCount = luckyCount ;
                    GameDataManager.ResetFreeAdCount();
                    DateTime date = Tools.GetDateTime(time);
                    string str = "";
                    str = date.Year.ToString() + "#";
                    str = str + date.Month.ToString() + "#";
                    str += date.Day.ToString();
                    GameDataManager.SaveSetting("DayTime", str);
                }
            }
            else
            {
                // With no saved day yet, the count is refilled and today is recorded.
                LuckyCount = luckyCount;
                GameDataManager.ResetFreeAdCount();
                DateTime date = Tools.GetDateTime(time);
                string str = "";
                str = date.Year.ToString() + "#";
                str = str + date.Month.ToString() + "#";
                str += date.Day.ToString();
                GameDataManager.SaveSetting("DayTime", str);
            }
        }
    }
}
