/*
 * Once the RoleItemUse flag is set, the door button starts chat 5027, and picking answer L_5011
 * completes the door's operation tween.
 */
using UnityEngine;

namespace RENRINEX
{
    public class M5Corridor : CorridorBase
    {
        public OperationBase operationDoor;

        public void Btn_Door7Chat5027()
        {
            if (DataMgr.IsDo("RoleItemUse"))
            {
                StartChat("5027",(item)=> {
                    if (item.AnswerID == "L_5011")
                    {
                        operationDoor.DoCompleteTween();
                    }
                });
            }
        }
    }
}
