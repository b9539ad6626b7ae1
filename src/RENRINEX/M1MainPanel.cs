/*
 * Bedroom scene whose Open only defers to BedRoomBase.
 */
namespace RENRINEX
{
    public class M1MainPanel : BedRoomBase
    {
        public override void Open()
        {
            base.Open();
        }
    }
}
