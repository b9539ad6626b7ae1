/*
 * Prize wheel window. Open calls OpenShow, which offers a rewarded ad while draws remain, and a
 * successful ad reveals the start button. OnStartClick spends a draw and starts the spin. Three
 * seconds later OnStopClick picks a prize and a stop angle. Update accelerates the wheel, then
 * eases it onto that angle, and RoateEnd grants the prize and restores the buttons. When draws run
 * out, a one-second poll reopens the view once the refresh time passes.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace RENRINEX
{
    public class Window_Lucky : WindowBase
    {
        public Transform node;

        public Button m_BtnStart;
        public Button m_LockVidoBtn;
        public Button m_CloseBtn;
        public Text m_NotCountText;

        public Text m_SyCountText;

        public Text[] m_LuckyText;
        /// <summary>
        /// Current spin phase; setting it through CurState also updates buttons.
        /// </summary>
        State _state;

        /// <summary>
        /// Full spin speed in degrees per second.
        /// </summary>
        public int velocity = 3000;
        private int GetLuckyID = -1;

        /// <summary>
        /// Seconds to reach full speed. At 0.5 s the wheel turns at 1500 degrees per second.
        /// </summary>
        private readonly float AcceleateTime = 1f;
        float _endAngle, _tmpAngle, _time, _factor;
        /// <summary>
        /// Minimum spin time before easing starts, matching the 3-second delay before OnStopClick.
        /// </summary>
        float _minTime = 3f;

        /// <summary>
        /// Chooses which reward word RoateEnd shows: 1 uses one literal, anything else the other.
        /// Open resets it to 2.
        /// </summary>
        private int m_Type;

        public delegate void OnFinishCallback();
        private event OnFinishCallback OnFinish;


        public State CurState
        {
            get { return _state; }
            private set
            {
                this._state = value;
                // Only Start changes the UI, hiding the start, video and close buttons during the
                // spin. RoateEnd shows them again.
                switch (value)
                {
                    case State.None:
                        break;
                    case State.Start:
                        m_BtnStart.gameObject.SetActive(false);
                        m_LockVidoBtn.gameObject.SetActive(false);
                        m_CloseBtn.gameObject.SetActive(false);
                        break;
                    case State.Prepared:
                        break;
                    case State.End:

                        break;
                }
            }
        }

        /// <summary>
        /// Polled each second while out of draws. Once LuckyTime has passed and draws are back, it
        /// stops polling and redraws through OpenShow. The label text is a fixed message.
        /// </summary>
        void StrarTimeDown()
        {
            if (!m_NotCountText.gameObject.activeInHierarchy)
            {
                m_NotCountText.gameObject.SetActive(true);
            }
            var tt = LuckyModel.LuckyTime - LuckyModel.Timestamp();
            var timeCount = LuckyModel.FormatTime(tt);
            m_NotCountText.text = "抽奖次数已用完（每日0点刷新）";
            if (tt < 0 && LuckyModel.LuckyCount > 0)
            {
                CancelInvoke("StrarTimeDown");
                OpenShow();
            }
        }

        /* 0-360 */
        public float EndAngle
        {
            get { return _endAngle; }
            set
            {
                // Example: 410 becomes 50, then -770. That target is the stop angle plus two full
                // turns, stored negative. Update rotates by the absolute value of the eased angle.
                _endAngle = Mathf.Abs(value);
                _endAngle %= 360;
                // 逆时针
                _endAngle = -_endAngle - 720;
            }
        }

        public override void Open()
        {
            base.Open();

            // Set before showing, so a later SetType(1) overrides it.
            m_Type = 2;

            OpenShow();

        }


        private void OpenShow()
        {
            CurState = State.None;
            // With draws left, only the video button shows. The start button appears after a
            // successful rewarded ad.
            if (LuckyModel.LuckyCount > 0)
            {
                ExtendClass.SetActive(this.m_NotCountText, false);
                this.m_LockVidoBtn.gameObject.SetActive(true);
                this.m_BtnStart.gameObject.SetActive(false);
                ExtendClass.SetActive(this.m_SyCountText, true);
                m_SyCountText.text = "剩余抽奖次数:" + LuckyModel.LuckyCount;
            }
            else
            {
                // Called once to show the message. Repeated polling is started only by RoateEnd.
                StrarTimeDown();
                this.m_NotCountText.text = "抽奖次数已用完（每日0点刷新）";
                this.m_LockVidoBtn.gameObject.SetActive(false);
                this.m_BtnStart.gameObject.SetActive(false);
                ExtendClass.SetActive(this.m_SyCountText, false);
            }

        }


        public void SetType(int type)
        {
            m_Type = type;
            for (int i = 0; i < m_LuckyText.Length; i++)
            {
                string str = m_LuckyText[i].text;
                // Type 1 replaces 金币 with 碧玉, and any other type does the reverse in each label.
                str = type == 1 ? str.Replace("金币", "碧玉") : str.Replace("碧玉", "金币");
                m_LuckyText[i].text = str;
            }
        }

        void Update()
        {
            // None means the wheel is idle, so the timer does not advance.
            if (CurState == State.None) return;
            _time += Time.deltaTime;
            if (CurState == State.End)
            {
                // end lerping...
                float duration = 1.6f;
                // Each frame moves a share of the remaining gap, 1.6 times deltaTime, about 2.7%
                // at 60 fps. The wheel therefore slows as it nears the target.
                _tmpAngle = Mathf.Lerp(_tmpAngle, EndAngle, Time.deltaTime * duration);
                var angle = Mathf.Abs(_tmpAngle);
                node.rotation = Quaternion.Euler(0, 0, angle);
                // Within 1 degree the wheel stops. State is set to None first so RoateEnd runs
                // only once.
                if (1f >= Mathf.Abs(_tmpAngle - EndAngle))
                {
                    CurState = State.None;
                    RoateEnd();
                }
            }
            else
            {
                // Linear ramp that is capped at 1 after AcceleateTime.
                _factor = _time / AcceleateTime;
                _factor = _factor > 1f ? 1f : _factor;
                node.Rotate(Vector3.forward, _factor * velocity * Time.deltaTime, Space.Self);
            }
            // 等待旋转停止
            if (CurState == State.Prepared && _time > _minTime)
            {
                // OnStopClick does not reset _time, so easing begins on the first frame after
                // Prepared once 3 seconds have passed. It starts from the wheel's current
                // clockwise angle.
                CurState = State.End;
                _tmpAngle = GetCurClockwiseAngle();
            }
        }

        private void RoateEnd()
        {
            // Out of draws: hide the draw controls and start polling the refresh timer every
            // second.
            if (LuckyModel.LuckyCount <= 0)
            {
                this.m_CloseBtn.gameObject.SetActive(true);
                this.m_BtnStart.gameObject.SetActive(false);
                this.m_LockVidoBtn.gameObject.SetActive(false);
                ExtendClass.SetActive(m_SyCountText, false);
                CancelInvoke("StrarTimeDown");
                InvokeRepeating("StrarTimeDown", 1, 1);
            }
            else
            {
                this.m_CloseBtn.gameObject.SetActive(true);
                this.m_LockVidoBtn.gameObject.SetActive(true);
                m_SyCountText.text = "剩余抽奖次数:" + LuckyModel.LuckyCount;
            }
            string jinbi = "金币";
            if (m_Type == 1)
            {
                jinbi = "碧玉";
            }
            // The prize ID comes from OnStopClick. Gold prizes add to LuckyModel.Gold and log an
            // analytics event. ID 5 instead opens a 7200-second double-purchase window.
            if (GetLuckyID == 1)
            {
                UIRoot.Instance.ShowFloatingText("获得10" + jinbi);
                LuckyModel.Gold += 10;
                GameAnalysis.LuckyEvent("10金币");
            }
            else if (GetLuckyID == 2)
            {
                UIRoot.Instance.ShowFloatingText("获得5" + jinbi);
                LuckyModel.Gold += 5;
                GameAnalysis.LuckyEvent("5金币");
            }
            else if (GetLuckyID == 3)
            {
                UIRoot.Instance.ShowFloatingText("谢谢惠顾");
                GameAnalysis.LuckyEvent("谢谢惠顾");
            }
            else if (GetLuckyID == 4)
            {
                UIRoot.Instance.ShowFloatingText("获得2" + jinbi);
                LuckyModel.Gold += 2;
                GameAnalysis.LuckyEvent("2金币");
            }
            else if (GetLuckyID == 5)
            {
                LuckyModel.LuckyDoubleBuyTime = LuckyModel.Timestamp() + 7200;
                LuckyModel.Open1Buy1();
                GameAnalysis.LuckyEvent("买一送一");
            }
            else if (GetLuckyID == 6)
            {
                UIRoot.Instance.ShowFloatingText("获得1" + jinbi);
                LuckyModel.Gold++;
                GameAnalysis.LuckyEvent("1金币");
            }
            // Sent after every spin so gold displays refresh.
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshGlod, null);
        }
        

        float GetCurClockwiseAngle()
        {
            // Converts Unity's z angle to a clockwise angle in [0, 360). For example, z 90 gives
            // 270 and z 0 gives 0.
            return (360f - node.eulerAngles.z) % 360f;
        }

        public void OnStartClick()
        {
            SoundManager.PlayClickEffect();
            // Spends the draw before spinning. The label updates only while the count stays
            // non-negative.
            LuckyModel.LuckyCount--;
            if (LuckyModel.LuckyCount >= 0)
            {
                m_SyCountText.text = "剩余抽奖次数:" + LuckyModel.LuckyCount;
            }

            CurState = State.Start;
            _time = 0;

            // The prize is chosen 3 seconds into the spin.
            Invoke("OnStopClick", 3f);
        }

        void OnStopClick()
        {
            // Reseeds Unity's random generator from the current time stamp before each draw.
            UnityEngine.Random.InitState((int)EVVANOR.Tools.GetNowTimeStamp());

            // f is in [0, 100). Below 0.1 gives ID 1 (0.1%), below 1 gives ID 2 (0.9%), below 15
            // gives ID 4 (14%), and anything else gives ID 6 (85%). Each branch picks a stop angle
            // inside that prize's sector.
            float f = UnityEngine.Random.Range(0f, 100f);
            int a = 0;
            if (f < 0.1)
            {
                int b = UnityEngine.Random.Range(0, 60);
                // b runs from 0 to 59, giving 30 down to 0 and then 359 down to 331 (b 31 gives
                // 359). This sector straddles 0.
                a = (30 - b + 360) % 360;
                GetLuckyID = 1;
            }
            else if (f < 1)
            {
                a = UnityEngine.Random.Range(90, 145);
                GetLuckyID = 2;
            }
            else if (f < 15)
            {
                a = UnityEngine.Random.Range(275, 325);
                GetLuckyID = 4;
            }
            else
            {
                a = UnityEngine.Random.Range(35, 85);
                GetLuckyID = 6;
            }
            try
            {
                EndAngle = a;
            }
            catch
            {
                EndAngle = 0f;
            }
            // Prepared keeps the wheel spinning until Update sees _time pass _minTime.
            CurState = State.Prepared;
        }

        public void Btn_LockVideo()
        {
            SoundManager.PlayClickEffect();
            // Only a successful ad swaps the video button for the start button.
            LuckyModel.ShowRewardAd((bool isSuc) =>
            {
                if (isSuc)
                {
                    this.m_LockVidoBtn.gameObject.SetActive(false);
                    this.m_BtnStart.gameObject.SetActive(true);
                }
            });
        }

        void OnRandomClick()
        {
            // Sets a random stop angle without choosing GetLuckyID.
            EndAngle = UnityEngine.Random.Range(0f, 360f);
            CurState = State.Prepared;
        }

        public enum State
        {
            None,
            Start,
            Prepared,
            End,
        }

        public static Window_Lucky OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Lucky>(WindowName.Window_Lucky);
        }


    }
}
