/*
 * Serves as the base for puzzle locks whose solved state is saved in DataMgr under
 * m_OpreationName. Init uses that saved flag to choose a path: OpenInit rebuilds the solved look
 * at once, while CloseInit wires each trigger's Button to Btn_TriggerClick. Subclasses hold the
 * puzzle rules in Btn_TriggerClick and call LockOpen once the puzzle is solved. LockOpen saves the
 * flag, removes the listed bag items, applies the same end state that OpenInit applies, fires the
 * completion event, optionally closes the pop, and hides the skip and reset buttons.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

namespace RENRINEX
{
    /// <summary>
    /// Tag  trigger 触发
    /// Visiable 可视
    /// inVisiable 不可视
    /// show 元素显示 响应
    /// hide 元素隐藏 不响应
    /// </summary>
    public abstract class LockBase : BagPopBase
    {
        /// <summary>
        /// This is a property backed by DataMgr, not a stored field, and it uses the same key that
        /// LockOpen marks; Btn_Open treats a value above zero as already solved.
        /// </summary>
        [HideInInspector]
        public int m_Value
        {
            get
            {
                return DataMgr.GetInt(m_OpreationName, 0);
            }

            set
            {
                DataMgr.SaveDo(m_OpreationName, value.ToString());
            }
        }

        /// <summary>
        /// The persistence key for this lock, and the prefix for keys that subclasses build
        /// (LockMazeBase appends "Pos" and "SetItem"). Two locks with the same name share one
        /// solved state.
        /// </summary>
        public string m_OpreationName;

        //完成后关闭
        public bool m_CompleteClose;

        /// <summary>
        /// When this is empty, Btn_Open opens the pop as usual even after the lock is solved.
        /// </summary>
        [Header("完成后再次点击,没有更多线索提示ID")]
        public string m_NoCluesTipID;

        [Tooltip("完成后回调")]
        public EventTrigger m_CompleteCall;    //完成后回调

        //在完成时需要删除的道具名
        public string[] m_DeleteItemNames;

        //触发 trigger
        public Image[] m_Triggers;

        //隐藏元素 hide
        public Image[] m_HideImages;

        //射线遮盖屏蔽
        public Image[] m_RayCastFalseImages;

        //显示元素 show
        public Image[] m_ShowImages;

        //射线接受
        public Image[] m_RayCastTrueImages;

        //不可视inVisiable
        public Image[] m_InVisiableImages;

        //可视Visiable
        public Image[] m_VisiableImages;

        //激活物体true
        public GameObject[] m_ObjActiveTrue;

        //激活物体false
        public GameObject[] m_ObjActiveFalse;

        /// <summary>
        /// 锁状态 
        /// </summary>
        internal bool m_LockOpend;

        public override void Init()
        {
            // The check runs on every Init, so a lock solved earlier comes back in its open state
            // when the scene reloads instead of restarting the puzzle.
            if (DataMgr.IsDo(m_OpreationName))
            {
                OpenInit();
            }
            else
            {
                CloseInit();
            }
            base.Init();
        }

        /// <summary>
        /// 开启时初始化
        /// </summary>
        protected virtual void OpenInit()
        {
            //触发 trigger
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // Triggers stop taking clicks so a solved lock can't be played again.
                m_Triggers[i].raycastTarget = false;
            }

            //隐藏元素 hide
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                // On restore the hide and show lists use the immediate InVisiable and Visiable
                // forms, whereas LockOpen uses Hide and Show.
                m_HideImages[i].InVisiable();
            }

            //显示元素 show
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Visiable();
            }

            //元素显示VIsiable
            for (int i = 0; i < m_VisiableImages.Length; i++)
            {
                m_VisiableImages[i].Visiable();
            }

            // InVisiable
            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].InVisiable();
            }

            //射线接受
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }

            //射线屏蔽
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }

            //激活的物体
            for (int i = 0; i < m_ObjActiveTrue.Length; i++)
            {
                m_ObjActiveTrue[i].SetActive(true);
            }

            //关闭激活的物体
            for (int i = 0; i < m_ObjActiveFalse.Length; i++)
            {
                m_ObjActiveFalse[i].SetActive(false);
            }

            // Both OpenInit and LockOpen set this flag, so it is true whichever way the lock
            // reached its solved state.
            m_LockOpend = true;
        }

        /// <summary>
        /// 关闭初始化
        /// </summary>
        protected virtual void CloseInit()
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // Copies the loop index for the closure; capturing i directly would give every
                // listener the loop's final value.
                int which = i;
                // A trigger without a Button gets no click handling here.
                if (m_Triggers[i].GetComponent<Button>() != null)
                {
                    // Clearing the old listeners first keeps a repeated Init from stacking
                    // duplicate handlers.
                    m_Triggers[i].GetComponent<Button>().onClick.RemoveAllListeners();
                    m_Triggers[i].GetComponent<Button>().onClick.AddListener(
                        delegate ()
                        {
                            Btn_TriggerClick(which);
                        });
                }
            }
        }

        /// <summary>
        /// 锁状态 Open
        /// </summary>
        public virtual void LockOpen()
        {
            // The flag is saved before any visual change, so the next Init takes the OpenInit
            // path.
            DataMgr.SaveDo(m_OpreationName);

            //销毁道具名
            Window_Bag bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            for (int i = 0; i < m_DeleteItemNames.Length; i++)
            {
                bag.DeleteItem(m_DeleteItemNames[i]);
            }

            //触发 trigger
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = false;
            }

            //隐藏元素 hide
            for (int i = 0; i < m_HideImages.Length; i++)
            {
                m_HideImages[i].Hide();
            }

            //显示元素 show
            for (int i = 0; i < m_ShowImages.Length; i++)
            {
                m_ShowImages[i].Show();
            }

            //元素显示VIsiable
            for (int i = 0; i < m_VisiableImages.Length; i++)
            {
                m_VisiableImages[i].Visiable();
            }

            // InVisiable
            for (int i = 0; i < m_InVisiableImages.Length; i++)
            {
                m_InVisiableImages[i].InVisiable();
            }

            //射线接受
            for (int i = 0; i < m_RayCastTrueImages.Length; i++)
            {
                m_RayCastTrueImages[i].raycastTarget = true;
            }

            //射线屏蔽
            for (int i = 0; i < m_RayCastFalseImages.Length; i++)
            {
                m_RayCastFalseImages[i].raycastTarget = false;
            }

            //激活的物体
            for (int i = 0; i < m_ObjActiveTrue.Length; i++)
            {
                m_ObjActiveTrue[i].SetActive(true);
            }

            //关闭激活的物体
            for (int i = 0; i < m_ObjActiveFalse.Length; i++)
            {
                m_ObjActiveFalse[i].SetActive(false);
            }

            m_LockOpend = true;

            // The event fires only when both the EventTrigger and its m_CallBackEvent are
            // assigned.
            if (m_CompleteCall != null && m_CompleteCall.m_CallBackEvent != null)
            {
                m_CompleteCall.m_CallBackEvent.Invoke();
            }

            if (m_CompleteClose)
            {
                // The pop close is deferred through CoroutineManager with a delay of 1 instead of
                // running at once.
                CoroutineManager.Instance.DelayStart(1, () =>
                {
                    MissionManager.Instance.ClosePop();
                });
            }

            // Both the Window_Common buttons and UIRoot's own skip and reset buttons are hidden
            // once the lock is solved.
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideSkipBtn();
            WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideReset();
            UIRoot.Instance.HideReset();
            UIRoot.Instance.HideSkipBtn();
        }

        public override void Btn_Open()
        {
            // When m_CompleteOpenTip is set, it alone decides: if it reports complete the pop
            // closes, otherwise it opens. The no-clues tip is not checked in that case.
            if (m_CompleteOpenTip != null)
            {
                if (m_CompleteOpenTip.IsComplete(true))
                {
                    Btn_Close();
                    return;
                }
                base.Btn_Open();
                return;
            }

            // Without m_CompleteOpenTip, a solved lock that has a tip ID shows the tip and stays
            // closed.
            if (m_Value > 0 && !string.IsNullOrEmpty(m_NoCluesTipID))
            {
                UIRoot.Instance.ShowTopID(m_NoCluesTipID);
                return;
            }
            base.Btn_Open();
        }

        /// <summary>
        /// trigger点击
        /// </summary>
        public virtual void Btn_TriggerClick(int index) { }


        /// <summary>
        /// 复位
        /// </summary>
        public virtual void LockReset()
        {

        }

    }

}
