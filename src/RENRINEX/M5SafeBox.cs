/*
 * Runs a safe dial turned by holding one of two buttons. SafeBoxTouch reports press and release,
 * Update turns m_Trans while a button is held and lights the current dot when the angle is near
 * the expected key, and releasing either button checks that angle. Each correct stop adds an entry
 * and snaps the dial back to zero for the next number, while a wrong stop clears all progress and
 * dots. Once the entries reach m_Key's length, the lock opens.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// 保险箱
    /// </summary>
    public class M5SafeBox : LockBase
    {
        /// <summary>
        /// 变换
        /// </summary>
        public RectTransform m_Trans;
        /// <summary>
        /// 密钥
        /// </summary>
        public int[] m_Key;
        public SafeBoxTouch m_TouchItemLeft;
        public SafeBoxTouch m_TouchItemRight;
        /// <summary>
        /// Only its count matters: it is the index of the key number being dialled, so m_DotImgs
        /// needs at least as many entries as m_Key.
        /// </summary>
        private List<int> m_MyKey;
        private bool updateRoate;
        private bool touchLeft;
        private bool touchRight;
        /// <summary>
        /// Half-width of the accepted window in degrees. A key of 90 accepts a stop strictly
        /// between 70 and 110, read from eulerAngles.z, which lies in 0 to 360.
        /// </summary>
        private float roateScope = 20;
        public Image[] m_DotImgs;
        public Sprite[] m_DotSprs;

        void Awake()
        {
            m_MyKey = new List<int>();
            m_TouchItemLeft.OnTouch = RoateLeftBtnTouch;
            m_TouchItemRight.OnTouch = RoateRightBtnTouch;
        }

        protected override void OpenInit()
        {
            base.OpenInit();
            for (int i = 0; i < m_DotImgs.Length; i++)
            {
                m_DotImgs[i].SetActive(false);
            }
        }

        /// <summary>
        /// Completes any running dial tween first, so a pending return to zero cannot override the
        /// fixed 60 degree open pose.
        /// </summary>
        public override void LockOpen()
        {
            m_Trans.DOComplete(false);
            m_Trans.DORotate(new Vector3(0,0,60), 0);
            base.LockOpen();
        }


        private void RoateLeftBtnTouch(bool touchType)
        {
            // Touches are ignored once m_Value reaches 1.
            if (m_Value >= 1)
            {
                return;
            }
            SoundManager.PlayClickEffect();
            // Shared by both buttons, so releasing either one stops rotation.
            updateRoate = touchType;
            touchLeft = touchType;
            if (touchType == false)
            {
                CheckOpen();
            }
        }

        private void RoateRightBtnTouch(bool touchType)
        {
            if (m_Value >= 1)
            {
                return;
            }
            SoundManager.PlayClickEffect();
            updateRoate = touchType;
            touchRight = touchType;
            if (touchType == false)
            {
                CheckOpen();
            }
        }

        private void CheckOpen()
        {
            Vector3 angle = m_Trans.eulerAngles;
            if (m_Key[m_MyKey.Count] - roateScope < angle.z && m_Key[m_MyKey.Count] + roateScope > angle.z)
            {             
                var image = m_DotImgs[m_MyKey.Count];
                if(image.sprite != m_DotSprs[1])
                {
                    image.sprite = m_DotSprs[1];
                }           
                m_MyKey.Add(1);
            }
            else
            {
                m_MyKey.Clear();
                for (int i = 0; i < m_DotImgs.Length; i++)
                {
                    m_DotImgs[i].sprite = m_DotSprs[0];
                }
            }
            if (m_MyKey.Count == m_Key.Length)
            {
                LockOpen();
            }
            else
            {
                // Every number is dialled starting from zero.
                m_Trans.DORotate(Vector3.zero, 0.1f);
            }
           
        }

        void Update()
        {
            if (updateRoate)
            {
                int myKeyCount = m_MyKey.Count;
                var image = m_DotImgs[myKeyCount];
                Vector3 angle = m_Trans.eulerAngles;
                if (touchLeft)
                {
                    // Lerp clamps its factor to 1. At 60 fps the factor is 150 × 0.0167 ≈ 2.5, so
                    // the dial turns 2 degrees per frame; above 150 fps it turns less, for example
                    // 1 degree at 300 fps.
                    var Increment = Mathf.Lerp(0, 2, 150 * Time.deltaTime);
                    Quaternion cRot = Quaternion.AngleAxis(angle.z + Increment, m_Trans.forward);
                    m_Trans.rotation = cRot;
                }
                else if (touchRight)
                {
                    var Increment = Mathf.Lerp(0, 2, 150 * Time.deltaTime);
                    Quaternion cRot = Quaternion.AngleAxis(angle.z - Increment, m_Trans.forward);
                    m_Trans.rotation = cRot;
                }

                if (m_Key[myKeyCount] - roateScope < angle.z && m_Key[myKeyCount] + roateScope > angle.z)
                {
                    if (image.sprite != m_DotSprs[1])
                    {
                        image.sprite = m_DotSprs[1];
                    }
                }
                else
                {
                    if (image.sprite != m_DotSprs[0])
                    {
                        image.sprite = m_DotSprs[0];
                    }
                }
            }
        }
    }
}
