/*
 * Radio tuning lock on LockRotateBase. Each knob tap advances its notch, turns the knob, and
 * slides its line to notch times m_LineMoveLength. When every notch matches the key and a saved
 * flag is set, particles play for three seconds. The lock then opens and the tape image slides to
 * y 100.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace RENRINEX
{
    public class M3RadioLock : LockRotateBase
    {
        public RectTransform[] m_LineTrans;
        public float m_LineMoveLength;
        public Image m_TapeImage;
        public GameObject m_ParticleGo;
        protected override void OpenInit()
        {
            for (int i = 0; i < m_LineTrans.Length; i++)
            {
                m_LineTrans[i].SetX(m_LineMoveLength * m_Key[i]);
            }
            m_TapeImage.rectTransform.SetY(100);
            base.OpenInit();
        }
        protected override void CloseInit()
        {
            base.CloseInit();
        }
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.PlayClickEffect();
            m_MyKey[index] = ((m_MyKey[index]) + 1) % m_MaxKey;
            m_Trans[index].DORotate(new Vector3(0, 0, m_Power), 0.1f, RotateMode.LocalAxisAdd);
            m_LineTrans[index].DOAnchorPosX(m_MyKey[index] * m_LineMoveLength, 0.1f);
            DoCheck();
        }

        public void DoCheck()
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                    return;
            }
            // Correct knobs alone are not enough: without this saved flag the check stops
            // silently, and the next tap checks again.
            if (!DataMgr.IsDo("使用空白磁带")) return;
            m_ParticleGo.SetActive(true);
            DelayStart(3, () =>
            {
                m_ParticleGo.SetActive(false);
                LockOpen();
                DelayStart(0.3f, () =>
                {
                    m_TapeImage.rectTransform.DOAnchorPosY(100, 0.3f);
                });
            });
        }
    }
}
