/*
 * Runs a tower-stacking lock with one LockHaoiTowerInfo per column. CloseInit computes each
 * column's world-space drop box and initialises the parts already listed in the columns.
 * ChargeMove takes a part, finds the column whose box holds it, makes it that column's top part
 * and keeps only top parts clickable. ChargeCorrect opens the lock when every column holds its
 * m_Key ids in order. OpenInit instead parents every part straight into its solved column with all
 * triggers disabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENRINEX
{
    /// <summary>
    /// 汉诺塔
    /// </summary>
    public class LockHanoiTowerBase : LockBase
    {
        public LockHaoiTowerInfo[] m_Infos;
        public HanoiTowerPart[] m_Parts;
        RectTransform m_Trans;

        protected override void OpenInit()
        {
            for (int i = 0; i < m_Parts.Length; i++)
            {
                m_Parts[i].Init();
                m_Parts[i].m_Trigger.raycastTarget = false;
            }

            for (int i = 0; i < m_Infos.Length; i++)
            {
                var info = m_Infos[i];
                for (int j = 0; j < info.m_Key.Length; j++)
                {
                    // m_Key holds indices into m_Parts, and parts are re-parented in key order, so
                    // the layout stacks them in that order.
                    m_Parts[info.m_Key[j]].m_trans.SetParent(info.m_VerticalLayout);
                }
            }

            base.OpenInit();
        }

        protected override void CloseInit()
        {
            m_Trans = GetComponent<RectTransform>();
            Vector2 rate = UIRoot.Instance.transform.localScale;

            for (int i = 0; i < m_Infos.Length; i++)
            {
                Vector2 center = m_Infos[i].m_VerticalLayout.position;
                // The box spans half the width and three quarters of the height around the
                // column's world centre, scaled by UIRoot's scale to match world positions.
                // Example: sizeDelta (200, 400) at scale 0.01 gives half-extents (1, 3).
                var size = new Vector2(m_Infos[i].m_VerticalLayout.sizeDelta.x * rate.x * 0.5f, m_Infos[i].m_VerticalLayout.sizeDelta.y * rate.y * 0.75f);
                m_Infos[i].m_MinPos = center - size;
                m_Infos[i].m_MaxPos = center + size;
                for (int j = 0; j < m_Infos[i].m_MyKey.Count; j++)
                {
                    m_Infos[i].m_MyKey[j].Init();
                }
            }
            base.CloseInit();
        }


        public override void LockOpen()
        {
            for (int i = 0; i < m_Parts.Length; i++)
            {
                m_Parts[i].m_Trigger.raycastTarget = false;
            }
            base.LockOpen();
        }

        //移动定位
        public void ChargeMove(HanoiTowerPart Item)
        {
            var pos = Item.m_trans.position;
            int index = -1;
            //锚点范围检测
            for (int i = 0; i < m_Infos.Length; i++)
            {
                // Columns are scanned in array order, stopping at the first whose box starts right
                // of the part; the last column whose box contains pos.x wins. This picks the right
                // column only when m_Infos runs left to right.
                if (pos.x < m_Infos[i].m_MinPos.x)
                {
                    break;
                }
                if (pos.x > m_Infos[i].m_MaxPos.x)
                {
                    continue;
                }
                index = i;
            }

            if (index == -1)
            {
                return;
            }

            //高度范围检测
            if (pos.y < m_Infos[index].m_MinPos.y || pos.y > m_Infos[index].m_MaxPos.y)
            {
                return;
            }

            // m_ColIndex is the part's current column; dropping a part back onto the same column
            // removes it and adds it again as the top part.
            var oldIndex = Item.m_ColIndex;
            m_Infos[oldIndex].m_MyKey.Remove(Item);

            // The part now on top of the old column becomes clickable again.
            if (m_Infos[oldIndex].m_MyKey.Count > 0)
            {
                m_Infos[oldIndex].m_MyKey[m_Infos[oldIndex].m_MyKey.Count - 1].m_Trigger.raycastTarget = true;
            }

            m_Infos[index].m_MyKey.Add(Item);
            Item.m_ColIndex = index;
            Item.m_trans.SetParent(m_Infos[index].m_VerticalLayout);
            // The newest part becomes the first sibling in the layout but is last in m_MyKey.
            Item.m_trans.SetAsFirstSibling();
            if (m_Infos[index].m_MyKey.Count >= 2)
            {
                // Only the top part stays clickable, so the one beneath it is disabled.
                m_Infos[index].m_MyKey[m_Infos[index].m_MyKey.Count - 2].m_Trigger.raycastTarget = false;
            }
            ChargeCorrect();
        }


        //检查完成
        public void ChargeCorrect()
        {
            // Each column must hold exactly as many parts as m_Key, with each part's m_Key
            // matching in list order (first added first).
            for (int i = 0; i < m_Infos.Length; i++)
            {
                if (m_Infos[i].m_Key.Length != m_Infos[i].m_MyKey.Count)
                {
                    return;
                }

                for (int j = 0; j < m_Infos[i].m_Key.Length; j++)
                {
                    if (m_Infos[i].m_Key[j] != m_Infos[i].m_MyKey[j].m_Key)
                    {

                        return;
                    }
                }
            }

            LockOpen();
        }

    }
}
