/*
 * Room screen whose Open only defers to NormalRoomBase.
 */
namespace RENRINEX
{
    public class M3Room3 : NormalRoomBase
    {
        public override void Open()
        {
            base.Open();
        }
    }
}
