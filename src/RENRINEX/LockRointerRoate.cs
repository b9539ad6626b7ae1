/*
 * Every override here passes straight to its M3CelestialGlobeLock base, so this lock behaves as
 * the base class does. m_Tweener is protected, so subclasses can reach it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// 中控室地球仪指针
    /// </summary>
    public class LockRointerRoate : M3CelestialGlobeLock
    {
        public Image m_ImageGear3;
        public Image m_SceneRointer;
        protected Sequence m_Tweener;
        #region 初始化
        public override void Init()
        {
            base.Init();
        }
        protected override void OpenInit()
        {
            base.OpenInit();
        }
        protected override void CloseInit()
        {
            base.CloseInit();
        }
        #endregion

        public override void LockOpen()
        {
            base.LockOpen();
        }

    }
}
