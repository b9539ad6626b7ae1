/*
 * Sliding-tile lock. Clicking a numbered tile selects it, and clicking an empty cell in a
 * neighbouring grid slot moves the tile there. A turntable that turns a quarter turn changes which
 * slot 7 can reach. After every move, ShowDot paints one dot per key position green or red, and
 * Swap checks the whole key, finishing the operation on a match. Btn_Skip finishes at once and
 * sorts tiles 1 to 4 into the first four slots. Tiles must stay parented to their m_Grids slot,
 * since adjacency is read from transform.parent.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;

namespace RENRINEX
{
    /// <summary>
    /// Tile-swap lock on a turntable. Tiles with ID 0 are empty cells that a selected tile can move
    /// into, and items is kept in on-screen grid order so that items[i].index can be read against
    /// m_StrKey[i].
    /// </summary>
    public class M7BoxDownGame : OperationBase
    {

        /// <summary>
        /// Each char is compared with the tile index in the matching slot; its length sets how many
        /// slots and dots are checked, so items and m_Dots need at least that many entries.
        /// </summary>
        public string m_StrKey;
        public Image[] m_Dots;
        public List<M6LockSwapItem> items;
        /// <summary>
        /// Grid slots in order; a tile's position in this list drives the adjacency test in
        /// OnItemClick.
        /// </summary>
        public List<Transform> m_Grids;
        public RectTransform m_TurntableRt;
        /// <summary>
        /// The tile waiting to be moved, or null when none is chosen; it is set only to tiles whose
        /// index is not 0.
        /// </summary>
        private M6LockSwapItem m_NowSelectItem;
        Sequence m_Sequence;
        bool isRotateing;
        /// <summary>
        /// True while the turntable sits at -90°, flipped each time Btn_Rotate starts a run; it
        /// decides whether slot 7 links to slot 1 or to slot 5.
        /// </summary>
        bool isRotate;
        public override void Init()
        {
            base.Init();
            // Tile clicks are wired and the turntable sequence is built only when m_Value is 0;
            // otherwise the second and fourth tiles in list order trade places once.
            if (m_Value == 0)
            {
                m_NowSelectItem = null;
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].GetComponent<Button>().onClick.AddListener(items[i].OnClick);
                    items[i].OnClickCall = OnItemClick;

                }


                ShowDot();
                // Paused and not auto-killed, so Btn_Rotate can play the same sequence forward and
                // backwards again and again; its single tween turns the turntable to -90° in 1 s.
                m_Sequence = DOTween.Sequence().Pause().SetAutoKill(false);
                m_Sequence.Insert(0, m_TurntableRt.DOLocalRotate(new Vector3(0, 0, -90), 1f).SetEase(Ease.Linear));
                m_Sequence.OnStepComplete(() =>
                {
                    isRotateing = false;
                    CanTouch = true;
                });

            }
            else
            {
                M6LockSwapItem item2 = items[1];
                M6LockSwapItem item4 = items[3];

                RectTransform rt2 = item2.transform as RectTransform;
                RectTransform rt4 = item4.transform as RectTransform;
                Transform grid2 = rt4.parent;
                Vector2 pos2 = rt2.anchoredPosition;
                Vector2 pos4 = rt4.anchoredPosition;

                rt4.SetParent(rt2.parent);
                rt2.SetParent(grid2);

                rt2.anchoredPosition = pos4;
                rt4.anchoredPosition = pos2;
                rt2.DOLocalRotate(new Vector3(0, 0, 0), 0);
                rt4.DOLocalRotate(new Vector3(0, 0, 0), 0);

                int index2 = items.IndexOf(item2);
                int index4 = items.IndexOf(item4);

                items[index2] = item4;
                items[index4] = item2;
            }

        }


        public void Btn_Rotate()
        {
            // Ignored unless m_Value is 0, since only then is m_Sequence built in Init.
            if (m_Value == 0)
            {
                if (!isRotateing)
                {
                    CanTouch = false;
                    if (!isRotate)
                    {
                        m_Sequence.PlayForward();
                        isRotate = true;
                    }
                    else
                    {
                        m_Sequence.PlayBackwards();
                        isRotate = false;
                    }
                }
            }
        }
        public void Btn_Skip()
        {
            CompleteTween();
            if (m_NowSelectItem != null)
            {
                m_NowSelectItem.UnSelect();
            }
            m_NowSelectItem = null;
            for (int i = 0; i < items.Count; i++)
            {
                items[i].GetComponent<Image>().raycastTarget = false;

                // A tile swapped into this slot is read again, until the slot holds its own tile
                // or one without a slot.
                M6LockSwapItem tile = items[i];
                // A tile with index k is sent to slot k-1. E.g. slots holding 3,0,1: slot 0 trades
                // with slot 2, giving 1,0,3; slot 0 is read again, and tile 1 trades with itself
                // and stays.
                if (items[i].index == 1)
                {
                    M6LockSwapItem item1 = items[i];
                    M6LockSwapItem item2 = items[0];
                    SkipRest(item1, item2);

                }
                else if (items[i].index == 2)
                {
                    M6LockSwapItem item1 = items[i];
                    M6LockSwapItem item2 = items[1];
                    SkipRest(item1, item2);
                }
                else if (items[i].index == 3)
                {
                    M6LockSwapItem item1 = items[i];
                    M6LockSwapItem item2 = items[2];
                    SkipRest(item1, item2);
                }
                else if (items[i].index == 4)
                {
                    M6LockSwapItem item1 = items[i];
                    M6LockSwapItem item2 = items[3];
                    SkipRest(item1, item2);
                }

                if (items[i] != tile)
                {
                    i--;
                }
            }

            ShowDot();



        }

        /// <summary>
        /// Exchanges two tiles at once with no move rule or key check. Each tile takes the other's
        /// grid parent and anchored position, local rotation snaps to zero, and their list entries
        /// trade places. Passing the same tile twice changes nothing.
        /// </summary>
        void SkipRest(M6LockSwapItem item1, M6LockSwapItem item2)
        {
            RectTransform rt1 = item1.transform as RectTransform;
            RectTransform rt2 = item2.transform as RectTransform;
            Transform grid2 = rt2.parent;
            Vector2 pos1 = rt1.anchoredPosition;
            Vector2 pos2 = rt2.anchoredPosition;

            rt2.SetParent(rt1.parent);
            rt1.SetParent(grid2);

            rt1.anchoredPosition = pos2;
            rt2.anchoredPosition = pos1;
            rt1.DOLocalRotate(new Vector3(0, 0, 0), 0);
            rt2.DOLocalRotate(new Vector3(0, 0, 0), 0);

            int index1 = items.IndexOf(item1);
            int index2 = items.IndexOf(item2);

            items[index1] = item2;
            items[index2] = item1;
        }

        public void Open()
        {
            ShowDot();
        }

        /// <summary>
        /// With nothing selected, a non-empty tile becomes selected. Clicking the selected tile
        /// again drops it, clicking another numbered tile moves the selection there, and clicking
        /// an empty cell tries a move.
        /// </summary>
        public void OnItemClick(M6LockSwapItem item)
        {
            if (m_NowSelectItem == null)
            {
                if (item.index != 0)
                {
                    item.Select();
                    m_NowSelectItem = item;
                }
            }
            else
            {
                if (m_NowSelectItem == item)
                {
                    item.UnSelect();
                    m_NowSelectItem = null;
                }
                else
                {
                    if (item.index > 0)
                    {
                        item.Select();
                        if (m_NowSelectItem != null)
                        {
                            m_NowSelectItem.UnSelect();
                        }
                        m_NowSelectItem = item;
                    }
                    else
                    {
                        // Slot numbers come from each tile's parent in m_Grids. E.g. a selected
                        // tile in slot 4 and an empty cell in slot 5 differ by 1 and swap. Slots 7
                        // and 1 swap only with the turntable at rest, and 7 and 5 only when it is
                        // turned.
                        int nowIndex = m_Grids.IndexOf(item.transform.parent);
                        int swapIndex = m_Grids.IndexOf(m_NowSelectItem.transform.parent);
                        if (nowIndex == 7 && swapIndex == 1 || nowIndex == 1 && swapIndex == 7)
                        {
                            if (!isRotate)
                            {
                                Debug.Log("可以交换");
                                Swap(item);
                            }
                        }
                        else if (nowIndex == 7 && swapIndex == 5 || nowIndex == 5 && swapIndex == 7)
                        {
                            if (isRotate)
                            {
                                Debug.Log("可以交换");
                                Swap(item);
                            }
                        }
                        else if (Math.Abs(nowIndex - swapIndex) == 1)
                        {
                            Debug.Log("可以交换");
                            Swap(item);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Moves the selected tile into the empty cell's place, keeping parent, position and list
        /// order in step, then checks the key.
        /// </summary>
        void Swap(M6LockSwapItem item)
        {
            RectTransform rt1 = m_NowSelectItem.transform as RectTransform;
            RectTransform rt2 = item.transform as RectTransform;
            Transform grid2 = rt2.parent;
            Vector2 pos1 = rt1.anchoredPosition;
            Vector2 pos2 = rt2.anchoredPosition;

            rt2.SetParent(rt1.parent);
            rt1.SetParent(grid2);

            rt1.anchoredPosition = pos2;
            rt2.anchoredPosition = pos1;

            rt1.DOLocalRotate(new Vector3(0, 0, 0), 0);
            rt2.DOLocalRotate(new Vector3(0, 0, 0), 0);

            int index1 = items.IndexOf(m_NowSelectItem);
            int index2 = items.IndexOf(item);

            items[index1] = item;
            items[index2] = m_NowSelectItem;

            ShowDot();
            string result = "";
            // The first m_StrKey.Length slots are joined as digits, e.g. indices 1,2,0,4 give
            // "1204"; a full match completes the operation and stops all tile clicks.
            for (int i = 0; i < m_StrKey.Length; i++)
            {
                result = result + items[i].index;
            }
            if (result == m_StrKey)
            {
                CompleteTween();
                for (int i = 0; i < items.Count; i++)
                {
                    items[i].GetComponent<Image>().raycastTarget = false;
                }
            }
            m_NowSelectItem.UnSelect();
            m_NowSelectItem = null;
        }

        /// <summary>
        /// Green when the tile in that slot has the index written at that place in m_StrKey, red
        /// otherwise; only single-digit indices can ever match a char.
        /// </summary>
        void ShowDot()
        {
            for (int i = 0; i < m_StrKey.Length; i++)
            {
                if (items[i].index.ToString() == m_StrKey[i].ToString())
                {
                    m_Dots[i].SetSprite("M7GreenDot");
                }
                else
                {
                    m_Dots[i].SetSprite("M7RedDot");
                }
            }
        }

    }
}
