/*
 * Mission entry that grants an item and refreshes the bag on the first init. On opening it either
 * resumes the last exited scene or opens the default scene, then reports level 3.
 */
using UnityEngine;
namespace RENRINEX {
    public class Mission1 : MissionBase
    {
        public MissionSceneBase m_UIScene;

        public override void Init(MissionName Name)
        {
            base.Init(Name);
            // The flag is saved right after granting, so later inits skip this and the item is not
            // granted twice.
            if (!DataMgr.IsDo("SetM2_Orange")) {
                GameDataManager.SaveGetBagData("RENRINEX_M1_Orange");
                DataMgr.SaveDo("SetM2_Orange");
                Bag.ResetBagInfo();
            }
        }

        public override void Open()
        {
            base.Open();
            string exitSceneName = DataMgr.ExitSceneName;
            // With no saved exit scene, the default scene opens without animation.
            if (exitSceneName.IsNull())
            {
                m_UIScene.Btn_OpenNoAnim();
            }
            else {
                MissionManager.Instance.OpenMissionSceneByName(exitSceneName, false);
            }
            GameAnalysis.SetUserLevel(3);
        }
    }
}
