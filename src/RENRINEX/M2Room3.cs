/*
 * Room that, when opened with a saved flag set and the puzzle not yet ended, starts a chat whose
 * answers can make the player drunk and end the puzzle. Both the last chat item and the drunk
 * ending disable m_Top1017's raycast, so it stops taking clicks.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M2Room3 : NormalRoomBase
    {
        public Image m_Top1017;
        public override void Open()
        {
            base.Open();

            if (DataMgr.IsDo("第二次接酒") && !DataMgr.IsDo("EndPuzzle"))  //酒杯喝过了
            {
                SayChat2069();
            }
            if (IsEndPuzzle())
            {
                m_Top1017.raycastTarget = false;
            }
            ShowInterstitialAd(2, 3, true, true);
        }

        public void SayChat2069()
        {
            // Runs for each chat item, so both branches can fire in one chat: 2070 part-way
            // through and the ending on the last item.
            StartChat("2069", (chatItem) => {
                if (chatItem.ChatId == "2070") //有问题的药水
                {
                    On_Drunk();
                    Bag.DeleteItem("RENRINEX_Pills");  //问题药丸 喝醉了被抓走
                }
                if (chatItem.IsLast)
                {
                    EndPuzzle();
                    m_Top1017.raycastTarget = false;
                    Bag.DeleteItem("RENRINEX_Room3Item_LiquorCup");
                }
            });
        }

        void On_Drunk() {
            // Touch stays blocked for the whole delay, so nothing can be clicked while the effect
            // plays.
            CanTouch = false;
            CameraFx.Instance.ShowDrunk();
            
            DelayStart(4, () => {
                CameraFx.Instance.HideDrunk();
                CanTouch = true;
                SetRoleDie(true);
                EndPuzzle();
                UIRoot.Instance.getBadge.ShowBadge(3);
                m_Top1017.raycastTarget = false;
            });
        }
    }
}
