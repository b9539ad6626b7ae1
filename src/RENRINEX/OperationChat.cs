using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// Click spot that optionally plays a chat and then completes, with its bag changes.
    /// </summary>
    public class OperationChat : OperationItem, IPointerClickHandler
    {
        public string m_ChatID;

        public override void OnPointerClick(PointerEventData eventData)
        {
            if (!IsNeedItemSelect())
            {
                return;
            }

            if (!string.IsNullOrEmpty(m_ChatID))
            {
                Window_Chat.StartChat(m_ChatID, c => { OperationOk(Bag); });
            }
            else
            {
                OperationOk(Bag);
            }
        }

        /// <summary>
        /// The bag changes are CompleteEnd's, through GetDeleteItem.
        /// </summary>
        private void OperationOk(Window_Bag Bag)
        {
            CompleteTween();
            // Saved after CompleteTween starts. Any synchronous callbacks in that chain already
            // saved 1 through CompleteEnd.
            m_Value = 1;
        }
    }
}
