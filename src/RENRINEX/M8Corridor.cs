/*
 * On opening, if neither chat 8001 nor 8002 is recorded, plays 8002 when exactly seven badges are
 * held and 8001 otherwise.
 */
using UnityEngine;

namespace RENRINEX
{
    public class M8Corridor : CorridorBase
    {
        public override void Open()
        {
            base.Open();
            if (!DataMgr.IsDo("8001") && !DataMgr.IsDo("8002"))
            {
                if (GameDataManager.GetAllBadge().Count != 7)
                {
                    StartChat1("8001", () =>
                    {
                    }, true);
                }
                else
                {
                    StartChat1("8002", () =>
                    {
                    }, true);
                }

            }
        }
    }
}
