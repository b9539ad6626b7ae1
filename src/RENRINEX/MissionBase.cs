/*
 * Acts as the root of a mission, and Init must run first. Init walks every child transform,
 * inactive ones included, to initialize components not yet initialized and to register panels and
 * mission scenes with MissionManagerEx. Uninitialized GameBase components are deferred to a second
 * pass, in which mission scenes are initialized and then closed. The panel helpers look names up
 * in that registry, and the corridor buttons use the corridor scene found by Init. Open activates
 * the mission; Close deactivates it and calls MissionManager's CloseAllPanel and CloseAllPop.
 */
using RENRINEX;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace RENRINEX
{
    public class MissionBase : GameBase
    {
        /// <summary>
        /// Set only by Init.
        /// </summary>
        public MissionName m_MissionName { get; private set; }
        public bool m_CloseDestroy;                                                                                                                    // 是否在关闭后销毁
        [HideInInspector]
        public Transform[] m_AllChildren;

        private GameObject m_CorridorGo;

        /// <summary>
        /// mission 初始化，基础不能使用
        /// </summary>
        public virtual void Init(MissionName Name)
        {
            m_MissionName = Name;
            m_Common = WindowManager.Instance.GetWindow<Window_Common>(WindowName.Window_Common);
            List<GameBase> OtherList = new List<GameBase>();
            // Passing true includes inactive children, and the result also contains this object's
            // own transform.
            m_AllChildren= GetComponentsInChildren<Transform>(true);
            foreach (var item in m_AllChildren)
            {
                //1.扫描所有的Pop
                var PopTemp = item.gameObject.GetComponent<PopBase>();
                if (PopTemp != null)
                {
                    if (!PopTemp.m_Init)
                    {
                        PopTemp.Init();
                    }
                }

                //2.扫描所有的Panel 放入字典
                var PanelTemp = item.gameObject.GetComponent<PanelBase>();
                if (PanelTemp != null)
                {
                    if (!PanelTemp.m_Init)
                    {
                        // A panel is registered only when this pass initializes it, so a panel
                        // already initialized elsewhere is not added here.
                        PanelTemp.Init();
                        MissionManagerEx.Instance.AddPanelDic(PanelTemp);
                    }
                }

                //3.扫描所有的Scene 放入字典
                var SceneTemp = item.gameObject.GetComponent<MissionSceneBase>();
                if (SceneTemp != null)
                {
                    if (!SceneTemp.m_Init)
                    {
                        // Scenes are registered now but initialized only in the second pass.
                        MissionManagerEx.Instance.AddMissionSceneDic(SceneTemp);             // 加入字典

                        // Matched by exact GameObject name. If several scenes match, the last one
                        // found wins and is also handed to MissionManager.
                        if (SceneTemp.name == "过道Corridor")
                        {
                            m_CorridorGo = SceneTemp.gameObject;

                            MissionManager.Instance.m_CorridorGo = m_CorridorGo;
                        }
                    }
                }

                //4.扫描到Op系列
                //4.1 只有下拉选择的
                var OpTemp = item.gameObject.GetComponent<OperationBase>();
                if (OpTemp != null)
                {
                    if (!OpTemp.m_Init)
                    {
                        OpTemp.Init();
                    }
                }
                //4.2 有多组
                var OpMTemp = item.gameObject.GetComponent<OperationMultipleItems>();
                if (OpMTemp != null)
                {
                    if (!OpMTemp.m_Init)
                    {
                        OpMTemp.Init();
                    }
                }
                //4.3 和4.2相同不过更灵活一点
                var OpGTemp = item.gameObject.GetComponent<OperationGroup>();
                if (OpGTemp != null)
                {
                    if (!OpGTemp.m_Init)
                    {
                        OpGTemp.Init();
                    }
                }
                //4.4 碎碎念Op
                var OpChat = item.gameObject.GetComponent<OperChat>();
                if (OpChat != null)
                {
                    if (!OpChat.m_Init)
                    {
                        OpChat.Init();
                    }
                }
                //4.5 其他脚本
                var OtherTemp = item.gameObject.GetComponent<GameBase>();
                if (OtherTemp != null)
                {
                    if (!OtherTemp.m_Init)
                    {
                        OtherList.Add(OtherTemp);
                    }
                }
            }
            // These run only after the whole scan, so every panel and scene found has already been
            // registered.
            for (int i = 0; i < OtherList.Count; i++)
            {
                var SceneTemp = OtherList[i].gameObject.GetComponent<MissionSceneBase>();
                if (SceneTemp != null)
                {
                    if (!SceneTemp.m_Init)
                    {
                        // Close is called right after Init, so a scene initialized here starts
                        // closed.
                        SceneTemp.Init();
                        SceneTemp.Close();
                    }
                }
                var OtherTemp = OtherList[i];
                if (OtherTemp != null)
                {
                    // Rechecked because the scene's Init above may already have covered this same
                    // component.
                    if (!OtherTemp.m_Init)
                    {
                        OtherTemp.Init();
                    }
                }
            }
        }

        public virtual void InitOperation()
        {

        }

        /// <summary>
        /// Mission物体打开
        /// </summary>
        public virtual void Open()
        {
            // Moves the mission to the end of its parent's children, which uGUI draws on top.
            transform.SetAsLastSibling();
            gameObject.SetActive(true);
            // Stored as the enum's integer value.
            GameDataManager.LastMission = (int)m_MissionName;

            //不需要刷新bgm，BGM内有控制
            SoundManager.Instance.PlayBGM(SoundName.bgm2,true);
        }

        public virtual void Close()
        {
            gameObject.SetActive(false);
            MissionManager.Instance.CloseAllPanel();
            MissionManager.Instance.CloseAllPop();
        }

        public void Btn_ClosePanel()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);
            MissionManager.Instance.ClosePanel();
        }


        /// <summary>
        /// 扫描panel 并打开
        /// </summary>
        public void OpenPanelByName(string panelName)
        {
            PanelBase Panel;
            // Looks the name up in the registry that Init filled; an unknown name logs an error
            // and opens nothing.
            if (!MissionManagerEx.Instance.m_PanelDic.TryGetValue(panelName, out Panel))
            {
                Debug.LogError("----当前关卡没有Panel面板:" + panelName);
                return;
            }

            MissionManager.Instance.OpenPanel(Panel);
        }
        /// <summary>
        /// 扫描panel 并打开
        /// </summary>
        public void OpenPanelByNameNoAnim(string panelName)
        {
            PanelBase Panel;
            if (!MissionManagerEx.Instance.m_PanelDic.TryGetValue(panelName, out Panel))
            {
                Debug.LogError("----当前关卡没有Panel面板:" + panelName);
                return;
            }

            MissionManager.Instance.OpenPanelNoAnim(Panel);
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        public PanelBase GetPanelByName(string panelName)
        {
            // An unknown name logs an error and returns null, because TryGetValue leaves the out
            // value at its default.
            PanelBase Panel;
            if (!MissionManagerEx.Instance.m_PanelDic.TryGetValue(panelName, out Panel))
            {
                Debug.LogError("----当前关卡没有Panel面板:" + panelName);
            }
            return Panel;
        }



        /// <summary>
        /// 打开走廊
        /// </summary>
        public void Btn_GoCorridor()
        {
            // Relies on Init having found the corridor scene, and opens room 0; the preview
            // variant passes its own room ID instead.
            CorridorBase m_Corridor = m_CorridorGo.GetComponent<CorridorBase>();
            if (m_Corridor != null)
            {
                m_Corridor.OpenCorridor(0);
            }
        }
        /// <summary>
        /// 打开走廊
        /// </summary>
        public void Btn_GoCorridorPreview(int PreviewRoomID)
        {
            CorridorBase m_Corridor = m_CorridorGo.GetComponent<CorridorBase>();
            if (m_Corridor != null)
            {
                m_Corridor.OpenCorridor(PreviewRoomID);
            }
        }
    }
}
