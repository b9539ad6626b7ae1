// Stand-in for UnityEngine.UI's selectables (Unity engine, not on this machine): Button, Scrollbar, InputField, ScrollRect.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unity also returns false when a parent CanvasGroup has interactable off; this stub reads
    /// only the field.
    /// </summary>
    public class Selectable : UIBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;
        public virtual bool IsInteractable() => interactable;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !IsInteractable()) return;
            onClick.Invoke();
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] float m_Value;
        [SerializeField] float m_Size = 0.2f;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();
        public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [field: SerializeField] public string text { get; set; } = "";
    }

    /// <summary>Drags move the content by the pointer's delta along the enabled axes; no inertia or clamping.</summary>
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Elastic = 1, Clamped }

        [field: SerializeField] public RectTransform content { get; set; }
        [field: SerializeField] public bool horizontal { get; set; } = true;
        [field: SerializeField] public bool vertical { get; set; } = true;
        [field: SerializeField] public MovementType movementType { get; set; } = MovementType.Elastic;

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            // Unity also ignores drags by any button but the left; this stub moves the content for
            // every button.
            if (content == null || !IsActive()) return;
            content.anchoredPosition += new Vector2(horizontal ? eventData.delta.x : 0, vertical ? eventData.delta.y : 0);
        }
    }
}
