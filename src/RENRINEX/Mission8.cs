/*
 * Starting this mission plays its music. If DataMgr holds a saved exit scene name, it reopens that
 * scene by name; otherwise it opens the UI scene through Btn_OpenNoAnim. It then sets the
 * analytics user level to 10.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class Mission8 : MissionBase
    {
        public MissionSceneBase m_UIScene;
        public override void Open()
        {
            base.Open();
            SoundManager.Instance.PlayBGM(SoundName.lastday_bgm);
            string sceneName = DataMgr.ExitSceneName;
            if (sceneName.IsNull())
            {
                m_UIScene.Btn_OpenNoAnim();
            }
            else
            {
                MissionManager.Instance.OpenMissionSceneByName(sceneName, false);
            }
            GameAnalysis.SetUserLevel(10);
        }
    }
}
