/*
 * Makes a UI element draggable inside its parent. Init caches the element, its parent
 * RectTransform and the canvas camera. OnBeginDrag records the offset between the pointer, in
 * parent-local space, and the element's anchored position. OnDrag places the element at the
 * pointer plus that offset, clamped per axis to m_Min..m_Max. The handlers are virtual so
 * subclasses can extend them; OnEndDrag is an empty hook.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    [RequireComponent(typeof(Image))]
    public class DragBase : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public RectTransform m_trans { get; protected set; }
        public RectTransform m_parent { get; protected set; }
        /// <summary>
        /// The ±9999 defaults leave the clamp effectively unbounded unless they are set.
        /// </summary>
        public Vector2 m_Max = new Vector2(9999f, 9999f);
        public Vector2 m_Min = new Vector2(-9999f, -9999f);

        protected Camera m_camera;
        protected Vector2 m_NowPos;
        protected Vector2 m_Offset;

        bool m_Init = false;

        /// <summary>
        /// m_Init lets Init be called before Awake without running twice.
        /// </summary>
        void Awake()
        {
            if (m_Init)
                return;

            Init();
        }

        public virtual void Init()
        {
            m_trans = this.transform as RectTransform;
            // Requires a parent; positions are computed in the parent's local space.
            m_parent = m_trans.parent.transform as RectTransform;
            m_camera = UIRoot.Instance.m_Canvas.worldCamera;
            m_Init = true;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            Vector2 vec;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position, m_camera, out vec);
            // Example: an element at (100,50) grabbed at local point (90,40) gives an offset of
            // (10,10), so the element does not jump to put its pivot under the pointer.
            m_Offset = m_trans.anchoredPosition - vec;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(m_parent, eventData.position, m_camera,
                                                                    out m_NowPos);
            m_NowPos += m_Offset;
            // The clamp applies to the element's anchored position after the offset is added, not
            // to the pointer.
            m_NowPos.x = Mathf.Clamp(m_NowPos.x, m_Min.x, m_Max.x);
            m_NowPos.y = Mathf.Clamp(m_NowPos.y, m_Min.y, m_Max.y);
            m_trans.anchoredPosition = m_NowPos;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }
    }
}
