using UnityEngine;
namespace RENRINEX
{
    /// <summary>
    /// Flags are stored as ints rather than bools, so only 0 and 1 carry meaning.
    /// </summary>
    [System.Serializable]
    public class BookItemData
    {
        public string Name;

        /// <summary>
        /// 1=解锁
        /// 0=未解锁
        /// </summary>
        public int IsGet;


        /// <summary>
        /// 1=已读
        /// 0=未读
        /// </summary>
        public int WatchTip;

    }
}
