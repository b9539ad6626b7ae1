/*
 * Drives the shared overlay UI through a static Instance, which other code calls for black
 * screens, pop-up scaling, floating and top text, screen shakes and the skip and reset buttons.
 * Init must run after Awake. It reads the Canvas and CanvasScaler on the same object, picks the
 * scaler match and full-screen scale from the screen aspect, builds the reusable tweens, hooks the
 * store purchase callback and opens the start window. Most show methods pair with a hide method.
 * The skip and reset buttons act only while a callback stored by their show method is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EVVANOR;

namespace RENRINEX
{
	public class UIRoot : MonoBehaviour
	{
		public static UIRoot Instance { get; private set; }

		/// <summary>
		/// Shaken by DoShake and DoShakeLoop, and put back to anchored position zero when a shake
		/// ends or is stopped.
		/// </summary>
		public RectTransform m_RegionResolutionTran;

		public Image m_LoadingBg;
		public Image m_LoadingImageEx;
		public Image m_FloatingBg;					// 浮游框
		public Image m_TopMaskBg;
		public Text m_FloatingText;					// 浮游字
		public Text m_TopText;     //顶部提字
		public Text m_RightBottomText;				// 右下角文字
		public RectTransform m_MissionPanel;        // 任务面板
		/// <summary>
		/// Indexed by the integer value of a window's m_Depth when WindowManager parents a new
		/// window, so each depth in use needs an entry here.
		/// </summary>
		public RectTransform[] m_WindowPanels;      // 窗口面板
		public GraphicRaycaster m_GraphicRaycast;
		public Guide m_Guide;						// 指引
		public Text m_DebugText;
		public Text m_LoadText;						// 加载文字

		public Image m_PopCloseMask;				// 弹出框遮罩
		public RectTransform m_PopPanel;            // 弹出框界面
		public RectTransform m_PopScaleTrans;
		public Transform m_PopFgBg;

		public RectTransform m_PanelParent;        // 面板parent

		public Canvas m_Canvas { get; private set; }
		private RectTransform m_FloatingTrans;       // 浮游框Transform
		private Tweener m_LoadingSignTweener;       // 加载闪烁
		private Tweener m_CloseLoadingTweener;      // 关闭加载
		private Tweener m_CloseBlackTweener;         // 关闭黑屏
		private Tweener m_PopScaleTweener;          // 弹出框震动
		private Sequence m_FloatingTweener;         // 浮游框动画
		private Tweener m_TextFadeTweener;          // 文字淡出淡入
		internal Vector3 m_FullScreenScale;         //UI全屏缩放
		internal Vector2 m_FullScreenSize;          //UI全屏大小

		[HideInInspector]
		public bool m_IsShowAllImage;
		private bool isInit;
		[HideInInspector]
		public float m_ScreenAspect = 1;
		/// <summary>
		/// Set only when the screen is narrower than the design aspect; SetUIRectMask2DEnabled then
		/// keeps the mask on.
		/// </summary>
		private bool IsPad;				//是否是pad

		public UnityEngine.UI.Image m_SkipImage;
		public UnityEngine.UI.Text m_SkipText;

		private System.Action m_SkipCallBack;

		private int m_SkipNum;

		public UnityEngine.UI.Image m_ResetImage;

		public GameObject m_GameTouchGo;
		public GameObject m_UITouchGo;

		public GameObject m_GameTextObj;
		public Text m_GameText;

		private System.Action m_ResetCallBack;
		public UnityEngine.UI.RectMask2D m_UIRectMask2D;

		public GetBadge getBadge;               // 点击数实物（使用旧CalculateSDK）
		public MobileScreenOrientation m_MoblieSO;



		void Awake()
		{
			// The start-window event is registered with this component as owner, so OnDestroy can
			// remove it with one call.
			Instance = this;
			EventCenter.AddEvent(this, "RENRINEX_ShowStartWindow", ShowStartWindow);
		}

		void OnDestroy()
		{
			EventCenter.RemoveEvent(this);
		}

        
		public void Init()
		{
			m_Canvas = GetComponent<Canvas>();
			m_FloatingTrans = m_FloatingBg.rectTransform;

            #region 判断是否是pad
            CanvasScaler cScaler = GetComponent<CanvasScaler>();
			// Both aspects are width over height, so a screen taller than the design gives a
			// smaller ScreenAspect.
			float DesignAspect = cScaler.referenceResolution.x / cScaler.referenceResolution.y;
			float ScreenAspect = (float)Screen.width / (float)Screen.height;
			m_ScreenAspect = ScreenAspect;
			Debug.Log("屏幕宽度:" + Screen.width);
			Debug.Log("屏幕高度:" + Screen.height);
			Debug.Log("屏幕宽高比:" + ScreenAspect);

			// Screens narrower than the design match width, keep unit scale and the reference
			// size, and count as pad.
			if (DesignAspect > ScreenAspect)
			{
				cScaler.matchWidthOrHeight = 0f;
				m_FullScreenScale = Vector3.one;
				m_FullScreenSize = cScaler.referenceResolution;
				m_UIRectMask2D.enabled = true;//宽高比改变了的时候需要关掉
				IsPad = true;
			}
			else
			{
				cScaler.matchWidthOrHeight = 1f;
				// Matching height, the 1136x640 layout is scaled to fill the width. A 2436x1125
				// screen gives baseScale_Y 1125/640 = 1.758, baseScale 2436/(1136*1.758) ≈ 1.22,
				// and a full-screen size of about 1386x781.
				float baseScale_Y = Screen.height / 640f;
				float baseScale = Screen.width / (1136f * baseScale_Y);
				m_FullScreenScale = new Vector3(baseScale, baseScale, 1f);
				m_FullScreenSize = new Vector2(1136f * baseScale, 640f * baseScale);
			}

			// This check overrides the mask setting made above. The 2436x1125 screen (aspect
			// 2.165) turns the mask off, while a 16:9 screen (1.78) leaves it on.
			if (ScreenAspect > 1.8f)
			{
				m_UIRectMask2D.enabled = false;
			}
			else
			{
				m_UIRectMask2D.enabled = true;
			}
			#endregion
           
			// 初始化补间动画
			m_FloatingTweener = DOTween.Sequence().Append(m_FloatingTrans.DOLocalMoveY(200f, 3.0f)).Insert(0, m_FloatingBg.DOFade(0f, 3.0f)).Insert(0, m_FloatingText.DOFade(0f, 3.0f)).SetAutoKill(false).Pause();
			m_CloseLoadingTweener = m_LoadingBg.DOFade(0f, 2.0f).SetAutoKill(false).Pause();
			// Completing this 0.3s fade at once leaves the loading background fully transparent
			// but enabled, so it starts invisible and ready for ShowBlack.
			m_CloseBlackTweener = m_LoadingBg.DOFade(0f, 0.3f).SetAutoKill(false);
			m_CloseBlackTweener.Complete();
			m_LoadingBg.enabled = true;
			m_PopScaleTweener = m_PopScaleTrans.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetAutoKill(false).Pause();
			// The cover takes the full-screen size computed above, so it fills the screen at any
			// aspect.
			m_LoadingBg.rectTransform.sizeDelta = m_FullScreenSize;
			m_Guide.Init();



			// Purchase results are routed to the store window; if it was not open, it is opened
			// only to handle the result and then closed again.
			IAPManager.Instance.OnExtraGameData = (isSuc, iAPResult) =>
			{
                Window_Store win_Store = Window_Store.GetWindow();
                bool first = false;
                if (win_Store == null)
                {
                    win_Store = Window_Store.OpenWindow();
                    first = true;
                }
                IAPItem iapitem = IAPManager.Instance.GetIAPItemByID(iAPResult.ID);
                win_Store.BuyPuoductCall(isSuc, iapitem);
                if (first)
                {
                    Window_Store.CloseWindow();
                }
                return;
            };

            GameAnalysis.Init();
            //这里需要额外显示启动窗口
            ShowStartWindow(null);
            return;
        }

        void ShowStartWindow(object obj)
        {
            //打开启动窗口
            WindowManager.Instance.OpenWindow<Window_Start>(WindowName.Window_Start);
        }

        //设置宽高比
        public void SetUIRectMask2DEnabled(bool flag)
		{
            // Pad-shaped screens keep the mask on, whatever flag is passed.
            if (IsPad)
            {
                Instance.m_UIRectMask2D.enabled = true;
            }
            else
            {
                Instance.m_UIRectMask2D.enabled = flag;
            }
        }
		//浮游字
		public void ShowFloatingText(string Text)
		{
			// The text is set first because the frame size below comes from its preferred size.
			// Restart then replays the paused sequence built in Init, which rises 200 and fades
			// out over 3s.
			m_FloatingText.text = Text;
			// 自适应框大小
			m_FloatingTrans.sizeDelta = new Vector2(m_FloatingText.preferredWidth + 50, m_FloatingText.preferredHeight + 50);
			// 播放浮游框动画
			m_FloatingTweener.Restart();
		}

		//浮游字
		public void ShowTopText(string Text)
		{
			// The pending hide coroutine is removed by name before a new one is added under the
			// same name, so the 3-second hide follows the latest message.
			CoroutineManager.Instance.RemoveCoroutine("HideTopText");
			m_TopText.text = Text;
			m_TopMaskBg.enabled = m_TopText.enabled = true;
			CoroutineManager.Instance.AddCoroutine("HideTopText", DelayHideTopText());
		}

		public void ShowTop(string Text)
		{
			ShowTopText(Text);
		}
		public void ShowTopID(string TextID)
		{
			ShowTopText(LanguageManager.GetText(TextID));
		}

		IEnumerator DelayHideTopText()
		{
			yield return new WaitForSeconds(3);
			m_TopText.enabled =  m_TopMaskBg.enabled = false;
		}

		//黑屏
		public void ShowBlack(float t = 1.0f, TweenCallback FinishCallBack = null, string strText = "")
		{
			// The cover starts clear and blocks raycasts, so input beneath it stops while it
			// darkens; with t <= 0 it turns black at once.
			m_LoadingBg.color = Color.clear;
			m_LoadingBg.raycastTarget = true;
			m_LoadText.SetActive(true);
			m_LoadText.color = Tools.GetColor255(255, 255, 255, 0);
			m_LoadText.DOFade(1.0f, t).SetAutoKill(true);
			if (t <= 0)
			{
				m_LoadingBg.color = Color.black;
				// When strText is set, the message fades in over 0.5s, holds for 1s and fades out
				// over 0.5s before FinishCallBack, so the callback comes about 2s after the screen
				// is black.
				if (!strText.IsNull())
				{
					m_LoadText.text = strText;
					m_LoadText.SetActive(true);
					m_LoadText.color = Tools.GetColor255(255, 255, 255, 0);
					m_LoadText.DOFade(1f, 0.5f).SetAutoKill(true).OnComplete(() =>
					{
						DelayCallAction.Instance.DelayStart(1f, () =>
						{
							m_LoadText.DOFade(0f, 0.5f).SetAutoKill(true).OnComplete(() =>
							{
								m_LoadText.text = "";
								m_LoadText.SetActive(false);
								m_LoadText.color = Tools.GetColor255(255, 255, 255, 0);
								if (FinishCallBack != null)
								{
									FinishCallBack();
								}
							});
						});
					});
				}
				else if (FinishCallBack != null)
				{
					FinishCallBack();
				}
			}
			else
			{
				m_LoadingBg.DOFade(1.0f, t).SetAutoKill(true).SetEase(Ease.Linear).OnComplete(() =>
				{
					m_LoadingBg.color = Color.black;
					// Same text sequence as the instant case, started once the t-second fade to
					// black has finished.
					if (!strText.IsNull())
					{
						m_LoadText.text = strText;
						m_LoadText.SetActive(true);
						m_LoadText.color = Tools.GetColor255(255, 255, 255, 0);
						m_LoadText.DOFade(1f, 0.5f).SetAutoKill(true).OnComplete(() =>
						{
							DelayCallAction.Instance.DelayStart(1f, () =>
							{
								m_LoadText.DOFade(0f, 0.5f).SetAutoKill(true).OnComplete(() =>
								{
									m_LoadText.text = "";
									m_LoadText.SetActive(false);
									m_LoadText.color = Tools.GetColor255(255, 255, 255, 0);
									if (FinishCallBack != null)
									{
										FinishCallBack();
									}
								});
							});
						});
					}
					else if (FinishCallBack != null)
					{
						FinishCallBack();
					}
				});
			}
		}

		public void HideBlack(float t = 1.0f, TweenCallback FinishCallBack = null)
		{
			m_LoadingBg.DOFade(0f, t).SetAutoKill(true).SetEase(Ease.Linear).OnComplete(() =>
			{
				// Raycasts stay blocked until the fade-out completes, so input is released only
				// once the screen shows again.
				m_LoadingBg.raycastTarget = false;
				if (FinishCallBack != null)
				{
					FinishCallBack();
				}
			});
		}

		//黑屏gapanel
		public void ShowBlackEx(float t = 0.1f, TweenCallback FinishCallBack = null)
		{
			// Same pattern as ShowBlack, on the second cover image and without the message
			// sequence.
			m_LoadingImageEx.raycastTarget = true;
			m_LoadText.SetActive(true);
			m_LoadText.color = Tools.GetColor255(255, 255, 255, 0);
			m_LoadText.DOFade(1.0f, t).SetAutoKill(true);
			if (t <= 0)
			{
				m_LoadingImageEx.color = Color.black;
				if (FinishCallBack != null)
				{
					FinishCallBack();
				}
			}
			else
			{
				m_LoadingImageEx.DOFade(1.0f, t).SetAutoKill(true).SetEase(Ease.Linear).OnComplete(() =>
				{
					m_LoadingImageEx.color = Color.black;
					if (FinishCallBack != null)
					{
						FinishCallBack();
					}
				});
			}
		}

		public void HideBlackEx(float t = 1.0f, TweenCallback FinishCallBack = null)
		{
			// The text and the image fade in parallel; only the image fade releases raycasts and
			// runs FinishCallBack.
			m_LoadText.DOFade(0f, t).SetAutoKill(true).OnComplete(() =>
			{
				m_LoadText.text = "";
				m_LoadText.SetActive(false);
				m_LoadText.color = Tools.GetColor255(255, 255, 255, 0);
			});
			m_LoadingImageEx.DOFade(0f, t).OnComplete(() =>
			{
				m_LoadingImageEx.raycastTarget = false;
				if (FinishCallBack != null)
				{
					FinishCallBack();
				}
			});
		}

		public void ShowLoading()
		{
			
        }

		public void HideLoading()
		{
			
        }

		public void ShowRightBottomText(string str)
		{
			// Killing the previous looping fade stops it being left running alongside the new
			// one.
			if (m_TextFadeTweener != null)
			{
				m_TextFadeTweener.Kill();
			}
			m_RightBottomText.gameObject.SetActive(true);
			m_RightBottomText.SetText("SYS1074");
			Color canvasColor = Color.white;
			canvasColor.a = 0.0f;
			m_RightBottomText.color = canvasColor;
			// Loops forever with Yoyo, fading from 0 to 1 and back over 0.8s each way, until
			// HideRightBottomText kills it.
			m_TextFadeTweener = m_RightBottomText.DOFade(1.0f, 0.8f).SetLoops(-1, LoopType.Yoyo);
		}

		public void HideRightBottomText()
		{
			m_TextFadeTweener.Complete();
			m_TextFadeTweener.Kill();
			m_RightBottomText.gameObject.SetActive(false);
			Debug.Log("============HideRightBottomText===============");
		}

		public void ShowPops() //显示弹框
		{
			// The pop grows from zero to full size in 0.3s with an OutBack overshoot. The mask's
			// Button stays disabled until that ends, so a tap during the animation cannot close
			// the pop, while the mask already blocks input.
			m_PopScaleTrans.localScale = Vector3.zero;
			m_PopScaleTrans.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetAutoKill(true).OnComplete(() =>
			{
				m_PopCloseMask.GetComponent<Button>().enabled = true;
			});
			m_PopCloseMask.GetComponent<Button>().enabled = false;
			m_PopCloseMask.enabled = true;
		}

		public void HidePops()//隐藏弹框的按钮
		{
			// Hides at once by collapsing the scale to zero instead of deactivating the object.
			m_PopScaleTrans.localScale = Vector3.zero;
			m_PopCloseMask.enabled = false;
		}

		public void Btn_ClosePop()
		{
			SoundManager.Instance.PlayEffect(SoundName.button);
			MissionManager.Instance.ClosePop();
		}

		public void DoShake()
		{
			// Shakes only horizontally (strength 8 on x, 0 on y) for 0.5s with vibrato 50 and
			// randomness 180, then snaps back to zero.
			m_RegionResolutionTran.DOShakeAnchorPos(0.5f, new Vector2(8f, 0f), 50, 180, false, false).SetEase(Ease.Linear).SetAutoKill(true)
				.OnComplete(() =>
				{
					m_RegionResolutionTran.anchoredPosition = Vector2.zero;
				});
		}

		private Tweener shakeTweener;

		public void DoShakeLoop()
		{
			// Infinite loops never reach OnComplete on their own; StopShake kills it and
			// resets the position itself.
			shakeTweener = m_RegionResolutionTran.DOShakeAnchorPos(0.5f, new Vector2(8f, 0f), 50, 180, false, false).SetEase(Ease.Linear).
				SetLoops(-1).SetAutoKill(true)
				.OnComplete(() =>
				{
					m_RegionResolutionTran.anchoredPosition = Vector2.zero;
				});
		}

		public void StopShake()
		{
			shakeTweener.Pause();
			shakeTweener.Kill();
			shakeTweener = null;
			m_RegionResolutionTran.anchoredPosition = Vector2.zero;
		}

		private bool canClose;

		public void ShowGameText(string str)
		{
			canClose = false;
			m_GameTextObj.SetActive(true);
			m_GameText.color = Color.clear;
			// The new text is set before the 1s fade-in, and the panel ignores close taps
			// until the fade-in ends.
			m_GameText.text = str;
			m_GameText.DOFade(1, 1).SetAutoKill().OnComplete(() =>
			{
				canClose = true;
			});
		}

		public void Btn_HideGameText()
		{
			// Taps are ignored until the 1s fade-in started by ShowGameText has finished.
			if (canClose)
			{
				m_GameTextObj.SetActive(false);
			}
		}

		public void Btn_Reset()
		{
			SoundManager.Instance.PlayEffect(SoundName.button);
			if (m_ResetCallBack != null)
			{
				m_ResetCallBack();
			}
		}

		public void Btn_Skip()
		{
			SoundManager.Instance.PlayEffect(SoundName.button);
			// Does nothing once HideSkipBtn has cleared the callback.
			if (m_SkipCallBack != null)
			{
				// Example: a cost of 5 with 8 gold runs the callback, leaves 3 gold and logs the
				// spend with m_SkipId. With 3 gold, the gold-not-enough window opens instead. When
				// the GameDataManager flag checked below is set, the skip costs 0.
				int NeedGold = m_SkipNum;
				if (GameDataManager.IsReview)
				{
					NeedGold = 0;
				}
				if (GameDataManager.Gold >= NeedGold)
				{
					m_SkipCallBack();
					GameDataManager.Gold -= NeedGold;
					GameAnalysis.OnUse(m_SkipId, NeedGold);
				}
				else
				{
					var cwWin = WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
					cwWin.ShowGoldNotEnough();
				}
			}
		}

		private string m_SkipId;     //跳过ID

		public void ShowSkipBtn(int SkipNum, string SkipID, System.Action SkipCallBack)
		{
			m_SkipImage.gameObject.SetActive(true);
			m_SkipText.enabled = m_SkipImage.enabled = true;
			m_SkipCallBack = SkipCallBack;
			m_SkipNum = SkipNum;
			m_SkipId = SkipID;
			// A zero cost shows no label; a cost of 3 shows x3.
			if (m_SkipNum == 0)
			{
				m_SkipText.text = "";
			}
			else
			{
				m_SkipText.text = "x" + SkipNum.ToString();
			}

		}

		public void HideSkipBtn()
		{
			m_SkipImage.gameObject.SetActive(false);
			m_SkipText.enabled = m_SkipImage.enabled = false;
			// Clearing the callback turns Btn_Skip into a no-op; HideReset does the same for
			// Btn_Reset.
			m_SkipCallBack = null;
		}

		public void ShowResetBtn(System.Action resetCallBack)
		{
			m_ResetImage.gameObject.SetActive(true);
			m_ResetImage.enabled = true;
			m_ResetCallBack = resetCallBack;
		}

		public void HideReset()
		{
			m_ResetImage.gameObject.SetActive(false);
			m_ResetImage.enabled = false;
			m_ResetCallBack = null;
		}
	}
}
