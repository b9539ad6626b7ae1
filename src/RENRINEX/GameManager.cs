/*
 * Starts the game and builds its managers once both the asset bundles and the logo step have
 * finished. Awake sets the singleton, frame rate and loading priority, starts the SDK, queues an
 * async load for every asset bundle and shows the logo. The bundle-wait coroutine and the logo
 * callback each call CheckInit, and only the second call runs Init. Init builds data, language, UI
 * root, windows, missions and sound in that order, then sets IsGameStart so Update starts ticking
 * game data.
 */
using Newtonsoft.Json;
using EVVANOR;
using System;
using System.Collections;
using UnityEngine;

namespace RENRINEX
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Other managers in this document attach themselves as components to this object through
        /// Instance, so it must be set before they are first used.
        /// </summary>
        public static GameManager Instance { get; private set; }

        [Header("内购免费")]
        public bool IsBuyFree = false;

        [HideInInspector]
        public bool LoadAssetBundlOk = false;
        [HideInInspector]
        public bool IsGameStart = false;

        [HideInInspector]
        public bool IsGetServerTime = false;

        private GameObject logoGo;

        /// <summary>
        /// Counts the two startup signals; Init runs only when the count reaches exactly 2, so any
        /// later call does nothing.
        /// </summary>
        private int initCount;

        private void Awake()
        {
            Instance = this;


            Application.targetFrameRate = 60;
            Application.backgroundLoadingPriority = ThreadPriority.High;


            // When ASTC is not supported, Awake stops here: no bundles load, CheckInit never runs
            // and IsGameStart stays false, so Update stays idle.
            if (EVVANORSDK.Instance.CheckSupportASTC() == false)
            {
                return;
            }

            EVVANORSDK.Instance.Init(false);

            if (Platform.IsiOS)
            {
                AdRandomCtr.InitRandomConfigUrl("http://www.config-host.example/api/get_sdk_setting_ios_hotel.php");
            }

            AssetBundleManager.Instance.Init();

            // Every value of AssetBundleNames is queued for loading; the cast to int[] relies on
            // the enum being int-backed.
            int[] numArray = (int[])Enum.GetValues(typeof(AssetBundleNames));
            for (int i = 0; i < numArray.Length; ++i)
            {
                AssetBundleManager.Instance.LoadAssetBundleAsync((AssetBundleNames)numArray[i]);
            }
            StartCoroutine(WaitForLoadAllAssetBundles());

            bool mIsShowLogo = true;

            mIsShowLogo = false;

            if (IsBuyFree)
            {
                mIsShowLogo = false;
            }

            LogoTransition.ShowLogo(() =>
            {
                //加载主资源
                CheckInit();
            }, null
               , mIsShowLogo);

        }


        private IEnumerator WaitForLoadAllAssetBundles()//加载资源
        {
            while (AssetBundleManager.Instance.IsLoadAseetBundle)
            {
                yield return 0;
            }

            CheckInit();

        }

        /// <summary>
        /// Example: the bundles finish first, so the count becomes 1 and nothing happens; the logo
        /// callback then makes it 2, which runs Init and removes the logo.
        /// </summary>
        private void CheckInit()
        {

            initCount++;
            if (initCount == 2)
            {
                Init();
                LogoTransition.RemoveLogo();
            }
        }

        /// <summary>
        /// The order matters: language setup reads GameDataManager.Language, and
        /// MissionManager.Init reads panels from UIRoot.Instance, so the UIRoot prefab must be
        /// created before it.
        /// </summary>
        public void Init()
        {
            GameDataManager.Init();


            LanguageManager.Instance.Init();

            GameObject uiRootPrefabGo = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.renrinex_prefabs, "UIRoot");
            Instantiate(uiRootPrefabGo, this.transform).GetComponent<UIRoot>().Init();

            WindowManager.Instance.Init();

            MissionManager.Instance.Init();

            SoundManager.Instance.Init();

            // Passes 0 as the time, so a first install stores "0" as InstallTime.
            ServerBackInfo(0);//设置初始信息

            EventCenter.SendEvent("GameLoadOk");

            // Set last so Update does not tick GameDataManager before every manager exists.
            IsGameStart = true;
        }

        private void Update()
        {
            if (IsGameStart == false)
                return;
            GameDataManager.Instance.Update();
        }

        /// <summary>
        /// Closes the running mission before ClearAll destroys the cached missions and pops, then
        /// shows the start window.
        /// </summary>
        public void BackToStart()
        {
            MissionManager.Instance.CloseMissionNow();
            WindowManager.Instance.CloseWindow(WindowName.Window_Bag, false);
            WindowManager.Instance.CloseWindow(WindowName.Window_Common, false);
            MissionManager.Instance.ClearAll();

            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        }

        private void OnDestroy()
        {

        }

        private void ServerBackInfo(long nowTime)
        {

            GameDataManager.ServerBackInfo = true;
            //默认赠送信息
            if (GameDataManager.GetSetttingData("SaveInstallTime", false) == false)
            {
                GameDataManager.SaveSetting("InstallTime", nowTime.ToString());
                GameDataManager.SaveSetting("SaveInstallTime", 1.ToString());
                GameDataManager.Gold += 3;
                GameDataManager.ResetFreeAdCount();//设置免费广告币
                GameDataManager.IsOpenSound = true;
                GameDataManager.IsShowAd = true;
                GameDataManager.LuckyCount = GameDataManager.BaseLuckyCount;

            }
        }

        /// <summary>
        /// Also applies the scale as the pitch of both audio sources, so for example 0.5 slows play
        /// and lowers sound pitch together.
        /// </summary>
        public void GameTimeScale(float Scale)
        {
            Time.timeScale = Scale;
            SoundManager.Instance.m_ASBGM.pitch = SoundManager.Instance.m_ASEffect.pitch = Scale;
        }

        private void OnApplicationPause(bool value)
        {
        }

        /// <summary>
        /// 推送
        /// </summary>
        public void SendLocalNotification()
        {          
        }

        /// <summary>
        /// 清理消息队列
        /// </summary>
        private void CleanNotification()
        {
           
        }


    }

    /// <summary>
    /// 淘宝时间戳
    /// </summary>
    [Serializable]
    public class TaoBaoTime
    {
        public string api;
        public string v;
        public string ret;
        public TaoBaoTimeData data;
    }

    [Serializable]
    public class TaoBaoTimeData
    {
        public string t;
    }
}
