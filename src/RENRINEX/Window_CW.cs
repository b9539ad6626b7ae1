/*
 * Shows one shared pop-up dialog that callers fill with a title, body text and either a single OK
 * button or a Yes/Cancel pair, then give actions to run when a button is pressed. Each Show method
 * sets the texts and then calls OpenCWOk or OpenCWYesNo. Those two calls clear both callbacks, so
 * new callbacks and button labels must be set after them. The button handlers close the window
 * before they call the stored callback. EndTimeLockAd starts a mode in which Update rewrites the
 * body text each frame as a countdown, until Close clears the flag.
 */
using RENRINEX;
using System;
using UnityEngine;
using UnityEngine.UI;
using EVVANOR;

namespace RENRINEX
{
public class Window_CW : WindowBase
{
    public Text m_CWTitleText;
    public Text m_CWContent;
    public Text m_CWOKText;
    public Text m_CWYesText;
    public Text m_CWNoText;
    public GameObject m_CWYNGo;
    public GameObject m_CWOkGo;

    public RectTransform m_MaskTrans;//mask

    public Action m_YesCallback;
    public Action m_CancelCallback;

    /// <summary>
    /// Init and Close both set this back to true, so a caller that turns it off affects only the
    /// dialog now on screen.
    /// </summary>
    public bool IsClickMaskClose = true;    //默认交互点击弹窗消失

    public override void Init(WindowName Name)
    {
        base.Init(Name);
        IsClickMaskClose = true;
        // The mask covers the full screen, so a click anywhere outside the dialog can reach
        // Btn_MaskCancel.
        m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
    }

    public override void Open()
    {
        base.Open();
    }

    public override void Close()
    {
        base.Close();
        // Stops Update from rewriting the body text once the countdown dialog is gone.
        isOpenEndTimeLockAd = false;
        IsClickMaskClose = true;
    }

    /// <summary>
    /// 弹窗Yes按钮
    /// </summary>
    public void Btn_CWYes()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        // Close runs before the callback and leaves both callbacks in place, so a callback can
        // reopen this dialog with new content.
        Close();
        if(m_YesCallback!=null)
        {
            m_YesCallback();
        }
    }



    /// <summary>
    /// 弹窗遮罩Cancel按钮
    /// </summary>
    public void Btn_MaskCancel()
    {
        // With IsClickMaskClose false, a tap outside the dialog does nothing. Otherwise it acts
        // exactly like Cancel, including the cancel callback.
        if (IsClickMaskClose)
        {
            Btn_CWCancel();
        }
    }

