/*
 * Window for the lucky double-purchase offer. It refreshes a countdown to
 * LuckyModel.LuckyDoubleBuyTime once per second and links to the store.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class Window_1Buy1 : WindowBase
    {
        public Text m_OverTime;

        public void Btn_GoShop()
        {
            SoundManager.PlayClickEffect();
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
            Close();
        }
        public override void Open()
        {
            base.Open();
            // Cancelling first stops reopens from stacking repeats. The direct call fills the
            // label before the first one-second tick.
            CancelInvoke("StrarTimeDown");
            InvokeRepeating("StrarTimeDown", 1, 1);
            StrarTimeDown();
        }

        void StrarTimeDown()
        {
            // A negative end time stops the countdown and leaves the label as it was.
            if (LuckyModel.LuckyDoubleBuyTime < 0)
            {
                CancelInvoke("StrarTimeDown");
                return;
            }
            if (!m_OverTime.gameObject.activeInHierarchy)
            {
                m_OverTime.gameObject.SetActive(true);
            }
            // Subtracts the current EVVANOR.Tools stamp from the stored end stamp. The wheel sets
            // that stamp 7200 past LuckyModel.Timestamp().
            var tt = LuckyModel.LuckyDoubleBuyTime - (int)EVVANOR.Tools.GetNowTimeStamp();
            var timeCount = EVVANOR.Tools.FormatTime(tt);
            m_OverTime.text = timeCount;
        }


        public static Window_1Buy1 OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_1Buy1>(WindowName.Window_1Buy1);
        }


    }
}
