/*
 * Runs the photo album window. Init fills five photo names; the same position indexes m_PhotoGo
 * and each page. Open shows the owned photos, registers StopMove as the page-settle callback,
 * clears PhotoDot and chooses between the gold and ad unlock buttons by channel. StopMove records
 * the current page in cIndex and chooses between the lock tip and the watch button. Btn_LockAd and
 * Btn_ShowWatchTip both act on that page.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
	public class Window_Photo : WindowBase
	{
        public BookItem[] m_PhotoGo;       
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
        /// Open indexes this list with m_PhotoGo positions, so m_PhotoGo may hold at most as many
        /// entries as there are names.
        /// </summary>
        List<string> photoName = new List<string>();
        public override void Init(WindowName name)
        {
            base.Init(name);
            photoName.Add("RENRINEX_Photo1");
            photoName.Add("RENRINEX_Photo2");
            photoName.Add("RENRINEX_Photo3");
            photoName.Add("RENRINEX_Photo4");
            photoName.Add("RENRINEX_Photo5");
        }
        /// <summary>
        /// Kept between opens, so Open refreshes the buttons for the page last viewed.
        /// </summary>
        int cIndex;
		public override void Open()
		{
			base.Open();
            
            bool needShowTip = true;
            for (int i = 0; i < m_PhotoGo.Length; i++)
            {                
                if (GameDataManager.HavePhotoByName(photoName[i]))
                {                    
                    m_PhotoGo[i].SetPhotoData(photoName[i]);
                    // Only the first photo affects needShowTip; the final StopMove(cIndex) call
                    // then sets m_TipGo again for the current page.
                    if (i == 0)
                    {
                        needShowTip = false;
                    }
                }             
            }

            if (photoName.Count > 0)
            {
                m_PageView.ShowPageView();
                m_PageView.SotpMoveCall= StopMove;
            }
            // Opening the album resets the photo notification counter to 0.
            GameDataManager.PhotoDot = 0;

            if (needShowTip == true)
            {
                m_TipGo.SetActive(true);
            }
            else
            {
                m_TipGo.SetActive(false);
            }

            // One channel ID unlocks with gold and every other channel with a rewarded ad;
            // Btn_LockAd branches the same way.
            if (EVVANOR.Tools.GetChannelID() == EVVANOR.ChannelID.C_HuaWei)
            {
                m_GoldBtnGo.SetActive(true);
                m_ADBtnGo.SetActive(false);
            }
            else
            {
                m_GoldBtnGo.SetActive(false);
                m_ADBtnGo.SetActive(true);
            }
            StopMove(cIndex);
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

        void StopMove(int index)
        {
            Debug.Log(index);
            cIndex = index;

            // Three outcomes: an owned photo hides both the tip and the watch button. An unowned
            // one with WatchTip above 0 shows the watch button. Otherwise, including when no data
            // is found, the tip shows.
            if (GameDataManager.HavePhotoByName(photoName[index])== true)
            {
                m_TipGo.SetActive(false);
                m_WatchBtn.SetActive(false);
            }
            else
            {
                BookItemData pitemData = GameDataManager.GetPhotoByName(photoName[index]);
                if (pitemData!=null&& pitemData.WatchTip>0)
                {
                     m_WatchBtn.SetActive(true);
                     m_TipGo.SetActive(false);
                }
                else
                {
                     m_TipGo.SetActive(true);
                     m_WatchBtn.SetActive(false);
                }
             
            }
        }

        public void Btn_LockAd()
        {
            SoundManager.PlayClickEffect();
            if (EVVANOR.Tools.GetChannelID() == EVVANOR.ChannelID.C_HuaWei)
            {
                // Costs exactly 1 gold; with 0 gold the not-enough dialog opens and nothing is
                // saved.
                if (GameDataManager.Gold >= 1)
                {               
                    GameDataManager.Gold -= 1;
                    m_TipGo.SetActive(false);
                    m_WatchBtn.SetActive(true);
                    // Saves for the current page and switches the buttons at once, without waiting
                    // for the next StopMove.
                    GameDataManager.SavePhoto(photoName[cIndex], 1);

                }
                else
                {
                    Window_CW.OpenWindow().ShowGoldNotEnough();
                }
            }
            else
            {
                if (AdManager.Instance.IsRewardAdOk(EVVANOR.ADTYPE.A_Auto) == true)
                {
                    AdManager.Instance.ShowRewardAd(
                        (bool flag) =>
                    {
                        // A false result, meaning no reward was earned, leaves the buttons and
                        // saved data unchanged.
                        if (!flag) { return; }
                        m_TipGo.SetActive(false);
                        m_WatchBtn.SetActive(true);
                        GameDataManager.SavePhoto(photoName[cIndex], 1);
                    }, EVVANOR.ADTYPE.A_Auto
                    );

                }
                else
                {
                    UIRoot.Instance.ShowFloatingText("108"); //暂无广告
                }
            }
            
        }

        public void Btn_ShowWatchTip()
        {
            SoundManager.PlayClickEffect();
            Debug.Log(cIndex);
            m_WatchTipGo.SetActive(true);
            
            string tipTxtureName=photoName[cIndex]+"_tip";
            Sprite spr = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.renrinex_textures, tipTxtureName);
            if (spr != null)
            {
               
                m_WatchTipImg.sprite = spr;
                // Scales the tip to 600 units wide while keeping its aspect: a 300x200 texture
                // gives scale 2 and a 600x400 size. If no sprite loads, the previous image stays,
                // but the text is still updated.
                float scaleSize = 600 / spr.textureRect.width;
                m_WatchTipImg.rectTransform.sizeDelta = new Vector2(spr.textureRect.width*scaleSize, spr.textureRect.height* scaleSize);
            }
            // The text key is the same "<photo>_tip" name used for the sprite.
            m_watchText.text = LanguageManager.GetText(tipTxtureName);
        }

        public static void CloseWindow()
		{
			WindowManager.Instance.CloseWindow(WindowName.Window_Photo);
		}
		public static Window_Photo OpenWindow()
		{
			return WindowManager.Instance.OpenWindow<Window_Photo>(WindowName.Window_Photo);
		}
	}
}
