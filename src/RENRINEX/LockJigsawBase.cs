/*
 * Runs a jigsaw lock whose pieces come from the bag. Btn_SetPart takes the selected bag item named
 * m_PartName plus a 1-based number, records the placement, consumes the item and shows the
 * matching part. ChargeCorrect opens the lock once every part reports complete, and Init caches
 * the bag and initialises the parts before the base Init runs.
 */
using UnityEngine;

namespace RENRINEX
{
    /// <summary>
    /// 拼图解锁
    /// </summary>
    public class LockJigsawBase : LockBase
    {
        public JigsawPart[] m_Parts;
        public string m_PartName;
        public bool m_NeedSetAll;
        public override void Init()
        {
            m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            for (int i = 0; i < m_Parts.Length; i++)
            {
                m_Parts[i].Init();
            }
            base.Init();
        }

        protected Window_Bag m_Bag;


        public void Btn_SetPart()
        {
            if (m_Bag.m_SelectedItem != null)
            {
                if (m_Bag.m_SelectedItem.m_Info.m_ItemName.StartsWith(m_PartName))
                {
                    // The suffix after m_PartName is a 1-based part number; with m_PartName
                    // "Piece", the item "Piece3" maps to m_Parts[2]. A non-numeric suffix makes
                    // int.Parse throw.
                    var index = int.Parse(m_Bag.m_SelectedItem.m_Info.m_ItemName.Replace(m_PartName, string.Empty)) - 1;
                    DataMgr.SaveDo("Set" + gameObject.name + m_Parts[index].gameObject.name);
                    m_Bag.UseItem(true);
                    m_Parts[index].m_Trigger.Show(true);
                    m_Parts[index].m_trans.SetAsLastSibling();

                }
            }
        }


        //检查完成
        public void ChargeCorrect()
        {
            for (int i = 0; i < m_Parts.Length; i++)
            {
                if (!m_Parts[i].m_Complete)
                {
                    return;
                }
            }
            // The flag is saved here as well as inside LockOpen.
            DataMgr.SaveDo(m_OpreationName);
            LockOpen();
        }
    }
}
