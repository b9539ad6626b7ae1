/*
 * Shows a loading overlay that fades in over 0.5 seconds, then fills a progress bar across a fixed
 * 3-second countdown. Near the end it runs the Begin callback once, then fades out over 0.3
 * seconds and runs the End callback. Child objects are looked up in Start, so ShowLoading must
 * come after it. The overlay blocks raycasts from the ShowLoading call until the fade-out
 * completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RENRINEX
{
    public class GameLoading : MonoBehaviour
    {
        public static GameLoading Instance { get; private set; }

        private float m_TotalLoadingTime = 3;

        public Image m_Car;
        private CanvasGroup m_CanvasGroup;
        private ProgressBar m_ProgressBar;
        private Text m_TextPoint;
        private float m_NowLoadingTime;

        private bool m_IsLoading;

        private Action m_BeginCall;
        private Action m_EndCall;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            m_CanvasGroup = gameObject.GetComponent<CanvasGroup>();
            m_ProgressBar = transform.Find("ProgressBar").gameObject.GetComponent<ProgressBar>();
            m_TextPoint = transform.Find("Text").gameObject.GetComponent<Text>();
        }

        public void ShowLoading(Action Begin, Action End)
        {
            m_ProgressBar.Value = 0;
            m_BeginCall = Begin;
            m_EndCall = End;
            m_CanvasGroup.blocksRaycasts = true;
            string[] StrList = new string[] { "Tips1001", "Tips1002","Tips1003","Tips1004","Tips1005"};
            // Random.Range with int bounds excludes the upper bound, so this picks one of the five
            // tip keys.
            int num = UnityEngine.Random.Range(0, 5);
            m_TextPoint.SetText(StrList[num]);
            m_CanvasGroup.DOFade(1, 0.5f).OnComplete(() =>
            {
                m_IsLoading = true;
                m_NowLoadingTime = m_TotalLoadingTime;
                m_ProgressBar.SetActive(true);
            });
           
        }
		
		// Update is called once per frame
		void Update () {
            if (m_IsLoading)
            {
                if (m_NowLoadingTime > 0)
                {
                    m_NowLoadingTime -= Time.deltaTime;
                    // Begin fires once the remaining time drops below 15% of the total. With 3
                    // seconds that means under 0.45 seconds left, about 2.55 seconds in. Nulling
                    // it stops it firing again.
                    if (m_NowLoadingTime < m_TotalLoadingTime * 0.15f)
                    {
                        if (m_BeginCall != null)
                        {
                            m_BeginCall();
                            m_BeginCall = null;
                        }
                    }
                }
                // Clamping to exactly zero lets the equality check below end the loading on the
                // frame that time runs out.
                if (m_NowLoadingTime < 0)
                {
                    m_NowLoadingTime = 0;
                }
                if (m_NowLoadingTime == 0)
                {
                    m_IsLoading = false;
                    HideLoading();
                }

                    // For example, 1.5 of 3 seconds left gives a progress value of 0.5.
                    m_ProgressBar.Value = 1 - (m_NowLoadingTime / m_TotalLoadingTime);

                
            }
        }

        private void UpdateCar()
        {
            // Maps progress from 0 to 1 onto x from -200 to 200, so at 0.5 the car sits at x 0.
            m_Car.rectTransform.anchoredPosition = new Vector2((m_ProgressBar.Value * 400) - 200, 33.1997f);
        }

        private void HideLoading()
        {
            m_CanvasGroup.DOFade(0, 0.3f).OnComplete(() =>
            {
                m_CanvasGroup.blocksRaycasts = false;
                if (m_EndCall != null)
                {
                    m_EndCall();
                    m_EndCall = null;
                }
            });
            
        }
    }
}
