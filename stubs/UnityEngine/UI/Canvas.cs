// Stand-in for Unity's canvas and layout components (Unity engine, not on this machine): holders of what the code sets.
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        [field: SerializeField] public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        [field: SerializeField] public float alpha { get; set; } = 1f;
        [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        [field: SerializeField] public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        [field: SerializeField] public float matchWidthOrHeight { get; set; }
    }

    /// <summary>Finds the raycast-target graphics of its canvas whose rect holds the point (screen pixels are world units), the top one first.</summary>
    public class GraphicRaycaster : UIBehaviour
    {
        /// <summary>
        /// Unity also orders hits by depth and heeds RectMask2D and other raycast filters; this
        /// stub tests only each rect, with the graphic found later first.
        /// </summary>
        public virtual void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            var hits = new List<RaycastResult>();
            foreach (Graphic g in GetComponentsInChildren<Graphic>())
            {
                if (!g.raycastTarget || !g.isActiveAndEnabled || g.rectTransform == null || !BlocksRaycasts(g.transform)) continue;
                RectTransformUtility.ScreenPointToLocalPointInRectangle(g.rectTransform, eventData.position, null, out Vector2 p);
                Rect r = g.rectTransform.rect;
                if (p.x >= r.xMin && p.x <= r.xMax && p.y >= r.yMin && p.y <= r.yMax) hits.Insert(0, new RaycastResult { gameObject = g.gameObject });
            }
            resultAppendList.AddRange(hits);
        }

        static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent) { CanvasGroup g = t.GetComponent<CanvasGroup>(); if (g != null && g.isActiveAndEnabled && !g.blocksRaycasts) return false; }
            return true;
        }
    }

    public class RectMask2D : UIBehaviour { }
    public class Outline : UIBehaviour { }

    public abstract class LayoutGroup : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [field: SerializeField] public float spacing { get; set; }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        [field: SerializeField] public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        [field: SerializeField] public Vector2 spacing { get; set; }
    }

    public class LayoutElement : UIBehaviour
    {
        [field: SerializeField] public bool ignoreLayout { get; set; }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { MinSize = 1 }
        [field: SerializeField] public FitMode horizontalFit { get; set; }
        [field: SerializeField] public FitMode verticalFit { get; set; }
    }

    /// <summary>Nothing is laid out: sizes stay as the views and the code set them.</summary>
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }

    /// <summary>A text's estimated size, otherwise the rect's own size.</summary>
    public static class LayoutUtility
    {
        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            Text t = rect.GetComponent<Text>();
            if (t != null) return axis == 0 ? t.preferredWidth : t.preferredHeight;
            // Unity returns 0 when the rect has no layout element, not the rect's own size.
            return axis == 0 ? rect.rect.width : rect.rect.height;
        }

        /// <summary>
        /// Unity takes the min size from layout elements, 0 for a Text; this stub returns the
        /// preferred size.
        /// </summary>
        public static float GetMinSize(RectTransform rect, int axis) => GetPreferredSize(rect, axis);
    }
}
