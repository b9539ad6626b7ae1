/*
 * Corridor room holding a viewport and scrollable content, with a helper that tweens the content
 * so that a given child ends up centred horizontally.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M2Corridor : CorridorBase
    {
        public RectTransform viewPointTransform;
        public RectTransform contentTransform;

        public override void Init()
        {
            base.Init();
        }

        public override void Open()
        {
            base.Open();
           
        }


        void CenterToSelected(GameObject selected)
        {
            RectTransform item = selected.GetComponent<RectTransform>();
            Vector3 itemCenterPos = item.anchoredPosition;
            Debug.Log("Item Center Pos: " + itemCenterPos + "x" + viewPointTransform.sizeDelta.x);
            //描点位置减去中心位置 移动到中心显示
            contentTransform.DOAnchorPosX(viewPointTransform.rect.size.x / 2 - item.anchoredPosition.x, 1);  
        }
    }
}
