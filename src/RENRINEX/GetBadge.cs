/*
 * Registers itself on UIRoot at Init, then opens the badge window; when that window calls back and
 * the last mission isn't 8, it starts chat "C"+(index-1) and then sends the open scene to its
 * corridor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class GetBadge : GameBase
    {
        public override void Init()
        {
            UIRoot.Instance.getBadge = this;
        }
        /// <summary>
        /// 拿徽章
        /// </summary>
        public void ShowBadge(int index = 2)
        {
            Window_GetBadge.OpenWindow().ShowBadge(index, () =>
             {
                 if (GameDataManager.LastMission != 8)
                 {
                     // Index 2 gives chat C1, and 8 gives C7.
                     string chatid = "C" + (index - 1);
                     StartChat1(chatid, () =>
                     {
                         MissionManager.Instance.NowOpenScene.Btn_GoCorridor();
                     }, true);
                 }
             });
        }
    }
}
