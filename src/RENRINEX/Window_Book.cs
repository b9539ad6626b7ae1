/*
 * Shows a paged set of documents whose pages match, by index, the entries of m_BooksGo and the
 * names added in Init. Owned entries get ShowText as their callback, which opens the localized
 * text over a mask. Each time paging stops, the page view calls StopMove. StopMove stores the page
 * in cIndex and picks whether the unlock tip or the watch button shows. Btn_LockAd and
 * Btn_ShowWatchTip both act on the book at cIndex. The unlock button costs gold on one channel and
 * needs a rewarded ad on the others.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class Window_Book : WindowBase
    {
        public BookItem[] m_BooksGo;
        public Image m_TextMask;
        public Text m_Text;
        public PageView m_PageView;
        public GameObject[] m_Toggles;
        public GameObject m_TipGo;
        public GameObject m_ADBtnGo;
        public GameObject m_GoldBtnGo;

        public GameObject m_WatchBtn;
        public GameObject m_WatchTipGo;
        public Image m_WatchTipImg;
        public Text m_watchText;

        /// <summary>
        /// Page index last reported by StopMove. It starts at 0 and survives Close, so reopening
        /// shows the same page's state.
        /// </summary>
        private int cIndex;

        /// <summary>
        /// Order matters: position i names the book for m_BooksGo[i] and for page i of m_PageView.
        /// </summary>
        private List<string> bookName = new List<string>();

        public override void Init(WindowName name)
        {
            base.Init(name);
            bookName.Add("RENRINEX_Paper1");
            bookName.Add("RENRINEX_Paper2");
            bookName.Add("RENRINEX_Paper3");
            bookName.Add("RENRINEX_Paper4");
            bookName.Add("RENRINEX_News1");
            bookName.Add("RENRINEX_Report");
            bookName.Add("RENRINEX_Case");
        }

        public override void Open()
        {
            base.Open();

            // Stays true only when the first book is not owned. Books the player doesn't own get
            // no data or text callback.
            bool showFirstTip = true;
            for(int i = 0; i < m_BooksGo.Length; i++)
            {
                if (GameDataManager.HaveBookByName(bookName[i]))
                {
                    m_BooksGo[i].SetBookData(bookName[i], ShowText);
                    if (i == 0)
                    {
                        showFirstTip = false;
                    }
                }
            }
            if (bookName.Count > 0)
            {
                m_PageView.ShowPageView();
                m_PageView.SotpMoveCall = StopMove;
            }

            // Opening the window clears the diary notification count.
            GameDataManager.DiaryDot = 0;
            if(showFirstTip == true)
            {
                m_TipGo.SetActive(true);
            }
            else
            {
                m_TipGo.SetActive(false);
            }

            if (EVVANOR.Tools.GetChannelID() == EVVANOR.ChannelID.C_HuaWei)
            {
                m_GoldBtnGo.SetActive(true);
                m_ADBtnGo.SetActive(false);
            }
            else
            {
                m_ADBtnGo.SetActive(true);
                m_GoldBtnGo.SetActive(false);
            }

            // Runs after the showFirstTip branch and sets m_TipGo again from the remembered page,
            // so the final tip state follows cIndex and not only the first book.
            StopMove(cIndex);
        }
        
        public void ShowText(string key)
        { 
            string showText = LanguageManager.GetText(key);
            // Localized strings hold a literal backslash-n pair, and this turns each pair into a
            // real line break.
            showText = showText.Replace("\\n", "\n");
            m_Text.text = showText;
            ExtendClass.SetActive(m_TextMask, true);
        }

        public void CloseText()
        {
            ExtendClass.SetActive(m_TextMask, false);
        }

        public override void Close()
        {
            base.Close();
            // Hides the text overlay so the window does not reopen with a document still showing.
            CloseText();
        }

        public void Btn_Next()
        {
            SoundManager.PlayClickEffect();
            m_PageView.NextPage();
        }

        public void Btn_Pre()
        {
            SoundManager.PlayClickEffect();
            m_PageView.PrePage();
        }

        /// <summary>
        /// Called by the page view when paging stops. An owned book hides both tip and watch
        /// button. An unowned book with WatchTip above zero shows the watch button. Otherwise the
        /// unlock tip is shown and the watch button hidden.
        /// </summary>
        private void StopMove(int index)
        {
            Debug.Log(index);
            cIndex = index;
            if (GameDataManager.HaveBookByName(bookName[index]))
            {
                m_TipGo.SetActive(false);
                m_WatchBtn.SetActive(false);
                return;
            }

            // A null result or a WatchTip of 0 falls through to the unlock tip.
            BookItemData bookItemData = GameDataManager.GetBookByName(bookName[index]);
            if (bookItemData != null && bookItemData.WatchTip > 0)
            {
                m_WatchBtn.SetActive(true);
                m_TipGo.SetActive(false);
                return;
            }

            m_TipGo.SetActive(true);
            m_WatchBtn.SetActive(false);
        }

        /// <summary>
        /// On the matching channel, one gold is spent at once. With gold below 1, Window_CW is
        /// opened instead and nothing changes. On other channels the same change happens only when
        /// the ad callback reports success. If no ad is ready, floating text "108" is shown.
        /// </summary>
        public void Btn_LockAd()
        {
            SoundManager.PlayClickEffect();
            if (EVVANOR.Tools.GetChannelID() == EVVANOR.ChannelID.C_HuaWei)
            {
                if (GameDataManager.Gold < 1)
                {
                    Window_CW.OpenWindow().ShowGoldNotEnough();
                    return;
                }
                GameDataManager.Gold--;
                m_TipGo.SetActive(false);
                m_WatchBtn.SetActive(true);
                GameDataManager.SaveBook(bookName[cIndex], 1);
            }
            else
            {
                if (AdManager.Instance.IsRewardAdOk(EVVANOR.ADTYPE.A_Auto))
                {
                    // The lambda reads cIndex when the ad finishes, so the book saved is the one
                    // on the page current at that moment.
                    AdManager.Instance.ShowRewardAd((flag) => {
                        if (!flag) { return; }
                        m_TipGo.SetActive(false);
                        m_WatchBtn.SetActive(true);
                        GameDataManager.SaveBook(bookName[cIndex], 1);
                        return;
                    }, EVVANOR.ADTYPE.A_Auto);
                }
                else
                {
                    UIRoot.Instance.ShowFloatingText("108");
                }
            }
        }

        public void Btn_ShowWatchTip()
        {
            SoundManager.PlayClickEffect();
            Debug.Log(cIndex);
            m_WatchTipGo.SetActive(true);

            // One key serves both the sprite and the text, e.g. "RENRINEX_Paper1" becomes
            // "RENRINEX_Paper1_tip".
            string key = bookName[cIndex] + "_tip";
            Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.renrinex_textures, key);
            if (sprite != null)
            {
                m_WatchTipImg.sprite = sprite;
                // Scales the image to a width of 600 while keeping its aspect ratio. For example,
                // a 300×450 sprite gives scale 2 and a size of 600×900. The division is
                // floating-point because textureRect.width is a float.
                float scale = 600 / sprite.textureRect.width;
                m_WatchTipImg.rectTransform.sizeDelta = new Vector2(sprite.textureRect.width * scale, sprite.textureRect.height * scale);
            }
            m_watchText.text = LanguageManager.GetText(key);
        }

        #region 开始/关闭 窗口
        /// <summary>
        /// 关闭窗口.
        /// </summary>
        public static void CloseWindow()
        {
            // destroy:false keeps the instance, so the next OpenWindow reuses it along with
            // cIndex.
            WindowManager.Instance.CloseWindow(WindowName.Window_Book,destroy:false);
        }
        /// <summary>
        /// 开启窗口.
        /// </summary>
        public static Window_Book OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Book>(WindowName.Window_Book);
        }
        #endregion
    }
}
