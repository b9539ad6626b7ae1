/*
 * Base panel whose buttons pass opening and closing to MissionManager, with or without transition
 * and with an optional callback. Open and Close toggle the GameObject and the IsOpen flag, and
 * subclasses extend Init, Open and Close.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class PanelBase : GameBase
    {
        #region param

        /// <summary>
        /// 开启面板是否展示
        /// </summary>
        public bool m_IsOpenInCanvs;
        /// <summary>
        /// 界面点击关闭是否打开其他界面 N:关闭 R:开启
        /// </summary>
        public bool[] m_IsDrakOpenClose = new bool[2] { false, false };
        /// <summary>
        /// true_show false-hide
        /// </summary>
        [HideInInspector]
        public bool IsOpen;

        #endregion

        #region Unity_Btn_Act

        /// <summary>
        /// 非正常开启功能 有转场的会取消
        /// </summary>
        public virtual void Btn_OpenNoAnim(Action action = null)
        {
            MissionManager.Instance.OpenPanelNoAnim(this, action);
        }

        /// <summary>
        /// 非正常开启功能 无转场的会取消
        /// </summary>
        public virtual void Btn_Open(Action action = null)
        {
            MissionManager.Instance.OpenPanel(this, action);
        }

        /// <summary>
        /// 关闭 Btn方法 执行关闭操作
        /// </summary>
        public virtual void Btn_Close(Action action = null)
        {
            MissionManager.Instance.ClosePanel(this, action);
        }

        /// <summary>
        /// Parameterless overloads, so these can be bound as button events that cannot pass an
        /// Action.
        /// </summary>
        public virtual void Btn_Open()
        {
            MissionManager.Instance.OpenPanel(this);
        }
        public virtual void Btn_Close()
        {
            MissionManager.Instance.ClosePanel(this);
        }

        #endregion

        #region Unity_Base_Act

        public override void Init()
        {
            base.Init();

        }

        /// <summary>
        /// Activates the object without touching IsOpen, unlike Open.
        /// </summary>
        public virtual void SetActiveTrue()
        {
            gameObject.SetActive(true);

        }

        public virtual void Open()
        {
            IsOpen = true;
            gameObject.SetActive(true);
        }
        public virtual void Close()
        {
            IsOpen = false;
            gameObject.SetActive(false);
        }

        #endregion
    }
}
