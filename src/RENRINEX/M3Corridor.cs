/*
 * Corridor screen that passes Init and Open straight to CorridorBase.
 */
namespace RENRINEX
{
    public class M3Corridor : CorridorBase
    {
        public override void Init()
        {
            base.Init();
        }
        public override void Open()
        {
            base.Open();
        }
    }
}
