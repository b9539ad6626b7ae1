/*
 * Adds a first-visit hook to this room. When "SayChat1020" is not recorded and LastMission is 0, a
 * callback set before base.Open switches to MainPanel and fires m_Oper1020's click with no event
 * data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M0Room2 : NormalRoomBase
    {
        public OperationItem m_Oper1020;

        //打开界面
        public override void Open()
        {
            if (!DataMgr.IsDo("SayChat1020") && GameDataManager.LastMission == 0)
            {
                openRunCallBack = (info) =>
                {
                    MissionManager.Instance.OpenMissionSceneByName("MainPanel", true);
                    m_Oper1020.OnPointerClick(null);
                }; 
            }
            base.Open();
        }
    }
}
