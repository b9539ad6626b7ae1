/*
 * Room scene base that links a role character, entry scripts and saved progress. Init takes the
 * room ID from the fifth character of the GameObject name (for example "Room3" gives "3"), wires
 * the TouchRole and RoleBubble buttons to OnRoleClick, and restores room progress and role
 * visibility. Open sets the role's death key, runs the first eligible RoomOpenRun and marks the
 * room visited. Role death is stored in GameDataManager original data and hides the role, with an
 * optional fade. Clicking the role starts the chat chosen for this room from the role-click table.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{

    /// <summary>
    /// 屋子角色类
    /// </summary>
    [Serializable]
    public class RoomRoleState
    {
        public GameObject m_RoleGo;
        [HideInInspector]
        public string m_Key = "-1";
    }

    /// <summary>
    /// 房间基类
    /// </summary>
    public class NormalRoomBase : MissionSceneBase
    {
        public string m_OperationName;
        ///// <summary>
        ///// 角色状态
        ///// </summary>
        [Header("房间角色状态")]
        public RoomRoleState m_RoleState;
        ///// <summary>
        ///// 初始化之后调相初始化的类
        ///// </summary>
        [Header("Init之后调用初始化 Init")]
        public GameBase[] m_AfterInit;
        ///// <summary>
        ///// 进入房间时需要执行的函数
        ///// </summary>
        [Header("进入房间全部检测执行")]
        public RoomOpenOper[] m_RoomOpenOper;
        /// <summary>
        /// 进入房间时需要执行的函数
        /// </summary>
        [Header("进入房间顺序执行能执行的第一个")]
        public RoomOpenRun[] m_RoomOpenRun;
        public Action<RoomOpenRun> openRunCallBack;
        protected string RoomID;
        private GameObject m_RoleBubbleGo;
        /// <summary>
        /// The setter ignores the assigned value and stores 1 whenever the name is set, so m_Value
        /// = 5 saves 1. It works as a visited flag that reads 0 before the first save.
        /// </summary>
        public int m_Value
        {
            get
            {
                return DataMgr.GetInt(m_OperationName, 0);
            }
            set
            {
                if (!m_OperationName.IsNull())
                {
                    DataMgr.SaveInt(m_OperationName, 1);
                }
            }
        }
        #region Unity_Base_Act

        public override void Init()
        {
            base.Init();

            //房间判断角色是否死亡
            string roomName = gameObject.name;
            // The name must be at least five characters long, or Substring throws.
            RoomID = roomName.Substring(4, 1);


            if (m_RoleState.m_RoleGo != null)
            {
                // Both TouchRole and RoleBubble must be direct children of the role object with a
                // Button component. Either click goes to OnRoleClick.
                Transform t_TouchRole = m_RoleState.m_RoleGo.transform.Find("TouchRole");
                if (t_TouchRole != null)
                {
                    t_TouchRole.GetComponent<Button>().onClick.AddListener(OnRoleClick);
                }
                else
                {
                    Debug.LogWarning("TouchRole is NULL "+gameObject.name);
                }

                // The same variable is reused for the bubble lookup, and the bubble's GameObject
                // is kept in m_RoleBubbleGo.
                t_TouchRole = m_RoleState.m_RoleGo.transform.Find("RoleBubble");
                if (t_TouchRole != null)
                {
                    m_RoleBubbleGo = t_TouchRole.gameObject;
                    t_TouchRole.GetComponent<Button>().onClick.AddListener(OnRoleClick);
                }
                else
                {
                    Debug.LogWarning("RoleBubble is NULL " + gameObject.name);
                }
            }
            else
            {
                Debug.LogWarning("RoomRoleState is NULL " + gameObject.name);
            }
            init(m_AfterInit, m_RoomOpenRun, m_RoomOpenOper);
            UpdateRoleState();
        }
        /// <summary>
        /// Listens for RefreshRoleBubble only while the room is enabled. OnDisable removes every
        /// observer registered for this object.
        /// </summary>
        private void OnEnable()
        {
            NotificationCenter.Instance.addObserver(CheckRoleBubble, this, NotificationName.RefreshRoleBubble);
        }
        private void OnDisable()
        {
            NotificationCenter.Instance.RemoveObserver(this);
        }

        public override void Open()
        {
            base.Open();
            // The key is set only here. Before the first Open, UpdateRoleState and GetRoleDie use
            // the initial "-1" key.
            m_RoleState.m_Key = "RoleDie" + RoomID;
            UpdateRoleState();
            RoomOpenRun();

            // Marks the room as visited on its first Open.
            if (m_Value == 0)
            {
                m_Value = 1;
            }
        }

        public override void SetActiveTrue()
        {
            base.SetActiveTrue();
            // Applies the RoomOpenOper entries each time the room is activated this way.
            ActiveRun(m_RoomOpenOper);
        }
        /// <summary>
        /// Saves "EndPuzzle" as done plus a setting keyed by the last mission, then notifies
        /// RefreshEndPuzzle so EndClickTip can enable its Image.
        /// </summary>
        public virtual void EndPuzzle()
        {
            DataMgr.SaveDo("EndPuzzle");
            GameDataManager.SaveSetting("EndPuzzle" + GameDataManager.LastMission,1.ToString());
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshEndPuzzle);
        }
        public bool IsEndPuzzle()
        {
            return DataMgr.IsDo("EndPuzzle");
        }

        /// <summary>
        /// Saves a badge for the room digit and marks the death key "1". With haveAnim, the role
        /// fades out instead of vanishing at once.
        /// </summary>
        public virtual void SetRoleDie(bool haveAnim = false)
        {
            GameDataManager.SaveBadge(gameObject.name.Substring(4,1));
            GameDataManager.SaveData_Original(m_RoleState.m_Key, "1");
            UpdateRoleState(haveAnim);
        }
        public bool GetRoleDie()
        {
            return GameDataManager.GetData_Original(m_RoleState.m_Key);
        }
        private void UpdateRoleState(bool haveAnim = false)
        {
            if (GameDataManager.GetData_Original(m_RoleState.m_Key))
            {
                if (m_RoleState.m_RoleGo != null)
                {
                    if (haveAnim)
                    {
                        CanvasGroup cg = m_RoleState.m_RoleGo.GetComponent<CanvasGroup>();
                        if (cg != null)
                        {
                            // The role fades over 1.5 s and is then deactivated. Without a
                            // CanvasGroup, it is hidden at once.
                            cg.DOFade(0, 1.5f).OnComplete(() =>
                            {
                                m_RoleState.m_RoleGo.SetActive(false);
                            });
                        }
                        else
                        {
                            m_RoleState.m_RoleGo.SetActive(false);
                        }
                    }
                    else
                    {
                        m_RoleState.m_RoleGo.SetActive(false);
                    }
                }
            }
            else
            {
                if (m_RoleState.m_RoleGo != null)
                {
                    m_RoleState.m_RoleGo.SetActive(true);
                }
            }
        }


        public void RoomOpenRun()
        {
            OpenRun(m_RoomOpenRun, openRunCallBack);
        }


        /// <summary>
        /// 房屋放枪动作,关闭窗口，打开窗口
        /// </summary>
        protected void ShowGun()
        {
            // Fades to black over 1 s, hides the black immediately and closes the common and bag
            // windows. It then plays the gun animation; when that finishes, it hides the
            // animation, kills the role, reopens the windows and shows the badge for the room
            // digit.
            UIRoot.Instance.ShowBlack(1f, () =>
            {
                UIRoot.Instance.HideBlack(0f, () =>
                {
                    Window_Common.CloseWindow();
                    Window_Bag.CloseWindow();
                    M8Gun.Instance.m_anim.gameObject.SetActive(true);
                    M8Gun.Instance.PlayAnim(() =>
                    {
                        M8Gun.Instance.m_anim.gameObject.SetActive(false);
                        SetRoleDie();
                        Window_Common.OpenWindow();
                        Window_Bag.OpenWindow();
                        int index;
                        // TryParse leaves index at 0 if the fifth character is not a digit.
                        int.TryParse(gameObject.name.Substring(4, 1),out index);
                        UIRoot.Instance.getBadge.ShowBadge(index);
                    });
                });
            }, "");
        }

        /// <summary>
        /// 数字线索打开
        /// </summary>
        public void ShowBadge()
        {
            Debug.Log("ShowBadge 1");
            string roomName = gameObject.name;
            Debug.Log("roomName:" + roomName);
            int index;
            int.TryParse(roomName.Substring(4, 1), out index);
            Debug.Log("ShowBadge 2");

            if (UIRoot.Instance.getBadge != null)
            {
                UIRoot.Instance.getBadge.ShowBadge(index);
            }
            else
            {
                Debug.Log("GetBadge.Instance is NULL");
            }
        }
        #endregion

        private string nowRoleChat = "";
        public void OnRoleClick()
        {
            // Looks up the entry by RoomID, then picks the chat field by the full room name,
            // "Room2" to "Room8". Any other name leaves chatID empty and only logs a warning.
            RoleClickSayItem info = GameDataManager.m_RoleClicSay.GetRoleSayByRoom(RoomID);
            if (info != null)
            {
                string chatID = "";
                if (gameObject.name == "Room2")
                {
                    chatID = info.Room2;
                }
                else if (gameObject.name == "Room3")
                {
                    chatID = info.Room3;
                }
                else if (gameObject.name == "Room4")
                {
                    chatID = info.Room4;
                }
                else if (gameObject.name == "Room5")
                {
                    chatID = info.Room5;
                }
                else if (gameObject.name == "Room6")
                {
                    chatID = info.Room6;
                }
                else if (gameObject.name == "Room7")
                {
                    chatID = info.Room7;
                }
                else if (gameObject.name == "Room8")
                {
                    chatID = info.Room8;
                }


                if (!string.IsNullOrEmpty(chatID))
                {
                    SoundManager.PlayClickEffect();
                    StartChat1(chatID);
                    // Remembers the last role chat started, for comparison in CheckRoleBubble.
                    nowRoleChat = chatID;
                }
                else
                {
                    Debug.LogWarning("OnRoleClick ChatID is NULL");
                }
                // Shows the matched condition ID in the common window's test text.
                Window_Common.GetWindow().m_TestText.text = "当前点击角色对话条件:" + info.ID;
            }
            else
            {
                Window_Common.GetWindow().m_TestText.text = "当前,点击角色对话,没有完成的条件";
                Debug.LogWarning("RoleClickSayItem is NULL");
            }
        }

        /// <summary>
        /// Runs on RefreshRoleBubble notifications and resolves the room's current role chat the
        /// same way OnRoleClick does, then compares it with nowRoleChat.
        /// </summary>
        public void CheckRoleBubble(object obj)
        {
            RoleClickSayItem info = GameDataManager.m_RoleClicSay.GetRoleSayByRoom(RoomID);
            if (info != null)
            {
                string chatID = "";
                if (gameObject.name == "Room2")
                {
                    chatID = info.Room2;
                }
                else if (gameObject.name == "Room3")
                {
                    chatID = info.Room3;
                }
                else if (gameObject.name == "Room4")
                {
                    chatID = info.Room4;
                }
                else if (gameObject.name == "Room5")
                {
                    chatID = info.Room5;
                }
                else if (gameObject.name == "Room6")
                {
                    chatID = info.Room6;
                }
                else if (gameObject.name == "Room7")
                {
                    chatID = info.Room7;
                }
                else if (gameObject.name == "Room8")
                {
                    chatID = info.Room8;
                }


                if (!string.IsNullOrEmpty(chatID))
                {
                    if (nowRoleChat != chatID)
                    {

                    }
                }
            }
        }
    }
}
