using System;
using UnityEngine;

namespace RENRINEX
{
    /// <summary>
    /// 物品数据.
    /// </summary>
    [Serializable]
    public class BagData
    {
        // 物品信息.
        public BagInfo[] bagItem;

    }

    /// <summary>
    /// 单个物品信息.
    /// </summary>
    [Serializable]
    public class BagInfo
    {
        // ID.
        public string ID = "";
        // 名字.
        public string Name = "";
        // 类型.0背包物品，1线索图片物品.
        public string Type = "0";
        // 物品缩略图文件名.
        public string PicName = "";
        // 物品大图片文件名.
        public string BigPicName = "";
        // 化合物ID.
        public int HostCompound;
        // 作为部件被化合的物体ID.
        public string[] SecondaryCompound;
        // 化合后的NAME.
        public string CompoundName;
    }
}
