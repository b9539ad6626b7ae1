/*
 * A bag slot that shows one item's icon, highlights and scales it when chosen, and passes clicks
 * to its owning Window_Bag. Init must run before Select or UnSelect, because it caches the icon
 * transform and its Outline. Refresh then binds an ItemInfo and Clear unbinds it. A RefreshBagText
 * notification can set the slot's caption while the slot holds the matching item.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RENRINEX
{
    /// <summary>
    /// 背包物品.
    /// </summary>
    public class BagItem : MonoBehaviour
    {
        public Image m_Trigger;
        public Image m_Icon;
        public Image m_Select;
        public Image m_compoundIcon;
        public Image m_chooseCompoundItem;
        public Text m_Text;

        public RectTransform m_IconTrans { get; private set; }
        public ItemInfo m_Info { get; private set; }
        public Window_Bag m_Bag { get; private set; }

        Outline m_OutLine;
        void Awake() {
            // The observer is registered for the component's whole lifetime, and OnDestroy removes
            // it so the center never calls a destroyed slot.
            NotificationCenter.Instance.addObserver(OnNotif, this, NotificationName.RefreshBagText);
        }
        void OnDestroy() {
            NotificationCenter.Instance.RemoveObserver(this);
        }

        void OnNotif(object obj)
        {
            // The payload is expected as "name;text". For example, "Key;2" splits into two parts
            // and sets the caption to "2" on the slot holding Key. A text that itself contains ';'
            // yields more than two parts and is ignored.
            string[] objs = ((string)obj).Split(';');
            if (m_Info != null && objs.Length == 2 && objs[0] == m_Info.m_ItemName)
            {
                // An empty text part leaves the caption as it was.
                if (!string.IsNullOrEmpty(objs[1]))
                {
                    m_Text.SetActive(true);
                    m_Text.text = objs[1];
                }
            }
        }

        public void Init(Window_Bag bag)
        {
            this.m_Bag = bag;
            m_IconTrans = m_Icon.rectTransform;
            m_OutLine = m_Icon.GetComponent<Outline>();
        }

        public void Refresh(ItemInfo info)
        {
            this.m_Info = info;
            m_Icon.sprite = info.m_Sprite;
            m_Trigger.raycastTarget = true;

            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }

            m_compoundIcon.SetActive(info.m_HostCompound);
        }

        public void Clear()
        {
            m_Info = null;
            m_Icon.enabled = false;
            m_Trigger.raycastTarget = false;
            m_Text.SetActive(false);
            m_compoundIcon.SetActive(false);
            CancelChooseCompound();
        }

        public void UnSelect()
        {
            // Finishes at once any tween running on the trigger image, so it can't keep animating
            // after deselection.
            m_Trigger.DOComplete();

            m_Select.enabled = m_OutLine.enabled = false;
            m_IconTrans.localScale = new Vector3(1f, 1f, 1f);
            CancelChooseCompound();
        }

        public void ChooseChooseCompound()
        {
            m_chooseCompoundItem.Show();
            m_chooseCompoundItem.raycastTarget = true;
        }
        public void CancelChooseCompound()
        {
            m_chooseCompoundItem.Hide();
            m_chooseCompoundItem.raycastTarget = false;
        }

        public void Select()
        {
            m_Select.enabled = m_OutLine.enabled = true;
            // Grows the icon to 1.25x; UnSelect sets it back to 1.
            m_IconTrans.localScale = new Vector3(1.25f, 1.25f, 1.25f);

            UIRoot.Instance.ShowTopID(m_Info.m_ItemName);
        }

        public void Btn_ItemClick()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            // The click sound plays even for an empty slot, but only slots holding an item reach
            // the bag.
            if (m_Info == null) { return; }
            m_Bag.SelectItem(this);
        }
    }
}
