/*
 * Runs an inventory window whose slots are pooled BagItem objects under a vertical layout. Init
 * builds five empty slots, then GetItem fills the first empty slot and scrolls the list whenever
 * more than five items are held. SelectItem routes each tap by item type and by whether the
 * compound panel is open. The panel collects secondary items into m_compoundNameList, and
 * CompoundButton then CloseCompoundComplete turn the host and its parts into a result item;
 * Btn_BigIconClick applies CSInfo combine/split recipes from the enlarged view. m_SelectedItem,
 * m_LastItemSelect, m_isCompound and m_ItemCount are shared by all these paths, and Init must run
 * before any item is added because it sets m_ItemSpacing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace RENRINEX
{
    public class Window_Bag : WindowBase
    {

        /// <summary>
        /// Combine recipes; GetCSInfo matches the two part names against the last and the selected
        /// item in either order.
        /// </summary>
        public CSInfo[] m_CombiInfos;
        /// <summary>
        /// Split recipes; only m_Part1Name is matched, against the selected item alone.
        /// </summary>
        public CSInfo[] m_SplitInfos;

        /// <summary>
        /// Background of the enlarged item view; it is enabled and disabled together with m_CSIcon.
        /// </summary>
        public Image m_CSBg;
        /// <summary>
        /// Enlarged item sprite; SelectItem treats m_CSIcon.enabled as the flag for whether the
        /// enlarged view is open.
        /// </summary>
        public Image m_CSIcon;
        public ScrollRect m_ScroolRect;
        /// <summary>
        /// Layout container whose anchored Y is tweened to scroll the list; 0 is the top.
        /// </summary>
        public RectTransform m_VerticalTrans;
        public GameObject m_BagItemPrefab;

        /// <summary>
        /// The host item of the open compound panel, or the first item of a pair in
        /// Btn_BigIconClick; OpenBig and CloseBig reset it to null.
        /// </summary>
        BagItem m_LastItemSelect;
        /// <summary>
        /// Currently highlighted slot; code keeps Select/UnSelect calls on the slot in step with
        /// assigning this property.
        /// </summary>
        public BagItem m_SelectedItem { get; private set; }

        /// <summary>
        /// Pool of fly-to-slot pickup images; FloatingImage pops one or creates one, and the
        /// tween's completion pushes it back.
        /// </summary>
        Stack<Image> m_FloatingImageStack = new Stack<Image>();
        /// <summary>
        /// Every slot ever created, including empty ones (m_Info == null) and ones deactivated by
        /// RemoveItem; slots are never destroyed here.
        /// </summary>
        List<BagItem> m_ItemList = new List<BagItem>();

        /// <summary>
        /// Number of rows built at Init and the item count above which the list is scrolled.
        /// </summary>
        const int ItemCount = 5;
        /// <summary>
        /// Filled-slot count: GetItem adds one, RemoveItem subtracts one, and Clear resets it to
        /// zero.
        /// </summary>
        int m_ItemCount;
        /// <summary>
        /// Pixel height of one row plus the layout spacing, truncated to int; the scroll offsets
        /// are multiples of it.
        /// </summary>
        int m_ItemSpacing;

        /// <summary>
        /// One-shot callback; Btn_BigIconClick calls it after a successful combine or split and
        /// then sets it to null.
        /// </summary>
        public System.Action m_CombineAction;

        #region 背包复合
        public GameObject m_compoundObject;
        public Image m_hostCompoundIcon;
        public Image m_secondaryCompoundUpIcon;
        public Image m_secondaryCompoundDownIcon;
        /// <summary>
        /// True while the compound panel is open; OpenCompound sets it and CloseCompound clears it.
        /// </summary>
        bool m_isCompound = false;
        public Transform m_compoundButton;
        public GameObject m_compoundCompleteObject;
        public Image m_compoundCompleteIcon;
        public Transform m_compoundCompleteCloseButton;
        public Text m_TopText;
        public Image m_TopMaskBg;
        public Image m_lightImage;
        public Image m_compoundLightImage;
        /// <summary>
        /// Names of the secondary items placed in the panel, at most two. Index 0 belongs to the up
        /// slot and index 1 to the down slot.
        /// </summary>
        public List<string> m_compoundNameList = new List<string>();
        /// <summary>
        /// Set when the first of two entries is removed. The next addition then goes to the freed
        /// up slot and is inserted at index 0, so the list order still matches the slots.
        /// </summary>
        bool m_isDeleteOne = false;

        public Image m_maskImage;
        public Image m_compoundOverMaskImage;

        #endregion

        public GameObject m_RedTip;
        public Text m_RedText;

        /// <summary>
        /// Spacing is computed before any slot exists because GetItem and RemoveItem use it for
        /// scrolling. Five slots are built first, then the saved bag is loaded into them and the
        /// background light starts spinning.
        /// </summary>
        public override void Init(WindowName Name)
        {
            base.Init(Name);

            // Example: a prefab row height of 100 and layout spacing of 10 give m_ItemSpacing =
            // 110.
            m_ItemSpacing = (int)((m_BagItemPrefab.transform as RectTransform).sizeDelta.y + m_VerticalTrans.GetComponent<VerticalLayoutGroup>().spacing);

            for (int i = 0; i < ItemCount; i++)
            {
                AddItem();
            }

            ResetBagInfo();
            LightRotate();
        }

        #region MonoBehaviour
        void Start()
        {
            // Observer registration is paired with RemoveObserver in OnDestroy, so the callback is
            // not kept after the window is destroyed.
            NotificationCenter.Instance.addObserver(UpdateRedDot, this, NotificationName.RefreshRedIcon);
        }

        void OnDestroy()
        {
            NotificationCenter.Instance.RemoveObserver(this);
        }
        #endregion

        public override void Open()
        {
            base.Open();
            // Refreshes the badge on each open instead of waiting for the next RefreshRedIcon
            // notification.
            UpdateRedDot(null);
        }

        void LightRotate()
        {
            // Endless linear spin, a full turn every 5 seconds; FastBeyond360 lets the tween go
            // the full 360 degrees instead of treating it as no rotation.
            m_lightImage.rectTransform.DORotate(new Vector3(0, 0, 360),5,RotateMode.FastBeyond360)
                .SetEase(Ease.Linear).SetLoops(-1);
        }

        /// <summary>
        /// Rebuilds the slots from GameDataManager.m_BagData. It passes Floating=false and
        /// SaveData=false so loading plays no animation and writes nothing back, then scrolls to
        /// the top.
        /// </summary>
        public void ResetBagInfo()
        {
            // Clear empties the filled slots but keeps the slot objects, so the GetItem calls
            // below reuse them.
            Clear();
            for (int i = 0; i < GameDataManager.m_BagData.Count; i++)
            {
                ItemInfo Info = GameDataManager.GetItemInfo(GameDataManager.m_BagData[i]);
                GetItem(Info, false, false);
            }
            // Stops any running scroll tween on the container so it cannot fight the scroll-to-top
            // below. The completion restores Elastic, which GetItem sets to Clamped once more than
            // five items load.
            DOTween.Kill(m_VerticalTrans);
            m_VerticalTrans.DOAnchorPosY(0, 0.1f).OnComplete(delegate
            {
                m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
            });
        }

        /// <summary>
        /// Handles a tap on a slot in three cases: nothing selected, the same slot tapped again (a
        /// toggle-off), or a different slot. Within each case it dispatches on m_isCompound and the
        /// item type. Every path that does not return ends by making Item the selection.
        /// </summary>
        public void SelectItem(BagItem Item)
        {
            ItemInfo Info = Item.m_Info;
            if (m_SelectedItem == null)
            {
                // While the panel is open, a host item re-opens the panel for itself, and any
                // other item is offered as a secondary part.
                if (m_isCompound)
                {
                    if (Info.m_HostCompound)
                    {
                        OpenCompound(Info);
                        m_LastItemSelect = Item;
                    }
                    else
                    {
                        //如果不能加入 直接return
                        //如果可以加入
                        if (!IsFullAddSecondaryCompound(Info))
                        {
                            Item.ChooseChooseCompound();
                        }
                        else
                        {
                            // Panel full: the method returns before the assignment at the end, so
                            // the current selection stays as it is.
                            return;
                        }
                    }
                }
                else
                {
                    // Combi and Split items open the panel only when marked m_HostCompound;
                    // otherwise they just become selected.
                    if (Info.m_ItemType == ItemType.Combi || Info.m_ItemType == ItemType.Split)
                    {
                        if (Info.m_HostCompound)
                        {
                            OpenCompound(Info);
                            m_LastItemSelect = Item;
                        }
                    }
                    else if (Info.m_ItemType == ItemType.Tip)
                    {
                        OpenBig(Info);
                    }
                    else if (Info.m_ItemType == ItemType.BagPop)
                    {
                        OpenBagPop(Item.m_Info);
                    }
                }
            }
            else
            {
                // A second tap on the selected slot undoes what the first tap opened, then clears
                // the selection.
                if (m_SelectedItem == Item)
                {
                    if (m_isCompound)
                    {
                        if (Info.m_HostCompound)
                        {
                            // CloseCompound already unselects and nulls m_SelectedItem, so the
                            // null check below then does nothing.
                            CloseCompound();
                        }
                        else
                        {
                            //取消加入物品的选择
                            if (m_SelectedItem != null)
                            {
                                // Removes this item from the panel; DeleteCompoundItem also clears
                                // m_SelectedItem.
                                int index = getCompoundNameListForIndex(m_SelectedItem.m_Info.m_ItemName);
                                if (index != -1)
                                    DeleteCompoundItem(index);
                            }
                        }
                    }
                    else if (m_CSIcon.enabled)
                    {
                        CloseBig();
                    }
                    else if (m_SelectedItem.m_Info.m_ItemType == ItemType.BagPop)
                    {
                        MissionManager.Instance.ClosePop();
                    }

                    // Earlier calls in this branch may already have set m_SelectedItem to null.
                    if (m_SelectedItem != null)
                    {
                        m_SelectedItem.UnSelect();
                        m_SelectedItem = null;
                    }
                    return;
                }

                // A different slot is tapped while one is selected. Each branch unselects the old
                // slot before the new one is assigned at the end.
                if (m_isCompound)
                {
                    if (Info.m_HostCompound)
                    {
                        // Switching hosts: OpenCompound releases the previous host's secondary
                        // items through DeleteAllCompoundItem.
                        m_SelectedItem.UnSelect();
                        OpenCompound(Info);
                        m_LastItemSelect = Item;
                    }
                    else
                    {
                        //如果不能加入 直接return
                        //如果可以加入
                        if (!IsFullAddSecondaryCompound(Info))
                        {
                            m_SelectedItem.UnSelect();
                            Item.ChooseChooseCompound();
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                else
                {
                    if (Info.m_ItemType == ItemType.Tip)
                    {
                        m_SelectedItem.UnSelect();
                        OpenBig(Info);
                    }
                    else if (Info.m_ItemType == ItemType.Split)
                    {
                        // In this branch a Split item opens the enlarged view; in the
                        // nothing-selected branch above it only opens the panel when it is a host.
                        m_SelectedItem.UnSelect();
                        OpenBig(Info);
                    }
                    else if (Info.m_ItemType == ItemType.Combi)
                    {
                        m_SelectedItem.UnSelect();
                        //检测是否组合
                        if (Info.m_HostCompound)
                        {
                            OpenCompound(Info);
                            m_LastItemSelect = Item;
                        }
                    }
                    else if (Info.m_ItemType == ItemType.BagPop)
                    {
                        m_SelectedItem.UnSelect();
                        OpenBagPop(Info);
                    }
                    else
                    {
                        // Other item types close any open enlarged view so it does not show the
                        // previous item's sprite.
                        m_SelectedItem.UnSelect();
                        if (m_CSIcon.enabled)
                        {
                            CloseBig();
                        }
                    }
                }
            }
            // OpenBig reaches CloseCompound, which nulls m_SelectedItem; this assignment sets the
            // selection again after any such call.
            m_SelectedItem = Item;
            m_SelectedItem.Select();
        }

        /// <summary>
        /// Looks an item up by name with the given flags; a null info goes on to GetItem, which
        /// logs a warning.
        /// </summary>
        public BagItem GetItemId(string itemName, bool Floating = true, bool SaveData = true)
        {
            return GetItem(GameDataManager.GetItemInfo(itemName), Floating, SaveData);
        }

        /// <summary>
        /// Unlike GetItemId, an unknown name returns null here without reaching the warning in
        /// GetItem.
        /// </summary>
        public BagItem GetItem(string itemName)
        {
            ItemInfo Info = GameDataManager.GetItemInfo(itemName);
            if (Info != null)
            {
                return GetItem(Info, true, true);
            }

            return null;
        }

        /// <summary>
        /// Adds an item to the first free slot and returns that slot. It saves the pickup if asked,
        /// counts it, refreshes the slot, reorders the list, scrolls when over five items, and
        /// shows either a pickup animation or the icon directly.
        /// </summary>
        public BagItem GetItem(ItemInfo Info, bool Floating = true, bool SaveData = true)
        {
            if (Info == null)
            {
                Debug.LogWarning("ItemInfo is NULL!");
                return null;
            }

            if (SaveData)
            {
                GameDataManager.SaveGetBagData(Info.m_ItemName);
            }

            // The count is raised before the scroll check below, so the new item is included.
            // Example: the 6th item makes m_ItemCount 6 and triggers scrolling.
            m_ItemCount++;
            //优先检索最后一个
            BagItem Item = m_ItemList.Find(delegate(BagItem a) { return a.m_Info == null && a.gameObject.activeInHierarchy; });
            //如果找不到 从新检索
            if (Item == null)
            {
                // Falls back to slots deactivated by RemoveItem.
                Item = m_ItemList.Find(delegate(BagItem a) { return a.m_Info == null; });
            }
            //索引添加
            if (Item == null)
            {
                // Every slot is filled, so the list grows by one slot.
                Item = AddItem();
            }

            Item.Refresh(Info);
            // Sort moves the empty slots to the end, keeping the filled items together at the top.
            Sort();
            if (m_ItemCount > ItemCount)
            {
                // Clamped during the scroll tween and Elastic again on completion; this same
                // pattern appears in ResetBagInfo and RemoveItem.
                m_ScroolRect.movementType = ScrollRect.MovementType.Clamped;
                // Example: spacing 110 with 7 items gives 110 * (7 - 5) = 220, so the list scrolls
                // down two rows and the newest items show.
                int offset = m_ItemSpacing * (m_ItemCount - ItemCount);
                DOTween.Kill(m_VerticalTrans);
                m_VerticalTrans.DOAnchorPosY(offset, 0.1f).OnComplete(delegate
                {
                    m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
                });
            }

            if (Floating)
            {
                SoundManager.Instance.PlayEffect(SoundName.pickup);
                // The slot icon stays hidden until the floating image lands on it; FloatingImage
                // enables it in its completion callback.
                CoroutineManager.Instance.DelayStart(1, delegate { FloatingImage(Item); });
                UIRoot.Instance.ShowTopText(LanguageManager.GetText(Info.m_ItemName));
                
            }
            else
            {
                // Without the floating animation, nothing else would enable the icon.
                Item.m_Icon.enabled = true;
            }
            return Item;
        }

        /// <summary>
        /// Drops the current selection. With Destroy, the selected item is also removed from the
        /// bag and the slots are reordered.
        /// </summary>
        public void UseItem(bool Destroy = true)
        {
            if (m_SelectedItem != null)
            {
                m_SelectedItem.UnSelect();
            }

            if (Destroy)
            {
                if (m_SelectedItem != null)
                {
                    RemoveItem(m_SelectedItem);
                }
              
                Sort();
            }
            m_SelectedItem = null;
        }

        public Boolean IsSelectItem()
        {  
            if (m_SelectedItem != null)  {
                 return true;
            }
            return false;
        }
        /// <summary>
        /// An empty or null name never matches, even when an item is selected.
        /// </summary>
        public bool IsSelect(string name)
        {
            if (m_SelectedItem != null)
            {
                if (!string.IsNullOrEmpty(name) && m_SelectedItem.m_Info.m_ItemName.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear scan over the filled slots; empty slots are skipped by the m_Info null check.
        /// </summary>
        public bool IsContain(string name)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info != null && m_ItemList[i].m_Info.m_ItemName.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }

        public void RemoveItemForName(string name)
        {
            // If the selected item has this name, removal goes through UseItem, so the selection
            // is cleared as well.
            if (m_SelectedItem && m_SelectedItem.m_Info.m_ItemName.Equals(name))
            {
                UseItem(true);
                return;


            }
            
            // Only the first slot with this name is removed, so one copy disappears when the bag
            // holds duplicates.
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info != null && m_ItemList[i].m_Info.m_ItemName.Equals(name))
                {
                    RemoveItem(m_ItemList[i]);
                    Sort();
                    break;
                }
            }
        }

        /// <summary>
        /// Finds the first slot holding this name without changing the selection.
        /// </summary>
        public BagItem GetChooseItemForName(string name)
        {
            BagItem m_BagItem;
            if (GetItem(name, out m_BagItem))
            {
                return m_BagItem;
            }
            return null;
        }

        /// <summary>
        /// Selects through SelectItem, so the type dispatch applies; if the item is already
        /// selected, this tap toggles it off.
        /// </summary>
        public BagItem SetChooseItem(string name)
        {
            BagItem m_BagItem;
            if (GetItem(name, out m_BagItem))
            {
                SelectItem(m_BagItem);
                return m_BagItem;
            }
            return null;
        }

        /// <summary>
        /// Returns the first filled slot whose item name matches; item is null when none does.
        /// </summary>
        public bool GetItem(string name, out BagItem item)
        {
            item = m_ItemList.Find(delegate(BagItem a)
            {
                return a.m_Info != null && a.m_Info.m_ItemName.Equals(name);
            });
            if (item != null)
            {
                return true;
            }
            return false;
        }

        public bool HasItem(string name)
        {
            BagItem m_BagItem = m_ItemList.Find(delegate(BagItem a)
            {
                return a.m_Info != null && a.m_Info.m_ItemName.Equals(name);
            });
            if (m_BagItem != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the first slot with this name. Any current selection is dropped, even when it is
        /// a different item.
        /// </summary>
        public void DeleteItem(string name)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info != null)
                {
                    if (m_ItemList[i].m_Info.m_ItemName.Equals(name))
                    {
                        if (m_SelectedItem == m_ItemList[i])
                        {
                            m_ItemList[i].UnSelect();
                            m_SelectedItem = null;
                        }
                        else
                        {
                            if (m_SelectedItem != null)
                            {
                                m_SelectedItem.UnSelect();
                            }
                            m_SelectedItem = null;
                        }
                        //背包数据存储
                        RemoveItem(m_ItemList[i]);
                        Sort();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves each empty slot to the end of the layout in list order, while filled slots keep
        /// their relative order. Example: siblings [A, empty, B] become [A, B, empty].
        /// </summary>
        public void Sort()
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info == null)
                {
                    m_ItemList[i].transform.SetAsLastSibling();
                }
            }
        }

        /// <summary>
        /// Empties every filled slot and resets the count, after closing the enlarged view. Slot
        /// objects stay in m_ItemList for reuse.
        /// </summary>
        public void Clear()
        {
            CloseBig();

            if (m_SelectedItem != null)
            {
                m_SelectedItem.UnSelect();
            }

            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info != null)
                {
                    m_ItemList[i].Clear();
                }
            }
            m_ItemCount = 0;
        }

        BagItem AddItem()
        {
            // The prefab is instantiated with no parent, so the SetParent call below, with
            // worldPositionStays false, puts it in the layout container at local scale.
            BagItem Item = GameObject.Instantiate(m_BagItemPrefab).transform.GetComponent<BagItem>();
            Item.gameObject.SetActive(true);
            Item.transform.SetParent(m_VerticalTrans, false);
            // Gives the slot a back-reference to this window, the owner of SelectItem.
            Item.Init(this);
            m_ItemList.Add(Item);
            return Item;
        }

        void FloatingImage(BagItem Item)
        {
            // Pooled image that flies from the touch point to the slot icon.
            Image FloatingImage;
            if (m_FloatingImageStack.Count > 0)
            {
                //从池里取物体
                FloatingImage = m_FloatingImageStack.Pop();
            }
            else
            {
                //新建可回收物体FloatingImage
                FloatingImage = new GameObject("Floating", typeof(Image)).GetComponent<Image>();
                // Raycasts are disabled so the moving image cannot catch taps meant for the slots
                // underneath.
                FloatingImage.raycastTarget = false;
                FloatingImage.transform.SetParent(transform, false);
            }

            FloatingImage.sprite = Item.m_Info.m_Sprite;
            FloatingImage.enabled = true;
            RectTransform FloatingRect = FloatingImage.rectTransform;

            // Start point is the current pointer position converted through the main camera into
            // world space.
            FloatingImage.rectTransform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Lands on the slot icon in 0.4 seconds. The completion reveals the real icon, hides
            // the floating image and returns it to the pool.
            FloatingRect.DOMove(Item.m_IconTrans.position, 0.4f).OnComplete(delegate {

                Item.m_Icon.enabled = true;
                FloatingImage.enabled = false;

                m_FloatingImageStack.Push(FloatingImage);
            });
           
        }
        #region 删除此物品
        /// <summary>
        /// Clears a slot, records the use, and lowers the count. While the remaining count is still
        /// at least five, it hides the emptied row and scrolls back.
        /// </summary>
        void RemoveItem(BagItem Item)
        {
            if (Item == null)
            {
                return;
            }
            // Reads the name before Item.Clear so the saved use refers to the item that was there.
            GameDataManager.SaveUseBagData(Item.m_Info.m_ItemName);
            m_ItemCount--;
            Item.Clear();

            // Example: going from 7 items to 6 hides the emptied row and scrolls to 110 * (6 - 5)
            // = 110 with spacing 110. From 5 to 4 the row stays active as an empty line.
            if (m_ItemCount >= ItemCount)
            {
                Item.gameObject.SetActive(false);
                m_ScroolRect.movementType = ScrollRect.MovementType.Clamped;
                int offset = m_ItemSpacing * (m_ItemCount - ItemCount);
                DOTween.Kill(m_VerticalTrans);
                m_VerticalTrans.DOAnchorPosY(offset, 0.1f).OnComplete(delegate
                {
                    m_ScroolRect.movementType = ScrollRect.MovementType.Elastic;
                });
            }
        }
        #endregion

        #region 还是背包的函数2
        /// <summary>
        /// Hides the enlarged view directly rather than calling CloseBig, so m_SelectedItem remains
        /// the BagPop item.
        /// </summary>
        void OpenBagPop(ItemInfo info)
        {
            //when open bagpop, close bigimage
            if (m_CSIcon.enabled)
            {
                m_CSIcon.sprite = null;
                m_CSIcon.enabled = m_CSBg.enabled = false;
            }
            //check is there bagpop
            MissionManager.Instance.OpenBagPop(info.m_ItemName);
        }

        /// <summary>
        /// Unselects only when the named item is the one selected; any other name leaves the
        /// selection alone.
        /// </summary>
        public void CloseBagPop(string ItemName) 
        {
            if (m_SelectedItem != null && ItemName.Equals(m_SelectedItem.m_Info.m_ItemName))
            {
                m_SelectedItem.UnSelect();
                m_SelectedItem = null;
            }
        }

        #endregion
        #region 在背包中放大道具2
        //在背包中放大道具
        void OpenBig(ItemInfo Info)
        {
            m_LastItemSelect = null;
            m_CSIcon.sprite = Info.m_BigSprite;
            m_CSIcon.SetNativeSize();
            m_CSIcon.enabled = m_CSBg.enabled = true;
            //关闭复合功能
            CloseCompound();
        }
        #endregion
        #region 背包的现阶段实现函数3
        /// <summary>
        /// Hides the mask and the panel, releases every secondary item back to normal, and drops
        /// the selection.
        /// </summary>
        public void CloseCompound()
        {
            m_maskImage.SetActive(false);
            m_isCompound = false;
            m_compoundObject.SetActive(false);
            DeleteAllCompoundItem();
            if (m_SelectedItem != null)
            {
                m_SelectedItem.UnSelect();
                m_SelectedItem = null;
            }
        }

        /// <summary>
        /// Opens the panel for a host item. It shows the host icon and clears earlier secondary
        /// entries, then activates the up slot, plus the down slot when the host needs more than
        /// one secondary item.
        /// </summary>
        void OpenCompound(ItemInfo Info)
        {
            m_maskImage.SetActive(true);
            m_isCompound = true;
            m_compoundObject.SetActive(true);
            // The panel grows to full scale over 0.1 seconds; CompoundButton shrinks it to zero
            // after a compound.
            m_compoundObject.transform.DOScale(Vector3.one, 0.1f);

            Image hostCompoundIcon = m_hostCompoundIcon.transform.Find("icon").GetComponent<Image>();

            hostCompoundIcon.sprite = Info.m_Sprite;
            hostCompoundIcon.Visiable();
            
            m_secondaryCompoundUpIcon.SetActive(false);
            m_secondaryCompoundDownIcon.SetActive(false);

            m_secondaryCompoundUpIcon.transform.Find("icon").GetComponent<Image>().Hide();
            m_secondaryCompoundDownIcon.transform.Find("icon").GetComponent<Image>().Hide();

            DeleteAllCompoundItem();
            //多于一个
            if (Info.m_SecondaryCompound.Length>1)
            {
                m_secondaryCompoundUpIcon.SetActive(true);
                m_secondaryCompoundDownIcon.SetActive(true);
            }
            else
            {
                m_secondaryCompoundUpIcon.SetActive(true);
            }
        }


        #endregion
        #region 本地背包类的规则管理实现复合前置条件判断
        //现有已经选择的物品全部在Last里面
        //需要添加的在Info(Now)里面
        bool IsFullAddSecondaryCompound(ItemInfo Info)
        {
            //检测添加物品是否规则片上，淘汰已经存在于List数量大于1
            if (m_LastItemSelect.m_Info.m_SecondaryCompound.Length>1&&m_compoundNameList.Count < 2)
            {
                // Two-slot host: the first entry goes to the up slot. The second entry goes to the
                // down slot, or to the up slot when m_isDeleteOne shows that slot was freed.
                if (m_compoundNameList.Count==0)
                {
                    ShowIcon(m_secondaryCompoundUpIcon,Info.m_Sprite);
                }
                else
                {
                    Image tempImage = m_isDeleteOne ? m_secondaryCompoundUpIcon : m_secondaryCompoundDownIcon;
                    ShowIcon(tempImage, Info.m_Sprite);

                }
                // Example: list [A, B], remove A, so [B] sits in the down slot with m_isDeleteOne
                // true. Adding C inserts at 0, giving [C, B], which matches up=C and down=B.
                if (m_isDeleteOne)
                {
                    m_compoundNameList.Insert(0,Info.m_ItemName);
                }
                else
                {
                    m_compoundNameList.Add(Info.m_ItemName);
                }
                m_isDeleteOne = false;
                 
            }
            //如果只能加入一个且还未添加
            else if (m_compoundNameList.Count < 1)
            {
                //显示图片
                ShowIcon(m_secondaryCompoundUpIcon, Info.m_Sprite);

                //添加选中手提包道具到List
                m_compoundNameList.Add(Info.m_ItemName);
            }
            //禁止添加道具
            else
            {
                // Panel full: a single-slot host already holds one entry, or a two-slot host holds
                // two. A localized message is shown.
                Debug.Log("满了");
                ShowTop("584");
                return true;
            }
            return false;
        }
        #endregion
        #region 删除背包内挂载的复合道具4
        /// <summary>
        /// Returns every listed secondary slot to its normal look, hides both panel slots and
        /// empties the list.
        /// </summary>
        void DeleteAllCompoundItem()
        {
            for (int i = 0; i < m_compoundNameList.Count; i++)
            {
                BagItem bagItem = GetBagItemForName(m_compoundNameList[i]);
                if (bagItem)
                {
                    bagItem.CancelChooseCompound();
                }
            }
            
            DeleteIcon(m_secondaryCompoundUpIcon);
            DeleteIcon(m_secondaryCompoundDownIcon);

            m_compoundNameList.Clear();
        }

        /// <summary>
        /// Removes one secondary entry by index and frees its slot in the panel. Index 0 maps to
        /// the up slot and any other valid index to the down slot.
        /// </summary>
        public void DeleteCompoundItem(int index)
        {
            m_isDeleteOne = false;
            SoundManager.Instance.PlayEffect(SoundName.button);
            if (index < m_compoundNameList.Count)
            {
                BagItem bagItem = GetBagItemForName(m_compoundNameList[index]);
                if (bagItem)
                {
                    //删除复合物品的内容，反选复合物品
                    bagItem.CancelChooseCompound();

                    if (index == 0)
                    {
                        DeleteIcon(m_secondaryCompoundUpIcon);

                        if (m_compoundNameList.Count == 2)
                        {
                            // Removing the first of two entries leaves the second in the down
                            // slot; the flag tells IsFullAddSecondaryCompound to refill the up
                            // slot next.
                            m_isDeleteOne = true;
                        }

                    }
                    else
                    {
                        DeleteIcon(m_secondaryCompoundDownIcon);
                    }
                    //全部向上传递
                    m_compoundNameList.RemoveAt(index);

                    if (m_SelectedItem != null)
                    {
                        m_SelectedItem.UnSelect();
                        m_SelectedItem = null;
                    }
                }
            }else if (m_compoundNameList.Count>0)
            {
                BagItem bagItem = GetBagItemForName(m_compoundNameList[0]);
                if (bagItem)
                {
                    //删除复合物品的内容，反选复合物品
                    bagItem.CancelChooseCompound();
                    DeleteIcon(m_secondaryCompoundDownIcon);

                    m_compoundNameList.RemoveAt(0);
                    if (m_SelectedItem != null)
                    {
                        m_SelectedItem.UnSelect();
                        m_SelectedItem = null;
                    }
                }
            }
        }

        /// <summary>
        /// First index of name in the panel list, or -1 when it is absent.
        /// </summary>
        int getCompoundNameListForIndex(string name)
        {
            for (int i=0;i<m_compoundNameList.Count;i++)
            {
                if (m_compoundNameList[i].Equals(name))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Expects child objects named icon, deleteIcon and deleteButton on the slot image. It
        /// fades the first two in over 0.5 seconds and makes the delete button receive taps.
        /// </summary>
        void ShowIcon(Image image,Sprite iconSprite)
        {
            //显示图片和删除按钮
            Image iconImage = image.transform.Find("icon").GetComponent<Image>();
            iconImage.sprite = iconSprite;
            iconImage.Show(0.5f);

            image.transform.Find("deleteIcon").GetComponent<Image>().Show(0.5f);

            image.transform.Find("deleteButton").GetComponent<Image>().raycastTarget = true;
        }

        /// <summary>
        /// Reverses ShowIcon: fades both children out and stops the delete button from receiving
        /// taps.
        /// </summary>
        void DeleteIcon(Image image)
        {
            image.transform.Find("icon").GetComponent<Image>().Hide(0.5f);
            image.transform.Find("deleteIcon").GetComponent<Image>().Hide(0.5f);
            image.transform.Find("deleteButton").GetComponent<Image>().raycastTarget = false;
        }
        #endregion
        #region 背包复合组合调用4
        /// <summary>
        /// Runs the compound when every secondary part the host needs is in the panel. Otherwise it
        /// shows a localized hint chosen by how many parts are in the list and how many the host
        /// needs.
        /// </summary>
        public void CompoundButton()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            if (isCompound())
            {
                //锁屏
                UIRoot.Instance.m_LoadingBg.raycastTarget = true;
                //动画
                Image hostIcon = m_hostCompoundIcon.transform.Find("icon").GetComponent<Image>();
                Image upIcon = m_secondaryCompoundUpIcon.transform.Find("icon").GetComponent<Image>();
                Image downIcon = m_secondaryCompoundDownIcon.transform.Find("icon").GetComponent<Image>();

                float moveTime = 0.5f;
                // Timeline: icons move for 0.5 s, the light grows and spins for 0.5 s, the panel
                // shrinks for 0.3 s, the result panel appears for 0.3 s, and input unlocks at
                // about 1.6 s.
                Sequence seq = DOTween.Sequence();
                seq.AppendCallback(() => {
                    hostIcon.rectTransform.DOLocalMove(new Vector2(135f, -20f), moveTime);
                    upIcon.rectTransform.DOLocalMove(new Vector2(-190f, -105f), moveTime);
                    downIcon.rectTransform.DOLocalMove(new Vector2(-120f, 48f), moveTime);
                }) ;
                seq.AppendInterval(moveTime);
                seq.AppendCallback(() => {
                    m_compoundLightImage.rectTransform.DOScale(new Vector3(2,2,2), 0.5f);
                    // The endless spin keeps going until the light has shrunk to zero; then the
                    // DOKill below stops it.
                    m_compoundLightImage.rectTransform.DORotate(new Vector3(0, 0, 360), 5, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);
                });
                seq.AppendInterval(0.5f);
                seq.AppendCallback(() =>
                {
                    m_compoundObject.transform.DOScale(Vector3.zero, 0.3f);
                });
                seq.AppendInterval(0.3f);
                seq.AppendCallback(() =>
                {
                    //显示图片
                    OpenCompoundComplete(m_LastItemSelect.m_Info);
                    //屏蔽mask
                    m_maskImage.SetActive(false);
                 
                    m_compoundOverMaskImage.SetActive(true);

                    m_compoundCompleteObject.transform.DOScale(Vector3.one, 0.3f);
                    m_compoundLightImage.rectTransform.DOScale(new Vector3(0, 0, 0), 0.1f).OnComplete(delegate {
                        m_compoundLightImage.rectTransform.DOKill();
                    });
                });
                seq.AppendInterval(0.3f);
                seq.AppendCallback(() =>
                {
                    UIRoot.Instance.m_LoadingBg.raycastTarget = false;
                });
            }
            else
            {
                if (m_compoundNameList.Count==0)
                {
                    ShowTop("585");
                    return;
                }
                //组 + 道具数量大于1
                if (m_LastItemSelect.m_Info.m_SecondaryCompound.Length>1)
                {
                    if (m_compoundNameList.Count == 1)
                    {
                        ShowTop("589");
                    }
                    else
                    {
                        ShowTop("586");
                    }
                    return;
                }

                ShowTop("586");
            }
        }


        /// <summary>
        /// Shows a localized message and its backdrop, then hides both after a delay of 3 through
        /// DelayAction.
        /// </summary>
        public void ShowTop(string ID)
        {
            m_TopText.text = LanguageManager.GetText(ID);
            m_TopText.enabled = m_TopMaskBg.enabled = true;
            DelayAction(3, delegate {
                m_TopText.enabled = m_TopMaskBg.enabled = false;
            });
            
        }

        /// <summary>
        /// Moves the animated icons back to fixed positions so the panel lays out correctly next
        /// time. It hides the panel and loads the result sprite named by the host's m_compoundName.
        /// </summary>
        void OpenCompoundComplete(ItemInfo info)
        {
            Image hostIcon = m_hostCompoundIcon.transform.Find("icon").GetComponent<Image>();
            Image upIcon = m_secondaryCompoundUpIcon.transform.Find("icon").GetComponent<Image>();
            Image downIcon = m_secondaryCompoundDownIcon.transform.Find("icon").GetComponent<Image>();

            downIcon.rectTransform.anchoredPosition = new Vector2(72f, 8f);

            hostIcon.rectTransform.anchoredPosition = Vector2.zero;
            upIcon.rectTransform.anchoredPosition = Vector2.zero;

            m_compoundObject.SetActive(false);

            m_compoundCompleteIcon.sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.renrinex_textures, info.m_compoundName);
        }
         
        /// <summary>
        /// Finishes a compound after the result is dismissed. It records it, resets the panel,
        /// removes one copy of each secondary part, adds the result with animation and saving, then
        /// removes the host.
        /// </summary>
        public void CloseCompoundComplete()
        {
            m_compoundCompleteObject.transform.DOScale(Vector3.zero, 0.1f);
            m_maskImage.SetActive(false);

            SoundManager.Instance.PlayEffect(SoundName.button);

            // Stored under a key made of "Combine_" plus the result name.
            DataMgr.SaveDo("Combine_"+m_LastItemSelect.m_Info.m_compoundName);

            // CloseCompound runs first so the secondary slots lose their compound marking before
            // they are deleted.
            CloseCompound();
           

            for (int i = 0; i < m_LastItemSelect.m_Info.m_SecondaryCompound.Length; i++)
            {
                DeleteItem(m_LastItemSelect.m_Info.m_SecondaryCompound[i]);
            }

            // The result is added before the host is deleted; the host slot's m_Info still
            // supplies all the names up to this point.
            GetItemId(m_LastItemSelect.m_Info.m_compoundName);
            DeleteItem(m_LastItemSelect.m_Info.m_ItemName);
            
            if (m_SelectedItem != null)
            {
                m_SelectedItem.UnSelect();
                m_SelectedItem = null;
            }

            // Scale reset to zero so the next CompoundButton run grows the result panel from
            // nothing.
            m_compoundCompleteObject.transform.localScale = Vector3.zero;

            m_compoundOverMaskImage.SetActive(false);
        }

        /// <summary>
        /// True when every name in the host's m_SecondaryCompound appears in the panel list, in any
        /// order. It stops at the first missing name. Example: required [X, Y] with list [Y, X]
        /// gives true; with [X] it gives false at Y. An empty requirement returns false.
        /// </summary>
        bool isCompound()
        {
            bool isContains = false;
            for (int i = 0; i < m_LastItemSelect.m_Info.m_SecondaryCompound.Length;i++)
            {
                isContains = false;
                string str = m_LastItemSelect.m_Info.m_SecondaryCompound[i];
                for (int j = 0; j < m_compoundNameList.Count; j++)
                {
                    if (str.Equals(m_compoundNameList[j]))
                    {
                        isContains = true;
                        break;
                    }
                }
                if (!isContains)
                {
                    break;
                }
            }
            return isContains;
        }

        #endregion
        #region 放大道具处理方法3
        /// <summary>
        /// Closes the enlarged view and clears both the selection and m_LastItemSelect.
        /// </summary>
        void CloseBig()
        {
            if (m_SelectedItem != null)
            {
                m_SelectedItem.UnSelect();
            }

            m_SelectedItem = m_LastItemSelect = null;
            m_CSIcon.sprite = null;
            m_CSIcon.enabled = m_CSBg.enabled = false;
        }
        /// <summary>
        /// True when the two items form the parts of any combine recipe, in either order.
        /// </summary>
        bool ContaionCombiInfo(ItemInfo last, ItemInfo now)
        {
            for (int i = 0; i < m_CombiInfos.Length; i++)
            {
                if (m_CombiInfos[i].m_Part1Name.Equals(last.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(now.m_ItemName))
                {
                    return true;
                }
                if (m_CombiInfos[i].m_Part1Name.Equals(now.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(last.m_ItemName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the recipe for the current selection. Combi needs both m_LastItemSelect and
        /// m_SelectedItem to match the two parts in either order; Split matches the selected item
        /// as part 1. Other types, or no match, log a warning and return false.
        /// </summary>
        bool GetCSInfo(out CSInfo CSInfo)
        {
            CSInfo = null;
            if (m_SelectedItem.m_Info.m_ItemType == ItemType.Combi)
            {
                for (int i = 0; i < m_CombiInfos.Length; i++)
                {
                    if ((m_CombiInfos[i].m_Part1Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part2Name.Equals(m_SelectedItem.m_Info.m_ItemName)) ||
                        (m_CombiInfos[i].m_Part2Name.Equals(m_LastItemSelect.m_Info.m_ItemName) && m_CombiInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName)))
                    {
                        CSInfo = m_CombiInfos[i];
                        break;
                    }
                }
            }
            else if (m_SelectedItem.m_Info.m_ItemType == ItemType.Split)
            {
                for (int i = 0; i < m_SplitInfos.Length; i++)
                {
                    if (m_SplitInfos[i].m_Part1Name.Equals(m_SelectedItem.m_Info.m_ItemName))
                    {
                        CSInfo = m_SplitInfos[i];
                        break;
                    }
                }
            }

            if (CSInfo != null)
            {
                return true;
            }

            Debug.LogWarning("不存在组合／拆解道具：" + m_SelectedItem.m_Info.m_ItemName);
            return false;
        }

        /// <summary>
        /// Applies a combine or split recipe from the enlarged view. It removes the consumed parts,
        /// adds every result item with the pickup animation, and selects the first result.
        /// </summary>
        public void Btn_BigIconClick()
        {
            if (m_SelectedItem.m_Info.m_ItemType == ItemType.Tip)
            {
                return;
            }

            // With no earlier item recorded, the selected item stands in as both the last and the
            // selected item.
            if (m_LastItemSelect == null)
            {
                m_LastItemSelect = m_SelectedItem;
            }

            CSInfo CSInfo;
            if (!GetCSInfo(out CSInfo))
            {
                return;
            }

            //先删除
            if (string.IsNullOrEmpty(CSInfo.m_Part2Name))
            {
                //但有时候不需要，如搬砖在老人身上，同时已经把老人身上的砖拿走
                RemoveItem(m_SelectedItem);
            }
            else
            {
                BagItem m_KeepItem;
                BagItem m_DestroyItem;

                // The item matching part 1 is m_KeepItem, whatever m_Destroy1 says. Example: parts
                // A and B, m_Destroy1 false, m_Destroy2 true, so only B is removed.
                if (m_SelectedItem.m_Info.m_ItemName.Equals(CSInfo.m_Part1Name))
                {
                    m_KeepItem = m_SelectedItem;
                    m_DestroyItem = m_LastItemSelect;
                }
                else
                {
                    m_KeepItem = m_LastItemSelect;
                    m_DestroyItem = m_SelectedItem;
                }

                if (CSInfo.m_Destroy1)
                {
                    RemoveItem(m_KeepItem);
                }

                if (CSInfo.m_Destroy2)
                {
                    RemoveItem(m_DestroyItem);
                }
            }

            //再添加
            ItemInfo[] ItemInfos = new ItemInfo[CSInfo.m_CombiName.Length];
            for (int i = 0; i < ItemInfos.Length; i++)
            {
                ItemInfos[i] = GameDataManager.GetItemInfo(CSInfo.m_CombiName[i]);
            }
            Sort();

            // The first result becomes the new selection below; the other results are just added.
            BagItem First = GetItem(ItemInfos[0]);
            for (int i = 1; i < ItemInfos.Length; i++)
            {
                GetItem(ItemInfos[i]);
            }
            // CloseBig nulls both references, so the selection has to be set again afterwards.
            CloseBig();

            m_LastItemSelect = null;
            m_SelectedItem = First;
            First.Select();

            if (m_CombineAction != null)
            {
                m_CombineAction();
                m_CombineAction = null;
            }
        }

        public void Btn_CloseBig()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            CloseBig();
        }

        /// <summary>
        /// Same lookup as GetItem(string, out BagItem): the first filled slot with this name, or
        /// null.
        /// </summary>
        BagItem GetBagItemForName(string name)
        {
            for (int i = 0; i < m_ItemList.Count; i++)
            {
                if (m_ItemList[i].m_Info != null)
                {
                    if (m_ItemList[i].m_Info.m_ItemName.Equals(name))
                    {
                        return m_ItemList[i];
                    }
                }
            }
            return null;
        }

        #endregion
        /// <summary>
        /// The obj argument is ignored. The badge shows GameDataManager.DotCount() when it is above
        /// zero and is hidden otherwise.
        /// </summary>
        void UpdateRedDot(object obj)
        {
            int redCount = GameDataManager.DotCount();
            if (redCount > 0)
            {
                m_RedTip.SetActive(true);
                m_RedText.text = redCount.ToString();
            }
            else
            {
                m_RedTip.SetActive(false);
            }
        }

        #region 背包 设置 静态方法
        public void Btn_OpenSetting()
        {
            SoundManager.PlayClickEffect();
            WindowManager.Instance.OpenWindow<Window_Setting>(WindowName.Window_Setting);
        }


        #region 静态方法
        /// <summary>
        /// Static helpers that open, fetch or close this window through WindowManager under
        /// WindowName.Window_Bag.
        /// </summary>
        public static Window_Bag OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public static Window_Bag GetWindow()
        {
            return WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
        }

        public static void CloseWindow()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Bag,false);
        }
        #endregion
        #endregion
    }
}
