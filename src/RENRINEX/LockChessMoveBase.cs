/*
 * Runs a sliding-tile lock on a grid m_ColCount wide, with cells numbered row by row. m_MyKey
 * holds the tile number in each cell and m_Key the solved layout: 0 is the empty cell, -1 is a
 * cell no tile can enter, and tile n is drawn by m_MoveTrans[n - 1]. Clicking a cell's trigger
 * moves its tile into an empty neighbour, animates it, and opens the lock when every cell of
 * m_MyKey equals m_Key.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RENRINEX
{
    /// <summary>
    /// 滑动解锁
    /// </summary>
    public class LockChessMoveBase : LockBase
    {
        //需要移动的Tran
        public RectTransform[] m_MoveTrans;

        /// <summary>
        /// Cell i sits at row i / m_ColCount and column i % m_ColCount; with 3 columns, index 5 is
        /// row 1, column 2.
        /// </summary>
        public int m_ColCount;

        //正确的key--- 正确的关键值
        public int[] m_Key;

        //我的key -- 目前的状态个数,  0为null
        public int[] m_MyKey;

        /// <summary>
        /// The anchored position of cell 0. Cell (row, col) is placed at m_RegionPos + (col ×
        /// m_Distance.x, -row × m_Distance.y), so rows go downward.
        /// </summary>
        public Vector2 m_RegionPos;

        public Vector2 m_Distance;

        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OpenInit()
        {
            base.OpenInit();
            for (int i = 0; i < m_Key.Length; i++)
            {
                // Each tile goes to its solved cell, placed as the click move below places it.
                if (m_Key[i] != -1 && m_Key[i] != 0)
                {
                    int row = i / m_ColCount;
                    int col = i % m_ColCount;
                    m_MoveTrans[m_Key[i] - 1].anchoredPosition = new Vector2(col * m_Distance.x, -row * m_Distance.y) + m_RegionPos;
                }
            }

        }

        //点击
        public override void Btn_TriggerClick(int index)
        {
            // Empty and blocked cells have no tile to move.
            if (m_MyKey[index] == 0 || m_MyKey[index] == -1)
                return;
            int row = index / m_ColCount;
            int col = index % m_ColCount;

            // Later matches overwrite earlier ones, so the search order sets the priority. Among
            // vertical candidates, an empty cell above (straight up, then diagonal) wins over one
            // below.
            int newIndex = -1;

            // Left-edge cells look right and at the right-hand diagonals only, so a tile never
            // wraps to the previous row. Example with 3 columns at index 3: right 4, then down 6
            // or 7, then up 0 or 1.
            if (col == 0)
            {
                if (m_MyKey[index + 1] == 0)
                {
                    newIndex = index + 1;
                }
                else
                {
                    int down = index + m_ColCount;
                    int up = index - m_ColCount;

                    if (down < m_MyKey.Length)
                    {
                        if (m_MyKey[down] == 0)
                        {
                            newIndex = down;
                        }
                        else if (m_MyKey[down + 1] == 0)
                        {
                            newIndex = down + 1;
                        }
                    }

                    if (up >= 0)
                    {
                        if (m_MyKey[up] == 0)
                        {
                            newIndex = up;
                        }
                        else if (m_MyKey[up + 1] == 0)
                        {
                            newIndex = up + 1;
                        }
                    }
                }
            }
            else if (col == (m_ColCount - 1))
            {
                if (m_MyKey[index - 1] == 0)
                {
                    newIndex = index - 1;
                }
                else
                {
                    int down = index + m_ColCount;
                    int up = index - m_ColCount;
                    if (down < m_MyKey.Length)
                    {
                        if (m_MyKey[down] == 0)
                        {
                            newIndex = down;
                        }
                        else if (m_MyKey[down - 1] == 0)
                        {
                            newIndex = down - 1;
                        }
                    }

                    if (up >= 0)
                    {
                        if (m_MyKey[up] == 0)
                        {
                            newIndex = up;
                        }
                        else if (m_MyKey[up - 1] == 0)
                        {
                            newIndex = up - 1;
                        }
                    }
                }
            }
            else
            {
                // Middle cells try right, then left, then below (straight, left diagonal, right
                // diagonal), then above in the same order.
                if (m_MyKey[index + 1] == 0)
                {
                    newIndex = index + 1;
                }
                else if (m_MyKey[index - 1] == 0)
                {
                    newIndex = index - 1;
                }
                else
                {
                    int down = index + m_ColCount;
                    int up = index - m_ColCount;
                    if (down < m_MyKey.Length)
                    {
                        if (m_MyKey[down] == 0)
                        {
                            newIndex = down;
                        }
                        else if (m_MyKey[down - 1] == 0)
                        {
                            newIndex = down - 1;
                        }
                        else if (m_MyKey[down + 1] == 0)
                        {
                            newIndex = down + 1;
                        }
                    }

                    if (up >= 0)
                    {
                        if (m_MyKey[up] == 0)
                        {
                            newIndex = up;
                        }
                        else if (m_MyKey[up - 1] == 0)
                        {
                            newIndex = up - 1;
                        }
                        else if (m_MyKey[up + 1] == 0)
                        {
                            newIndex = up + 1;
                        }
                    }
                }
            }

            if (newIndex == -1)
                return;

            row = newIndex / m_ColCount;
            col = newIndex % m_ColCount;

            // The view tweens over 0.1 seconds while the grid model updates at once, so the next
            // click already sees the new layout.
            m_MoveTrans[m_MyKey[index] - 1].DOAnchorPos(new Vector2(col * m_Distance.x, -row * m_Distance.y) + m_RegionPos, 0.1f);

            m_MyKey[newIndex] = m_MyKey[index];
            m_MyKey[index] = 0;

            // Every cell is compared, -1 and 0 included, so the empty cell must also end where
            // m_Key puts it.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }
    }
}
