/*
 * Controls the level UI: it caches mission prefabs, creates and switches the current mission, and
 * tracks a stack of open panels, a list of open pop-ups and the current scene. Init takes three
 * parent transforms from UIRoot and starts an async load of one prefab per MissionName;
 * OpenMission loads a prefab synchronously if it has not arrived. Panel and scene changes marked
 * dark do their work inside UIRoot.ShowBlack's callback with a 0.7 s fade and then fade back in,
 * while the others act at once. Panels and scenes are found through MissionManagerEx, so a mission
 * must be open first.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace RENRINEX
{
    public class MissionManager : MonoBehaviour
    {
        /// <summary>
        /// These three parents stay null until Init copies them from UIRoot.
        /// </summary>
        public RectTransform m_MissionPanel { get; private set; }
        public RectTransform m_PopPanel { get; private set; }
        public RectTransform m_PanelParent { get; private set; }

        /// <summary>
        /// Bag pop-ups are keyed by the prefab name they were loaded from, plain pop-ups by their
        /// GameObject name, missions by MissionName and prefabs by asset name.
        /// </summary>
        Dictionary<string, BagPopBase> m_BagPopDic = new Dictionary<string, BagPopBase>();
        Dictionary<string, PopBase> m_PopDic = new Dictionary<string, PopBase>();
        Dictionary<MissionName, MissionBase> m_MissionDic = new Dictionary<MissionName, MissionBase>();
        Dictionary<string, GameObject> m_MissionPrefabDic = new Dictionary<string, GameObject>();

        public MissionBase m_MissionNow { get; private set; }
        /// <summary>
        /// Panels in the order they were opened; ClosePanel() takes from the end, so the newest
        /// panel closes first.
        /// </summary>
        List<PanelBase> m_PanelCloseStacks = new List<PanelBase>();

        /// <summary>
        /// Pop-ups in opening order; opening one again moves it to the end, so ClosePop closes the
        /// most recently opened.
        /// </summary>
        List<PopBase> m_OpenedPops = new List<PopBase>();


        public MissionSceneBase NowOpenScene { get; private set; } = null;

        private static MissionManager m_Instance;
        public static MissionManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // Created lazily as a component on the GameManager object, like the other
                    // managers.
                    m_Instance = GameManager.Instance.gameObject.AddComponent<MissionManager>();
                }
                return m_Instance;
            }
        }
        public void Init()
        {
            m_MissionPanel = UIRoot.Instance.m_MissionPanel;
            m_PanelParent = UIRoot.Instance.m_PanelParent;
            m_PopPanel = UIRoot.Instance.m_PopPanel;

            LoadFinishCallBack loadCallBack = (asset) => 
            {
                lock (m_MissionPrefabDic)
                {
                    // Duplicates are ignored, so a prefab that OpenMission already loaded
                    // synchronously keeps its first entry when the async load arrives.
                    if (m_MissionPrefabDic.ContainsKey(asset.name))
                        return;

                    m_MissionPrefabDic.Add(asset.name, asset as GameObject);
                }
            };
            // The prefab asset names must match the MissionName member names exactly.
            var names = System.Enum.GetNames(typeof(MissionName));
            for (int i = 0; i < names.Length; i++)
            {
                StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.renrinex_prefabs, names[i], loadCallBack));
            }
        }

        /// <summary>
        /// Destruction takes effect at the end of the frame; m_OpenedPops, the panel stack and
        /// m_MissionNow are left as they are, so BackToStart closes the current mission before
        /// calling this.
        /// </summary>
        public void ClearAll()
        {
            foreach (KeyValuePair<string, BagPopBase> pair in m_BagPopDic)
            {
                GameObject.Destroy(pair.Value.gameObject);
            }
            foreach (KeyValuePair<MissionName, MissionBase> pair in m_MissionDic)
            {
                GameObject.Destroy(pair.Value.gameObject);
            }
            foreach (KeyValuePair<string, PopBase> pair in m_PopDic)
            {
                GameObject.Destroy(pair.Value.gameObject);
            }

            m_BagPopDic.Clear();
            m_MissionDic.Clear();
            m_PopDic.Clear();
        }

        public MissionName m_NowMissionName;

        /// <summary>
        /// Order: show loading, close the current mission, clear the corridor, reuse a cached
        /// mission or create one, destroy all pop-ups, then open. Example: going from Mission1,
        /// which is not marked m_CloseDestroy, to Mission2 closes Mission1 but keeps it cached, so
        /// reopening it later skips Init.
        /// </summary>
        public void OpenMission(MissionName Name)
        {
            UIRoot.Instance.ShowLoading();
            m_NowMissionName = Name;
            AssetDispose(Name);
            if (m_MissionNow!=null)
            {
                CloseMissionNow();                
            }
            m_CorridorGo = null;
            MissionBase mission;
            if (!m_MissionDic.TryGetValue(Name, out mission))
            {
                GameObject go;
                lock(m_MissionPrefabDic)
                {
                    // When the async load has not finished, the prefab is loaded synchronously and
                    // cached here.
                    if (!m_MissionPrefabDic.TryGetValue(Name.ToString(), out go))//可能没有加载了      
                    {
                        go = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.renrinex_prefabs, Name.ToString());
                        m_MissionPrefabDic.Add(Name.ToString(),go);
                    }                    
                }
                // Runs only when a new mission instance is created; reopening a cached mission
                // leaves MissionManagerEx as it is.
                MissionManagerEx.Instance.ClearAll();//防止上个关卡的单例没有清除
                mission = GameObject.Instantiate(go).GetComponent<MissionBase>();
                mission.transform.SetParent(m_MissionPanel, false);
                mission.Init(Name);
                m_MissionDic.Add(Name, mission);
            }
            m_MissionNow = mission;

            CloseAllPop();

            mission.Open();
        }

        private void AssetDispose(MissionName Name)
        {
        }

        /// <summary>
        /// A mission marked m_CloseDestroy is removed from the cache and destroyed at once, so a
        /// later OpenMission for it builds and initialises a fresh instance.
        /// </summary>
        public void CloseMissionNow()
        {
            if (m_MissionNow != null)
            {
                m_MissionNow.Close();

                if (m_MissionNow.m_CloseDestroy)
                {
                    m_MissionDic.Remove(m_MissionNow.m_MissionName);
                    GameObject.DestroyImmediate(m_MissionNow.gameObject);
                }
            }
            m_MissionNow = null;
        }

        //通过名称打开Panel
        public void OpenPanelByName(string name)
        {
            // Example: with a stack of [MainPanel, A, B], opening C moves B and A into closeList
            // and leaves [MainPanel]; OpenPanel then pushes C and closes B and A, behind the fade
            // or at once. An unknown name returns before the stack is touched.
            closeList.Clear();

            PanelBase panelBase;
            if (!MissionManagerEx.Instance.m_PanelDic.TryGetValue(name, out panelBase))
            {

                Debug.LogError("----当前关卡没有Panel面板:" + name.ToString());
                return;
            }

            PanelBase panelNow;
            MissionManagerEx.Instance.m_PanelDic.TryGetValue("MainPanel", out panelNow);
            for (int i = m_PanelCloseStacks.Count - 1; i > -1; i--)
            {
                if (panelNow != m_PanelCloseStacks[i])
                {
                    closeList.Add(m_PanelCloseStacks[i]);
                    m_PanelCloseStacks.RemoveAt(i);
                }
            }
            OpenPanel(panelBase);
        }

        //通过名称打开PanelNoAnim
        public void OpenPanelByNameNoAnim(string name)
        {
            PanelBase panelNow;
            MissionManagerEx.Instance.m_PanelDic.TryGetValue("MainPanel", out panelNow);
            for (int i = m_PanelCloseStacks.Count - 1; i > -1; i--)
            {
                if (panelNow != m_PanelCloseStacks[i])
                {
                    m_PanelCloseStacks[i].Close();
                    m_PanelCloseStacks.RemoveAt(i);
                }
            }

            m_MissionNow.OpenPanelByNameNoAnim(name);
        }

        //根据名称找到目标Panel
        public PanelBase GetPanelByName(string name)
        {
            return m_MissionNow.GetPanelByName(name);
        }

        /// <summary>
        /// Pushes the panel only once. Panels with the open fade flag, and MainPanel, close the
        /// queued closeList and open inside the black fade; the callback runs right after the
        /// fade-out starts, not after it ends. Other panels act only when not already open, so an
        /// open panel closes nothing from closeList and gets no callback.
        /// </summary>
        public void OpenPanel(PanelBase panelBase, System.Action action = null)
        {
            if (!m_PanelCloseStacks.Contains(panelBase))
            {
                m_PanelCloseStacks.Add(panelBase);
            }
         

            // Index 0 of m_IsDrakOpenClose selects the fade for opening and index 1 the fade for
            // closing.
            if (panelBase.m_IsDrakOpenClose[0] || panelBase.name == "MainPanel")
            {

                UIRoot.Instance.ShowBlack(delayTime, () =>
                {

                    for (int i = 0; i < closeList.Count; i++)
                    {
                        closeList[i].Close();
                    }
                    closeList.Clear();

                    bool IsOpenBefore = false;
                    if (!panelBase.IsOpen)
                    {
                        IsOpenBefore = true;
                        if (panelBase.m_IsOpenInCanvs && panelBase.transform.parent != m_PanelParent)
                        {
                            panelBase.transform.SetParent(m_PanelParent);
                        }
                        panelBase.Open();
                    }

                    // IsOpenBefore is true only when the panel was just opened above, so a
                    // MainPanel that was already open gets Open called once more.
                    if (panelBase.name == "MainPanel" && (!IsOpenBefore))
                    {
                        panelBase.Open();
                    }

                    UIRoot.Instance.HideBlack(delayTime, () =>
                    {
                    });
                    //执行回调
                    if (action != null)
                    {
                        action();
                    }

                });
            }
            else
            {
                if (!panelBase.IsOpen)
                {
                    for (int i = 0; i < closeList.Count; i++)
                    {
                        closeList[i].Close();
                    }
                    closeList.Clear();
                    if (panelBase.m_IsOpenInCanvs && panelBase.transform.parent != m_PanelParent)
                    {
                        panelBase.transform.SetParent(m_PanelParent);
                    }
                    panelBase.Open();
                    //执行回调
                    if (action != null)
                    {
                        action();
                    }
                }
            }

        }

        /// <summary>
        /// Adds the panel without a duplicate check, so it can appear in the stack twice; the
        /// ClosePanel overload that takes a panel removes every copy.
        /// </summary>
        public void OpenPanelNoAnim(PanelBase PanelBase, System.Action action = null)
        {
            m_PanelCloseStacks.Add(PanelBase);
            PanelBase.Open();

            UIRoot.Instance.HideBlack();

            //执行回调
            if (action != null)
            {
                action();
            }
        }

        /// <summary>
        /// Does nothing on an empty stack; otherwise it takes the newest panel off the stack before
        /// its close, which may run after the fade.
        /// </summary>
        public void ClosePanel()
        {
            if (m_PanelCloseStacks.Count == 0) return;

            PanelBase PanelBase = m_PanelCloseStacks[m_PanelCloseStacks.Count - 1];
            m_PanelCloseStacks.RemoveAt(m_PanelCloseStacks.Count - 1);
            if (PanelBase.m_IsDrakOpenClose[1])
            {
                UIRoot.Instance.ShowBlack(delayTime, () =>
                {
                    PanelBase.Close();
                    UIRoot.Instance.HideBlack(delayTime);

                }, "");
            }
            else
            {
                PanelBase.Close();
            }
        }

        public void ClosePanel(PanelBase PanelBase, System.Action action = null)
        {
            // Removes every copy of the panel, wherever it sits in the stack, not only the top
            // one.
            for (int i = m_PanelCloseStacks.Count - 1; i > -1; i--)
            {
                if (m_PanelCloseStacks[i] == PanelBase)
                {
                    m_PanelCloseStacks.RemoveAt(i);
                }
            }
            // The action runs once the panel has closed, behind the fade or at once.
            if (PanelBase.m_IsDrakOpenClose[1])
            {
                UIRoot.Instance.ShowBlack(delayTime, () =>
                {
                    PanelBase.Close();
                    UIRoot.Instance.HideBlack(delayTime);
                    //执行回调
                    if (action != null)
                    {
                        action();
                    }

                });
            }
            else
            {
                PanelBase.Close();
                //执行回调
                if (action != null)
                {
                    action();
                }
            }
        }
        public void ClosePanelNoAnim(PanelBase PanelBase)
        {
            for (int i = m_PanelCloseStacks.Count - 1; i > -1; i--)
            {
                if (m_PanelCloseStacks[i] == PanelBase)
                {
                    m_PanelCloseStacks.RemoveAt(i);
                }
            }
            PanelBase.Close();
        }

        public void CloseAllPanel()
        {
            // Closes from newest to oldest and leaves the stack empty.
            for (int i = m_PanelCloseStacks.Count - 1; i > -1; i--)
            {
                m_PanelCloseStacks[i].Close();
                m_PanelCloseStacks.RemoveAt(i);
            }
        }

        /// <summary>
        /// Registers the pop-up by name, and a later pop-up with the same name replaces the entry
        /// without being destroyed. It is reparented on every open, and m_ShowFg turns the
        /// background and the RectMask2D on or off together. The pop layer is shown unless a
        /// completed open tip exists.
        /// </summary>
        public void OpenPop(PopBase PopBase)
        {
            if (!m_PopDic.ContainsKey(PopBase.name))
            {
                m_PopDic.Add(PopBase.name, PopBase);
                PopBase.transform.SetParent(m_PopPanel, false);
            }
            m_PopDic[PopBase.name] = PopBase;

            m_OpenedPops.Remove(PopBase);
            m_OpenedPops.Add(PopBase);

            PopBase.transform.SetParent(m_PopPanel, false);

            if (!PopBase.m_ShowFg)
            {
                UIRoot.Instance.m_PopFgBg.gameObject.SetActive(false);
                m_PopPanel.GetComponent<UnityEngine.UI.RectMask2D>().enabled = false;//优化 避免无用遮罩
            }
            else
            {
                UIRoot.Instance.m_PopFgBg.gameObject.SetActive(true);
                m_PopPanel.GetComponent<UnityEngine.UI.RectMask2D>().enabled = true;
            }

            if (PopBase.m_CompleteOpenTip == null || !PopBase.m_CompleteOpenTip.IsComplete())
            {
                UIRoot.Instance.ShowPops();
            }

            PopBase.Open();
        }

        /// <summary>
        /// The prefab is created and initialised only the first time; later calls reuse the cached
        /// instance until CloseAllPop or DestroyBagPop removes it.
        /// </summary>
        public void OpenBagPop(string BagPopName)
        {
            BagPopBase mBagPop;
            if (!m_BagPopDic.TryGetValue(BagPopName, out mBagPop))
            {
                GameObject mBagPopPref = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.renrinex_prefabs, BagPopName);
                mBagPop = GameObject.Instantiate<GameObject>(mBagPopPref).GetComponent<BagPopBase>();
                m_BagPopDic.Add(BagPopName, mBagPop);
                mBagPop.m_BagItemName = BagPopName;
                mBagPop.Init();

            }
            m_BagPopDic[BagPopName] = mBagPop;

            m_OpenedPops.Remove(mBagPop);
            m_OpenedPops.Add(mBagPop);

            mBagPop.transform.SetParent(m_PopPanel, false);
            if (mBagPop.m_CompleteOpenTip == null || !mBagPop.m_CompleteOpenTip.IsComplete())
            {
                UIRoot.Instance.ShowPops();
            }
            mBagPop.Open();
        }

        public void ClosePop()
        {
            // The newest pop-up closes only while the close mask's Button is enabled, but the
            // layer is hidden whenever the list is empty.
            if (UIRoot.Instance.m_PopCloseMask.GetComponent<UnityEngine.UI.Button>().enabled && m_OpenedPops.Count > 0)
            {
                int _i = m_OpenedPops.Count - 1;
                PopBase popBase = m_OpenedPops[_i];
                m_OpenedPops.RemoveAt(_i);
                popBase.Close();
            }
            if (m_OpenedPops.Count <= 0)
            {
                UIRoot.Instance.HidePops();
            }
        }

        /// <summary>
        /// Destroys every registered pop-up and bag pop-up, so the next OpenBagPop instantiates a
        /// fresh one; OpenMission calls this before opening a mission.
        /// </summary>
        public void CloseAllPop()
        {
            foreach (var pair in m_PopDic)
            {
                GameObject.Destroy(pair.Value.gameObject);
            }
            foreach (var pair in m_BagPopDic)
            {
                GameObject.Destroy(pair.Value.gameObject);
            }

            m_PopDic.Clear();
            m_BagPopDic.Clear();
            m_OpenedPops.Clear();
            UIRoot.Instance.HidePops();
        }


        public void DestroyPop(PopBase PopBase)
        {
        }

        public void DestroyBagPop(string Name)
        {
            // Unknown names are ignored.
            if (m_BagPopDic.ContainsKey(Name))
            {
                GameObject.Destroy(m_BagPopDic[Name].gameObject);
                m_BagPopDic.Remove(Name);
            }
        }

        #region ============================= 场景 =============================


        public void OpenMissionSceneNoAnim(MissionSceneBase mSceneBase, System.Action action = null)
        {
            // The previous scene and all stacked panels are closed before the new scene is
            // activated and opened.
            if (NowOpenScene != null)
            {
                NowOpenScene.Close();
                CloseAllPanel();
            }

            mSceneBase.SetActiveTrue();
            mSceneBase.Open();
            NowOpenScene = mSceneBase;

            if (action != null)
            {
                action();
            }
        }

        /// <summary>
        /// Logs and returns null when the current mission has no scene with this name; isAnim
        /// chooses between the fading and the instant path.
        /// </summary>
        public MissionSceneBase OpenMissionSceneByName(string strName, bool isAnim = true)
        {
            MissionSceneBase mSceneBase = MissionManagerEx.Instance.GetMissionSceneBase(strName);
            if (mSceneBase == null)
            {
                Debug.Log("============当前关卡中没有对应的场景================:" + strName);
                return null;
            }
            if (isAnim)
            {
                OpenMissionScene(mSceneBase);

            }
            else
            {
                OpenMissionSceneNoAnim(mSceneBase);
            }

            return mSceneBase;
        }

        public void OpenMissionScene(MissionSceneBase mSceneBase, System.Action action = null)
        {
            if (mSceneBase.m_IsDrakOpen)
            {
                UIRoot.Instance.ShowBlack(delayTime, () =>
                {
                    if (NowOpenScene != null)
                    {
                        NowOpenScene.Close();
                        CloseAllPanel();
                    }

                    mSceneBase.SetActiveTrue();
                    NowOpenScene = mSceneBase;
                    UIRoot.Instance.HideBlack(delayTime);

                    // The new scene is active during the fade-back, but Open and the callback wait
                    // 0.8 × 0.7 = 0.56 s.
                    DelayCallAction.Instance.DelayAction(delayTime * 0.8f, () =>
                    {
                        mSceneBase.Open();

                        if (action != null)
                        {
                            action();
                        }
                    });

                }, "");
            }
            else
            {
                OpenMissionSceneNoAnim(mSceneBase, action);
            }
        }

        /// <summary>
        /// NowOpenScene is left unchanged, so it keeps pointing at this scene after it closes.
        /// </summary>
        public void CloseMissionScene(MissionSceneBase mSceneBase, System.Action action = null)
        {
            mSceneBase.Close();
            if (action != null)
            {
                action();
            }
        }


        #endregion

        public MissionName GetNowMissionName()
        {
            // Falls back to Mission1 when no mission is open.
            if (m_MissionNow == null)
            {
                return MissionName.Mission1;
            }
            else
            {
                return m_MissionNow.m_MissionName;
            }
        }


        /// <summary>
        /// Seconds passed to ShowBlack and HideBlack for every fade, and the base of the scene open
        /// delay.
        /// </summary>
        float delayTime = 0.7f;
        /// <summary>
        /// Filled by OpenPanelByName and emptied by OpenPanel, so a direct OpenPanel call also
        /// closes whatever is left in it.
        /// </summary>
        List<PanelBase> closeList = new List<PanelBase>();




        /// <summary>
        /// Reset to null by each OpenMission; GoCorridor does nothing while it has no CorridorBase,
        /// and otherwise opens it with 0.
        /// </summary>
        public GameObject m_CorridorGo;
        public void GoCorridor()
        {
            CorridorBase corridorBase = Instance.m_CorridorGo?.GetComponent<CorridorBase>();
            if (corridorBase != null)
            {
                corridorBase.OpenCorridor(0);
            }
        }
    }
}
