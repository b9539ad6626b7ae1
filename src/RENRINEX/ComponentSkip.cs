/*
 * Offers a gold-priced skip, either for a lock or for a custom callback. Awake reads the cost for
 * m_SkipID. OnEnable chooses whether to show a shared skip button on UIRoot or on the
 * Window_Common window, by m_SkipType, and OnDisable hides that button again. If
 * m_NeedPreOperation names an operation DataMgr does not yet report as done, OnEnable hands off to
 * the ChargeCondition coroutine, which waits for it and then shows the lock button. OnBtnSkip is
 * the direct-click path for subclasses that wire their own button: it checks and charges gold,
 * reports the use to GameAnalysis, then runs the custom event or opens the lock. While
 * GameDataManager.IsReview is set, the cost is treated as zero and no gold is taken.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class ComponentSkip : MonoBehaviour
    {
        /// <summary>
        /// Lock opened by the skip; when null, only the custom-event branch can show a button.
        /// </summary>
        public LockBase m_Lock;
        /// <summary>
        /// Operation that DataMgr.IsDo must report before any button is shown; null or empty means
        /// no precondition.
        /// </summary>
        public string m_NeedPreOperation;
        public SkipType m_SkipType;
        public string m_SkipID;

        /// <summary>
        /// Custom skip action; it counts as set only when GetPersistentEventCount on its
        /// m_CallBackEvent is above zero.
        /// </summary>
        public EventTrigger m_CustomSkipFuc;

        /// <summary>
        /// Gold cost of one skip; it stays 1 until IntSkip replaces it with the value looked up for
        /// m_SkipID.
        /// </summary>
        protected int m_Num = 1;
        /// <summary>
        /// Assigned by subclasses such as CustomSkipBtn; this class never reads it.
        /// </summary>
        protected Button m_Btn;
        

        void Awake()
        {
            IntSkip();
        }

        /// <summary>
        /// Virtual so a subclass can wire its own button before the cost is read; overrides must
        /// call this base version or m_Num keeps its default of 1.
        /// </summary>
        protected virtual void IntSkip()
        {
            m_Num = GameDataManager.GetSkipGoldByID(m_SkipID);
        }

        /// <summary>
        /// The custom-event branch is checked first and returns, so when both a custom event and a
        /// lock are set, a click only runs the event. In either branch, Gold 3 against a cost of 5
        /// opens the not-enough-gold window and changes nothing.
        /// </summary>
        protected void OnBtnSkip()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            
            // Example: a cost of 5 with IsReview set becomes 0 here, and the balance check and
            // charge below are skipped entirely.
            int num = m_Num;
            if (GameDataManager.IsReview)
            {
                num = 0;
            }
            
            if (m_CustomSkipFuc != null && m_CustomSkipFuc.m_CallBackEvent.GetPersistentEventCount() > 0)
            {
                if (!GameDataManager.IsReview)
                {
                    if (GameDataManager.Gold < num)
                    {
                        WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW)
                            .ShowGoldNotEnough();
                        return;
                    }


                    // The charge happens only after the balance check passes and before the event
                    // is invoked.
                    GameDataManager.Gold -= num;

                    GameAnalysis.OnUse(m_SkipID, num);
                }

                m_CustomSkipFuc.m_CallBackEvent.Invoke();
                return;
            }


            // A lock that is already open makes the click do nothing, and no gold is taken.
            if (m_Lock != null)
            {
                if (!m_Lock.m_LockOpend)
                {
                    if (!GameDataManager.IsReview)
                    {
                        if (GameDataManager.Gold < num)
                        {
                            WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW)
                                .ShowGoldNotEnough();
                            return;
                        }


                        GameDataManager.Gold -= num;

                        GameAnalysis.OnUse(m_SkipID, num);
                    }


                    m_Lock.LockOpen();
                }
            }
        }

        /// <summary>
        /// Runs on every enable. An unopened lock takes precedence over the custom event; with
        /// neither, the component turns itself off.
        /// </summary>
        void OnEnable()
        {
            // Precondition met or absent: decide now; otherwise wait in ChargeCondition.
            if (string.IsNullOrEmpty(m_NeedPreOperation) || DataMgr.IsDo(m_NeedPreOperation))
            {
                if (m_Lock != null && !m_Lock.m_LockOpend)
                {
                    int num = m_Num;
                    if (GameDataManager.IsReview)
                    {
                        num = 0;
                    }
                    switch (m_SkipType)
                    {
                        case SkipType.UICommon:
                        {

                            // The callback opens the lock and then hides the shared button.
                            UIRoot.Instance.ShowSkipBtn(num, m_SkipID, () =>
                            {
                                m_Lock.LockOpen();
                                UIRoot.Instance.HideSkipBtn();
                            });
                        }
                            break;
                        case SkipType.WindowCommon:
                        {

                            // The Window_Common button receives only the cost, not the skip ID.
                            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common)
                                .ShowSkipBtn(num, () =>
                                {
                                    m_Lock.LockOpen();
                                    WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common)
                                        .HideSkipBtn();
                                });
                        }
                            break;
                        default:
                            break;
                    }
                }
                else if (m_CustomSkipFuc != null && m_CustomSkipFuc.m_CallBackEvent.GetPersistentEventCount() > 0)
                {
                    int num = m_Num;
                    if (GameDataManager.IsReview)
                    {
                        num = 0;
                    }
                    switch (m_SkipType)
                    {
                        case SkipType.UICommon:
                            // Unlike the lock branch, the custom branch also hides the reset
                            // control after running the event.
                            UIRoot.Instance.ShowSkipBtn(num, m_SkipID, () =>
                            {
                                m_CustomSkipFuc.m_CallBackEvent.Invoke();
                                UIRoot.Instance.HideSkipBtn();
                                UIRoot.Instance.HideReset();
                            });
                            break;
                        case SkipType.WindowCommon:
                        {
                            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common)
                                .ShowSkipBtn(num, () =>
                                {
                                    m_CustomSkipFuc.m_CallBackEvent.Invoke();
                                    var window = WindowManager.Instance.GetWindow<Window_Common>(WindowName
                                        .Window_Common);
                                    window.HideSkipBtn();
                                    window.HideReset();
                                });
                        }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // There is nothing to skip, so the component turns itself off; the choice is
                    // made again on the next enable.
                    enabled = false;
                }
            }
            else
            {
                // The deferred path only offers the lock skip; the coroutine has no custom-event
                // branch.
                StartCoroutine(ChargeCondition());
            }
        }

        /// <summary>
        /// Hides the shared button for this m_SkipType on every disable, even if this component
        /// never showed it.
        /// </summary>
        void OnDisable()
        {
            switch (m_SkipType)
            {
                case SkipType.UICommon:
                    UIRoot.Instance.HideSkipBtn();
                    break;
                case SkipType.WindowCommon:
                {
                    WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common)
                        .HideSkipBtn();
                }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Polls DataMgr.IsDo once per frame through yield return null, then repeats the lock
        /// branch of OnEnable. The lock state is read only after the wait, so a lock opened in the
        /// meantime shows no button.
        /// </summary>
        IEnumerator ChargeCondition()
        {
            while (!DataMgr.IsDo(m_NeedPreOperation))
            {
                yield return null;
            }
            if (m_Lock != null && !m_Lock.m_LockOpend) //判定这个条件还没有完成
            {
                int num = m_Num;
                if (GameDataManager.IsReview)
                {
                    num = 0;
                }
                switch (m_SkipType)
                {
                    case SkipType.UICommon:
                    {
                        // These callbacks open the lock and hide the shared button, like the
                        // OnEnable versions.
                        UIRoot.Instance.ShowSkipBtn(num, m_SkipID,() =>
                        {
                            m_Lock.LockOpen();
                            UIRoot.Instance.HideSkipBtn();
                        });
                    }
                        break;
                    case SkipType.WindowCommon:
                    {
                        WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common)
                            .ShowSkipBtn(num, () =>
                            {
                                m_Lock.LockOpen();
                                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common)
                                    .HideSkipBtn();
                            });
                    }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
