/*
 * Opens rooms from door buttons. A door either enters its scene directly or is gated by the
 * DoorState passed to SetStateData, which can require a finished operation, play chats or show a
 * tip. The door's OperationBase records the open state: the first successful use sets it to 1 and
 * plays the opening, and a later click enters the room. Scene names come from index + 1: 1 maps to
 * "MainPanel" and any other number n to "Room" + n.
 */
using UnityEngine;

namespace RENRINEX
{
    /// <summary>
    /// 主界面编辑器界面打开
    /// </summary>
    public class DoorItem : MonoBehaviour
    {
        private bool defaultOpen;
        private bool canGoIn;
        private string openCondition;
        private string conditionChatID;
        private string tipChatID;
        private string tipID;
        /// <summary>
        /// Null until SetStateData runs. Without it, only the door with index 0 does anything when
        /// clicked.
        /// </summary>
        private DoorState m_DoorState;
        public int index;
        public OperationBase m_Operation;
        /// <summary>
        /// Default-open doors get their operation completed and valued 1 right away, so the open
        /// state is already in place when the scene is built.
        /// </summary>
        public void SetStateData(DoorState doorState)
        {
            m_DoorState = doorState;
            if (doorState.defaultOpen)
            {
                m_Operation.Complete();
                m_Operation.m_Value = 1;
            }
        }


        public void Btn_GoRoom()
        {
            if (m_DoorState != null)
            {
                GoRoom();
            }
            else
            {
                // With no state, door 0 goes to OpenRoomPanel(1), which opens "MainPanel".
                if (index == 0)
                {
                    OpenRoomPanel(index + 1);
                }
            }
        }

        private void GoRoom()
        {
            if (m_DoorState == null)
            {
                return;
            }
            if (m_DoorState.defaultOpen)
            {
                OpenRoomPanel(index + 1);
            }
            else
            {
                // Copies the gating data from the state on each click, so changes to the DoorState
                // take effect on the next click.
                canGoIn = m_DoorState.canOpen;
                tipChatID = m_DoorState.tipChat;
                tipID = m_DoorState.tipID;
                openCondition = m_DoorState.OpenCondition;
                conditionChatID = m_DoorState.ConditionChatID;

                // Decision order when the door can open: if the condition is empty or done,
                // DoOperation runs; otherwise it tries the condition chat, then the tip chat, then
                // the tip ID. When the door cannot open, only the tip chat or the tip ID is tried.
                if (canGoIn == true)
                {
                    // An empty condition means no requirement. openCondition and conditionChatID
                    // are read with Length, so they must not be null.
                    if (openCondition.Length > 0)
                    {
                        if (DataMgr.IsDo(openCondition) == true)
                        {
                            DoOperation();
                        }
                        else
                        {
                            if (conditionChatID.Length > 0)
                            {
                                Window_Chat.StartChat(conditionChatID);
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(tipChatID) == false)
                                {
                                    Window_Chat.StartChat(tipChatID);
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(tipID) == false)
                                    {
                                        UIRoot.Instance.ShowTopID(tipID);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        DoOperation();
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(tipChatID) == false)
                    {
                        Window_Chat.StartChat(tipChatID);
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(tipID) == false)
                        {
                            UIRoot.Instance.ShowTopID(tipID);
                        }
                    }
                }
            }



        }

        /// <summary>
        /// A first successful click only opens the door: it plays the sound, completes the tween
        /// and sets the value to 1, after the before-open chat if one is set. Only a later click,
        /// with the value at 1 or more, enters the room.
        /// </summary>
        private void DoOperation()
        {
            if (m_Operation.m_Value >= 1)
            {
                OpenRoomPanel(index + 1);
            }
            else
            {
                if (ExtendClass.IsNull( m_DoorState.BeforeOpenChatID) == false)
                {
                    // The end chat is handed to the operation before the before-open chat starts,
                    // so the operation holds it by the time it completes.
                    if (ExtendClass.IsNull(m_DoorState.EndOpenChatID) == false)
                    {
                        m_Operation.m_EndChat = m_DoorState.EndOpenChatID;
                    }
                    Window_Chat.StartChat(m_DoorState.BeforeOpenChatID, (ChatEndItem endItem) =>
                    {
                        SoundManager.Instance.PlayEffect(SoundName.opendoorEffect);
                        m_Operation.CompleteTween();
                        m_Operation.m_Value = 1;
                    });
                }
                else
                {
                    SoundManager.Instance.PlayEffect(SoundName.opendoorEffect);
                    m_Operation.CompleteTween();
                    m_Operation.m_Value = 1;
                }
            }
        }


        /// <summary>
        /// The parameter shadows the field. Callers pass index + 1, so a door with index 2 opens
        /// "Room3" and a door with index 0 opens "MainPanel".
        /// </summary>
        private void OpenRoomPanel(int index)
        {
            string roomString = "Room" + index;
            if (index == 1)
            {
                roomString = "MainPanel";
            }

            Debug.Log("--------进入房间---------- "+roomString);

            MissionManager.Instance.OpenMissionSceneByName(roomString,true);
        }
    }
}
