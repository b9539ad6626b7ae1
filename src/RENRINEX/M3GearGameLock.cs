/*
 * Lock that sets every gear image spinning one turn per second, looping forever, on opening and
 * again on unlock.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace RENRINEX
{
    public class M3GearGameLock : LockMoveBase
    {
        public Image[] m_gearImage;
        protected override void OpenInit()
        {
            base.OpenInit();
            GearAction();
        }
        public override void LockOpen()
        {
            base.LockOpen();

            GearAction();
        }
        void GearAction()
        {
            for (int i = 0; i < m_gearImage.Length; i++)
            {
                m_gearImage[i].rectTransform.DORotate(new Vector3(0, 0, 360), 1, RotateMode.WorldAxisAdd).SetLoops(-1);
            }
        }
    }
}
