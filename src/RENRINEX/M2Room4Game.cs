/*
 * Dodge game in which the player holds left or right buttons to move a small ball across while a
 * big ball bounces on its own. Reaching the right edge wins and reports 3 minus the failure count.
 * When the small ball's trigger fires, a failure is counted, the big ball is reset, and the player
 * gets a retry dialog or, on the third failure, a score of 0. The caller's callback is set through
 * Open and kept across restarts, because Open without a callback leaves it unchanged.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M2Room4Game : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
    {
        public Image m_BallBig;

        public Image m_BallSmall;

        int moveState;  //0 不动  1左 2右

        /// <summary>
        /// Horizontal limits for the small ball: it starts at minx and wins once it passes maxx.
        /// </summary>
        float minx = -381;
        float maxx = 230;

        float smooth = 100;

        Action<int> m_CallBack;

        /// <summary>
        /// Failure count; Open does not reset it, so it accumulates across retries.
        /// </summary>
        int restartCount;

        /// <summary>
        /// Gates pointer input; cleared on failure and set again by Open.
        /// </summary>
        bool isStart;



        /// <summary>
        /// Start wires the failure handler, then calls Open with no callback, which keeps any
        /// callback already set by an earlier Open.
        /// </summary>
        void Start()
        {
            isStart = true;
            //如果小过 失败重开
            m_BallSmall.GetComponent<M2Room4GameItem>().OnTrigger = () => {
                //碰撞了就 失败 大球重置
                Debug.Log("失败");
                m_BallBig.GetComponent<M2Room4GameItem1>().ResetPos();
                m_BallBig.GetComponent<M2Room4GameItem1>().isStart = false;
                restartCount++;
                isStart = false;
                moveState = 0;
               
                // Example: the third failure (count 3) reports 0 immediately, with no dialog.
                if (restartCount >= 3)
                {
                    if (m_CallBack != null)
                        m_CallBack(0);
                }
                else {
                    //在打开
                    var view = Window_CW.OpenWindow();
                    view.IsClickMaskClose = false;
                    view.OpenCWYesNo();
                    view.m_CWTitleText.text = LanguageManager.GetText("126");
                    view.m_CWContent.text = LanguageManager.GetText("New28");
                    view.m_CWYesText.text = LanguageManager.GetText("210");
                    view.m_CWNoText.text = LanguageManager.GetText("203");
                    //确认
                    view.m_YesCallback = () => {
                        Open();
                    };
                    //取消
                    view.m_CancelCallback = () => {
                        //关闭
                        if (m_CallBack != null)
                            m_CallBack(0);
                    };
                }
                
            };
            Open();
        }

        public void Open(Action<int> callBack = null) {
            if (callBack != null)
            {
                m_CallBack = callBack;
            }
            gameObject.SetActive(true);
            m_BallBig.GetComponent<M2Room4GameItem1>().isStart = true;
            isStart = true;
            m_BallSmall.rectTransform.anchoredPosition = new Vector2(minx, 0);
        }

        public void OnPointerDown(PointerEventData peData)
        {
            if (!isStart)
                return;
            // Only the press sets the direction, and it holds until the pointer is released.
            this.PointerDownEvent(peData, ExecuteEvents.pointerClickHandler);
        }

        public void OnPointerUp(PointerEventData peData) {
            moveState = 0;
        }


        void PointerDownEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function) where T : IEventSystemHandler
        {
            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, results);
            // The direction comes from the name of the object under the pointer; any other name
            // leaves moveState unchanged.
            GameObject dicItem = data.pointerCurrentRaycast.gameObject;
            
            if (dicItem.name == "LeftDir")
            {
                moveState = 1;
            }
            else if (dicItem.name == "RightDir")
            {
                moveState = 2;
            }

        }

        /// <summary>
        /// Moves the small ball 5 units per physics step while a direction is held.
        /// </summary>
        void FixedUpdate()
        {
            if (moveState == 1)
            {
                //左移
                Vector2 a = m_BallSmall.rectTransform.anchoredPosition - new Vector2(5, 0);
                // A step that would pass minx is refused, so the ball can stop up to 5 units
                // short; e.g. from -378, -383 < -381 is refused.
                if (a.x < minx)
                    return;
                m_BallSmall.rectTransform.anchoredPosition = a;
            }
            else if (moveState == 2)
            {
                //右移
                Vector2 a = m_BallSmall.rectTransform.anchoredPosition + new Vector2(5, 0);
                m_BallSmall.rectTransform.anchoredPosition = a;
                // Unlike the left limit, the move is applied first; e.g. 228 -> 233 > 230 wins,
                // and moveState 0 stops further steps.
                if (a.x > maxx)
                {
                    moveState = 0;
                    Debug.Log("胜利");
                   
                    if (m_CallBack != null)
                    {
                        // Example: winning after one failure reports 3 - 1 = 2; the floor keeps
                        // the score from going below 0.
                        var num = 3 - restartCount;
                        if (num <= 0)
                            num = 0;
                        m_CallBack(num);
                    }
                }
            }
        }
    }
}
