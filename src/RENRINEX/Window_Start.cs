/*
 * Runs the title screen and its hidden debug tools. Init reads the last mission and registers the
 * "StartGame" event; Open sets the background layout, delays the BGM, asks the SDK to show its
 * privacy prompt and refreshes button sprites for the current language. Starting a game either
 * offers a reset when LastMission is past the last MissionName, or fades to black, swaps to the
 * common and bag windows and opens the mission. The remaining buttons delete save files, settings
 * and badges through FileManager and GameDataManager, grant gold, unlock review endings or change
 * debug state.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using EVVANOR;
using DG.Tweening;
using Object = UnityEngine.Object;


namespace RENRINEX
{
    public class Window_Start : WindowBase
    {
        public Image m_MoreGameTrigger;
        public Text m_VersionTxt;

        int m_SelectIndex = 0;
        int m_NowLanguage; //上一次的语言
        public InputField m_InputFieldLv;

        public GameObject m_Center;
        public GameObject m_LeftObj;
        public GameObject m_GiftGo;

        public GameObject m_DebugGo;

        public GameObject m_CnBgGo;
        public GameObject m_BgGo;
        public GameObject m_TitlePosGo;
        public GameObject m_IosGoogleGiftGo;

        public Image m_MoreGameImg;
        public Image[] m_BtnTextImg;
        public Text m_DebugText;

        /// <summary>
        /// Tap counters for the hidden gift and debug entries; nothing here resets them.
        /// </summary>
        int TouchCountGigt;
        int TouchCount;

        public override void Init(WindowName Name)
        {
            base.Init(Name);

            // A LastMission of -1 leaves m_SelectIndex at 0; DeleteSave later clears that index.
            if (GameDataManager.LastMission != -1)
            {
                m_SelectIndex = GameDataManager.LastMission;
            }

            m_VersionTxt.text = Application.version;

            // Lets another part of the game start play by sending "StartGame", which runs the same
            // StartGame as the start button.
            EventCenter.AddEvent(this, "StartGame", StartGame);
        }

        private void OnDestroy()
        {
            EventCenter.RemoveEvent(this);
        }

        public override void Open()
        {
            base.Open();
            // Returning to the title clears the review flag.
            GameDataManager.IsReview = false;


            RefreshLanguage();

            bool isTam = false;
            isTam = true;

            if (GameManager.Instance.IsBuyFree)
            {
                isTam = true;
            }
            // Chooses which background and side objects show; the other branch also reveals the
            // title object after 3.2 seconds.
            if (isTam)
            {
                m_LeftObj.SetActive(false);
                m_GiftGo.SetActive(true);
                m_CnBgGo.SetActive(true);
                m_BgGo.SetActive(false);
            }
            else
            {
                m_GiftGo.SetActive(true);
                m_LeftObj.SetActive(true);
                m_CnBgGo.SetActive(false);
                m_BgGo.SetActive(true);
                DelayStart(3.2f, () =>
                {
                    m_TitlePosGo.SetActive(true);
                });
            }
            // Title BGM starts after a 1 second delay.
            DelayStart(1f, () =>
            {
                SoundManager.Instance.PlayBGM(SoundName.bgm1);
            });

            EVVANORSDK.Instance.ShowPrivacy(null, () =>
            {
            }, false);

            // Reports user level 1 to analytics on each opening.
            GameAnalysis.SetUserLevel(1);
        }

        public override void Close()
        {
            base.Close();
        }

        public void RefreshLanguage()
        {
            // Skips reloading sprites when the language is unchanged; since m_NowLanguage starts
            // at 0, the first call with any other language loads them.
            if (m_NowLanguage == GameDataManager.Language)
            {
                return;
            }

            m_NowLanguage = GameDataManager.Language;
            // Sprite names end in the language number, so language 2 loads "func_more_2" and
            // "playIos_btn_start_2".
            string spIndex = "func_more_" + m_NowLanguage;

            m_MoreGameImg.SetSprite(spIndex);

            m_BtnTextImg[0].SetSprite("playIos_btn_start_" + m_NowLanguage);
            m_BtnTextImg[1].SetSprite("playIos_btn_review_" + m_NowLanguage);
            m_BtnTextImg[2].SetSprite("playIos_btn_collection_" + m_NowLanguage);
        }

        public void DeleteSave()
        {
            // Clears the saved data for m_SelectIndex and MissionManager state, then restarts from
            // mission 0.
            GameDataManager.ClearMissionDatas(m_SelectIndex);

            MissionManager.Instance.ClearAll();

            GameDataManager.LastMission = 0;
        }
        public void Btn_Like()
        {
            SoundManager.PlayClickEffect();
            AppConst.OpenLike();
        }
        public void Btn_MoreGame()
        {
            SoundManager.PlayClickEffect();
            WindowManager.Instance.OpenWindow<Window_MoreGame>(WindowName.Window_MoreGame);
        }
        public void Btn_Store()
        {
            SoundManager.PlayClickEffect();

            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        }

        public void Btn_SettingClick()
        {
            SoundManager.PlayClickEffect();
            // Opened from the title, the settings window hides its in-game home, day and room
            // elements.
            WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting).SetHome();
        }

        public void Btn_LvReview()
        {
            SoundManager.PlayClickEffect();
            WindowManager.Instance.OpenWindow<Window_Review>(WindowName.Window_Review);
        }

        public void Btn_Restore()
        {
            SoundManager.PlayClickEffect();
        }

        public void Btn_StartGame()
        {
            SoundManager.PlayClickEffect();
            EventCenter.SendEvent("RENRINEX_StartGame");


            // num is the count of MissionName names, so a LastMission at or beyond it is past the
            // final mission; with 5 names, LastMission 5 takes the dialog branch.
            int num = System.Enum.GetNames(typeof(MissionName)).Length;
            if (GameDataManager.LastMission >= num)
            {
                Window_CW cw = Window_CW.OpenWindow();
                cw.IsClickMaskClose = false;
                cw.OpenCWYesNo();
                cw.m_CWTitleText.text = LanguageManager.GetText("126");
                cw.m_CWContent.text = LanguageManager.GetText("New25");
                cw.m_CWYesText.text = LanguageManager.GetText("New26");
                cw.m_CWNoText.text = LanguageManager.GetText("New27");
                // Yes clears mission and badge files, sets LastMission to 0 and calls
                // Btn_StartGame again, which then starts mission 0 through the else branch as long
                // as MissionName has a member.
                cw.m_YesCallback = () =>
                {
                    ClearAll();
                    GameDataManager.LastMission = 0;
                    Btn_StartGame();
                };
                // No opens the review window instead.
                cw.m_CancelCallback = () =>
                {
                    Btn_LvReview();
                };
            }
            else
            {
                StartGame(null);
            }
        }

        private void StartGame(object obj)
        {
            // Loads the saved data for LastMission before the fade; the mission enum value is
            // captured now for the callback.
            GameDataManager.GetMissionDatas(GameDataManager.LastMission);
            MissionName mn = (MissionName)GameDataManager.LastMission;
            // The window swap happens inside the black-screen callback so the change is hidden,
            // then the screen fades back.
            UIRoot.Instance.ShowBlack(1, () =>
            {
                CloseWindow();
                Window_Common.OpenWindow();
                Window_Bag.OpenWindow().ResetBagInfo();
                MissionManager.Instance.OpenMission(mn);

                UIRoot.Instance.HideBlackEx(1);
            });
        }

        public void OnClickIosGoogleGift()
        {
            TouchCountGigt++;
            // The gift object appears from the 21st tap on.
            if (TouchCountGigt > 20)
            {
                m_IosGoogleGiftGo.SetActive(true);
            }
        }

        public void OnClickDebug()
        {
            TouchCount++;
            // The debug panel appears from the 51st tap on.
            if (TouchCount > 50)
            {
                m_DebugGo.SetActive(true);
            }
        }

        public void Btn_DeleteMissionInfo()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            // The confirm window receives this instance through ShowDeleteSave.
            Window_CW cw = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
            cw.ShowDeleteSave(this);
        }

        public void addGlobal()
        {
            GameDataManager.Gold += 10;
        }

        public void Btn_DeleteInfos()
        {
            // The sound preference is saved before the settings file and dictionary are wiped,
            // then written back afterwards.
            bool isOpenSound = GameDataManager.IsOpenSound;

            FileManager.DeleteFile("RENRINEX_Setting");

            foreach (int item in System.Enum.GetValues(typeof(MissionName)))
            {
                GameDataManager.ClearMissionDatas(item);
            }

            GameDataManager.m_SettingDic.Clear();
            MissionManager.Instance.ClearAll();

            // Seeds Mission0 as "1" in the emptied settings.
            GameDataManager.SaveSetting("Mission0", "1");
            GameDataManager.IsOpenSound = isOpenSound;


            GameDataManager.LastMission = 0;
            GameDataManager.ClearMissionDatas(4);

            MissionManager.Instance.ClearAll();
        }

        public void Btn_NextMission()
        {
            // Deletes the current mission's save file before starting, so LastMission restarts
            // from fresh data.
            FileManager.DeleteFile("RENRINEX_1_Mission" + GameDataManager.LastMission);
            Btn_StartGame();
        }

        public void Btn_BackMission()
        {
            FileManager.DeleteFile("RENRINEX_1_Mission" + GameDataManager.LastMission);
            Btn_StartGame();
        }

        public void Btn_OpenGift()
        {
            Window_GiftKey.OpenWindow();
        }

        void OnGetGiftInfo(int propNumber, string msg, string type)
        {
            Debug.Log("propNumber:" + propNumber + " msg:" + msg + " type:" + type);

            // Any positive amount adds that much gold; only non-"Gift" types also store BuyItem.
            if (propNumber > 0 && type == "Gift")
            {
                GameDataManager.Gold += propNumber;

                UIRoot.Instance.ShowFloatingText("兑换成功！获得" + propNumber + "个金币！");
            }
            else if (propNumber > 0)
            {
                GameDataManager.Gold += propNumber;
                UIRoot.Instance.ShowFloatingText("兑换成功！获得" + propNumber + "个金币！");
                GameDataManager.SaveSetting("BuyItem", "1");
            }

            // "Unlock" stores BuyItem; with no amount it shows the unlock message, while any other
            // type with no amount shows the failure message.
            if (type == "Unlock")
            {
                GameDataManager.SaveSetting("BuyItem", "1");
                if (propNumber <= 0)
                {
                    UIRoot.Instance.ShowFloatingText("解锁关卡成功");
                }
            }
            else
            {
                if (propNumber <= 0)
                {
                    UIRoot.Instance.ShowFloatingText("兑换失败！");
                }
            }
        }



        public static Window_Start OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        }

        public static void CloseWindow()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Start);
        }

        public void Btn_DeleteNowMission()
        {
            Window_CW cw = Window_CW.OpenWindow();
            cw.IsClickMaskClose = false;
            cw.OpenCWYesNo();
            cw.m_CWTitleText.text = "警告";
            string content = LanguageManager.GetText("Clear1");
            // Turns each literal backslash-n in the localized text into two real line breaks.
            content = content.Replace("\\n", "\n\n");
            cw.m_CWContent.text = content;
            cw.m_CWYesText.text = LanguageManager.GetText("Clear3");
            cw.m_CWNoText.text = LanguageManager.GetText("Clear4");


            cw.m_YesCallback = () =>
            {

            };
            // ClearData runs from the cancel callback with ClearTip false, so TipManager data for
            // the mission is kept.
            cw.m_CancelCallback = () =>
            {
                ClearData(GameDataManager.LastMission, false);
                UIRoot.Instance.ShowFloatingText("清除成功");
            };
        }

        public void Btn_StartDebugGame()
        {
            string lv = m_InputFieldLv.text;
            if (string.IsNullOrEmpty(lv))
            {
                return;
            }

            int index = 0;
            // TryParse leaves index at 0 on failure, so non-numeric input starts mission 0;
            // negative numbers are ignored.
            int.TryParse(lv, out index);

            if (index >= 0)
            {
                GameDataManager.LastMission = index;
                Btn_StartGame();
            }
        }

        public void Btn_ClearAdCount()
        {
            GameDataManager.ResetFreeAdCount();
            UIRoot.Instance.ShowFloatingText("广告次数清理成功");
        }

        public void Btn_ClearData(int index)
        {
            ClearData(index, true);
        }

        /// <summary>
        /// Removes a mission's save and bag files and destroys the bag window; ClearTip also clears
        /// that mission's tips, and mission 0 resets IsGuidOK.
        /// </summary>
        void ClearData(int index, bool ClearTip)
        {
            FileManager.DeleteFile("RENRINEX_1_Mission" + index);
            //删除游戏背包数据
            FileManager.DeleteFile("RENRINEX_1_Mission" + index + "_Bag");

            if (ClearTip)
                TipManager.Instance.ClearDataByMission(index);

            WindowManager.Instance.CloseWindow(WindowName.Window_Bag, true);

            if (index == 0)
            {
                GameDataManager.IsGuidOK = false;
            }
        }

        public void Btn_ClearAll()
        {
            // Indices 0 to 8 cover nine mission save and bag file pairs.
            for (int i = 0; i < 9; i++)
            {
                FileManager.DeleteFile("RENRINEX_1_Mission" + i);
                //删除游戏背包数据
                FileManager.DeleteFile("RENRINEX_1_Mission" + i + "_Bag");
            }


            FileManager.DeleteFile("RENRINEX_Setting");
            FileManager.DeleteFile("RENRINEX_SaveAchievement");

            WindowManager.Instance.CloseWindow(WindowName.Window_Bag, true);
            // Also deletes the whole persistent data directory, then resets in-memory data and
            // achievements and sets Language to 1.
            FileManager.DeleteDirectory(Application.persistentDataPath);

            GameDataManager.ClearData();
            AchievementMgr.Instance.Clear();

            GameDataManager.Language = 1;
        }

        public void ClearAll()
        {
            // Unlike Btn_ClearAll, this keeps the settings file and achievements, removing only
            // mission files and badges before setting Language to 1.
            for (int i = 0; i < 9; i++)
            {
                FileManager.DeleteFile("RENRINEX_1_Mission" + i);
                //删除游戏背包数据
                FileManager.DeleteFile("RENRINEX_1_Mission" + i + "_Bag");
            }

            FileManager.DeleteFile("RENRINEX_Badge");

            WindowManager.Instance.CloseWindow(WindowName.Window_Bag, true);

            GameDataManager.ClearBadge();



            GameDataManager.Language = 1;
        }
        public void Btn_UnlockAllReview()
        {
            int num = System.Enum.GetNames(typeof(MissionName)).Length;

            // Writes "1" under ENDING_PANEL_KEY followed by each mission index, from 0 up to num -
            // 1.
            for (int i = 0; i < num; i++)
            {
                GameDataManager.SaveSetting(GameDataManager.ENDING_PANEL_KEY + i, "1");
            }
        }

        public void Btn_AddGold()
        {
            GameDataManager.Gold += 1000;
            UIRoot.Instance.ShowFloatingText("金币添加成功!");
        }

        public void Btn_OpenDebug()
        {
            // Toggles the debug flag and shows its new value both as floating text and on the
            // debug label.
            GameDataManager.IsDubug = !GameDataManager.IsDubug;
            UIRoot.Instance.ShowFloatingText(string.Format("调试模式{0}", GameDataManager.IsDubug));
            m_DebugText.text = string.Format("调试模式{0}", GameDataManager.IsDubug);
        }
    }
}
