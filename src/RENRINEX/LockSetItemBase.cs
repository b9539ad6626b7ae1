/*
 * Lets the player place bag items into slots, one per trigger, and take them back out. Each slot
 * holds an index into m_ItemNames, or -1 when empty, saved under m_OpreationName + "Set" + slot
 * index. CloseInit rebuilds the slots from that saved data and must run before clicks. LockOpen is
 * called when slot k holds item k for every k. With m_CanGet set, any listed item shows its sprite
 * in any slot; otherwise only the item whose index equals the slot is accepted, and the trigger is
 * then switched off.
 */
using UnityEngine;


namespace RENRINEX
{
    // 道具机关父类
    public class LockSetItemBase : LockBase
    {
        public string[] m_ItemNames;
        /// <summary>
        /// Indexed like m_ItemNames: sprite i belongs to item i.
        /// </summary>
        public Sprite[] m_ItemSprites;
        // 是否可以获得
        public bool m_CanGet;

        private int[] m_MyKey;
        private Window_Bag m_Bag;

        protected override void CloseInit()
        {
            m_Bag=WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            m_MyKey = new int[m_Triggers.Length];
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                int k = DataMgr.GetInt(m_OpreationName + "Set" + i, -1);      // 没有设置道具的话就是 -1
                m_MyKey[i] = k;
            }

            // 和道具设计相同
            if (m_CanGet)
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    if (m_MyKey[i] != -1)
                    {
                        m_Triggers[i].sprite = m_ItemSprites[m_MyKey[i]];
                        m_Triggers[i].SetNativeSize();
                        m_Triggers[i].Visiable();
                    }
                }
            }
            // 设置怪兽
            else
            {
                for (int i = 0; i < m_MyKey.Length; i++)
                {
                    if (m_MyKey[i] != -1)
                    {
                        m_Triggers[i].Visiable(false);
                    }
                }
            }

            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            // 如果当前位置没有道具 那么就需要选择背包内的道具放入对应的位置 获得没有获得过的道具
            if (m_MyKey[index] == -1)
            {
                if(m_Bag.m_SelectedItem==null)
                {
                    return;
                }
                string ItemName = m_Bag.m_SelectedItem.m_Info.m_ItemName;   // 获得选中道具
                // i ends as the selected item's position in m_ItemNames; if a name repeats, the
                // first match wins.
                int i = 0;
                bool IsAdd=false;
                for (; i < m_ItemNames.Length; i++)                                                                // 检测能否装载道具
                {
                    if (m_ItemNames[i] == ItemName)
                    {
                        IsAdd = true;
                        break;
                    }
                }
                if (!IsAdd)                                                                     // 如果无法装载 return
                {
                    return;
                }
                if (m_CanGet)
                {
                    m_Triggers[index].sprite = m_ItemSprites[i];
                    m_Triggers[index].SetNativeSize();
                    m_Triggers[index].Show();
                }
                else
                {
                    // For example, the item at position 1 dropped on slot 0 is refused, and
                    // nothing is saved or taken from the bag.
                    if (i == index)                                                                     // 如果是正确放入 删除
                    {
                        m_Triggers[index].Show(false);
                    }
                    else
                    {
                        return;
                    }
                }
                DataMgr.SaveDo(m_OpreationName + "Set" + index, i.ToString());
                m_Bag.UseItem();
                m_MyKey[index] = i;
                // With names {A, B}, A in slot 0 and B in slot 1 opens the lock; any other
                // arrangement returns here.
                for (int k = 0; k < m_MyKey.Length; k++)
                {
                    if (m_MyKey[k] != k)
                    {
                        return;
                    }
                }
                LockOpen();
            }
            // 如果当前位置有道具 那么就允许玩家取出
            else
            {
                // The stored index maps back to the item name, and that item's info is given back
                // to the bag before the slot is saved as empty and cleared.
                ItemInfo TempItem = GameDataManager.GetItemInfo(m_ItemNames[m_MyKey[index]]);
                m_Bag.GetItem(TempItem);
                DataMgr.SaveDo(m_OpreationName + "Set" + index, string.Empty);
                m_MyKey[index] = -1;
                m_Triggers[index].Hide();
            }
        }
    }
}
