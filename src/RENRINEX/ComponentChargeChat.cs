/*
 * Clicking this UI element starts the chat paragraph m_ParagraphId with no completion callback,
 * passing m_IsSave, which defaults to true.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    /// <summary>
    /// 个性组件 - 对话触发
    /// </summary>
    public class ComponentChargeChat : MonoBehaviour, IPointerClickHandler
    {
        public string m_ParagraphId;

        public bool m_IsSave = true;

        public void OnPointerClick(PointerEventData eventData)
        {
            Window_Chat.StartChat(m_ParagraphId, null, m_IsSave);
        }
    }
}
