/*
 * Opens the room by passing straight to NormalRoomBase.Open, adding nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// 4D_Room_5
    /// </summary>
    public class M4Room4 : NormalRoomBase
    {
        public override void Open()
        {
            base.Open();
        }
    }
}
