/*
 * Holds the data for one tower column: its layout parent, the solved part ids, the current parts,
 * and the drop box that CloseInit fills.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace RENRINEX
{
    [System.Serializable]
    public class LockHaoiTowerInfo
    {
        public RectTransform m_VerticalLayout;   //锚点  VerticalLayout
        public int[] m_Key;      //正确的值
        public List<HanoiTowerPart> m_MyKey;   //我的值
        internal Vector2 m_MaxPos;
        internal Vector2 m_MinPos;

    }
}
