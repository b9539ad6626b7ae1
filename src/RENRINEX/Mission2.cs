/*
 * Same opening flow as Mission1 but without the one-time item grant, reporting level 4.
 */
using UnityEngine;
namespace RENRINEX {
    public class Mission2 : MissionBase
    {
        public MissionSceneBase m_UIScene;

        public override void Open()
        {
            base.Open();
            // A saved exit scene takes priority over the default scene.
            string exitSceneName = DataMgr.ExitSceneName;
            if (exitSceneName.IsNull())
            {
                m_UIScene.Btn_OpenNoAnim();
            }
            else
            {
                MissionManager.Instance.OpenMissionSceneByName(exitSceneName, false);
            }
            GameAnalysis.SetUserLevel(4);
        }
    }
}
