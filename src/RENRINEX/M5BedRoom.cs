/*
 * Bedroom that keeps the shared flag names for the two screws and the screw opening. M5DoorGuard
 * checks the left and right flags to decide when both screws are done.
 */
namespace RENRINEX
{
    public class M5BedRoom : BedRoomBase
    {
        public static readonly string M6RightScrew = "M6RightScrew";
        public static readonly string M6LeftScrew = "M6LeftScrew";
        public static readonly string M6OpenScrew = "M6OpenScrew";
        public override void Open()
        {
            base.Open();
        }
        //密码锁解锁的事件
        public void M3DoorLockComplete()
        {
        }

        public void OpenDoorKey()
        {
        }
    }
}
