/*
 * Serializable records read and written with JsonUtility: skip rules whose comma-separated
 * CloseTips TipManager splits, and unlocked-tip entries that carry a completion flag.
 */
using System;
using System.Collections.Generic;

namespace RENRINEX
{
    #region Begin 强制解锁
    [Serializable]
    public class NeedSkipTip
    {
        public List<SkipTip> needSkipTip;
    }

    [Serializable]
    public class SkipTip
    {
        public string ID;
        public string Condition;
        public string CloseTips;
    }

    #endregion================================
    [Serializable]
    public class AlreadyBuyTip
    {
        public string ID;
        public bool IsComplete;

    }
}
