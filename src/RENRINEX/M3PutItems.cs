/*
 * Balance-beam puzzle where each PutItem entry is placed by tapping with its item selected. A
 * placement is saved, reveals the item and its small copy, removes it from the bag and plays an
 * item-specific chat. The beam then tilts by the number of placed items. When every entry is
 * placed, the operation completes and the beam levels.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace RENRINEX
{
    /// <summary>
    /// One placeable slot, set in the inspector. It holds the image revealed once placed, the key
    /// saved on placement, and the bag item needed to place it. An empty item name needs no item.
    /// </summary>
    [System.Serializable]
    public class PutItem
    {
        public Image m_ShowImage;
        public string m_putOperationName;
        public string m_NeedSelectItemName = "";
        public string m_FailedChatID = "";
        public string m_FailedTopTextId = "";
    }
    public class M3PutItems : OperationBase, IPointerClickHandler
    {
        public PutItem[] m_PutItems;
        public RectTransform m_BalanceBeam;
        public RectTransform m_BalanceBeamLeft;
        public RectTransform m_BalanceBeamRight;

        /// <summary>
        /// Parallel to m_PutItems: entry i's small copy is at index i, so both arrays need the same
        /// length.
        /// </summary>
        public GameObject[] m_SamllItems;
        public override void Init()
        {
            base.Init();
            for (int i = 0; i < m_PutItems.Length; i++)
            {
                if (DataMgr.IsDo(m_PutItems[i].m_putOperationName))
                {
                    m_PutItems[i].m_ShowImage.SetActive(true);
                    m_SamllItems[i].SetActive(true);
                }
            }
            InitPut();
            // A completed puzzle (m_Value 1) skips the tilt in InitPut, so the beam is tweened
            // level here instead.
            if (m_Value == 1)
            {
                m_BalanceBeam.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast);
                m_BalanceBeamLeft.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast);
                m_BalanceBeamRight.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast);
            }
        }
        /// <summary>
        /// Unlike Init, this also calls CheckPut. Enabling the object with every item placed and
        /// m_Value not yet 1 therefore triggers completion.
        /// </summary>
        void OnEnable()
        {
            int count = InitPut();
            CheckPut(count);
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            bool canPut = false;
            PutItem putItem = null; int putIndex = 0;
            // The first entry whose required item is selected wins, and later entries are not
            // checked.
            for (int i = 0; i < m_PutItems.Length; i++)
            {
                canPut = IsNeedItemSelect(m_PutItems[i]);
                if (canPut)
                {
                    putItem = m_PutItems[i];
                    putIndex = i;
                    break;
                }

            }
            if (canPut && putItem != null)
            {
                putItem.m_ShowImage.SetActive(true);
                m_SamllItems[putIndex].SetActive(true);
                // Saving the key before InitPut is what makes this placement count toward the
                // tilt.
                DataMgr.SaveDo(putItem.m_putOperationName);
                Bag.DeleteItem(putItem.m_NeedSelectItemName);
                if (putItem.m_NeedSelectItemName == "RENRINEX_D3Book")
                {
                    StartChat1("3029");
                }
                else if (putItem.m_NeedSelectItemName == "RENRINEX_D3Tape")
                {
                    StartChat1("3028");
                }
                else if (putItem.m_NeedSelectItemName == "RENRINEX_D3Photo")
                {
                    StartChat1("3030");
                }
                int count = InitPut();
                CheckPut(count);
            }
            else
            {
                // Tapping with some other item selected plays a refusal chat. Tapping with nothing
                // selected does nothing.
                if (Bag.IsSelectItem())
                {
                    StartChat1("3035");
                }
            }
        }
        int InitPut()
        {
            int count = 0;
            for (int i = 0; i < m_PutItems.Length; i++)
            {
                if (DataMgr.IsDo(m_PutItems[i].m_putOperationName))
                {
                    count++;
                }
            }
            if (m_Value != 1)
            {
                // The tilt moves 2 degrees per placed item, starting at -6. With three entries,
                // counts 0 to 3 give -6, -4, -2 and 0, and both pans get the opposite angle.
                m_BalanceBeam.DOLocalRotate(new Vector3(0, 0, -6 + 2 * count), 0.5f, RotateMode.Fast);
                m_BalanceBeamLeft.DOLocalRotate(new Vector3(0, 0, 6 - 2 * count), 0.5f, RotateMode.Fast);
                m_BalanceBeamRight.DOLocalRotate(new Vector3(0, 0, 6 - 2 * count), 0.5f, RotateMode.Fast);
            }
            return count;
        }
        void CheckPut(int count = 0)
        {
            // Needs every entry placed and m_Value not 1. The beams level only after CompleteTween
            // calls back.
            if (count == m_PutItems.Length && m_Value != 1)
            {
                CompleteTween(() =>
                {
                    m_BalanceBeam.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast);
                    m_BalanceBeamLeft.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast);
                    m_BalanceBeamRight.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast);
                });
            }
        }
        protected bool IsNeedItemSelect(PutItem item)
        {
            if (!string.IsNullOrEmpty(item.m_NeedSelectItemName) && !Bag.IsSelect(item.m_NeedSelectItemName))
            {
                return false;
            }
            return true;
        }

    }
}
