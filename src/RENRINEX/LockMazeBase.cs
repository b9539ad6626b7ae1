/*
 * Runs a grid-maze lock: an item image moves between cells of a grid m_ColDount wide, numbered row
 * by row, and each cell's MazePointInfo says which directions are open. Btn_TriggerClick takes a
 * direction index, moves the item when allowed, tweens it, saves the cell under m_OpreationName +
 * "Pos", and opens the lock on reaching m_FinishIndex. When m_NeedToSet is on, the item must first
 * be placed from the bag through m_SetTrigger, tracked under m_OpreationName + "SetItem".
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace RENRINEX
{
    [System.Serializable]
    public class MazePointInfo
    {
        /// <summary>
        /// The index matches Btn_TriggerClick's switch: 0 up, 1 down, 2 left, 3 right.
        /// </summary>
        public bool[] m_CanMove = new bool[4];   //上下左右
    }

    /// <summary>
    /// 迷宫解锁
    /// </summary>
    public class LockMazeBase : LockBase
    {
        public Image m_ItemImage;
        private RectTransform m_ItemTrans;

        public MazePointInfo[] m_MazeInfos;

        public int m_ColDount;

        public int m_FinishIndex;

        private int m_NowIndex;

        public Vector2 m_RegionPos;
        public Vector2 m_OffsetDis;

        public bool m_NeedToSet;
        public Image m_SetTrigger; //SetItemBase
        public string m_SetItemName;
        public string m_SetFloatingTextId;

        private Window_Bag m_Bag;
        /// <summary>
        /// 关闭时初始化
        /// </summary>
        protected override void CloseInit()
        {
            if (m_NeedToSet)
            {
                if (DataMgr.IsDo(m_OpreationName + "SetItem"))
                {
                    // If the item was already placed, the slot stops taking clicks and the item
                    // shows at once.
                    m_SetTrigger.raycastTarget = false;
                    m_ItemImage.Visiable();
                }
                else
                {
                    m_SetTrigger.GetComponent<Button>().onClick.AddListener(
                   delegate ()
                   {
                       Btn_SetItem();
                   });
                    // The bag window is fetched only on this path, which is the only path where
                    // Btn_SetItem gets wired.
                    m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
                }
            }
            // Restores the saved cell, defaulting to 0. Example with 4 columns: index 6 is row 1,
            // column 2, placed at m_RegionPos + (2 × m_OffsetDis.x, -m_OffsetDis.y).
            m_NowIndex = DataMgr.GetInt(m_OpreationName + "Pos", 0);
            m_ItemTrans = m_ItemImage.rectTransform;
            int row = m_NowIndex / m_ColDount;
            int col = m_NowIndex % m_ColDount;
            m_ItemTrans.anchoredPosition = new Vector2(col * m_OffsetDis.x, -row * m_OffsetDis.y) + m_RegionPos;
            base.CloseInit();
        }

        /// <summary>
        /// 开启初始化
        /// </summary>
        protected override void OpenInit()
        {
            if (m_NeedToSet)
                m_SetTrigger.raycastTarget = false;
            int row = m_FinishIndex / m_ColDount;
            int col = m_FinishIndex % m_ColDount;
            m_ItemImage.rectTransform.anchoredPosition = new Vector2(col * m_OffsetDis.x, -row * m_OffsetDis.y) + m_RegionPos;
            m_ItemImage.Visiable();
            base.OpenInit();
        }


        public override void Btn_TriggerClick(int index)
        {
            int row = m_NowIndex / m_ColDount;
            int col = m_NowIndex % m_ColDount;
            // Moves are limited by m_CanMove alone, with no bounds check, so edge cells must have
            // their outward directions set to false.
            if (!m_MazeInfos[m_NowIndex].m_CanMove[index])
                return;
            switch (index)
            {
                case 0:
                    row--;
                    break;
                case 1:
                    row++;
                    break;
                case 2:
                    col--;
                    break;
                case 3:
                    col++;
                    break;
            }

            m_NowIndex = row * m_ColDount + col;

            // DOComplete snaps any running tween to its end, so rapid clicks don't stack moves.
            m_ItemTrans.DOComplete();
            m_ItemTrans.DOAnchorPos(new Vector2(col * m_OffsetDis.x, -row * m_OffsetDis.y) + m_RegionPos, 0.1f);
            // The cell is saved as text through SaveDo and read back with GetInt in CloseInit.
            DataMgr.SaveDo(m_OpreationName + "Pos", m_NowIndex.ToString());

            if (m_NowIndex == m_FinishIndex)
            {
                LockOpen();
            }
        }


        public void Btn_SetItem()
        {
            if (m_Bag.IsSelect(m_SetItemName))
            {
                DataMgr.SaveDo(m_OpreationName + "SetItem");
                m_Bag.UseItem(true);
                m_ItemImage.Show();
                m_SetTrigger.raycastTarget = false;
            }
            else
            {
                // With no item selected, or the wrong one, the optional floating tip shows
                // instead.
                if (!string.IsNullOrEmpty(m_SetFloatingTextId))
                {
                    UIRoot.Instance.ShowTopID(m_SetFloatingTextId);
                }
            }
        }
    }

}
