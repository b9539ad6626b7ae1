/*
 * Reads the size a ContentSizeFitter would give its RectTransform without waiting for the next
 * layout pass. GetPreferredSize forces an immediate layout rebuild, then asks LayoutUtility for
 * each axis according to that axis's fit mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    // 容器尺寸立即适配
    [RequireComponent(typeof(ContentSizeFitter))]
    public class ContentImmediate : MonoBehaviour
    {

        private RectTransform m_RectTransform;
        /// <summary>
        /// Both components are looked up once and then cached. RequireComponent keeps a
        /// ContentSizeFitter present on the object.
        /// </summary>
        private RectTransform rectTransform
        {
            get
            {
                if (m_RectTransform == null)
                {
                    m_RectTransform = this.GetComponent<RectTransform>();
                }
                return m_RectTransform;
            }
        }

        private ContentSizeFitter m_ContentSizeFitter;
        private ContentSizeFitter contentSizeFitter
        {
            get
            {
                if (m_ContentSizeFitter == null)
                {
                    m_ContentSizeFitter = this.GetComponent<ContentSizeFitter>();
                }
                return m_ContentSizeFitter;
            }
        }

        public Vector2 GetPreferredSize()
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(rectTransform);

            return new Vector2(HandleSelfFittingAlongAxis(0), HandleSelfFittingAlongAxis(1));
        }

        private float HandleSelfFittingAlongAxis(int axis)
        {
            // Axis 0 is horizontal and 1 is vertical. MinSize returns the minimum size; any other
            // mode, Unconstrained included, returns the preferred size.
            ContentSizeFitter.FitMode fitting = (axis == 0 ? contentSizeFitter.horizontalFit : contentSizeFitter.verticalFit);
            if (fitting == ContentSizeFitter.FitMode.MinSize)
            {
                return LayoutUtility.GetMinSize(rectTransform, axis);
            }
            else
            {
                return LayoutUtility.GetPreferredSize(rectTransform, axis);
            }
        }
    }
}
