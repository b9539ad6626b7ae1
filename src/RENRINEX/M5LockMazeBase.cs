/*
 * Grid maze lock in which a token moves one cell per click. It has two phases. In the first,
 * before the global "MoveRight" flag, the token moves freely inside an m_ColDount by m_ColDount
 * grid. Reaching any cell listed in m_moveIndex saves the flag, jumps the token to m_moveIndex[4]
 * and turns it green. In the second, each move must be allowed by the current cell's m_CanMove,
 * and reaching m_FinishIndex opens the lock. The position is saved under m_OpreationName + "Pos".
 * When m_NeedToSet is true, an item must first be placed through Btn_SetItem before the controller
 * appears.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace RENRINEX
{
    public class M5LockMazeBase : LockBase
    {
        public Image m_ItemImage;
        public Sprite m_greenSprite;

        public GameObject m_controllerObject;
        private RectTransform m_ItemTrans;   //移动物体的ItemTrans

        public MazePointInfo[] m_MazeInfos;
        /// <summary>
        /// The phase-one bounds check also uses this as the number of rows, so the grid is square.
        /// </summary>
        public int m_ColDount;  //一行显示的方格数量
        public int m_FinishIndex;  //终点的索引
        private int m_NowIndex;  //当前索引
        public Vector2 m_RegionPos;  //首个方格的位置
        public Vector2 m_OffsetDis;  //方格之间的间距

        /// <summary>
        /// When true, the token and controller stay hidden until the item named m_SetItemName is
        /// placed.
        /// </summary>
        public bool m_NeedToSet;
        public Image m_SetTrigger;
        public string m_SetItemName;
        public string m_SetFloatingTextId;
        /// <summary>
        /// Second phase; in this phase moves follow m_CanMove instead of the grid bounds.
        /// </summary>
        private bool m_isMoveRight;
        public int[] m_moveIndex;

        /// <summary>
        /// Starting cell used when no position has been saved.
        /// </summary>
        public int m_InitIndex;
        public GameObject m_CenterRedGo;

        protected override void CloseInit()
        {
            if (m_NeedToSet)
            {
                if (DataMgr.IsDo(m_OpreationName + "SetItem"))
                {
                    m_SetTrigger.raycastTarget = false;
                    m_controllerObject.SetActive(true);
                    m_ItemImage.SetActive(true);
                    // "MoveRight" has no operation-name prefix, so every maze of this class shares
                    // it.
                    if (DataMgr.IsDo("MoveRight"))
                    {
                        m_ItemImage.sprite = m_greenSprite;
                        m_CenterRedGo.SetActive(false);
                        m_isMoveRight = true;
                    }
                }
                else
                {
                    m_ItemImage.SetActive(false);
                    // Clicking the set trigger tries to place the item.
                    m_SetTrigger.GetComponent<Button>().onClick.AddListener(() => Btn_SetItem());
                }
            }

            m_NowIndex = DataMgr.GetInt(m_OpreationName + "Pos", m_InitIndex); //获得当前索引
            m_ItemTrans = m_ItemImage.rectTransform;
            // The cell index is row times m_ColDount plus column. With 5 columns, index 12 gives
            // row 2, column 2, placed at (2 * m_OffsetDis.x, -2 * m_OffsetDis.y) from m_RegionPos,
            // with rows going downward.
            int x = m_NowIndex / m_ColDount;
            int y = m_NowIndex % m_ColDount;
            m_ItemTrans.anchoredPosition = new Vector2(y * m_OffsetDis.x, -x * m_OffsetDis.y) + m_RegionPos;  //图片位置改成方格的中心       
            base.CloseInit();
        }

        protected override void OpenInit()
        {
            if (m_NeedToSet)
                m_SetTrigger.raycastTarget = false;
            // A solved lock shows the green token on the finish cell.
            int x = m_FinishIndex / m_ColDount;
            int y = m_FinishIndex % m_ColDount;
            m_ItemImage.rectTransform.anchoredPosition = new Vector2(y * m_OffsetDis.x, -x * m_OffsetDis.y) + m_RegionPos;  //图片位置改成方格的中心
            m_ItemImage.Visiable();
            m_ItemImage.sprite = m_greenSprite;
            base.OpenInit();
        }

        public override void Btn_Open()
        {
            base.Btn_Open();
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.PlayClickEffect();
            int x = m_NowIndex / m_ColDount;
            int y = m_NowIndex % m_ColDount;
            if (m_isMoveRight)
            {
                // m_CanMove is indexed by direction: 0 row up, 1 row down, 2 column left, 3 column
                // right. This phase has no bounds check, so the flags alone must keep the token
                // inside the grid.
                if (!m_MazeInfos[m_NowIndex].m_CanMove[index])
                {
                    return;
                }
                if (index == 0)
                {
                    x--;
                }
                else if (index == 1)
                {
                    x++;
                }
                else if (index == 2)
                {
                    y--;
                }
                else if (index == 3)
                {
                    y++;
                }
                m_NowIndex = x * m_ColDount + y;
                // Finishes any move still running, so fast clicks do not stack tweens.
                m_ItemTrans.DOComplete();
                m_ItemTrans.DOAnchorPos(new Vector2(y * m_OffsetDis.x, -x * m_OffsetDis.y) + m_RegionPos, 0.1f);//图片位置改成方格的中心
                // Saved as text, and read back by CloseInit with GetInt.
                DataMgr.SaveDo(m_OpreationName + "Pos", m_NowIndex.ToString());
                if (m_NowIndex == m_FinishIndex)
                {
                    LockOpen();
                }
            }
            else
            {
                if (index == 0)
                {
                    x--;
                }
                else if (index == 1)
                {
                    x++;
                }
                else if (index == 2)
                {
                    y--;
                }
                else if (index == 3)
                {
                    y++;
                }
                // A move that would leave the grid is ignored, and the index stays unchanged.
                if (x < 0 || x >= m_ColDount || y < 0 || y >= m_ColDount)
                {
                    return;
                }
                m_NowIndex = x * m_ColDount + y;
                m_ItemTrans.DOComplete();
                // Reaching any listed cell switches to the second phase.
                if (isMoveComplete(m_NowIndex))
                {
                    DataMgr.SaveDo("MoveRight");
                    m_CenterRedGo.SetActive(false);
                    // m_moveIndex needs at least five entries. The token jumps to entry 4, which
                    // the inline comment calls the centre cell, and this position is saved in
                    // place of the one that was reached.
                    x = m_moveIndex[4] / m_ColDount;
                    y = m_moveIndex[4] % m_ColDount;
                    m_isMoveRight = true;
                    m_NowIndex = x * m_ColDount + y;
                    DataMgr.SaveDo(m_OpreationName + "Pos", m_NowIndex.ToString());
                    // The sprite turns green at 0.4 seconds, near the end of the 0.5-second move.
                    CoroutineManager.Instance.DelayStart(0.4f, () =>
                    {
                        m_ItemImage.sprite = m_greenSprite;//中间格子变绿
                    });
                    m_ItemTrans.DOAnchorPos(new Vector2(y * m_OffsetDis.x, -x * m_OffsetDis.y) + m_RegionPos, 0.5f);//图片位置改成方格的中心
                }
                else
                {
                    m_ItemTrans.DOAnchorPos(new Vector2(y * m_OffsetDis.x, -x * m_OffsetDis.y) + m_RegionPos, 0.1f);//图片位置改成方格的中心
                }
            }
        }

        /// <summary>
        /// Returns true when moveIndex appears anywhere in m_moveIndex.
        /// </summary>
        private bool isMoveComplete(int moveIndex)
        {
            for (int i = 0; i < m_moveIndex.Length; i++)
            {
                if (moveIndex == m_moveIndex[i])
                    return true;
            }
            return false;
        }
        public void Btn_SetItem()
        {
            // The item only counts when it is the one currently selected in the bag.
            if (Bag.IsSelect(m_SetItemName))
            {
                // The saved flag lets CloseInit skip this step next time.
                DataMgr.SaveDo(m_OpreationName + "SetItem");
                Bag.UseItem();
                m_controllerObject.SetActive(true);
                m_ItemImage.SetActive(true);
                m_SetTrigger.raycastTarget = false;
            }
            else
            {
                // Shows a failure message only when an id is set.
                if (!string.IsNullOrEmpty(m_SetFloatingTextId))
                {
                    UIRoot.Instance.ShowTopID(m_SetFloatingTextId);
                }
            }
        }
    }
}
