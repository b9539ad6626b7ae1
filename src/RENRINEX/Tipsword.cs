/*
 * Localized tip strings loaded from JSON. GetTipWord chooses the text column from
 * GameDataManager.Language.
 */
using System;
using System.Collections.Generic;

namespace RENRINEX
{
    [Serializable]
    public class Tipsword
    {
        public List<Tipword> tipsword;

        /// <summary>
        /// Uses the first entry with a matching ID. Language 1 gives TextCN, 6 gives TextJP, and
        /// any other value gives TextEN. An unknown ID gives an empty string.
        /// </summary>
        public string GetTipWord(string ID)
        {
            for (int i = 0; i < this.tipsword.Count; i++)
            {
                if (this.tipsword[i].ID == ID)
                {
                    //中文
                    if (GameDataManager.Language == 1)
                    {
                        return tipsword[i].TextCN;
                    }
                    else if (GameDataManager.Language == 6)
                    {
                        return tipsword[i].TextJP;                        
                    }
                    else
                    {
                        return tipsword[i].TextEN;                        
                    }                    
                }
            }
            return string.Empty;
        }
    }

    [Serializable]
    public class Tipword
    {
        public string ID;
        public string TextCN;
        public string TextEN;
        public string TextJP;
    }
}
