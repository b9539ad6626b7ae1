/*
 * Timing lock on a spinning needle. Once a direction is picked, Update turns m_RoateRt every
 * frame. Each Btn_Check press scores a hit if the angle is within 25 degrees of the next target in
 * m_Key. Hits light dots, and a miss stops the needle and clears progress. Hitting every target
 * opens the lock.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M3ECGLock : LockBase
    {
        /// <summary>
        /// Half-width of each target window in degrees: a key of 90 accepts angles strictly between
        /// 65 and 115.
        /// </summary>
        float roateScope = 25;
        public RectTransform m_RoateRt;
        public RectTransform m_DirRt;
        public float[] m_Key;
        List<int> m_MyKey = new List<int>();
        public Image m_ECGImage;
        public Sprite[] m_ECGSprs;
        public Sprite[] m_SprDots;
        public Image[] m_Dots;
        public Animator m_Animator;
        /// <summary>
        /// 0 means stopped, and 1 and -1 are the two spin directions. Update turns the needle only
        /// while this is nonzero.
        /// </summary>
        int roateDir;
        public void Btn_RoateDir()
        {
            // An m_Value of 1 or more means solved, so the direction toggle is ignored.
            if (m_Value >= 1)
            {
                return;
            }
            if (roateDir == 1)
            {
                roateDir = -1;
                m_DirRt.DOAnchorPosX(-56, 0.5f);
            }
            else
            {
                roateDir = 1;
                m_DirRt.DOAnchorPosX(56, 0.5f);
            }


        }
        public void Btn_Check()
        {
            if (m_Value >= 1 || roateDir == 0)
                return;
            // The hit count so far is also the index of the target being tested.
            int index = m_MyKey.Count;
            Quaternion rotation = m_RoateRt.rotation;
            Vector3 euler = rotation.eulerAngles;
            if (m_Key[index] - roateScope < euler.z && (m_Key[index] + roateScope) > euler.z)
            {
                m_MyKey.Add(1);
                m_Dots[index].sprite = m_SprDots[1];
            }
            else
            {
                // Touch stays blocked until the dots' blink callbacks run and turn it back on.
                CanTouch = false;
                roateDir = 0;
                m_DirRt.DOAnchorPosX(0, 0.3f);
                for (int i = 0; i < m_Dots.Length; i++)
                {
                    m_Dots[i].RunBlink(1.5f, 6, () =>
                    {
                        CanTouch = true;
                    });
                }
                for (int i = 0; i < m_Dots.Length; i++)
                {
                    m_Dots[i].sprite = m_SprDots[0];
                }
                m_MyKey.Clear();
            }

            if (m_MyKey.Count == m_Key.Length)
            {
                LockOpen();
                roateDir = 0;
                m_Animator.speed = 0;
            }
            else
            {
                // Runs after both a hit and a miss, so every attempt restarts from 0 degrees.
                m_RoateRt.DORotate(Vector3.zero, 0.1f);
            }
        }

        void Update()
        {
            if (roateDir != 0)
            {
                int newValue = m_MyKey.Count;
                float speedRate = 200;
                // Speed grows with progress. Lerp clamps its factor at 1, and 200*deltaTime
                // reaches 1 once frames take 5 ms or more. At 60 fps the needle therefore moves
                // 1.2 degrees per frame with no hits and 3.2 with two hits.
                float newvalue = 1.2f + newValue;
                var quatern = m_RoateRt.rotation;
                var euler = quatern.eulerAngles;
                float pValue = Mathf.Lerp(0, newvalue, speedRate * Time.deltaTime);
                if (roateDir == 1)
                {
                    Quaternion qua = Quaternion.AngleAxis(euler.z + pValue, m_RoateRt.forward);
                    m_RoateRt.rotation = qua;
                }
                else if (roateDir == -1)
                {
                    Quaternion qua = Quaternion.AngleAxis(euler.z - pValue, m_RoateRt.forward);
                    m_RoateRt.rotation = qua;
                }
                // Uses the angle read before this frame's turn and the same window test as
                // Btn_Check. The sprite and a 3x animator speed therefore mark when a press would
                // score.
                if (m_Key[newValue] - roateScope < euler.z && (m_Key[newValue] + roateScope) > euler.z)
                {
                    if (m_ECGImage.sprite != m_ECGSprs[1])
                    {
                        m_ECGImage.sprite = m_ECGSprs[1];
                        m_Animator.speed = 3;
                    }
                }
                else
                {
                    if (m_ECGImage.sprite != m_ECGSprs[0])
                    {
                        m_ECGImage.sprite = m_ECGSprs[0];
                        m_Animator.speed = 1;
                    }
                }
            }
        }
    }
}
