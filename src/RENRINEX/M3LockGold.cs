/*
 * Coin-scale lock built from two groups of M3GetSetGold children, each of which calls Check after
 * a coin is placed. It opens when the two designated slots on each side hold coins and no other
 * slot does. The two halves then slide apart and clicks on the children are switched off. A lock
 * already solved in saved data jumps straight to the open pose.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace RENRINEX
{
    public class M3LockGold : LockBase
    {
        public RectTransform m_LeftRt;
        public RectTransform m_RightRt;
        protected Sequence m_Tweener;

        public override void Init()
        {
            base.Init();
            InitSequence();
            // Complete() jumps the paused slide tween to its end, so a solved lock shows its
            // halves apart with no animation.
            if (DataMgr.IsDo(m_OpreationName))
            {
                m_Tweener.Complete();
                for (int i = 0; i < m_LeftRt.childCount; i++)
                {
                    m_LeftRt.GetChild(i).GetComponent<Image>().raycastTarget = false;
                }
                for (int i = 0; i < m_RightRt.childCount; i++)
                {
                    m_RightRt.GetChild(i).GetComponent<Image>().raycastTarget = false;
                }
                // Returning here skips wiring OnClickCall, so a solved lock never runs Check.
                return;
            }
            for (int i = 0; i < m_LeftRt.childCount; i++)
            {
                m_LeftRt.GetChild(i).GetComponent<M3GetSetGold>().OnClickCall = Check;
            }
            for (int i = 0; i < m_RightRt.childCount; i++)
            {
                m_RightRt.GetChild(i).GetComponent<M3GetSetGold>().OnClickCall = Check;
            }
        }

        void Check()
        {
            int leftCount = 0;
            bool leftWrong = false;
            for (int i = 0; i < m_LeftRt.childCount; i++)
            {
                M3GetSetGold gold = m_LeftRt.GetChild(i).GetComponent<M3GetSetGold>();
                // The right left-side slots are Left_1 and Left_9. A coin in any other left slot
                // marks the side wrong.
                if (gold.m_OperationName == "Left_1" || gold.m_OperationName == "Left_9")
                {
                    if (gold.m_Value >= 1)
                        leftCount++;
                }
                else if (gold.m_Value >= 1)
                {
                    leftWrong = true;
                }
            }
            int rightCount = 0;
            bool rightWrong = false;
            for (int i = 0; i < m_RightRt.childCount; i++)
            {
                M3GetSetGold gold = m_RightRt.GetChild(i).GetComponent<M3GetSetGold>();
                if (gold.m_OperationName == "Right_5" || gold.m_OperationName == "Right_11")
                {
                    if (gold.m_Value >= 1)
                        rightCount++;
                }
                else if (gold.m_Value >= 1)
                {
                    rightWrong = true;
                }
            }
            // Example: coins on Left_1, Left_9, Right_5 and Right_11 only give counts of 2 and 2
            // with no wrong flags, and the lock opens. One more coin in any other slot sets a
            // wrong flag and blocks it.
            if (leftCount == 2 && rightCount == 2 && !rightWrong && !leftWrong)
            {
                LockOpen();
                m_Tweener.PlayForward();
                for (int i = 0; i < m_LeftRt.childCount; i++)
                {
                    m_LeftRt.GetChild(i).GetComponent<Image>().raycastTarget = false;
                }
                for (int i = 0; i < m_RightRt.childCount; i++)
                {
                    m_RightRt.GetChild(i).GetComponent<Image>().raycastTarget = false;
                }
            }
        }

        public void InitSequence()
        {
            // Auto-kill is off and the sequence starts paused, so it survives to be played forward
            // or completed later. Both halves move 440 units outward together over half a second.
            m_Tweener = DOTween.Sequence().SetAutoKill(false).Pause();
            Tween leftTween = m_LeftRt.DOAnchorPosX(-440, 0.5f);
            m_Tweener.Insert(0, leftTween);
            Tween rightTween = m_RightRt.DOAnchorPosX(440, 0.5f);
            m_Tweener.Insert(0, rightTween);
        }
    }
}
