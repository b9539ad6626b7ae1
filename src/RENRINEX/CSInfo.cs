using System;
using UnityEngine;

namespace RENRINEX
{
    /// <summary>
    /// 合成信息.
    /// </summary>
    [Serializable]
    public class CSInfo
    {
        // 违禁品1名字.
        public string m_Part1Name;
        // 违禁品2名字.
        public string m_Part2Name;
        // 合成后名字.
        public string[] m_CombiName;
        // 是否消耗违禁品1.
        public bool m_Destroy1 = true;
        // 是否消耗违禁品2.
        public bool m_Destroy2 = true;

    }
}
