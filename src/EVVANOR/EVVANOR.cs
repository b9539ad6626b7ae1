using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EVVANOR
{
    //协议信息类
    public class PrivacyData
    {
        public Dictionary<string, string> Protocols;
        public string Title = "title";
        public string Content = "content";
        public string BtnText = "OK";
    }

    /// <summary>
    /// 平台规则
    /// </summary>
    ///
    public class Platform
    {
#if UNITY_ANDROID
        public static bool IsAndroid => true;
#else
        public static bool IsAndroid => false;
#endif

#if UNITY_EDITOR
        public static bool IsEditor => true;
#else
        public static bool IsEditor => false;
#endif

#if UNITY_IOS
        public static bool IsiOS
        {
            get
            {
                bool ret = false;
                if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    ret = true;
                }
                return ret;
            }
        }
#else
       public static bool IsiOS =>false;
#endif

#if UNITY_WEBGL
        public static bool IsWebGL => Application.platform == RuntimePlatform.WebGLPlayer;
#else
        public static bool IsWebGL => false;
#endif

#if UNITY_EVVANOR_DEBUG
        public static bool IsDebug => true;
#else
        public static bool IsDebug => false;
#endif

        public static bool IsRuntimeAndroid
        {
            get
            {
                bool ret = false;
                if (Application.platform == RuntimePlatform.Android)
                {
                    ret = true;
                }
                return ret;
            }
        }

        /// <summary>
        /// 1.快速接入活动参数接口
        /// </summary>
#if UNITY_EVVANOR_VALDERIX
        public static bool IsVALDERIXQuick => true;
#else
        public static bool IsVALDERIXQuick => false;
#endif

#if UNITY_EVVANOR_BUGLY
        public static bool IsBugly => true;
#else
        public static bool IsBugly => false;
#endif

#if UNITY_EVVANOR_TD
        public static bool IsTalkingData =>true;
#else
        public static bool IsTalkingData => false;
#endif

#if UNITY_EVVANOR_UMENG
        public static bool IsUmeng => true;
#else
        public static bool IsUmeng => false;
#endif
    }

    /// <summary>
    /// 测试
    /// </summary>
    public class Test
    {
        public static Text m_Text;
        public static void Start(Text text)
        {
            m_Text = text;
            bool IsBreakUser()
            {
                bool isbreak = false;
                if (Application.platform == RuntimePlatform.Android)
                {
                    isbreak = EVVANOR.Tools.IsBreak_Android("YOUR_SIGNATURE_SHA1");
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    List<string> m_testFileNames = new List<string>();
                    m_testFileNames.Add("YOUR_TEAM_ID");
                    isbreak = EVVANOR.Tools.IsBreak_IOS(m_testFileNames);
                }
                return isbreak;
            }
            EVVANORSDK.Instance.Init(IsBreakUser());

            IAPManager.Instance.OnExtraGameData = (bool isSuc, IAPResult iAPResult) =>
            {
                if (isSuc)
                {
                    Debug.Log("-----补单----购买成功! " + iAPResult.ID);
                    string str = "商品:" + iAPResult.ID + "--补单--" + "购买成功!";
                    m_Text.text = str;
                }
            };
            LocalNotification.OnNotificationClick = (int ID) =>
            {
                Debug.Log("============OnNotificationClick======================:" + ID);
                m_Text.text = "这是点击通知的ID:" + ID;
            };

            AdManager.OnRewardClose = () =>
            {
                m_Text.text = "激励视频关闭了";
            };
            //监听激励视频关闭事件
            EventCenter.SetEvent(null, EventCenterName.RewardClose, (obj) =>
            {
                m_Text.text = "激励视频关闭了";
            });
            string AppVersionCode = EVVANOR.Tools.GetAppVersionCode();
            Debug.Log("AppVersionCode:" + AppVersionCode);

            Debug.Log("=========Test.Start()==============");
            //设置播放视频事件;
            EventCenter.AddEvent(null, EventCenterName.PlayVideoName, (obj) =>
            {
                string videoName = (string)obj;
                Debug.LogFormat("=========================播放 {0} 广告", videoName);
            });
        }

        public static void Btn_Buy()
        {
            Debug.Log(EVVANOR.Tools.GetAppVersionCode());
            IAPManager.Instance.BuyProduct(1, (bool isSuc, IAPResult iAPResult) =>
            {
                if (isSuc)
                {
                    Debug.Log("购买成功!");
                    string str = "商品:" + iAPResult.ID + "购买成功!";
                    m_Text.text = str;
                }
            });
        }

        public static void Btn_ShowBanner()
        {
            AdManager.Instance.ShowBannerAd();
        }

        public static void Btn_HideBanner()
        {
            AdManager.Instance.HideBannerAd();
            m_Text.text = "隐藏底部广告";
        }

        public static void ShowPrivacy()
        {
            EVVANORSDK.Instance.ShowPrivacy(null, () =>
            {
                Debug.Log("你同意了用户协议!");
            }, false);
        }

        public static void ShowWeb(string Url)
        {
            EVVANORSDK.Instance.ShowWeb(Url);
        }

        public static void Btn_ShowInter()
        {
            if (AdManager.Instance.IsInterAdOk())
            {
                AdManager.Instance.ShowInterstitialAd();
            }
            else
            {
                Debug.Log("插页广告未准备好");
            }
        }

        public static void Btn_ShowCubeAd()
        {
            AdManager.Instance.ShowClueAd();
        }

        public static void Btn_HideCubeAd()
        {
            AdManager.Instance.HideClueAd();
        }

        public static void Btn_ShowRewardAd()
        {
            if (AdManager.Instance.IsRewardAdOk())
            {
                AdManager.Instance.ShowRewardAd((bool flag) =>
                {
                    if (flag)
                    {
                        m_Text.text = "服务器配置广告->发放了奖励";
                    }
                }, ADTYPE.A_Config);
            }
        }

        public static void Btn_VungleRewardAd()
        {
            if (AdManager.Instance.IsRewardAdOk(ADTYPE.A_VungleAd))
            {
                Debug.Log("-----ad----");
                AdManager.Instance.ShowRewardAd((bool flag) =>
                {
                    Debug.Log("发放奖励物品");
                }, ADTYPE.A_VungleAd);
            }
        }

        public static void Btn_ShowFeedAd()
        {
            AdManager.Instance.ShowExpressFeedAd(ADTYPE.A_Auto);
        }

        public static void Btn_HideFeedAd()
        {
            AdManager.Instance.HideExpressFeedAd();
        }


        public static bool IsBreak()
        {
            bool isbreak = false;
            if (Application.platform == RuntimePlatform.Android)
            {
                isbreak = EVVANOR.Tools.IsBreak_Android("YOUR_SIGNATURE_SHA1");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                List<string> m_testFileNames = new List<string>();
                m_testFileNames.Add("YOUR_TEAM_ID");
                isbreak = EVVANOR.Tools.IsBreak_IOS(m_testFileNames);
            }

            return isbreak;
        }



        public static void Btn_IsNotificationOpen()
        {
            if (Tools.IsNotificationOpen())
            {
                m_Text.text = "通知打开了";
            }
            else
            {
                m_Text.text = "通知未打开";
            }
        }

        public static void Btn_OpenNotificationSetting()
        {
            Tools.OpenNotificationSetting();
        }

        public static void OnApplicationPause(bool pause)
        {

        }





        static int level = 0;

        public static void Btn_InitBDTrack()
        {
        }

        public static void Btn_loginEvent()
        {
            BDTrackAdapter.loginEventByMethod("teacher_login");
        }

        public static void Btn_updateLevelEvent()
        {
            level = level + 1;
            BDTrackAdapter.updateLevelEventWithLevel(level);
        }

        public static void Btn_questEvent()
        {
            BDTrackAdapter.questEventWithQuestID("questid_1", "questtype_type", "questname_name", 1, "first_quest");
        }

        public static void Btn_checkoutEvent()
        {
            BDTrackAdapter.checkoutEvent("buy_hp", "hp", "hp_1", 1, 1);
        }

        public static void Btn_purchaseEvent()
        {
            BDTrackAdapter.purchaseEvent("buy_hp", "hp", "hp_1", 1, "watch_ad", 1);
        }

        public static void Btn_EventV3()
        {
            Dictionary<string, string> data = new Dictionary<string, string>() { { "lookvideo1", "testvalue" } };
            BDTrackAdapter.EventV3("test_eventid", data);
        }

        public static void Btn_GDTActionTrack(int index)
        {
            switch (index)
            {
                case 0:
                    GDTActionTrackAdapter.Init();
                    break;
                case 1:
                    GDTActionTrackAdapter.registerEventByMethod("APP");
                    break;
                case 2:
                    GDTActionTrackAdapter.loginEventByMethod("APPLogin");
                    break;
                case 3:
                    GDTActionTrackAdapter.reportBindSocialAccountEventByMethod("QQ");
                    break;
                case 4:
                    GDTActionTrackAdapter.reportFinishQuestActionWithQuestID("1_1001", "Level", "Level1", 2, "第二节点");
                    break;
                case 5:
                    GDTActionTrackAdapter.reportCreateRoleActionWithRole("CreateRole001");
                    break;
                case 6:
                    GDTActionTrackAdapter.reportUpgradeLevelActionWithLevel(1);
                    break;
                case 7:
                    GDTActionTrackAdapter.reportViewContentActionWithContentType("皮肤", "皮肤1号", "P_1001");
                    break;
                case 8:
                    GDTActionTrackAdapter.reportAddingToCartActionWithContentType("皮肤", "皮肤1号", "P_1001", 1);
                    break;
                case 9:
                    GDTActionTrackAdapter.reportCheckoutActionWithContentType("皮肤", "皮肤1号", "P_1001", 1, true, "金币", "USD");
                    break;
                case 10:
                    GDTActionTrackAdapter.reportPurchaseActionWithContentType("皮肤", "皮肤1号", "P_1001", 1, "微信", "USD", 1);
                    break;
                case 11:
                    GDTActionTrackAdapter.reportAddPaymentChannelActionWithChannel("支付宝");
                    break;
                case 12:
                    GDTActionTrackAdapter.reportRateActionWithRate(4.5f);
                    break;
                case 13:
                    GDTActionTrackAdapter.reportShareActionWithChannel("QQ");
                    break;
            }
        }
    }
}
