/*
 * Runs a horizontally scrolling corridor scene. Init caches the door list and the scroll view,
 * silently reapplies saved corridor events and pins the content to its left edge. Start sizes the
 * content at 1280 units per room. OpenCorridor records an optional preview room and positions the
 * scroll view. Open then runs the CorridorRun entries: the first pending one chains a begin chat,
 * door and object changes, an end chat and SaveOperation, which fires the entry's event, saves the
 * operation and may animate the scroll while CanTouch is false.
 */
using DG.Tweening;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace RENRINEX
{
    /// <summary>
    /// One corridor event. Entries with m_InitRun are applied in Init and skipped by OpenRun. The
    /// others are gated by m_RunOperationName and end by saving m_OperationName.
    /// </summary>
    [Serializable]
    public class CorridorRun
    {
        public string m_Name;//名字无实际作用 m_InitRun 为True才显示
        public bool m_InitRun = false;//是否 初始 化执行 m_RunOperationName ；m_OperationName 不再起作用
        [Header("执行前提条件/如果为空默认执行")]
        public string m_RunOperationName;//执行前提条件

        [Header("操作保存")]
        public string m_OperationName;//完成操作后保存什么操作
        public string m_BeginChatID;//开始对话 从ChatConfig.xml 查询

        public GameObject[] m_ObjActiveTrue;//进入房间显示的物体
        public GameObject[] m_ObjActiveFalse;//进入房间隐藏的物体

        public string m_EndChatID;//完成操作后的对话 无手动FALSE

        [Header("保存操作之前的事件")]
        public EventTrigger m_EndCall;//完成之后调用的方法 请使用@HotFix.HotFixMain@EventCallBack 配置

        /// <summary>
        /// 1-based door number. Above 0, SaveOperation scrolls to that door after saving; 0 skips
        /// the scroll.
        /// </summary>
        public int m_PreviewDoorID;//保存操作后滚动到该门的位置
        [Header("门的状态")]
        public DoorState[] m_DoorState;//此时门的状态
    }

    public class CorridorBase : MissionSceneBase
    {
        [Header("显示下一个房间的条件-------------------")]
        public string m_NextDoorShowOperName = "NULL";

        [Header("进入走廊执行--------------------------")]
        public CorridorRun[] m_CorridorRun;//进入房间顺序执行能执行的第一个

        public Action m_OnPreviewEnd;//用于预览时 动画结束时 

        private DoorClass m_DoorClass;
        private ScrollRect scrollRect;
        private RectTransform m_ScrollContent;//ScrollRect.Content

        private RectTransform m_BgGroupRt;
        private CorridorScrollView m_csView;

        /// <summary>
        /// Every content width and scroll target is a multiple of this value.
        /// </summary>
        private int width = 1280;//一个room的宽度

        public override void Init()
        {
            base.Init();
            // Children named DoorClass and Scroll View must exist. Find returns null otherwise,
            // and the GetComponent call then throws.
            m_DoorClass = transform.Find("DoorClass").GetComponent<DoorClass>();
            scrollRect = transform.Find("Scroll View").GetComponent<ScrollRect>();
            m_csView = scrollRect.GetComponent<CorridorScrollView>();
            m_ScrollContent = scrollRect.content;

            //该方法仅能调用一次
            for (int i = 0; i < m_CorridorRun.Length; i++)
            {
                // Restores saved state without dialogue. Init-run entries always apply; other
                // entries apply only if their operation is already saved, so no chat plays here.
                CorridorRun info = m_CorridorRun[i];//事件变量赋值
                if(info.m_InitRun)
                {
                    //进入时时就执行
                    DoComplete(info);
                }
                else if (info != null && info.m_OperationName.Length>0 && DataMgr.IsDo(info.m_OperationName))//进入执行完成保存
                {
                    DoComplete(info);
                }
            }
            // BgGroup is anchored and pivoted at its left middle at offset zero, so it grows
            // rightward from the content's left edge.
            var rect = (scrollRect.content.Find("BgGroup")) as RectTransform;
            m_BgGroupRt = rect;
            rect.anchorMax = new Vector2(0, 0.5f);
            rect.anchorMin = new Vector2(0, 0.5f);
            rect.pivot = new Vector2(0, 0.5f);
            rect.anchoredPosition = new Vector2(0, 0);






            // anchorMin equals anchorMax here, so the content's sizeDelta equals its rect size,
            // which SetCorridorSize relies on.
            var rm = scrollRect.content;
            rm.anchorMax = new Vector2(0, 0.5f);
            rm.anchorMin = new Vector2(0, 0.5f);
            rm.pivot = new Vector2(0, 1);
        }
        /// <summary>
        /// Init must already have run, because SetCorridorSize reads m_BgGroupRt and
        /// m_ScrollContent.
        /// </summary>
        private void Start()
        {
            SetCorridorSize();
        }

        void SetCorridorSize()
        {
            var sizeFilter = this.m_BgGroupRt.GetComponent<ContentImmediate>();
            int lastMission = GameDataManager.LastMission;
            Rect rect = m_ScrollContent.rect;
            Vector2 BGSize = sizeFilter.GetPreferredSize();

            //调整过道长度

            int tmpBool = DataMgr.IsDo(m_NextDoorShowOperName) ? 1 : 0;
            if (lastMission == 0)
            {
                tmpBool = 1;
            }

            // For the last enum value no extra room is added, whatever the unlock flag says.
            if (lastMission == Enum.GetNames(typeof(MissionName)).Length - 1)
            {
                //最后一关
                rect.width = width * (1 + lastMission);
            }
            else
            {
                rect.width = width * (1 + lastMission + tmpBool);
            }

            Debug.Log(rect.width);
            // Only the width changes; the height is carried over from the current rect.
            m_ScrollContent.sizeDelta = rect.size;
        }

        /// <summary>
        /// 打开规则
        /// </summary>
        public override void Open()
        {
            base.Open();
            // Resizes on every open after unlocking, so the corridor grows without reloading the
            // scene.
            if (DataMgr.IsDo(m_NextDoorShowOperName))
            {
                SetCorridorSize();
            }

            // A preview id set by OpenCorridor selects PreviewRun; it is cleared afterwards so
            // later opens run normally.
            if (PrevicwRoomID > 0)
            {
                PreviewRun();//预览
            }
            else
            {
                OpenRun();//开始
            }

            PrevicwRoomID = 0;
        }

        /// <summary>
        /// 打开过道
        /// </summary>
        public void OpenCorridor(int previcwRoomID = 0)
        {
            Debug.Log("--------进入过道---------- ");
            // Stores the preview id read by Open, then asks MissionManager to open this scene.
            Btn_OpenCorridor(previcwRoomID);

            //设置当前滚屏动画所属位置
            string name = MissionManager.Instance.NowOpenScene.name;
            // Takes the first "Room" followed by one digit in NowOpenScene's name. "Room3Panel"
            // gives 3 and calls SetPostion(3). Names without a match leave the position unchanged.
            Regex regex = new Regex("Room[0-9]");
            Match m = regex.Match(name);

            if (m.Success)
            {
                string str = m.Groups[0].Value;
                name = str.Substring(str.Length - 1, 1);
                int index;
                if (int.TryParse(name, out index))
                {
                    SetPostion(index);
                }
            }
        }

        /// <summary>
        /// 设置Doc的位置
        /// </summary>
        public void SetPostion(int roomID)
        {
            // Room n starts at (n - 1) × 1280, with 150 added for room 4. Room 3 gives content
            // position (-2560, 320).
            float x = (roomID - 1) * width;

            if (roomID==4)//特殊处理 居中
            {
                x = x + 150;
            }

            Vector2 pos = new Vector2(-x, 320);//门Y坐标
            scrollRect.content.anchoredPosition = pos;

            // Called directly so the foreground layer moves to the new position at once.
            m_csView.OnValueChanged(Vector2.zero);
        }

        /// <summary>
        /// Nonzero only between OpenCorridor and the end of Open.
        /// </summary>
        private int PrevicwRoomID = 0;//需要预览的房间
        private void Btn_OpenCorridor(int roomID)
        {

            PrevicwRoomID = roomID;

            MissionManager.Instance.OpenMissionScene(this);//打开门

        }

        /// <summary>
        /// Runs the action immediately; a null action does nothing.
        /// </summary>
        public void Preview(Action action)
        {
            if (action != null)
            {
                action();//预览移动
            }
        }

        /// <summary>
        /// 走廊预览执行事件
        /// </summary>
        void PreviewRun()
        {
            if (PrevicwRoomID > 0)
            {
                Preview(()=> {
                    OpenRun();
                });
            }
        }

        /// <summary>
        /// 进入房间执行事件
        /// </summary>
        void OpenRun()
        {
            for (int i = 0; i < m_CorridorRun.Length; i++)
            {
                CorridorRun info = m_CorridorRun[i];//事件变量赋值
                if (info.m_InitRun)
                {
                    //初始化过了 给其他事件调用
                }
                else if (info != null)
                {
                    //条件都满足
                    bool isConditionOk = true;
                    // Several ';'-separated conditions must all be saved: "A;B" needs both A and
                    // B. A single name must be saved, and an empty name passes.
                    string[] strArray = info.m_RunOperationName.Split(';');
                    if (strArray.Length > 1)
                    {
                        for (int j = 0; j < strArray.Length; j++)
                        {
                            if (!DataMgr.IsDo(strArray[j]))
                            {
                                isConditionOk = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        if (info.m_RunOperationName.Length > 0 && !DataMgr.IsDo(info.m_RunOperationName))
                        {
                            isConditionOk = false;
                        }
                    }

                    if (isConditionOk)
                    {
                        // Pending means the entry has an operation name that is not yet saved.
                        // Only then are chats played and the save performed.
                        if (info.m_OperationName.Length > 0 && !DataMgr.IsDo(info.m_OperationName))//进入并没执行
                        {
                            if (info.m_BeginChatID.Length > 0)
                            {
                                //有开始对话
                                StartChat(info.m_BeginChatID, (ChatEndItem chatItem) =>
                                {
                                    // The callback receives chat items, and only the last one
                                    // continues the chain: door and object changes, then an
                                    // optional end chat, then the save.
                                    if (chatItem.IsLast)
                                    {
                                        DoTweener(info);

                                        //动画跑完之后 判断是否有结束对话 并执行保存
                                        if (info.m_EndChatID.Length > 0)
                                        {
                                            StartChat(info.m_EndChatID, (ChatEndItem endchatItem) =>
                                            {
                                                if (endchatItem.IsLast)
                                                {
                                                    //保存操作
                                                    SaveOperation(info);
                                                }
                                            }, true);
                                        }
                                        else
                                        {
                                            //保存操作
                                            SaveOperation(info);
                                        }
                                    }
                                }, true);

                            }
                            else
                            {
                                DoTweener(info);

                                //无开始对话则直接判断是否有结束对话
                                if (info.m_EndChatID.Length > 0)
                                {
                                    StartChat(info.m_EndChatID, (ChatEndItem endchatItem) =>
                                    {
                                        if (endchatItem.IsLast)
                                        {
                                            //保存操作
                                            SaveOperation(info);
                                        }
                                    }, true);
                                }
                                else
                                {
                                    //保存操作
                                    SaveOperation(info);
                                }
                            }

                            //开始后直接跳出
                            if (info.m_InitRun == false)
                            {
                                // At most one pending entry starts per open; later entries wait
                                // for the next Open.
                                return;
                            }
                        }
                        else
                        {
                            // Entries already done, or with no operation name, reapply their
                            // object and door states on every Open, and the loop continues.
                            DoTweener(info);
                        }
                    }
                    else
                    {
                        Debug.Log(info.m_Name + "---CorridorRun 未满足条件不能运行---->条件:" + info.m_RunOperationName);
                    }
                }
                else
                {
                    Debug.LogWarning("------CorridorRun is NULL--------");
                }
            }
        }

        void SaveOperation(CorridorRun info)
        {
            // The configured event fires before the operation is saved.
            if (info.m_EndCall != null && info.m_EndCall.m_CallBackEvent != null)
            {
                //EventTrigger
                info.m_EndCall.m_CallBackEvent.Invoke();
            }

            DataMgr.SaveDo(info.m_OperationName);

            if (info.m_PreviewDoorID > 0)
            {
                //进入就移动
                CanTouch = false;
                // After 0.3 s the content scrolls to the door at 0.0015 s per unit, capped at 2 s.
                // For door 3 from x -640: target 2560, distance 1920, 2.88 s capped to 2.
                int pDoorID = info.m_PreviewDoorID;
                DelayStart(0.3f, () =>
                {
                    float x = (pDoorID - 1) * width;

                    if (pDoorID == 4)//特殊处理 居中
                    {
                        x = x + 150;
                    }

                    float cX = scrollRect.content.anchoredPosition.x;

                    float distance = Math.Abs(x - Math.Abs(cX));
                    float time = 0.0015f * distance;
                    time = time > 2 ? 2 : time;
                    // In debug builds the duration is 1.5 s per door number instead.
                    if (GameDataManager.IsDubug)
                    {
                        time = 1.5f * pDoorID;
                    }
                    scrollRect.content.DOAnchorPosX(-x, time).SetEase(Ease.InOutSine)
                    .OnComplete(() =>
                    {
                        CanTouch = true;
                    });
                });
            }
            else
            {
                // A one-time scroll to the last room, once the next door is unlocked.
                if (DataMgr.IsDo(m_NextDoorShowOperName) && !DataMgr.IsDo("NextDoorMove"))
                {
                    //显示下一个房间 移动
                    CanTouch = false;
                    DelayStart(0.3f, () =>
                    {
                        // The target is the start of the last room, with no cap on the duration.
                        // With width 5120 and x -1280: target 3840, distance 2560, 3.84 s.
                        float x = (scrollRect.content.sizeDelta.x - width);

                        float cX = scrollRect.content.anchoredPosition.x;

                        float distance = x - Math.Abs(cX);
                        float time = 0.0015f * distance;

                        scrollRect.content.DOAnchorPosX(-x, time).SetEase(Ease.InOutSine)
                        .OnComplete(() =>
                        {
                            CanTouch = true;
                        });
                    });

                    // The flag is saved when the scroll is scheduled, not when it ends, so it
                    // happens once per save.
                    DataMgr.SaveDo("NextDoorMove");
                }
            }

        }

        void DoTweener(CorridorRun info)
        {
            //显示指定物件
            ActiveObject(info.m_ObjActiveTrue, true);
            //隐藏指定物件
            ActiveObject(info.m_ObjActiveFalse, false);

            int index = 0;
            for (int i = 0; i < info.m_DoorState.Length; i++)
            {
                DoorState state = info.m_DoorState[i];
                // doorID is 1-based, so door 1 maps to m_DoorItems[0]. Zero or negative ids only
                // log a warning.
                index = state.doorID;
                if (index - 1 >= 0)
                {
                    m_DoorClass.m_DoorItems[index - 1].SetStateData(state);
                }
                else
                {

                    Debug.LogWarning("DoorID 必须大于 1");
                }
            }

        }

        void DoComplete(CorridorRun info)
        {
            //显示指定物件
            ActiveObject(info.m_ObjActiveTrue, true);
            //隐藏指定物件
            ActiveObject(info.m_ObjActiveFalse, false);

            int index = 0;

            for (int i = 0; i < info.m_DoorState.Length; i++)
            {
                DoorState state = info.m_DoorState[i];
                index = state.doorID;
                if ((index - 1) >= 0)
                {
                    // Same door mapping as DoTweener. doorID must not exceed the length of
                    // m_DoorItems.
                    m_DoorClass.m_DoorItems[index - 1].SetStateData(state);
                }
                else
                {

                    Debug.LogWarning("DoorID 必须大于 1");
                }
            }
        }

    }
}
