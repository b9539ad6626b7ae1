/*
 * Room that opens with only NormalRoomBase's behaviour.
 */
using UnityEngine;
namespace RENRINEX
{
    public class M4Room6 : NormalRoomBase
    {
        public override void Open()
        {
            base.Open();
        }
    }
}
