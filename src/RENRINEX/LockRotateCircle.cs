/*
 * Runs a three-ring dot puzzle. FirstKey holds each dot's value, which SetSprite shows as sprite
 * 0, 1 or 2, and trigger 0, 1 or 2 rotates ring 1, 2 or 3 by one step. circleDotN lists a ring's
 * FirstKey indices in ring order and circleDotRotateN lists its dot transforms in the same order;
 * CenterRotateKey rotates the values and CenterRotate rotates the transforms. Rings overlap, so
 * after each rotation the shared slots in the other ring's array are rewritten to the same
 * transforms. Start snapshots the arrays and positions that LockReset restores.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class LockRotateCircle : LockBase
    {

        public Image[] dot;
        public Sprite[] dotSprite;

        public List<int> FirstKey;
        public List<int> ResetKey;
        public List<int> TrueKey;

        public int[] circleDot1;
        public RectTransform[] circleDotRotate1;
        /// <summary>
        /// Start writes one entry per ring 1 dot, so this fixed size bounds that ring at 8 dots;
        /// ring 2 is bounded at 8 and ring 3 at 10 the same way.
        /// </summary>
        private Vector2[] ResetDotRotatePos1 = new Vector2[8];
        public RectTransform[] ResetDotRotate1;

        public int[] circleDot2;
        public RectTransform[] circleDotRotate2;
        public RectTransform[] ResetDotRotate2 = new RectTransform[8];
        private Vector2[] ResetDotRotatePos2 = new Vector2[8];
        public int[] circleDot3;
        public RectTransform[] circleDotRotate3;
        public RectTransform[] ResetDotRotate3 = new RectTransform[10];
        private Vector2[] ResetDotRotatePos3 = new Vector2[10];
        private int LeftNumber;
        private int RightNumber;
        private Vector2 MidPos;

        private bool isComplete = false;

        private RectTransform MidRect;

        private void Start()
        {
            Init();
            SetSprite();

            // Taken before any rotation, while the overlapping slots still point at the same
            // transforms, so LockReset restores that sharing as well.
            for (int i = 0; i < circleDotRotate1.Length; i++)
            {
                ResetDotRotate1[i] = circleDotRotate1[i];
                ResetDotRotatePos1[i] = ResetDotRotate1[i].anchoredPosition;
            }
            for (int i = 0; i < circleDotRotate2.Length; i++)
            {
                ResetDotRotate2[i] = circleDotRotate2[i];
                ResetDotRotatePos2[i] = ResetDotRotate2[i].anchoredPosition;
            }
            for (int i = 0; i < circleDotRotate3.Length; i++)
            {
                ResetDotRotate3[i] = circleDotRotate3[i];
                ResetDotRotatePos3[i] = ResetDotRotate3[i].anchoredPosition;
            }
        }
        public override void Btn_TriggerClick(int index)
        {
            if (!isComplete)
            {
                if (index == 0)
                {
                    CenterRotateKey(circleDot1);
                    CenterRotate(circleDotRotate1);
                    // Ring 1 slots 4 and 0 are ring 3 slots 4 and 3. Copying them keeps ring 3's
                    // array matching the transforms that just moved.
                    circleDotRotate3[4] = circleDotRotate1[4];
                    circleDotRotate3[3] = circleDotRotate1[0];
                }

                else if (index == 1)
                {
                    CenterRotateKey(circleDot2);
                    CenterRotate(circleDotRotate2);
                    circleDotRotate3[9] = circleDotRotate2[0];
                    circleDotRotate3[8] = circleDotRotate2[4];
                }

                else if (index == 2)
                {
                    CenterRotateKey(circleDot3);
                    CenterRotate(circleDotRotate3);
                    // Ring 3 overlaps both other rings, so both arrays get its shared slots back:
                    // slots 3 and 4 go to ring 1, and slots 8 and 9 go to ring 2.
                    circleDotRotate1[0] = circleDotRotate3[3];
                    circleDotRotate1[4] = circleDotRotate3[4];
                    circleDotRotate2[4] = circleDotRotate3[8];
                    circleDotRotate2[0] = circleDotRotate3[9];
                }
            }
            // Checked on every click over FirstKey.Count entries, so TrueKey needs at least that
            // many.
            for (int i = 0; i < FirstKey.Count; i++)
            {
                if (FirstKey[i] != TrueKey[i])
                {
                    return;
                }
            }
            LockOpen();
        }


        /// <summary>
        /// 旋转动画效果
        /// </summary>
        private void CenterRotate(RectTransform[] m_DotPos)
        {
            for (int i = 0; i < m_DotPos.Length; i++) // 先完成正在进行的动画
            {
                // This way each anchoredPosition read below is a dot's final resting place, not a
                // point partway through a tween.
                m_DotPos[i].DOComplete();
            }

            for (int i = 0; i < m_DotPos.Length; i++)
            {
                if (i == 0)
                {
                    // Dot 0's position is saved before it moves so that the last dot can take it,
                    // which closes the ring.
                    MidPos = m_DotPos[i].anchoredPosition;
                    m_DotPos[i].DOLocalMove(m_DotPos[i + 1].anchoredPosition, 0.4f).SetEase(Ease.OutQuart);
                }
                else if (i == m_DotPos.Length - 1)
                {
                    m_DotPos[i].DOLocalMove(MidPos, 0.4f).SetEase(Ease.OutQuart);
                }
                else
                {
                    m_DotPos[i].DOLocalMove(m_DotPos[i + 1].anchoredPosition, 0.4f).SetEase(Ease.OutQuart);
                }
            }

            // The array is then shifted to match: each entry takes the previous one and entry 0
            // takes the old last entry, so index k again names the transform at slot k's position.
            // The loop runs downward so MidRect is filled at the last index before index 0 reads
            // it.
            for (int i = m_DotPos.Length - 1; i >= 0; i--)
            {
                if (i == 0)
                {
                    m_DotPos[i] = MidRect;
                }
                else if (i == m_DotPos.Length - 1)
                {
                    MidRect = m_DotPos[i];
                    m_DotPos[i] = m_DotPos[i - 1];
                }
                else
                {
                    m_DotPos[i] = m_DotPos[i - 1];
                }
            }
        }


        /// <summary>
        /// 旋转的值效果
        /// </summary>
        private void CenterRotateKey(int[] hexagonDot)
        {
            // Rotates the values by one along the ring. Values a, b, c at the ring's indices
            // become c, a, b.
            int MidNumber = 0;
            // Runs from the last index down, so each value is copied before it is overwritten,
            // with MidNumber holding the last value until index 0 receives it.
            for (int i = hexagonDot.Length - 1; i >= 0; i--)
            {
                if (i == hexagonDot.Length - 1)
                {
                    MidNumber = FirstKey[hexagonDot[i]];
                    FirstKey[hexagonDot[i]] = FirstKey[hexagonDot[(i - 1)]];
                }
                else if (i == 0)
                {
                    FirstKey[hexagonDot[i]] = MidNumber;
                }
                else
                {
                    FirstKey[hexagonDot[i]] = FirstKey[hexagonDot[(i - 1)]];
                }
            }
        }

        public override void LockReset()
        {
            // 重置关卡
            for (int i = 0; i < dot.Length; i++)
            {
                // Only the first dot.Length values are restored, so ResetKey needs at least that
                // many.
                FirstKey[i] = ResetKey[i];
            }
            SetSprite();
            Debug.Log("重置");

            for (int i = 0; i < circleDotRotate1.Length; i++)
            {
                circleDotRotate1[i] = ResetDotRotate1[i];
                circleDotRotate1[i].anchoredPosition = ResetDotRotatePos1[i];
            }
            for (int i = 0; i < circleDotRotate2.Length; i++)
            {
                circleDotRotate2[i] = ResetDotRotate2[i];
                circleDotRotate2[i].anchoredPosition = ResetDotRotatePos2[i];
            }
            for (int i = 0; i < circleDotRotate3.Length; i++)
            {
                circleDotRotate3[i] = ResetDotRotate3[i];
                circleDotRotate3[i].anchoredPosition = ResetDotRotatePos3[i];
            }
        }

        private void SetSprite()
        {
            for (int i = 0; i < dot.Length; i++)
            {
                // Values other than 0, 1 or 2 leave the dot's sprite as it was.
                if (FirstKey[i] == 0)
                {
                    dot[i].sprite = dotSprite[0];
                }
                else if (FirstKey[i] == 1)
                {
                    dot[i].sprite = dotSprite[1];
                }
                else if (FirstKey[i] == 2)
                {
                    dot[i].sprite = dotSprite[2];
                }
            }
        }
    }
}
