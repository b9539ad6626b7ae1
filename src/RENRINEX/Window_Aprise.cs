/*
 * Prompt window with appraise and cancel buttons. Init sizes its mask to the full screen, sets the
 * texts and calls UIRoot.HideBlack(1). Btn_Aprise opens AppConst.LikeUrl before closing. Closing,
 * by either route, also closes Window_Chat and calls GameManager.BackToStart.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RENRINEX
{
    public class Window_Aprise : WindowBase
    {

        public Text m_ContentText;
        public Text m_ApriseText;
        public Text m_CancelText;
        public RectTransform m_MaskTrans;


        public override void Init(WindowName Name)
        {
            base.Init(Name);
            m_MaskTrans.sizeDelta = UIRoot.Instance.m_FullScreenSize;

            m_ApriseText.SetText(TextID.BtnAppraise);
            m_CancelText.SetText(TextID.BtnCancel);
            m_ContentText.text = LanguageManager.GetText("2049");
            UIRoot.Instance.HideBlack(1);
        }


        public override void Close()
        {
            base.Close();


            WindowManager.Instance.CloseWindow(WindowName.Window_Chat, false);
            GameManager.Instance.BackToStart();
        }



        public void Btn_Aprise()
        {
            Application.OpenURL(AppConst.LikeUrl);
            Close();
        }


    }

}
