/*
 * First-mission corridor. Open tries chat "1012" before the base open, and item "1015" or answer
 * "L_1003" jumps to MainPanel. When no chat window comes back and "ShowFingerRt" is unsaved, a
 * looping finger hint and an arrow appear. Otherwise any hint tween is killed and both objects are
 * hidden.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace RENRINEX
{
    public class M0Corridor : CorridorBase
    {
        public RectTransform m_FingerRt;
        public GameObject m_Arrow;//箭头

        public override void Open()
        {
            // CanStart returns a window only if the chat starts; that result decides whether the
            // finger hint may show.
            Window_Chat window = Window_Chat.CanStart("1012", (ChatEndItem chatItem) =>
            {
                if (chatItem.ChatId == "1015" || chatItem.AnswerID == "L_1003")
                {
                    Btn_DoorClick(0);
                }
            }, true);


            base.Open();

            if (window == null && !DataMgr.IsDo("ShowFingerRt"))
            {
                if (m_FingerRt != null)
                {
                    // m_Arrow must be assigned whenever m_FingerRt is, since both are toggled
                    // together.
                    m_Arrow.SetActive(true);
                    m_FingerRt.gameObject.SetActive(true);
                    // Loops without end; it is killed before restarting and when the hint is hidden.
                    m_FingerRt.DOKill();
                    m_FingerRt.DOAnchorPosX(170, 1.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);
                }
            }
            else
            {
                if (m_FingerRt != null)
                {                 
                    m_FingerRt.DOKill();
                    m_FingerRt.gameObject.SetActive(false);
                    m_Arrow.SetActive(false);
                }
            }
        }

        public void Btn_DoorClick(int index)
        {
            // Index 0 opens MainPanel and 1 opens Room2Panel; any other index does nothing.
            if (index == 0)
            {
                MissionManager.Instance.OpenMissionSceneByName("MainPanel");
            }
            else if (index == 1)
            {
                MissionManager.Instance.OpenMissionSceneByName("Room2Panel");
            }
        }
    }
}
