/*
 * Drives the settings panel: opening refreshes localized texts, badges and red dots, slides two
 * side panels in and fades a backdrop, and closing slides them out and deactivates after a delay.
 * Sound and language toggles write to GameDataManager; a language change also refreshes
 * Window_Start and Window_Common and broadcasts RefreshLanguage. Red dots stay current through a
 * RefreshRedIcon observer added in Start and removed in OnDestroy. SetHome hides the home, day and
 * room-name objects until Close turns them back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using System;

namespace RENRINEX
{
    public class Window_Setting : WindowBase
    {
        public Image m_MaskImg;
        public Text m_LanguageText;

        public RectTransform m_MaskTrans;
        public Image m_SoundIcon;
        public Sprite[] m_SoundSpr;
        public GameObject m_MoreGameGo;
        public Text m_DayText;
        public Text m_RoomName;
        public RectTransform m_LeftRt;
        public RectTransform m_RightRt;
        public GameObject m_ArchiveGo;
        public GameObject m_HomeGo;
        public GameObject m_DayGo;
        public GameObject m_RoomNameGo;
        int m_NowLanguage;
        /// <summary>
        /// Built in Init with auto-kill off, so the same tween survives completion and can be
        /// replayed on every toggle.
        /// </summary>
        Tweener m_SoundTweener;

        public Text m_RedText;
        public GameObject m_DiaryDot;
        public GameObject m_PhotoDot;
        public GameObject m_AchievementDot;
        public GameObject[] m_BadgeGos;
        public GameObject m_PrivacyGo;

        public Text m_VersionTxt;

        public override void Init(WindowName Name)
        {
            base.Init(Name);

            // Stretches the mask to the full-screen size held by UIRoot so the backdrop covers the
            // whole screen.
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;

            // Sprite 0 is the sound-on icon and sprite 1 the sound-off icon, matching
            // Btn_SoundClick.
            if (GameDataManager.IsOpenSound)
            {
                m_SoundIcon.sprite = m_SoundSpr[0];
            }
            else
            {
                m_SoundIcon.sprite = m_SoundSpr[1];
            }

            // The icon dims when sound is off: the click plays this fade forward, or back to full.
            m_SoundTweener = m_SoundIcon.DOFade(0.5f, 0.2f).SetAutoKill(false).Pause();
            // When sound starts off, jumping the paused fade to its end shows the icon already
            // dimmed to half alpha.
            if (!GameDataManager.IsOpenSound) m_SoundTweener.Complete();

            m_MaskImg.SetAlpha255(0);
        }

        private void Start()
        {
            // UpdateRedDot runs whenever another part of the game posts RefreshRedIcon while this
            // window exists.
            NotificationCenter.Instance.addObserver(UpdateRedDot, this, NotificationName.RefreshRedIcon);
            m_VersionTxt.text = "Ver:" + EVVANOR.Tools.GetUnityBuildVersion();
        }
        private void OnDestroy()
        {
            NotificationCenter.Instance.RemoveObserver(this);
        }

        public override void Open()
        {
            base.Open();

            OpenDo();
        }

        void OpenDo()
        {
            RefreshLanguage();
            UpdateRedDot(null);
            m_PrivacyGo.SetActive(false);
            // Input stays blocked for the 0.3 second slide-in and is re-enabled when the mask fade
            // finishes.
            CanUITouch = false;

            float time = 0.3f;
            m_LeftRt.DOAnchorPosX(0, time);
            m_RightRt.DOAnchorPosX(0, time);
            // 200/255 is about 0.78 alpha; the completion callback also shows the privacy links
            // and version text only when Language is 1.
            m_MaskImg.DOFade(200f / 255f, time).OnComplete(() =>
            {
                CanUITouch = true;
                if (GameDataManager.Language == 1)
                {
                    m_PrivacyGo.SetActive(true);
                    m_VersionTxt.gameObject.SetActive(true);
                }
                else
                {
                    m_PrivacyGo.SetActive(false);
                    m_VersionTxt.gameObject.SetActive(false);
                }
            });


            // All badge slots are hidden first so only badges currently returned by GetAllBadge
            // end up visible.
            for (int i = 0; i < m_BadgeGos.Length; i++)
            {
                m_BadgeGos[i].SetActive(false);
            }

            List<string> badgeID = GameDataManager.GetAllBadge();
            for (int i = 0; i < badgeID.Count; i++)
            {
                int id;
                // Non-numeric IDs are skipped; a numeric ID maps to slot ID minus 2, so badge "2"
                // lights m_BadgeGos[0] and "5" lights m_BadgeGos[3].
                if (int.TryParse(badgeID[i], out id))
                {
                    m_BadgeGos[id - 2].SetActive(true);
                }
            }

            // At LastMission 0 the day and room labels are hidden; Close reactivates them.
            if (GameDataManager.LastMission == 0)
            {
                m_DayGo.SetActive(false);
                m_RoomNameGo.SetActive(false);
            }

        }

        public override void Close()
        {
            CanUITouch = false;
            float time = 0.3f;
            { m_MaskImg.DOFade(0, time); }
            m_PrivacyGo.SetActive(false);
            m_VersionTxt.gameObject.SetActive(false);
            // The side panels move back off screen: left to x -580, right to 579 + 100 = 679.
            m_LeftRt.DOAnchorPosX(-580, time);
            m_RightRt.DOAnchorPosX(579 + 100, time);
            // Deactivation waits on DelayStart with 1, after the 0.3 second tweens, then re-shows
            // the objects SetHome or OpenDo may have hidden.
            DelayStart(1, () =>
            {
                base.Close();
                CanUITouch = true;
                m_HomeGo.SetActive(true);
                m_DayGo.SetActive(true);
                m_RoomNameGo.SetActive(true);
            });
        }

        public void RefreshLanguage()
        {
            m_LanguageText.SetText(TextID.Language);
            m_NowLanguage = GameDataManager.Language;

            Window_Start mWin = WindowManager.Instance.GetWindow<Window_Start>(WindowName.Window_Start);
            // Window_Start is refreshed unconditionally; Window_Common only when GetWindow returns
            // it.
            mWin.RefreshLanguage();

            Window_Common mCommonWin = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            if (mCommonWin != null)
            {
                mCommonWin.RefreshLanguageText();
            }

            m_DayText.text = "";
            m_RoomName.text = "";
            if (MissionManager.Instance.NowOpenScene != null)
            {
                int day = GameDataManager.LastMission;
                // The localized "New6" template gets the LastMission number in its {0} slot.
                string newFormatStr = string.Format(LanguageManager.GetText("New6"), day);
                m_DayText.text = newFormatStr;

                string name = MissionManager.Instance.NowOpenScene.gameObject.name;
                string roomName = "";
                // The room text key comes from the open scene's object name: "MainPanel" gives
                // Room1, any name containing "Corridor" gives Room0, otherwise the fifth character
                // is used, so a name like "Room3" gives key "Room3"; a name shorter than five
                // characters makes Substring throw.
                if (name == "MainPanel")
                {
                    roomName = LanguageManager.GetText("Room1");
                }
                else if (name.Contains("Corridor"))
                {
                    roomName = LanguageManager.GetText("Room0");
                }
                else
                {
                    string id = name.Substring(4, 1);
                    roomName = LanguageManager.GetText("Room" + id);
                }

                m_RoomName.text = roomName;
            }
        }

        public void Btn_LanguageClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            // Language only changes where IsGooglePlayOrIOS returns true; elsewhere the click just
            // plays the button sound.
            if (EVVANOR.Tools.IsGooglePlayOrIOS())
            {
                // Cycles 6 to 1 to 2 to 6; any other value steps by (value % 6) + 1, so 3 becomes
                // 4, 4 becomes 5 and 5 becomes 6, which then joins the three-step cycle.
                if (GameDataManager.Language == 6)
                {
                    GameDataManager.Language = 1;
                }
                else if (GameDataManager.Language == 1)
                {
                    GameDataManager.Language = 2;
                }
                else if (GameDataManager.Language == 2)
                {
                    GameDataManager.Language = 6;
                }
                else
                {
                    GameDataManager.Language = (GameDataManager.Language % 6) + 1;
                }
                // Language data is reloaded before RefreshLanguage so the new texts are read, and
                // the notification then tells other observers.
                LanguageManager.Instance.GetLanguageInfo();

                RefreshLanguage();

                NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshLanguage);
            }
        }

        public void Btn_SoundClick()
        {
            // Turning sound off pauses BGM and dims the icon; turning it on plays BGM and runs the
            // fade backwards, swapping the sprite each way.
            if (GameDataManager.IsOpenSound == true)
            {
                GameDataManager.IsOpenSound = false;
                m_SoundTweener.PlayForward();
                SoundManager.Instance.PauseBGM();
                m_SoundIcon.sprite = m_SoundSpr[1];
            }
            else
            {
                GameDataManager.IsOpenSound = true;
                m_SoundTweener.PlayBackwards();
                SoundManager.Instance.PlayBGM();
                m_SoundIcon.sprite = m_SoundSpr[0];
            }
            SoundManager.Instance.PlayEffect(SoundName.button);
        }

        public void Btn_Like()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Application.OpenURL(AppConst.LikeUrl);
        }

        public void Btn_MoreGame()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            AppConst.OpenMoreGame();
        }

        public void Btn_Store()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
        }

        public void Btn_Home()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Close();
            GameManager.Instance.BackToStart();
        }

        /// <summary>
        /// Used when opening from the start screen: hides the home button and the day and room
        /// labels, which Close shows again.
        /// </summary>
        public void SetHome()
        {
            m_HomeGo.SetActive(false);
            m_RoomNameGo.SetActive(false);
            m_DayGo.SetActive(false);
        }

        #region 档案

        public void Btn_OpenArchive()
        {
            m_ArchiveGo.SetActive(true);
            // The red dots repeat UpdateRedDot's checks: each shows when its GameDataManager
            // counter is above zero.
            if (GameDataManager.DiaryDot > 0)
                m_DiaryDot.SetActive(true);
            else
                m_DiaryDot.SetActive(false);

            if (GameDataManager.PhotoDot > 0)
                m_PhotoDot.SetActive(true);
            else
                m_PhotoDot.SetActive(false);

            if (GameDataManager.AchievementDot > 0)
                m_AchievementDot.SetActive(true);
            else
                m_AchievementDot.SetActive(false);
        }

        public void Btn_CloseArchive()
        {
            m_ArchiveGo.SetActive(false);
        }

        public void Btn_Achievement()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            WindowManager.Instance.OpenWindow<Window_Achievement>(WindowName.Window_Achievement);
        }

        public void Btn_Book()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Window_Book.OpenWindow();
        }

        public void Btn_Photo()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            Window_Photo.OpenWindow();
        }

        public void Btn_Privacy()
        {
            EVVANORSDK.Instance.ShowPrivacyWeb("http://legal.example/privacy_cn.html");
        }
        public void Btn_Terms()
        {
            EVVANORSDK.Instance.ShowPrivacyWeb("http://legal.example/terms_cn.html");
        }

        #endregion

        /// <summary>
        /// Observer callback for RefreshRedIcon; the argument is ignored, so OpenDo passes null.
        /// </summary>
        void UpdateRedDot(object obj)
        {
            if (GameDataManager.DiaryDot > 0)
                m_DiaryDot.SetActive(true);
            else
                m_DiaryDot.SetActive(false);

            if (GameDataManager.PhotoDot > 0)
                m_PhotoDot.SetActive(true);
            else
                m_PhotoDot.SetActive(false);

            if (GameDataManager.AchievementDot > 0)
                m_AchievementDot.SetActive(true);
            else
                m_AchievementDot.SetActive(false);
        }
    }
}
