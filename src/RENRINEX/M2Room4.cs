/*
 * Room with a character. Tapping it with the liquor cup selected starts a chat that uses the cup
 * once and shows a cup on the table; at one chat item it launches the ball game, whose score picks
 * one of two follow-up chats. Without the cup, the chat depends on two saved flags and whether an
 * apple is selected.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX {
    public class M2Room4 : NormalRoomBase
    {
        public M2Room4Game m_RoomGame;
        public GameObject m_ClickRoleGo;

        public OperationBase m_SetCup; //出现酒杯

        public void Btn_ManClick() {
            if (Bag != null && Bag.IsSelect("RENRINEX_Room3Item_LiquorCup"))
            {
                // The cup is used and the table cup shown once, after the first line of this chat.
                bool cupUsed = false;
                StartChat("20594",(chatItem)=> {
                    if (chatItem.ChatId == "20596") {
                        // A score of 0 or less means the game was lost or abandoned and gives chat
                        // 20597; any positive score gives 20598.
                        m_RoomGame.Open((num) => {
                            m_RoomGame.gameObject.SetActive(false);
                            if (num <= 0)
                            {
                                StartChat("20597");
                            }
                            else {
                                StartChat("20598");
                            }
                        });
                    }
                 
                    if (cupUsed) return;
                    cupUsed = true;
                    m_ClickRoleGo.SetActive(false);
                    //默认使用一次酒
                    Bag.UseItem();
                    m_SetCup.DoCompleteTween(); //展示出桌子上的杯子可以点击
                });
            }
            else {
                // Only the combination of 2072 saved, 2073 not saved and the apple selected gives
                // chat 2073; every other case falls back to 20593.
                if (DataMgr.IsDo("2072"))
                {
                    if (!DataMgr.IsDo("2073") && Bag.IsSelect("Room4Item_apple")) //使用了苹果
                    {
                        StartChat("2073");
                    }
                    else if (!DataMgr.IsDo("2073")) {

                        StartChat("20593");
                    }
                    else {  //已经使用过了
                        StartChat("20593");
                    }
                }
                else {
                    StartChat("20593");
                }
            }
        }
    }
}
