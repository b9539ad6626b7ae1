/*
 * Room with no behaviour beyond its NormalRoomBase opening.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M2Room2 : NormalRoomBase
    {
        public override void Open()
        {
            base.Open();
        }

    }
}