    /// <summary>
    /// 弹窗X按钮
    /// </summary>
    public void Btn_Close()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
        isOpenEndTimeLockAd = false;
    }

    /// <summary>
    /// 弹窗Cancel按钮
    /// </summary>
    public void Btn_CWCancel()
    {
        SoundManager.Instance.PlayEffect(SoundName.button);
        Close();
        if(m_CancelCallback!=null)
        {
            m_CancelCallback();
        }
    }

    /// <summary>
    /// 打开弹窗Yes按钮
    /// </summary>
    public void OpenCWOk()
    {
        m_CWOKText.SetText(TextID.BtnYes);
        m_CWOkGo.SetActive(true);
        m_CWYNGo.SetActive(false);

        // Clears the callbacks left from the last use of this shared dialog, so callers must set
        // their own after this call.
        m_YesCallback = m_CancelCallback = null;
    }

    /// <summary>
    /// 打开弹窗有Yes和Cancel按钮
    /// </summary>
    public void OpenCWYesNo()
    {
        m_CWYesText.SetText(TextID.BtnYes);
        m_CWNoText.SetText(TextID.BtnCancel);
        m_CWOkGo.SetActive(false);
        m_CWYNGo.SetActive(true);

        m_YesCallback = m_CancelCallback = null;
    }

    public void ShowConnectionFailed()
    {
        m_CWTitleText.SetText(TextID.ConnectionFailedTitle);
        m_CWContent.SetText(TextID.ConnectionFailedContent);
        OpenCWOk();
    }

	public void ShowCongratulation(Action m_SelectFinishCallBack)
	{
		m_CWTitleText.SetText(TextID.CongratulationTitle);
		m_CWContent.SetText(TextID.CongratulationContent);
		OpenCWYesNo();
		m_YesCallback = () =>
		{
			Application.OpenURL(AppConst.LikeUrl);
		};

		m_CancelCallback = () =>
		{
            GameManager.Instance.BackToStart();
		};
		// Cancel now runs BackToStart and then the caller's callback. If the caller passed null,
		// += leaves only BackToStart.
		m_CancelCallback += m_SelectFinishCallBack;
		// The cancel delegate as it stands now is added to Yes. Yes therefore opens the link, then
		// goes back to start, then runs the caller's callback.
		m_YesCallback += m_CancelCallback;
	}

	public void ShowUseGoldConfirm(int ConsumeNum, Action YesCallback)
	{
		// Only a cost strictly larger than the gold held is refused. With 5 gold and ConsumeNum 8
		// the not-enough dialog appears; with 8 gold the confirm is shown.
		if (ConsumeNum > GameDataManager.Gold)
		{
			ShowGoldNotEnough();
		}
		else
		{
			m_CWTitleText.text = string.Empty;
			m_CWContent.text = LanguageManager.GetText(((int)TextID.UseGoldContent).ToString()).Replace("[consume]", ConsumeNum.ToString());
			OpenCWYesNo();
			// Gold is taken only when Yes is pressed, after the caller's YesCallback has run.
			// Cancel takes nothing.
			m_YesCallback = YesCallback;
			m_YesCallback += () =>
			{
				GameDataManager.Gold -= ConsumeNum;
				WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
			};
		}
	}

	public void ShowGoldNotEnough()
	{
		m_CWTitleText.text = string.Empty;
		m_CWContent.SetText(TextID.GoldNotEnough);
		OpenCWOk();
		m_YesCallback = () =>
		{
			Window_Tips Tips = WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
			if (Tips != null)
			{
				Tips.Close();
			}
			WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
		};
		// Must come after OpenCWOk, which would otherwise set the label back to the plain Yes
		// text.
		m_CWOKText.SetText(TextID.BtnGetGold);
	}

	public void ShowRewardGold(int Num)
	{
		// Gold is given as soon as the dialog is shown, not when OK is pressed. The store window's
		// gold label is updated directly.
		GameDataManager.Gold += Num;
		WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();

		m_CWTitleText.SetText(TextID.CongratulationTitle);
		m_CWContent.text = LanguageManager.GetText(((int)TextID.AppraiseSucContent).ToString()).Replace("[num]", Num.ToString());
		OpenCWOk();
	}

	public void ShowADConfirm(int Num)
	{
		m_CWTitleText.SetText(TextID.TrapedTitle);
		m_CWContent.text = LanguageManager.GetText(((int)TextID.ADConfirmContent).ToString()).Replace("[num]", Num.ToString());
		OpenCWYesNo();
		// m_YesCallback 由具体位置设置
	}

	public void ShowAppraiseConfirm(int Num)
	{
		m_CWTitleText.text = string.Empty;
		m_CWContent.text = LanguageManager.GetText(((int)TextID.AppraiseConfirmContent).ToString()).Replace("[num]", Num.ToString());
		OpenCWYesNo();
		// Pressing Yes opens the link, pays Num gold and sets IsAppraise. Cancel gives nothing.
		m_YesCallback = () =>
		{
			Application.OpenURL(AppConst.LikeUrl);
			GameDataManager.Gold += Num;
			GameDataManager.IsAppraise = true;
			WindowManager.Instance.GetWindow<Window_Store>(WindowName.Window_Store).m_GoldCount.text = GameDataManager.Gold.ToString();
			UIRoot.Instance.ShowFloatingText(LanguageManager.GetText(((int)TextID.AppraiseSucContent).ToString()).Replace("[num]", Num.ToString()));
		};
	}

	public void ShowAdEnough()
	{
		m_CWTitleText.text = string.Empty;
		m_CWContent.SetText(TextID.AdEnough);
		OpenCWOk();
	}

	public void ShowAdNotReady()
	{
		m_CWTitleText.text = string.Empty;
		m_CWContent.SetText(TextID.AdNotReady);
		OpenCWOk();
	}

	public void ShowDeleteSave(Window_Start Window)
	{
		m_CWContent.SetText(TextID.DeleteSaveContent);
		m_CWTitleText.text = string.Empty;
		OpenCWYesNo();
		m_YesCallback = () =>
		{
			Window.DeleteSave();
		};
	}

	public void ShowSkipConfirm(int ConsumeNum, Action YesCallback)
	{
		m_CWTitleText.text = string.Empty;
		m_CWContent.text = LanguageManager.GetText(((int)TextID.SkipConfirmContent).ToString()).Replace("[consume]", ConsumeNum.ToString());
		OpenCWYesNo();
		// Comes after OpenCWYesNo because that call sets the Yes label back to the default.
		m_CWYesText.SetText(TextID.BtnSkip);
		m_YesCallback = () =>
		{
			// Gold is checked when Yes is pressed, not when the dialog opens. If there is too
			// little, the not-enough dialog is shown and neither YesCallback nor the charge runs;
			// otherwise YesCallback runs first and ConsumeNum is then taken.
			if (GameDataManager.Gold < ConsumeNum)
			{
				WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
				return;
			}
			YesCallback();
			GameDataManager.Gold -= ConsumeNum;
		};
	}
    /// <summary>
    /// EndTimeLockAd reads this format string once, and Update reuses it each frame to rebuild the
    /// countdown text.
    /// </summary>
    string new13Language = "";
    /// <summary>
    /// 结束广告锁
    /// </summary>
    public void EndTimeLockAd()
    {
        // The flag is set on this instance, while the texts go to the instance that OpenWindow
        // returns. Update reads the flag of its own instance.
        isOpenEndTimeLockAd = true;
        var cw = OpenWindow();
        //点击界面任意处不关闭窗口
        cw.IsClickMaskClose = false;
        cw.OpenCWOk();
        cw.m_CWTitleText.SetText("126");        //广告cd
        // Seconds left until LastWatchAdTime. For example, a lock time 3600 seconds after now
        // gives 3600, which is passed to FormatTime.
        int  nowtime=GameDataManager.LastWatchAdTime - (int)Tools.GetNowTimeStamp();
        new13Language = LanguageManager.GetText("New29");
        string s = Tools.FormatTime(nowtime);
        string c = string.Format(new13Language, s);
        cw.m_CWContent.text = c;
        cw.m_CWOKText.SetText("206");
        cw.m_YesCallback = () =>          //打开存储界面
        {
            Window_Store.OpenWindow();
        };
    }

    ///监听活动结束锁
    bool isOpenEndTimeLockAd = false;
    /// <summary>
    /// While the countdown flag is set, this works out the time left again each frame and rewrites
    /// the body text with the same format string.
    /// </summary>
    private void Update()
    {
        if (isOpenEndTimeLockAd)
        {
            string s = Tools.FormatTime(GameDataManager.LastWatchAdTime - (int)Tools.GetNowTimeStamp());
            string c = string.Format(new13Language, s);
            m_CWContent.text = c;
        }
    }


    public static Window_CW OpenWindow()
    {
        return WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW);
    }
}
}
