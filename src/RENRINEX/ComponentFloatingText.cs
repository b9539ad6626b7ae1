/*
 * Clicking this element shows the text entry m_TextId through UIRoot's top message display.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RENRINEX {
    /// <summary>
    /// 点击浮窗显示.
    /// </summary>
    public class ComponentFloatingText : MonoBehaviour, IPointerClickHandler {
        public string m_TextId;

        public void OnPointerClick(PointerEventData eventData) {
            UIRoot.Instance.ShowTopID(m_TextId);
        }
    }
}
