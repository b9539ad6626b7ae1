/*
 * Holds one inventory item: name, type, small and large sprites, and the data for combining items.
 * It can be built from a name alone, from a BagInfo record that loads both sprites from the
 * renrinex_textures bundle, or from sprites that are already loaded.
 */
using UnityEngine;

namespace RENRINEX
{
    [System.Serializable]
    public class ItemInfo
    {
        public string m_ItemName;

        public ItemType m_ItemType;

        public Sprite m_Sprite;

        public Sprite m_BigSprite;

        /// <summary>
        /// 是否是合成主道具
        /// </summary>
        public bool m_HostCompound;
        /// <summary>
        /// 合成副道具
        /// </summary>
        public string[] m_SecondaryCompound;
        //合成名称
        public string m_compoundName;
        /// <summary>
        /// 创建物品
        /// </summary>
        /// <param name="name"></param>
        public ItemInfo(string name,ItemType type = ItemType.Normal)
        {
            this.m_ItemName = name;
            m_ItemType = type;
        }

        public ItemInfo(BagInfo bagInfoData)
        {
            m_ItemName = bagInfoData.Name;
            int type = 0;
            // A Type string that does not parse, such as an empty one, leaves type at 0, so the
            // item gets the enum value 0.
            int.TryParse(bagInfoData.Type, out type);
            m_ItemType = (ItemType)type;
            m_Sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.renrinex_textures, bagInfoData.PicName);
            // Any nonzero HostCompound, such as 2, counts as true.
            m_HostCompound = (bagInfoData.HostCompound == 0) ? false : true;
            m_SecondaryCompound = bagInfoData.SecondaryCompound;
            m_compoundName = bagInfoData.CompoundName;
            // The large sprite stays null when BagInfo gives no name for it.
            if (!string.IsNullOrEmpty(bagInfoData.BigPicName))
            {
                m_BigSprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.renrinex_textures, bagInfoData.BigPicName);
            }
        }

        public ItemInfo(string name,Sprite sprite, ItemType type = ItemType.Normal, Sprite bigSprite = null)
        {
            m_ItemName = name;
            m_Sprite = sprite;
            m_ItemType = type;
            m_BigSprite = bigSprite;
        }
    }
}
