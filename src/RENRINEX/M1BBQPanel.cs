/*
 * Runs the grill game across every slot in m_Images. StartGame points each slot's failure callback
 * at Failed and starts the slot. Update counts elapsed time; after more than 10 s with no failure,
 * it stops all slots, hands over the cooked item through the bag window and records completion.
 */
using System;
using UnityEngine;

namespace RENRINEX
{
    public class M1BBQPanel : M2PanelBase
    {
        public M1BBQItem[] m_Images;
        public OperationItem m_OperItem;
        private float timeCount;
        private bool gameStart;

        public override void Open()
        {
            base.Open();
        }

        public override void Close()
        {
            base.Close();
            // Closing resets m_OperItem's value to 0 and clears gameStart, so a closed panel never
            // awards the item.
            m_OperItem.FlipTween();
            m_OperItem.m_Value = 0;
            gameStart = false;
            for (int i = 0; i < m_Images.Length; i++)
            {
                m_Images[i].StopBBQ();
            }
        }

        public void StartGame()
        {
            gameStart = true;
            timeCount = 0;
            for (int i = 0; i < m_Images.Length; i++)
            {
                m_Images[i].m_Action = new Action<bool>(Failed);
                m_Images[i].StartGame();
            }
        }

        private void Failed(bool b)
        {
            // Any slot failing ends the round for all of them. gameStart goes false so Update
            // cannot award the item, and StopBBQ clears each slot's own flag so no slot reports
            // again.
            StartChat1("1057");
            m_OperItem.FlipTween();
            m_OperItem.m_Value = 0;
            gameStart = false;
            for (int i = 0; i < m_Images.Length; i++)
            {
                m_Images[i].StopBBQ();
            }
        }

        void Update()
        {
            if (gameStart)
            {
                timeCount += Time.deltaTime;
                if (timeCount > 10)
                {
                    gameStart = false;
                    for (int i = 0; i < m_Images.Length; i++)
                    {
                        m_Images[i].StopBBQ();
                    }
                    Window_Bag.OpenWindow().GetItem(GameDataManager.GetItemInfo("RENRINEX_M2_CookedFly3"));
                    DataMgr.SaveDo("完成烤苍蝇");
                }
            }
        }
   }
}
