/*
 * Reacts to clicks on its UI object by starting a configured chat or, failing that, showing a top
 * tip. When a saved chat starts and no follow-up tip is set, it turns off the Image's raycast so
 * the object stops catching clicks.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    public class ComponentTipChat : GameBase, IPointerClickHandler
    {
        [Header("是否保存Chat状态")]
        public bool m_IsSave = true;
        [Header("优先执行Chat")]
        public string m_FirstChatId;
        [Header("没有Chat||Chat执行过了 执行Tip")]
        public string m_NextTopTipId;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (string.IsNullOrEmpty(m_FirstChatId) == false)
            {
                // The chat replays on every click when m_IsSave is false. With saving on, it runs
                // only until DataMgr records it as done; after that, clicks fall through to the
                // tip.
                if (DataMgr.IsDo(m_FirstChatId) == false || m_IsSave == false)
                {
                    StartChat1(m_FirstChatId, null, m_IsSave);
                    // With saving off, or when a tip ID is set, the tip shows right after the chat
                    // starts. With saving off and no tip ID, ShowTopTip does nothing and the
                    // raycast stays on.
                    if (m_IsSave && string.IsNullOrEmpty(m_NextTopTipId))
                    {
                        Image img = gameObject.GetComponent<Image>();
                        if (img != null)
                        {
                            img.raycastTarget = false;
                        }
                    }
                    else
                    {
                        ShowTopTip();
                    }
                }
                else
                {
                    ShowTopTip();
                }
            }
            else
            {
                ShowTopTip();
            }
        }

        /// <summary>
        /// An empty tip ID makes every path that ends here a no-op.
        /// </summary>
        private void ShowTopTip()
        {
            if (string.IsNullOrEmpty(m_NextTopTipId) == false)
            {
                UIRoot.Instance.ShowTopID(m_NextTopTipId);
            }
        }
    }
}
