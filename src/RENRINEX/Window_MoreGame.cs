/*
 * Rotates through promotional game entries. Start collects the Window_MoreGameItem children of
 * m_ItemIOSParent, the only item parent left active, and shows the first entry's big image.
 * NextGame then advances every 3 seconds: each ItemMove crossfade reschedules the next NextGame
 * when it completes, forming a loop. Clicks cancel the pending invoke and kill running tweens
 * before restarting the loop from the chosen entry.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
	public class Window_MoreGame : WindowBase
	{
		public int m_Num  = 1;
        public Transform m_ItemGooglePlayParent;
        public Transform m_ItemTapTapParent;
        public Transform m_ItemM3839Parent;
        public Transform m_ItemIOSParent;
        public Transform m_ItemM4399Parent;
        public Image m_BgImage1;
        public Image m_BgImage2;
		public RectTransform m_CursorTran;
        public Image m_DownImage;
        public GameObject[] m_Buttons;
		public string[] m_IOSUrls;
		public string[] m_AndroidUrls;
		public string[] m_TapTapUrls;

		/// <summary>
		/// Filled in child order, so a list position matches the index passed to SetIndex.
		/// </summary>
		List<Window_MoreGameItem> items = new List<Window_MoreGameItem>();
        /// <summary>
        /// Zero-based current entry, shared by the timer, both click handlers and Btn_BGClick.
        /// </summary>
        int m_Index = 0;
        void Start(){
			m_ItemGooglePlayParent.gameObject.SetActive(false);
			m_ItemTapTapParent.gameObject.SetActive(false);
			m_ItemM3839Parent.gameObject.SetActive(false);
			m_ItemIOSParent.gameObject.SetActive(false);
			m_ItemM4399Parent.gameObject.SetActive(false);
			
			Transform tran = m_ItemIOSParent;//默认IOS
			tran.gameObject.SetActive(true);
			int childCount = tran.childCount;
			for (int i = 0; i < childCount; i++)
			{
				Window_MoreGameItem item = tran.GetChild(i).GetComponent<Window_MoreGameItem>();
				item.OnClickCall = BtnClickItem;
				item.SetIndex(i);
				items.Add(item);
			}
			// Start needs at least one child item; with none, items[0] throws.
			Window_MoreGameItem mgitem = items[0];
			m_BgImage1.sprite = mgitem.m_BigSprite;
			m_BgImage2.sprite = mgitem.m_BigSprite;
			// Only the first advance is scheduled here; later ones come from ItemMove's fade
			// completion.
			Invoke("NextGame",3);
			
			// Language values other than 1 and 6 fall through to the gm_free_en sprite.
			if(GameDataManager.Language == 1)//中文
			{
				ChangeImageSprite("commtex",m_DownImage,"gm_free_cn");
			}
			else if(GameDataManager.Language == 6)//日文
			{
                ChangeImageSprite("commtex", m_DownImage, "gm_free_jp");
            }
			else{//暂定其他语言为英文
				ChangeImageSprite("commtex",m_DownImage,"gm_free_en");
			}
			GameAnalysis.OpenMoreGame();
        }
		void NextGame(){
			// Wraps past the last entry; with 4 items, index 3 advances to 0.
			m_Index++;
			if(m_Index>=items.Count){
				m_Index = 0;
			}
			ItemMove(items[m_Index]);
		}
		void ItemMove(Window_MoreGameItem mgitem)
		{
			Debug.Log(mgitem.m_GameName + "_" + m_Index);
			// m_BgImage1 takes the new sprite and fades in while m_BgImage2 fades out. On
			// completion m_BgImage2 copies the sprite, so both images match before the next swap.
			m_BgImage1.sprite = mgitem.m_BigSprite;
			m_BgImage1.SetAlpha(0);
			m_BgImage2.DOFade(0,0.5f);
			m_BgImage1.DOFade(1,0.5f).OnComplete(()=>{
				m_BgImage2.sprite = mgitem.m_BigSprite;
				Invoke("NextGame", 3);
			});
			float size = 222.5263f;
			// Cursor height drops 64 per entry: index 0 gives 222.5263 and index 2 gives 94.5263.
			float y = size - 64f * m_Index;
			m_CursorTran.DOAnchorPosY(y,0.5f);
        }
		public void BtnClickItem(Window_MoreGameItem item)
        {
            SoundManager.PlayClick();
			// Cancelling the invoke and killing the tweens stops an interrupted fade's OnComplete
			// from scheduling a second NextGame, which would double the cycle speed.
			CancelInvoke("NextGame");
            m_Index = item.m_Index;
            m_BgImage2.DOKill();
            m_BgImage1.DOKill();
            m_CursorTran.DOKill();
            ItemMove(item);
		}
		public void Btn_Select(int index)
        {
            SoundManager.PlayClick();
			CancelInvoke("NextGame");
			// Takes a 1-based index and stores it 0-based. The sprite is loaded by the name "game"
			// + index instead of taken from items.
			m_Index = index - 1;
			m_BgImage2.DOKill();
			m_BgImage1.DOKill();
			m_CursorTran.DOKill();
			string AB_SpriteName = "game"+(index);
			ChangeImageSprite("commtex", m_BgImage1, AB_SpriteName);
			m_BgImage1.SetAlpha(0);
			m_BgImage2.DOFade(0,0.5f);
			m_BgImage1.DOFade(1,0.5f).OnComplete(()=>{
				ChangeImageSprite("commtex", m_BgImage2, AB_SpriteName);
				Invoke("NextGame", 3);
			});
			// Same cursor formula as ItemMove: index 1 gives 222.5263.
			float size = 222.5263f - (index - 1) * 64;
			
			m_CursorTran.DOAnchorPosY(size,0.5f);
        }
        public void Btn_BGClick()
        {
            SoundManager.PlayClick();
			var info = items[m_Index];
			Application.OpenURL("");
		}
		public void Btn_Close(){
            SoundManager.PlayClick();
			
            WindowManager.Instance.CloseWindow(WindowName.Window_MoreGame, true);
		}
		public static void ChangeImageSprite(string abName,Image srcImage,string AB_SpriteName)
		{
			// A null image is logged and left untouched.
			if(srcImage != null)
			{    
			    srcImage.sprite =AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.renrinex_textures, AB_SpriteName);
			}
			else
			{
			    Debug.LogError("srcImage is null");
			}
		}
		public static Window_MoreGame OpenWindow()
		{
			return WindowManager.Instance.OpenWindow<Window_MoreGame>(WindowName.Window_MoreGame);
		}
	}
}
