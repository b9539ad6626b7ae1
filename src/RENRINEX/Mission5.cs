/*
 * On open, returns to the scene named in DataMgr.ExitSceneName, or shows the main scene without
 * animation if there is none. It also plays chat 5001 until that chat is done and reports user
 * level 7.
 */
using UnityEngine;

namespace RENRINEX
{
    public class Mission5 : MissionBase
    {
        public MissionSceneBase m_UIScene;
        public override void Open()
        {
            base.Open();
            var lastID = DataMgr.ExitSceneName;
            if (lastID.IsNull()) {
                m_UIScene.Btn_OpenNoAnim();
            }
            else
            {
                MissionManager.Instance.OpenMissionSceneByName(lastID,false);
            }
            if (!DataMgr.IsDo("5001"))
            {
                StartChat1("5001");
            }
            GameAnalysis.SetUserLevel(7);
        }
    }
}
