/*
 * Pop-up for a guard held by two screws. Each screw handler completes the screw operation only
 * when the other screw's flag is saved, so whichever screw finishes second triggers it. Completion
 * then calls ShowBox. After the "M6PhoneLock" flag, ShowBox shows the box. Once a second flag is
 * also saved, it hides the box and shows the maze.
 */
using UnityEngine;
namespace RENRINEX
{
    public class M5DoorGuard : BagPopBase
    {
        public OperationItem screwOperation;
        public GameObject m_BoxGo;
        public GameObject m_MazeGo;
        public override void Open()
        {
            base.Open();
            ShowBox();
        }

        public void LeftScrewOver() 
        {
            if (DataMgr.IsDo(M5BedRoom.M6RightScrew))
            {
                // The value is set to 1 before the tween, so the operation counts as done from
                // this point.
                screwOperation.m_Value = 1;
                screwOperation.CompleteTween(ShowBox);
            }
        }

        public void RightScrewOver()
        {
            if (DataMgr.IsDo(M5BedRoom.M6LeftScrew))
            {
                screwOperation.m_Value = 1;
                screwOperation.CompleteTween(ShowBox);
            }
        }
        void ShowBox() {
           if(DataMgr.IsDo("M6PhoneLock"))
            {
                // Until this flag is set, only the box is made active; the maze stays as it was.
                if (DataMgr.IsDo("Get电线"))
                {
                    m_BoxGo.SetActive(false);
                    m_MazeGo.SetActive(true);
                }
                else {
                    m_BoxGo.SetActive(true);
                }
            }
        }
    }
}
