/*
 * Base for mission scenes, with buttons that ask MissionManager to switch scenes or open the
 * corridor, and helpers that apply saved room progress. init restores every RoomOpenOper and
 * RoomOpenRun entry whose operation is already done, without the opening effect, and then calls
 * Init on the after-init objects. ActiveRun applies each RoomOpenOper whose run condition holds
 * and saves it done. OpenRun plays only the first eligible RoomOpenRun, chaining operation chats
 * and chats around its visual changes, and saves it done only at the end before invoking the
 * callback.
 */
using System;
using UnityEngine;

namespace RENRINEX
{
    /// <summary>
    /// 场景基类
    /// </summary>
    public class MissionSceneBase : GameBase
    {

        #region property

        [HideInInspector]
        public bool IsOpen;
        public bool m_IsDrakOpen = true;

        #endregion

        #region Unity_Btn_Act

        public virtual void Btn_OpenNoAnim(Action action = null)
        {
            MissionManager.Instance.OpenMissionSceneNoAnim(this, action);
        }
        public virtual void Btn_Open(Action action = null)
        {
            MissionManager.Instance.OpenMissionScene(this, action);
        }
        public virtual void Btn_Open()
        {
            MissionManager.Instance.OpenMissionScene(this, null);
        }
        public virtual void Btn_Close(string openSceneName)
        {
            MissionManager.Instance.OpenMissionSceneByName(openSceneName, true);
        }
        /// <summary>
        /// The corridor opens at preview 0 only if MissionManager's corridor object has a
        /// CorridorBase. The asset unload runs in either case.
        /// </summary>
        public virtual void Btn_GoCorridor()
        {
            SoundManager.PlayClickEffect();
            CorridorBase corridor = MissionManager.Instance.m_CorridorGo?.GetComponent<CorridorBase>();
            if (corridor != null)
            {
                corridor.OpenCorridor(0);
            }

            AssetBundleManager.Instance.UnloadUnusedAssets();
        }

        public virtual void Btn_GoCorridorPreview(int PreviewRoomID)
        {
            CorridorBase corridor = MissionManager.Instance.m_CorridorGo?.GetComponent<CorridorBase>();
            if (corridor != null)
            {
                corridor.OpenCorridor(PreviewRoomID);
            }
        }

        public void Btn_BackBedRoom()
        {
            MissionManager.Instance.OpenMissionSceneByName("MainPanel",true);
        }

        #endregion

        #region Unity_Base_Act

        public override void Init()
        {
            base.Init();
        }

        public virtual void SetActiveTrue()
        {
            gameObject.SetActive(true);

        }

        /// <summary>
        /// Records this GameObject's name as DataMgr.ExitSceneName each time a scene opens.
        /// </summary>
        public virtual void Open()
        {
            IsOpen = true;
            gameObject.SetActive(true);
            DataMgr.ExitSceneName = gameObject.name;
        }
        public virtual void Close()
        {
            IsOpen = false;
            gameObject.SetActive(false);
        }

        #endregion

