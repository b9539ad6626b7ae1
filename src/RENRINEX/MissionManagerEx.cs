/*
 * Lazily created singleton that keeps two name-keyed registries, one of panels and one of mission
 * scenes, which callers fill as objects register and empty together with ClearAll.
 */
using System.Collections.Generic;
using UnityEngine;


namespace RENRINEX
{
    public class MissionManagerEx
    {
        static MissionManagerEx m_Instance;

        public static MissionManagerEx Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new MissionManagerEx();
                }

                return m_Instance;
            }
        }

        public Dictionary<string, PanelBase> m_PanelDic = new Dictionary<string, PanelBase>();

        Dictionary<string, MissionSceneBase> missionSceneDic = new Dictionary<string, MissionSceneBase>();

        public void ClearAll()
        {
            m_PanelDic.Clear();
            missionSceneDic.Clear();
        }


        public void AddPanelDic(PanelBase panelBase)
        {
            // Indexer assignment, so a second panel with the same name replaces the first instead
            // of throwing.
            m_PanelDic[panelBase.name] = panelBase;
        }

        public void AddMissionSceneDic(MissionSceneBase missionSceneBase)
        {
            // Dictionary.Add throws on a repeated key, so each scene name must stay unique until
            // ClearAll empties the registry.
            missionSceneDic.Add(missionSceneBase.name, missionSceneBase);
        }

        public MissionSceneBase GetMissionSceneBase(string Name)
        {
            MissionSceneBase _MissionSceneBase;
            // Reads the singleton's registry; an unknown name leaves the out value null.
            Instance.missionSceneDic.TryGetValue(Name, out _MissionSceneBase);
            return _MissionSceneBase;
        }

        public void OpenMission()
        {

        }
    }
}
