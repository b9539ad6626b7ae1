/*
 * A slot that takes a selected bag item and turns its parent key into a letter. The letter comes
 * from the last character of the item name: 1 gives A, 2 gives D, 3 gives S and 4 gives W.
 * M4KeybordTextLock reads that letter. A click, after the completion tween, shows the item's
 * sprite and sets the letter. It also saves the item name under index plus m_OperationName and
 * removes the item from the bag. When the value is already 1, Init calls DoComplete, which reads
 * the saved name and applies the same letter setup again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace RENRINEX
{
    public class M4SetKeyLock : OperationBase, IPointerClickHandler
    {
        public NeedSelectItem[] m_NeedSelectItems;      
        public Image m_Image;
         
        /// <summary>
        /// Comes first in the save key: index 1 with operation name "X" gives key "1X".
        /// </summary>
        public int index = 1;
        public override void Init()
        {
            base.Init();
            if (m_Value == 1)
            {
                DoComplete();
            }      
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {        
            NeedSelectItem item = CheckSelectItem();
            // Returns when already done or when no listed item matches.
            if(m_Value == 1 || item == null)
            {
                return;
            }
            CompleteTween(() =>
            {
                string name =item.m_NeedSelectItemName;
                m_Image.SetSprite(name);
                m_Image.Show();
                // Needs names of at least five characters. The first four are removed, then the
                // last one picks the letter; any other final character leaves the letter empty.
                name = name.Substring(4, name.Length - 4);
                string key = name.Substring(name.Length-1,1);
                string value = "";
                if (key == "1")
                {
                    value = "A";
                }
                else if (key == "2")
                {
                    value = "D";
                }
                else if (key == "3")
                {
                    value = "S";
                }
                else if (key == "4")
                {
                    value = "W";
                }
                // The parent must have an M4KeybordItem and an Image; setting raycastTarget makes
                // that key pressable in the keyboard lock.
                m_Image.transform.parent.name = value;
                m_Image.transform.parent.GetComponent<M4KeybordItem>().m_KeyValue = value;
                m_Image.transform.parent.GetComponent<Image>().raycastTarget = true;
                // Saved before the item leaves the bag, so DoComplete can rebuild the key after
                // loading.
                DataMgr.SaveString(index + m_OperationName, item.m_NeedSelectItemName);
                Bag.DeleteItem(item.m_NeedSelectItemName);
            });
        }
        void DoComplete() {
            // Reads back the name stored by the click and runs the same name-to-letter steps.
            string name = DataMgr.GetString(index + m_OperationName);
            m_Image.SetSprite(name);
            m_Image.Visiable();
            name = name.Substring(4, name.Length - 4);
            string key = name.Substring(name.Length - 1, 1);
            string value = "";
            if (key == "1")
            {
                value = "A";
            }
            else if (key == "2")
            {
                value = "D";
            }
            else if (key == "3")
            {
                value = "S";
            }
            else if (key == "4")
            {
                value = "W";
            }
            m_Image.transform.parent.name = value;
            m_Image.transform.parent.GetComponent<M4KeybordItem>().m_KeyValue = value;
            m_Image.transform.parent.GetComponent<Image>().raycastTarget = true;
        }
        /// <summary>
        /// The first pass keeps the last entry whose name is empty or currently selected, because
        /// the loop does not break, and returns it when one is found.
        /// </summary>
        private NeedSelectItem CheckSelectItem() {
            NeedSelectItem item = null;
            for (int i = 0; i < m_NeedSelectItems.Length; i++)
            {
                var sel = m_NeedSelectItems[i];
                if (string.IsNullOrEmpty(sel.m_NeedSelectItemName) || Bag.IsSelect(sel.m_NeedSelectItemName))
                {
                    item = sel;
                }
            }
            if (item != null)
            {
                return item;
            }
            // Runs only when nothing matched. Every named, unselected entry shows its failure
            // message, preferring its chat over its top text, so three such entries give three
            // messages.
            for (int i = 0; i < m_NeedSelectItems.Length; i++)
            {
                var os = m_NeedSelectItems[i];
                if (!string.IsNullOrEmpty(os.m_NeedSelectItemName) && !Bag.IsSelect(os.m_NeedSelectItemName))
                {
                    if (!string.IsNullOrEmpty(os.m_FailedChatID))
                    {
                        StartChat1(os.m_FailedChatID);
                    }
                    else if (!string.IsNullOrEmpty(os.m_FailedTopTextId))
                    {
                        UIRoot.Instance.ShowTopID(os.m_FailedTopTextId);
                    }
                }
                else {
                    item = os;
                }
            }
            return item;
        }
    }
}
