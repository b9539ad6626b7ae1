
/*
 * Opens mission 4 by resuming the scene named in DataMgr.ExitSceneName, or the default UI scene
 * when none is recorded, then reports user level 6 to analytics.
 */
namespace RENRINEX
{
    /// <summary>
    /// 系统调用---------------------------
    /// </summary>
    public class Mission4 : MissionBase
    {
        public MissionSceneBase m_UIScene;

        /// <summary>
        /// 二楼UI场景
        /// </summary>
        public override void Open()
        {
            base.Open();
            string SceneName = DataMgr.ExitSceneName;
            // With no saved exit scene, the default scene opens without its opening animation.
            if (SceneName.IsNull())
            {
                m_UIScene.Btn_OpenNoAnim(null);
            }
            else
            {
                MissionManager.Instance.OpenMissionSceneByName(SceneName, false);
            }
            //游戏统计-----------------------------------------------------
            GameAnalysis.SetUserLevel(6);

        }



    }
}
