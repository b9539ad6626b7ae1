/*
 * A full-screen tutorial mask that lets input through only inside a circle. InitClick sets the
 * circle through the material's _Center and shrinks _Silder from 1136 to the radius over 0.5 s,
 * then moves the finger marker. In mode 0, a click inside the circle is forwarded to the first
 * object beneath whose GuideStep lists this guide's name. In mode 1, a drag that starts inside the
 * circle is forwarded to a ScrollRect beneath. Either success calls Complete, which hides the mask
 * and runs the finish callback. Init must run before InitClick, since it caches the material and
 * RectTransform.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace RENRINEX
{
    public class Guide : MonoBehaviour, IPointerClickHandler, IDragHandler, IEndDragHandler, IBeginDragHandler
    {
        public RectTransform m_FingerRt;

        /// <summary>
        /// The circle center and radius used until InitClick sets them, in the mask's local space.
        /// </summary>
        private Vector2 m_TargetPos = new Vector2(65, 0);
        private float m_TargetRadius = 100;
        private RectTransform m_Trans;
        private Material m_Material;

        private string m_OperationName;
        private Action m_FinishCallBack;
        /// <summary>
        /// 0 accepts clicks and 1 accepts drags; any other value blocks both.
        /// </summary>
        private int m_GuideType;
        private ScrollRect m_Scroll;

        private string m_GuideName;

        public void Init()
        {
            m_Material = GetComponent<Image>().material; 
            m_Trans = GetComponent<RectTransform>(); 
            // Stretches the mask over the full screen so it intercepts all input outside the
            // circle.
            m_Trans.sizeDelta = UIRoot.Instance.m_FullScreenSize;
        }
        
        public void InitClick(Vector2 Pos, float Radius, string GuideName, Action FinishCallBack = null, int GuideType = 0)
        {
            GetComponent<Image>().enabled = true;
            // The last sibling draws on top and is hit first by raycasts among its siblings.
            transform.SetAsLastSibling();

            m_GuideName = GuideName;
            m_OperationName = GuideName;
            
            m_TargetPos = Pos;
            m_TargetRadius = Radius;
            m_Material.SetVector("_Center", Pos);
            m_Material.SetFloat("_Silder", 1136);

            m_Material.DOFloat(Radius, "_Silder", 0.5f);

            m_GuideType = GuideType;
            m_FinishCallBack = FinishCallBack;
            gameObject.SetActive(true);

            // The finger goes to the circle center offset by (10,10); for example, Pos (65,0)
            // moves it to (75,10).
            var Finger = Pos + new Vector2(10, 10);
            m_FingerRt.DOAnchorPos(Finger, 0.4f).SetEase(Ease.Linear);
        }
        
        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_GuideType != 0)
                return;
            
            if (ChargeEventIn(eventData.position))
            {
                PassClickEvent<IPointerClickHandler>(eventData,
                                                     ExecuteEvents.pointerClickHandler);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (m_GuideType != 1)
                return;

            if (ChargeEventIn(eventData.position))
            {
                List<RaycastResult> list = new List<RaycastResult>();
                EventSystem.current.RaycastAll(eventData, list);
                // Assumes the second raycast hit is the scrollable object under the mask; with
                // fewer than two hits there is nothing to forward to.
                if (list.Count < 2)
                    return;
                m_Scroll = list[1].gameObject.GetComponent<ScrollRect>();
                if (m_Scroll == null)
                    return;
                m_Scroll.OnInitializePotentialDrag(eventData);
                m_Scroll.OnBeginDrag(eventData);
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_GuideType != 1)
                return;

            // Drags are forwarded only when OnBeginDrag found a ScrollRect.
            if (m_Scroll != null)
            {
                m_Scroll.OnDrag(eventData);
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (m_GuideType != 1)
                return;

            // The guide completes at the end of any forwarded drag, whatever its distance.
            if (m_Scroll != null)
            {
                m_Scroll.OnEndDrag(eventData);
                m_Scroll = null;
                Complete();
            }
        }


        /// <summary>
        /// Maps the screen point into the mask's local space with Camera.main, then tests the
        /// distance. With the default center (65,0) and radius 100, local point (120,40) is about
        /// 68 away, so it is inside. The method returns false if the point cannot be mapped onto
        /// the rect's plane.
        /// </summary>
        public bool ChargeEventIn(Vector2 Pos)
        {
            Vector2 ignorePos;
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_Trans,
                                                                 Pos,
                                                                 Camera.main,
                                                                 out ignorePos))
            {
                if (Vector2.Distance(ignorePos, m_TargetPos) <= m_TargetRadius)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Skips the object the pointer currently hits, usually this mask, and forwards only to the
        /// first hit whose GuideStep lists m_GuideName. Complete runs before forwarding, so the
        /// mask is hidden and the callback has run before the target reacts. If nothing matches,
        /// the event is swallowed and the guide stays up.
        /// </summary>
        public void PassClickEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
            where T : IEventSystemHandler
        {
            List<RaycastResult> list = new List<RaycastResult>();
            EventSystem.current.RaycastAll(data, list);
            GameObject currentRaycastGo = data.pointerCurrentRaycast.gameObject;
            for (int i = 0; i < list.Count; i++)
            {
                if (currentRaycastGo != list[i].gameObject)
                {
                    GuideStep gs =list[i].gameObject.GetComponent<GuideStep>();
                    if (gs != null)
                    {
                        string operatonName = m_GuideName;
                        if (gs.IsHaveStep(operatonName))
                        {
                            Complete();
                            ExecuteEvents.Execute(list[i].gameObject, data, function);
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The mask is hidden before the callback runs, so the callback can start the next guide
        /// with InitClick, which reactivates it.
        /// </summary>
        public void Complete()
        {
            gameObject.SetActive(false);
            if (m_FinishCallBack != null)
            {
                m_FinishCallBack();
            }
        }
    }
}
