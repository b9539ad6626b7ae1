/*
 * Pop-up that calls the linked M4Room5's RoomOpenRun after the base close.
 */
namespace RENRINEX
{
    public class M4SteamerPop : PopBase
    {
        public M4Room5 m_Room5;
        public override void Close()
        {
            base.Close();
            m_Room5.RoomOpenRun();
        }
    }
}
