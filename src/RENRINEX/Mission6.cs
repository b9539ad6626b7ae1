/*
 * Opens mission 6 at the saved exit scene if one is set, otherwise at the UI scene without
 * animation, and reports user level 8.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
	public class Mission6 : MissionBase
	{
		public MissionSceneBase m_UIScene;

		public override void Open()
		{
			base.Open();
			//设置出口
			string _exitScene = DataMgr.ExitSceneName;
			if (_exitScene.IsNull())
			{
				m_UIScene.Btn_OpenNoAnim(null);
			}
			else
			{
				MissionManager.Instance.OpenMissionSceneByName(_exitScene, false);
			}

			GameAnalysis.SetUserLevel(8);
		}
	}
}
