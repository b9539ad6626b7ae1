/*
 * Holds three small panels: an empty cow panel, a phonograph that spins its disc and cycles
 * records, and a sheepskin panel that removes a bag item once two flags are set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M4CowPanel : MPanelBase
    {

    }
    //唱机-------------------------------------------------------------------------------------------
    /// <summary>
    /// 唱机
    /// </summary>
    public class M4PhonographPanel : MPanelBase
    {
        public Image[] m_Records;
        public RectTransform m_RoateTr;
        public RectTransform m_Pointer;
        private int nowIndex = 0;

        /// <summary>
        /// 唱片循环转动
        /// </summary>
        public override void Open()
        {
            base.Open();
            // Killing the old tween first stops a reopened panel from stacking extra endless
            // rotations. One full turn takes 4 seconds.
            m_RoateTr.DOKill();
            m_RoateTr.DOLocalRotate(new Vector3(0, 0, 360), 4f, RotateMode.FastBeyond360).SetEase(Ease.Linear).SetLoops(-1);
        }
        public void SwitchRecord()
        {
            for (int i = 0; i < m_Records.Length; i++)
            {
                m_Records[i].gameObject.SetActive(false);
            }
            // nowIndex starts at 0, so the first call shows record 1. The index wraps, so with
            // three records index 2 goes to 0.
            nowIndex = (++nowIndex) % m_Records.Length;
            m_Records[nowIndex].SetActive(true);
            // Only indexes 0 to 2 move the pointer, to 0, -125 and -240 degrees. Any further
            // record leaves the pointer where it is.
            switch (nowIndex)
            {
                case 0:
                    m_Pointer.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast);
                    break;
                case 1:
                    m_Pointer.DOLocalRotate(new Vector3(0, 0, -125), 0.5f, RotateMode.Fast);
                    break;
                case 2:
                    m_Pointer.DOLocalRotate(new Vector3(0, 0, -240), 0.5f, RotateMode.Fast);
                    break;
            }
            // The flag is saved only on the first switch.
            if (!DataMgr.IsDo("SwitchRecord"))
            {
                DataMgr.SaveDo("SwitchRecord");
            }
        }
    }
    //羊皮卷-------------------------------------------------------------------------------------------
    /// <summary>
    /// 羊皮卷
    /// </summary>
    public class M4SheepPanel : MPanelBase
    {
        public void CheckGet()
        {
            // The bag item is removed only once both flags are saved.
            if (DataMgr.IsDo("Get钥匙尾部") && DataMgr.IsDo("Get钥匙头"))
            {
                Bag.RemoveItemForName("RENRINEX_D4Forage");
            }
        }
    }
}