        #region 初始化效果
        /// <summary>
        /// 函数初始化调用函数
        /// </summary>
        /// <param name="afterInit"></param>
        /// <param name="roomOpenRun"></param>
        /// <param name="roomOpenOper"></param>
        protected void init(GameBase[] afterInit,RoomOpenRun[] roomOpenRun, RoomOpenOper[] roomOpenOper)
        {
            //房屋打开执行函数检测完成OPEN状态，执行移动后的状态
            for (int i = 0; i < roomOpenOper.Length; i++)
            {
                // Null entries are skipped.
                RoomOpenOper info = roomOpenOper[i];
                if (info == null)
                {
                    continue;
                }

                // An empty operation name is skipped. Entries already saved as done get their
                // objects toggled, so the end state returns without replaying anything.
                if (info.m_OperationName.Length > 0)
                {
                    if (DataMgr.IsDo(info.m_OperationName))
                    {
                        DoCompleteRoomOpenOper(info);
                    }
                }
            }
            for (int i = 0; i < roomOpenRun.Length; i++)
            {
                RoomOpenRun info = roomOpenRun[i];
                if (info == null)
                {
                    continue;
                }
                if (info.m_OperationName.Length > 0)
                {
                    // Entries already done get their final visuals through DoComplete, the way a
                    // finished run would leave them.
                    if (DataMgr.IsDo(info.m_OperationName))
                    {
                        //不显示动画
                        DoComplete(info);
                    }
                }
            }
            // Called after the room states are restored, so after-init objects see the restored
            // objects. Entries are not null-checked.
            for (int i = 0; i < afterInit.Length; i++)
            {
                afterInit[i].Init();
            }
        }
        /// <summary>
        /// 函数进入显示调用函数
        /// </summary>
        /// <param name="roomOpenOper"></param>
        protected void ActiveRun(RoomOpenOper[] roomOpenOper)
        {
            for (int i = 0; i < roomOpenOper.Length; i++)
            {
                // The run condition is inverted by m_IsRunOperationDo: when true, the entry runs
                // while the prerequisite is not done; when false, it runs once the prerequisite is
                // done. Keys containing "RoleDie" are read from GameDataManager original data,
                // where SetRoleDie in NormalRoomBase writes them.
                RoomOpenOper info = roomOpenOper[i];
                //通过操作点击完成不执行请求 DataMgr.IsDo
                bool isCanRunA = info.m_IsRunOperationDo ? !DataMgr.IsDo(info.m_RunOperationName) : DataMgr.IsDo(info.m_RunOperationName);
                //数据存储在Orignal中，方便存储管理
                if (info.m_RunOperationName.Contains("RoleDie"))
                {
                    isCanRunA = info.m_IsRunOperationDo ? !GameDataManager.GetData_Original(info.m_RunOperationName) : GameDataManager.GetData_Original(info.m_RunOperationName);
                }
                // An empty run name always passes. The operation is saved done before the objects
                // toggle, so each entry applies once and init restores it later.
                if (info.m_RunOperationName.Length <= 0 || (isCanRunA))
                {
                    if (info.m_OperationName.Length > 0 && (!DataMgr.IsDo(info.m_OperationName)))
                    {
                        DataMgr.SaveDo(info.m_OperationName);
                        DoCompleteRoomOpenOper(info);
                    }
                }
            }
        }
        /// <summary>
        /// 函数进入显示调用函数
        /// </summary>
        /// <param name="roomOpenRun"></param>
        protected void OpenRun(RoomOpenRun[] roomOpenRun, Action<RoomOpenRun> CallBack = null)
        {
            // Stops at the first entry that starts a chain, so at most one runs per call. Later
            // entries wait for a later call, after the saved state has changed.
            for (int i = 0; i < roomOpenRun.Length; i++)
            {
                RoomOpenRun info = roomOpenRun[i];
                if (info == null)
                {
                    Debug.LogWarning("------RoomOpenRun is NULL--------");
                    continue;
                }

                //通过操作点击完成不执行请求 DataMgr.IsDo
                bool isCanRunA = info.m_IsRunOperationDo ? !DataMgr.IsDo(info.m_RunOperationName) : DataMgr.IsDo(info.m_RunOperationName);
                //数据存储在Orignal中，方便存储管理
                if (info.m_RunOperationName.Contains("RoleDie"))
                {
                    isCanRunA = info.m_IsRunOperationDo ? !GameDataManager.GetData_Original(info.m_RunOperationName) : GameDataManager.GetData_Original(info.m_RunOperationName);
                }
                //需要执行请求 || 请求完成
                if (info.m_RunOperationName.Length <= 0 || (isCanRunA))
                {
                    //需要执行的操作未执行到
                    if (info.m_OperationName.Length > 0 && (!DataMgr.IsDo(info.m_OperationName)))
                    {
                        // With isTweenFirstRun, the visuals apply before the begin chats;
                        // otherwise they apply between the begin chats and the end chats. The
                        // order is begin oper-chat, begin chat, end oper-chat, end chat, save
                        // done, callback. If the chain never finishes, the entry stays unsaved and
                        // runs again on the next open.
                        if (info.isTweenFirstRun)
                        {
                            DoTweener(info);
                            OperChatRun(info.m_BeginOperChat, () => {
                                ChatRun(info.m_BeginChatID, () =>
                                 {
                                     OperChatRun(info.m_EndOperChat, () =>
                                     {
                                         ChatRun(info.m_EndChatID, () =>
                                         {
                                             DataMgr.SaveDo(info.m_OperationName);
                                             CallBack?.Invoke(info);
                                         });
                                     });
                                 });
                            });
                            break;
                        }
                        else
                        {
                            OperChatRun(info.m_BeginOperChat, () => {
                                ChatRun(info.m_BeginChatID, () =>
                                {
                                    DoTweener(info);
                                    OperChatRun(info.m_EndOperChat, () =>
                                    {
                                        ChatRun(info.m_EndChatID, () =>
                                        {
                                            DataMgr.SaveDo(info.m_OperationName);
                                            CallBack?.Invoke(info);
                                        });
                                    });
                                });
                            });
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null OperChat skips straight to the callback, so the chain still moves on.
        /// </summary>
        private void OperChatRun(OperChat operchat, Action callBack)
        {
            if (operchat != null)
            {
                operchat.RunChat(callBack);
            }
            else
            {
                callBack?.Invoke();
            }
        }

        /// <summary>
        /// An empty chat ID skips straight to the callback. The ID must not be null, because Length
        /// is read.
        /// </summary>
        private void ChatRun(string chatid,Action callBack)
        {
            if (chatid.Length > 0)
            {
                StartChat1(chatid, callBack);
            }
            else
            {
                callBack?.Invoke();
            }
        }

        /// <summary>
        /// 效果执行
        /// </summary>
        /// <param name="info"></param>
        private void DoTweener(RoomOpenRun info)
        {
            HideImages(info.m_HideImages);
            ShowImages(info.m_ShowImages);
            RayCastImages(info.m_RayCastTrueImages, true);
            RayCastImages(info.m_RayCastFalseImages, false);
            ActiveObject(info.m_ObjActiveTrue, true);
            ActiveObject(info.m_ObjActiveFalse, false);
        }

        /// <summary>
        /// Makes the same changes as DoTweener, but hides and shows images through InVisiable and
        /// Visiable. init uses it for entries that are already done.
        /// </summary>
        private void DoComplete(RoomOpenRun info)
        {
            InVisiable(info.m_HideImages);
            Visiable(info.m_ShowImages);
            RayCastImages(info.m_RayCastTrueImages, true);
            RayCastImages(info.m_RayCastFalseImages, false);
            ActiveObject(info.m_ObjActiveTrue, true);
            ActiveObject(info.m_ObjActiveFalse, false);
        }
        /// <summary>
        /// 房间Runs
        /// </summary>
        /// <param name="info"></param>
        private void DoCompleteRoomOpenOper(RoomOpenOper info)
        {
            ActiveObject(info.m_ObjActiveTrue, true);
            ActiveObject(info.m_ObjActiveFalse, false);
        }
        #endregion
    }
}
