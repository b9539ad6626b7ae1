/*
 * Corridor scene whose Open only defers to CorridorBase.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M1Corridor : CorridorBase
    {
        public override void Open()
        {
            base.Open();
        }
    }
}
