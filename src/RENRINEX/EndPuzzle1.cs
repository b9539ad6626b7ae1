/*
 * Closes out a puzzle in m_Room through three entry points: one marks the role dead and shows the
 * badge, one ends the puzzle, and one does both. Each then plays DoCompleteTween.
 */
namespace RENRINEX
{
    public class EndPuzzle1 : OperationBase
    {
        public NormalRoomBase m_Room;
        /// <summary>
        /// The role-die flag and badge are set before EndPuzzle, and the completion tween comes
        /// last.
        /// </summary>
        public void OnSetEndPuzzleByRoleDie()
        {
            if (m_Room == null)
                UnityEngine.Debug.Log("NormalRoomBase is NULL");
            m_Room.SetRoleDie(true);
            m_Room.ShowBadge();
            m_Room.EndPuzzle();
            DoCompleteTween();
        }
        public void OnSetEndPuzzle()
        {
            if (m_Room == null)
                UnityEngine.Debug.Log("NormalRoomBase is NULL");
            m_Room.EndPuzzle();
            DoCompleteTween();
        }

        public void OnSetRoleDie()
        {
            if (m_Room == null)
                UnityEngine.Debug.Log("NormalRoomBase is NULL");
            m_Room.SetRoleDie(true);
            m_Room.ShowBadge();
            DoCompleteTween();
        }
    }
}
