using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// Paged scroller over the horizontal ScrollRect on the same object: each child of its content
    /// is one page as wide as the ScrollRect. A drag, NextPage or PrePage moves the content to one
    /// page and SotpMoveCall gets that page's index when the move stops.
    /// </summary>
    public class PageView : MonoBehaviour, IEndDragHandler
    {
        public Action<int> SotpMoveCall;
        private int m_Index;

        /// <summary>
        /// Puts the content on the page shown last, at once and without a callback.
        /// </summary>
        public void ShowPageView()
        {
            ScrollRect scrollRect = GetComponent<ScrollRect>();
            m_Index = Mathf.Clamp(m_Index, 0, scrollRect.content.childCount - 1);
            scrollRect.content.anchoredPosition = new Vector2(-m_Index * PageWidth(), scrollRect.content.anchoredPosition.y);
        }

        public void NextPage()
        {
            MoveTo(m_Index + 1);
        }

        public void PrePage()
        {
            MoveTo(m_Index - 1);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            MoveTo(Mathf.RoundToInt(-GetComponent<ScrollRect>().content.anchoredPosition.x / PageWidth()));
        }

        float PageWidth()
        {
            return ((RectTransform)transform).rect.width;
        }

        void MoveTo(int index)
        {
            RectTransform content = GetComponent<ScrollRect>().content;
            m_Index = Mathf.Clamp(index, 0, content.childCount - 1);
            content.DOKill();
            content.DOAnchorPosX(-m_Index * PageWidth(), 0.3f).OnComplete(() =>
            {
                if (SotpMoveCall != null)
                {
                    SotpMoveCall(m_Index);
                }
            });
        }
    }
}
