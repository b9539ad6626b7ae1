/*
 * Offers a reset button while a puzzle can be reset, shown either in the UIRoot popup or in
 * Window_Common depending on isPop. The button appears when the prerequisite operation is done or
 * unset and either the lock is still closed or inspector listeners are set on m_CustomResetFuc.
 * Otherwise the component disables itself, and disabling always hides the button on the same
 * target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    /// <summary>
    /// 个性组件 - 重置按钮
    /// </summary>
    public class ComponentReset : MonoBehaviour
    {
        public bool isPop = true;// 是弹窗还是场景

        public LockBase m_Lock;

        public string m_NeedPreOperation;

        public EventTrigger m_CustomResetFuc;//自定义重置功能函数.

        // Use this for initialization
        void OnEnable()
        {
            if (string.IsNullOrEmpty(m_NeedPreOperation) || DataMgr.IsDo(m_NeedPreOperation))
            {
                if (m_Lock != null && !m_Lock.m_LockOpend)
                {
                    OnBtnReset();

                    return;
                }

                //有设置.
                if (m_CustomResetFuc != null && m_CustomResetFuc.m_CallBackEvent.GetPersistentEventCount() > 0)
                {
                    OnBtnReset();
                    return;
                }

                // Disabling triggers OnDisable, which hides the reset button for this target.
                this.enabled = false;
            }
            else
            {
                StartCoroutine(ChargeCondition());
            }
        }


        void OnDisable()
        {
            if(isPop)
            {
                UIRoot.Instance.HideReset();
            }
            else
            {
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).HideReset();
            }
        }

        protected void OnBtnReset()
        {
            // The action is built at show time but runs when the button is pressed, so it chooses
            // between the custom listeners and m_Lock.LockReset based on the state at press time.
            Action fun=new Action(() => {
                if (m_CustomResetFuc != null && m_CustomResetFuc.m_CallBackEvent.GetPersistentEventCount() > 0)
                {
                    m_CustomResetFuc.m_CallBackEvent.Invoke();
                }
                else {
                    m_Lock.LockReset();
                }
            });

            if (isPop)
            {
                UIRoot.Instance.ShowResetBtn(fun);
            }
            else
            {
                WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common).ShowResetBtn(fun);
            }
        }

        IEnumerator ChargeCondition()
        {
            // Polls each frame until the prerequisite is done. This path shows the button only for
            // a closed lock and ignores custom listeners.
            while (!DataMgr.IsDo(m_NeedPreOperation))
            {
                yield return null;
            }

            if (m_Lock != null && !m_Lock.m_LockOpend)
            {
                OnBtnReset();
            }
        }
    }
}
