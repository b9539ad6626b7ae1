/*
 * Tip configuration parsed from JSON, with linear lookup and removal by string ID. Each tip's
 * mission number comes from the ID text before the first underscore.
 */
using System;
using System.Collections.Generic;

namespace RENRINEX
{
    [Serializable]
    public class TipData
    {
        public List<TipsInfo> tipConfig;

        /// <summary>
        /// Returns the first entry with an equal ID, or null when none matches.
        /// </summary>
        public TipsInfo GetTipInfoByID(string id)
        {
            for (int i = 0; i < tipConfig.Count; i++)
            {
                if(tipConfig[i].ID == id)
                {
                    return tipConfig[i];
                }
            }
            return null;
        }

        public void RemoveTipInfoByID(string id)
        {
            for (int i = 0; i < tipConfig.Count; i++)
            {
                if (tipConfig[i].ID == id)
                {
                    // Removes only the first match, and returning at once keeps the loop index
                    // from going stale.
                    tipConfig.RemoveAt(i);
                    return;
                }
            }
        }




    }

    [Serializable]
    public class TipsInfo
    {
        public string ID;
        public string PicName;

        public int UseGold;
        public int UseGold_Free;

        public string Condition;
        public string InScene;

        public string Des;
        public int Gold
        {
            get
            {
                return UseGold;
            }
        }

        public int GetMissionId()
        {
            // "12_3" yields 12. An ID without an underscore uses the whole string, and unparseable
            // text yields 0.
            string str = ID.Split('_')[0];
            int num = 0;
            int.TryParse(str, out num);
            return num;
        }


    }
}
