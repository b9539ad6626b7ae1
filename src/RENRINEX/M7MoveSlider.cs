/*
 * Moves m_image with a scrollbar. The first time the value passes the middle while chat 8024 isn't
 * recorded, it starts that chat and saves the answer. On the last item, the panel closes and the
 * end puzzle is set either normally or by the role's death.
 */
using UnityEngine;

using UnityEngine.UI;
using DG.Tweening;

namespace RENRINEX
{
    public class M7MoveSlider : GameBase
    {
        public MPanelBase m_PanelBase;
        public EndPuzzle1 m_EndPuzzle1;
        public RectTransform m_image;
        public int m_minX, m_maxX;
        bool isChating;

        public void ScrollbarChange(Scrollbar bar)
        {
            if (isChating)
            { return; }

            // x runs linearly from m_minX at 0 to m_maxX at 1 with y held at 102; e.g. -200 and
            // 200 at value 0.5 give x 0.
            m_image.anchoredPosition = new Vector2(m_minX - (m_minX - m_maxX) * bar.value, 102);
            if (bar.value > 0.48f && bar.value < 0.99f && !DataMgr.IsDo("8024"))
            {
                isChating = true;
                bool isDie = false;
                StartChat("8024", (chatItem) =>
                {
                    if (chatItem.AnswerID == "L_7009")
                    {
                        SaveDo("ChatL_7009");
                    }
                    else if (chatItem.AnswerID == "L_7010")
                    {
                        isDie = true;
                        SaveDo("ChatL_7010");
                    }
                    if (chatItem.IsLast)
                    {
                        if (isDie)
                        {
                            //对话结束，死亡
                            m_PanelBase.Btn_Close();
                            m_EndPuzzle1.OnSetEndPuzzleByRoleDie();
                        }
                        else
                        {
                            m_PanelBase.Btn_Close();
                            m_EndPuzzle1.OnSetEndPuzzle();
                        }
                    }


                    // Cleared after every chat item, not just the last.
                    isChating = false;
                }, true);
            }

        }
    }
}
