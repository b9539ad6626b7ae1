/*
 * CompleteClickTip decides whether a popup's goal is already reached: every listed operation and
 * lock must have a value of 1 or more, and every named operation must be done. When it is, the tip
 * can be shown. PopBase opens through MissionManager, and its Open closes the popup at once if
 * that check passes. Otherwise it comes to the front, activates, runs its PopComponent, records
 * m_OpenName as done and plays the click sound. Close deactivates it, closes the PopComponent and
 * asks MissionManager to destroy it.
 */
using System;
using UnityEngine;

namespace RENRINEX
{
    [Serializable]
    public class CompleteClickTip
    {
        public string m_TipID;
        public OperationBase[] m_Operation;
        public LockBase[] m_LockBase;
        public string[] m_OperationName;

        /// <summary>
        /// Showing the tip is a side effect, on by default. Null entries are logged and skipped, so
        /// they count as met. Operation values of [1, 0] make the result false.
        /// </summary>
        public bool IsComplete(bool isShow=true)
        {
            bool result = true;
            for (int i = 0; i < m_Operation.Length; i++)
            {
                if (m_Operation[i] != null)
                {
                    if (m_Operation[i].m_Value >= 1)
                    {
                        continue;
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
                else
                {
                    Debug.LogError("Operation is miss");
                }
            }

            bool op_result = true;
            for (int i = 0; i < m_LockBase.Length; i++)
            {
                if (m_LockBase[i] != null)
                {
                    if (m_LockBase[i].m_Value >= 1)
                    {
                        continue;
                    }
                    else
                    {
                        op_result = false;
                        break;
                    }
                }
                else
                {
                    Debug.LogError("LockBase is miss");
                }
            }
            bool op_result_1 = true;
            for (int i = 0; i < m_OperationName.Length; i++)
            {
                if (string.IsNullOrEmpty(m_OperationName[i]) == false)
                {
                    if (DataMgr.IsDo(m_OperationName[i]))
                    {
                        continue;
                    }
                    else
                    {
                        op_result_1 = false;
                        break;
                    }
                }
                else
                {
                    Debug.LogError("m_OperationName is miss");
                }
            }



            // With all three lists empty, the loops leave every flag true, so this returns false.
            // An empty tip therefore never counts as complete. The arrays must not be null.
            if (m_Operation.Length==0 && m_OperationName.Length == 0 && m_LockBase.Length==0)
            {
                return false;
            }


            if (result && op_result && op_result_1)
            {
                if (isShow)
                {
                    UIRoot.Instance.ShowTopID(m_TipID);
                }
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public class PopBase : GameBase
    {
        #region param

        /// <summary>
        /// 是否渐入渐出
        /// </summary>
        public bool m_ShowFg = true;
        /// <summary>
        /// 开启完成
        /// </summary>
        public string m_OpenName= "";
        /// <summary>
        /// 弹跳界面特殊点击完成 
        /// </summary>
        public CompleteClickTip m_CompleteOpenTip;

        #endregion

        #region Unity_Act

        private Transform m_Parent;
        private void Awake()
        {

        }
        private PopComponent m_PopComponent;
        /// <summary>
        /// The component is cached after the first lookup. If none exists, the cache stays null and
        /// the lookup repeats on each call.
        /// </summary>
        private PopComponent GetPopComponent()
        {
            if (m_PopComponent != null)
            {
                return m_PopComponent;
            }
            m_PopComponent = gameObject.GetComponent<PopComponent>();
            return m_PopComponent;
        }


        public override void Init()
        {
            base.Init();
            m_Parent = transform.parent;
        }

        #endregion

        #region Unity_Btn_Act

        public virtual void Btn_Open()
        {
            MissionManager.Instance.OpenPop(this);
        }

        public virtual void Btn_Close()
        {
            MissionManager.Instance.ClosePop();
        }

        #endregion

        #region Unity_Base_Act

        public virtual void Open()
        {

            // Uses IsComplete's default, so the tip also shows while the popup closes itself.
            if (m_CompleteOpenTip != null && m_CompleteOpenTip.IsComplete()==true)
            {
                Btn_Close();
                return;
            }
            // Moving to the last sibling draws the popup above the other children of its parent.
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
            PopComponent m_PopComponent = GetPopComponent();
            if (m_PopComponent != null)
            {
                m_PopComponent.Open();
            }

            if (string.IsNullOrEmpty(m_OpenName) == false)
            {
                DataMgr.SaveDo(m_OpenName);
            }

            SoundManager.PlayClickEffect();
        }
        public virtual void Close()
        {
            gameObject.SetActive(false);
            PopComponent m_PopComponent = GetPopComponent();
            if (m_PopComponent != null)
            {
                m_PopComponent.Close();
            }
            // MissionManager is asked to destroy the popup after it has been hidden and its
            // component closed.
            MissionManager.Instance.DestroyPop(this);
        }

        #endregion
    }
}
