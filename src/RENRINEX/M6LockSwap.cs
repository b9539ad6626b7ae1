/*
 * Swap puzzle: clicking two items exchanges their on-screen positions and their places in the
 * list. The puzzle is solved when the items' index values, read in list order, spell m_StrKey.
 * M6LockSwapItem forwards each button click here; the first click only selects, and the second
 * performs the swap and clears the selection.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M6LockSwap : OperationBase
    {
        public string m_StrKey;

        public List<M6LockSwapItem> items;

        private M6LockSwapItem m_NowSelectItem;

        public override void Init()
        {
            base.Init();
            // Listeners are wired only while the operation is unsolved (m_Value 0), so a solved
            // puzzle stays inert.
            if (m_Value == 0)
            {
                m_NowSelectItem = null;
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].GetComponent<Button>().onClick.AddListener(items[i].OnClick);
                    items[i].OnClickCall = OnItemClick;
                    
                }
            }
        }

        public void OnItemClick(M6LockSwapItem item)
        {
            if (m_NowSelectItem == null)
            {
                item.Select();
                m_NowSelectItem = item;
            }
            else
            {
                RectTransform first = (RectTransform) (m_NowSelectItem.transform);

                RectTransform second = (RectTransform) (item.transform);

                Vector2 temp = first.anchoredPosition;

                first.anchoredPosition = second.anchoredPosition;

                second.anchoredPosition = temp;

                //交换位置
                int firstI = items.IndexOf(m_NowSelectItem);
                int secondI = items.IndexOf(item);
                items[firstI] = item;
                items[secondI] = m_NowSelectItem;

                // Digits are joined in list order: items with index 2, 0, 1 give "201". Clicking
                // the selected item again swaps it with itself and just deselects it.
                string key = "";
                for (int i = 0; i < items.Count; i++)
                {
                    key = $"{key}{items[i].index}";
                }

                if (key == m_StrKey)
                {
                    CompleteTween();
                    for (int i = 0; i < items.Count; i++)
                    {
                        items[i].GetComponent<Image>().raycastTarget=false;
                    }
                }
                Debug.Log("Mykey:"+key);

                m_NowSelectItem.UnSelect();
                m_NowSelectItem = null;
            }
        }

    }
}
