/*
 * Room that keeps a backdrop and phonograph image shown until the phonograph has been played once,
 * then fades the backdrop away and starts a chat; M2PhonographPanel calls ShowPanel for that.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M1Room3 : NormalRoomBase
    {
        public Image m_BackImage;
        public Image m_LiuShengJi;

        public override void SetActiveTrue()
        {
            base.SetActiveTrue();
            // This is the same key M2PhonographPanel saves, so the images are re-shown only while
            // playback hasn't happened.
            if (!DataMgr.IsDo("M2留声机_Panel_Play"))
            {
                m_BackImage.SetActive(true);
                m_LiuShengJi.SetActive(true);
            }
        }

        public override void Open()
        {
            base.Open();
            ShowInterstitialAd(1, 3, true, true);
        }

        public void ShowPanel() {
            m_LiuShengJi.SetActive(false);
            // The chat starts only after the 1-second fade completes.
            m_BackImage.DOFade(0, 1).OnComplete(()=> {
                m_BackImage.SetActive(false);
                Window_Chat.StartChat("1039");
            });
        }
    }
}
