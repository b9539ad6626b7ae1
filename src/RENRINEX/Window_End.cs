/*
 * Shows the end-of-run summary. Open advances the stored mission counter and fills four progress
 * lines, then a chain of animations reveals the collections. The chain starts from the AnimBase
 * callback wired in Init: medals spin in, then the achievement bar is set and the photos fade in,
 * then the books fade in. Touch stays off from Open until the photo animation ends. The back
 * button fades to black, returns to the start screen and closes this window.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
	/// <summary>
	/// 统计界面
	/// </summary>
	public class Window_End : WindowBase
	{
		public StringGameObjectDictionary m_PhotoItems;
		public StringGameObjectDictionary m_BookItems;
		public GameObject m_MedalGo;
		public GameObject m_AchievementGo;
		public Image[] m_MedalImgs;
		public Text m_Text1;
		public Text m_Text2;
		public Text m_Text3;
		public Text m_Text4;
		public Scrollbar m_ScrollBar;
		public AnimBase m_anim;

        public GameObject m_LeftBtn;

		public override void Init(WindowName name)
		{
			base.Init(name);
			m_anim.m_callback = OnAnimEnd;
		}
        public override void Open()
		{
			base.Open();
            m_LeftBtn.SetActive(false);

			// Input stays blocked until the OnComplete of the photo sequence turns it back on.
			CanUITouch = false;
			// Goes up on every open, so opening this window twice raises the counter twice.
			GameDataManager.LastMission++;
			List<string> badgeList = GameDataManager.GetAllBadge();
			m_Text1.text = LanguageManager.GetText("New21") + "(" + badgeList.Count + "/7)";

			int AllAchieve = AchievementMgr.Instance.GetAchieveList().Count;
			int OkAchieve = AchievementMgr.Instance.GetAchieveOkCount();
			m_Text2.text = LanguageManager.GetText("New22") + "(" + OkAchieve + "/" + AllAchieve + ")";

			// The totals for photos, books and badges are fixed numbers, not taken from the
			// lengths of the lists.
			int AllPhotos = 5;
			int haveList = GameDataManager.GetPhotos().FindAll(p => p.IsGet > 0).Count;
			m_Text3.text = LanguageManager.GetText("New23") + "(" + haveList + "/" + AllPhotos + ")";

			int AllBooks = 7;
			int havedBook = GameDataManager.GetBooks().FindAll(b => b.IsGet > 0).Count;
			m_Text4.text = LanguageManager.GetText("New24") + "(" + havedBook + "/" + AllBooks + ")";
		}


		public void OnAnimEnd()
		{
			m_MedalGo.SetActive(true);
			List<string> SortBadgeList = GameDataManager.GetAllBadge();
			SortBadgeList.Sort();

			for (int i = 0; i < SortBadgeList.Count; i++)
			{
				if (Int32.TryParse(SortBadgeList[i], out int num))
				{
					// Badge names are numbers starting at 2: "5" sets m_MedalImgs[3] to the sprite
					// Badge5. Names that don't parse as numbers are skipped.
					m_MedalImgs[num - 2].SetSprite("Badge" + num);
				}
			}


			Sequence m_MedalSeq = DOTween.Sequence().SetAutoKill(true);
			// Every medal image is shown and animated, not just the earned ones. Image i starts at
			// 0.3*i seconds, so with 7 images the last starts at 1.8s and ends at 2.4s.
			for (int i = 0; i < m_MedalImgs.Length; i++)
			{
				m_MedalImgs[i].SetActive(true);
				Tweener t1 = m_MedalImgs[i].transform.DOScale(new Vector3(1, 1, 1), 0.6f);
				Tweener t2 = m_MedalImgs[i].transform.DORotate(new Vector3(0, 1080, 0), 0.6f, RotateMode.WorldAxisAdd);
				m_MedalSeq.Insert(0.3f * i, t1);
				m_MedalSeq.Insert(0.3f * i, t2);
			}
			m_MedalSeq.OnComplete(() =>
			{
				DoAchievement();
				ShowPhoto();
			});
			m_MedalSeq.PlayForward();
		}

		void DoAchievement()
		{
			m_AchievementGo.SetActive(true);

			int AllAchieve = AchievementMgr.Instance.GetAchieveList().Count;
			int OkAchieve = AchievementMgr.Instance.GetAchieveOkCount();
			// For example, 3 of 12 achievements done gives a bar size of 0.25.
			m_ScrollBar.size = (float)OkAchieve / AllAchieve;
		}

		void ShowPhoto()
		{
			List<BookItemData> showList = GameDataManager.GetPhotos();
			for (int i = 0; i < showList.Count; i++)
			{
				if (m_PhotoItems.TryGetValue(showList[i].Name, out GameObject item))
				{
					if (showList[i].IsGet > 0)
					{
						// Owned photos are set to alpha 0 here so the fade below brings them in.
						// Every item fades to 1 either way.
						item.GetComponent<Image>().SetColor(225, 225, 225, 0);
					}
				}
			}
			//执行动画
			Sequence m_PhonoSeq = DOTween.Sequence().SetAutoKill(true);
			int count = 0;
			foreach (KeyValuePair<string, GameObject> item in m_PhotoItems)
			{
				Tweener t1 = item.Value.GetComponent<Image>().DOFade(1, 0.6f);
				// The items start 0.3s apart, in the order the dictionary gives them.
				m_PhonoSeq.Insert(0.3f * count, t1);
				count++;
			}
			m_PhonoSeq.OnComplete(() =>
			{
				CanUITouch = true;
				// The book reveal starts only after all the photo fades have finished.
				ShowBook();
			});
			m_PhonoSeq.PlayForward();

		}

		void ShowBook()
		{
			List<BookItemData> showList = GameDataManager.GetBooks();
			for (int i = 0; i < showList.Count; i++)
			{
				if (m_BookItems.TryGetValue(showList[i].Name, out GameObject item))
				{
					if (showList[i].IsGet > 0)
					{
						// The same alpha reset as in ShowPhoto, applied to owned books.
						item.GetComponent<Image>().SetColor(225, 225, 225, 0);
					}
				}
			}
			//执行动画
			Sequence m_PhonoSeq = DOTween.Sequence().SetAutoKill(true);
			int count = 0;
			foreach (KeyValuePair<string, GameObject> item in m_BookItems)
			{
				Tweener t1 = item.Value.GetComponent<Image>().DOFade(1, 0.6f);
				m_PhonoSeq.Insert(0.3f * count, t1);
				count++;
			}
			m_PhonoSeq.OnComplete(() =>
			{
				CanUITouch = true;
			});
			m_PhonoSeq.PlayForward();

		}


		public void Btn_BackStart()
		{
			SoundManager.PlayClickEffect();
			// The screen is fully black before the start screen loads and this window closes, so
			// the switch is hidden.
			UIRoot.Instance.ShowBlack(1, () =>
			{
				GameManager.Instance.BackToStart();
				Window_End.CloseWindow();
				UIRoot.Instance.HideBlack(1, () => { });
			});
		}


		public void Btn_More()
		{
			SoundManager.PlayClickEffect();
			AppConst.OpenMoreGame();
		}





		public static void CloseWindow()
		{
			WindowManager.Instance.CloseWindow(WindowName.Window_End, true);
		}

		public static Window_End OpenWindow()
		{
			return WindowManager.Instance.OpenWindow<Window_End>(WindowName.Window_End);
		}
	}
}
