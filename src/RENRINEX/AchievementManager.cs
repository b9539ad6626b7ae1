/*
 * Serializable containers for achievement records: an AchievementData holds a list of
 * AchievementItemData entries, each with an ID, a name and a description.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENRINEX
{
    [System.Serializable]
    public class AchievementData
    {
        public List<AchievementItemData> achievement;
    }

    [System.Serializable]

    public class AchievementItemData
    {
        /// <summary>
        /// 成就ID
        /// </summary>
        public string AchievementID;
        /// <summary>
        /// 成就名称
        /// </summary>
        public string Name;

        /// <summary>
        /// 描述
        /// </summary>
        public string Des;
    }
}
