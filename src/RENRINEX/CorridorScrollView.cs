/*
 * Adds a parallax foreground to the corridor scroll view. Init caches the content and its child
 * objects; OnValueChanged moves FgGroup to 1.3 times the content's x. In mission 0 it hides the
 * finger and arrow hints and saves "ShowFingerRt", which M0Corridor checks.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace RENRINEX
{
    public class CorridorScrollView : GameBase
    {
        private ScrollRect scrollRect;
        public RectTransform m_ScrollContent;//ScrollRect.Content
        public RectTransform m_FgGroup;
        private Transform m_Finger;
        private Transform m_Arrow;

        public override void Init()
        {
            //初始化自身
            scrollRect = transform.GetComponent<ScrollRect>();
            m_ScrollContent = scrollRect.content;
            m_FgGroup = transform.Find("Viewport/FgGroup") as RectTransform;
            m_Finger = transform.Find("Viewport/Finger");
            m_Arrow = transform.Find("Viewport/Aworr");
        }

        public void OnValueChanged(Vector2 vec2)
        { 

            if (m_ScrollContent != null)
            {
                float x = m_ScrollContent.anchoredPosition.x;
                // Content x -1000 puts the foreground at -1300.
                m_FgGroup.SetX(x * 1.3f);
            }

            if (GameDataManager.LastMission == 0 && m_Finger != null)
            {
                //关闭手指提示
                m_Finger.gameObject.SetActive(false);
                m_Arrow.gameObject.SetActive(false);

                // Saved on every change while in mission 0, so the hint is not shown again.
                DataMgr.SaveDo("ShowFingerRt");
            }
        }

        public void GetACHE11()
        {
            AchievementMgr.Instance.ShowAchievement("111");
        }
    }
}
