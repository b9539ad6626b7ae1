/*
 * Rotary dial lock. Each dial in m_Trans turns one notch per tap, and the lock opens once every
 * dial's notch count equals m_Key. CloseInit sets the starting notches from m_Initkey. OpenInit
 * rotates each dial to its key notch and starts the gears turning. LockReset zeroes the rotations
 * and reruns CloseInit.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace RENRINEX
{
    public class M3CelestialGlobeLock : LockBase
    {
        public RectTransform[] m_Trans;
        public int m_MaxKey;
        public int[] m_Key;
        public int[] m_Initkey;
        public RectTransform[] m_Gear;
        private int[] m_MyKey;
        private int m_Power;
        public Image m_ballImage;
        protected override void OpenInit()
        {
            // Integer division: with m_MaxKey 6 a notch is -60 degrees, so key 2 sits at -120.
            // m_MaxKey must be nonzero.
            m_Power = -360 / m_MaxKey;
            for (int i = 0; i < m_Trans.Length; i++)
            {
                m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_Key[i]));
            }

            for (int i = 0; i < m_Gear.Length; i++)
            {
                // Gear i takes 2i+2 seconds per turn (2, 4, 6...), and gear 1 turns the opposite
                // way.
                float gt = 2 * i + 2;
                float dir = 1;
                if (i == 1)
                    dir = -1;
                m_Gear[i].DORotate(new Vector3(0, 0, 360 * dir), gt, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            }
            base.OpenInit();
        }

        protected override void CloseInit()
        {
            // Btn_TriggerClick indexes this array, so CloseInit must run before the first tap.
            // With an empty m_Initkey every dial starts at notch 0.
            m_MyKey = new int[m_Key.Length];
            m_Power = -360 / m_MaxKey;
            if (m_Initkey.Length > 0)
            {
                for (int i = 0; i < m_Trans.Length; i++)
                {
                    m_Trans[i].Rotate(new Vector3(0, 0, m_Power * m_Initkey[i]));
                    m_MyKey[i] = m_Initkey[i];
                }
            }
            base.CloseInit();
        }


        public override void Btn_TriggerClick(int index)
        {
            SoundManager.Instance.PlayButtonEffect();
            // Puts the tapped dial last among its siblings, so it draws over overlapping dials.
            m_Trans[index].SetAsLastSibling();
            // Wraps at m_MaxKey: with 6 notches, notch 5 plus one tap returns to 0, matching a
            // full turn of the dial.
            m_MyKey[index] = (m_MyKey[index] + 1) % m_MaxKey;
            m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                    return;
            }
            LockOpen();
        }

        public override void LockOpen()
        {
            for (int i = m_Gear.Length - 1; i >= 0; i--)
            {
                m_Gear[i].DORotate(new Vector3(0, 0, 360), 2 * i + 2, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
            }
            if (m_ballImage != null)
            {
                Sequence ballSeq = DOTween.Sequence();
                // When a ball image is set, the base unlock waits until its hide tween has
                // finished.
                ballSeq.Append(m_ballImage.Hide());
                ballSeq.AppendCallback(() =>
                {
                    base.LockOpen();
                });
            }
            else
                base.LockOpen();
        }

        public override void LockReset()
        {
            for (int i = 0; i < m_Trans.Length; i++)
            {
                m_Trans[i].localRotation = Quaternion.identity;
            }
            CloseInit();
        }
    }
}
