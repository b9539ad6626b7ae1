/*
 * Room scene that, on opening, runs a one-time flower chat once the flowers are obtained. One
 * answer kills the role and awards badge 7; the other records the red petal. Both paths end the
 * puzzle and remove both petals from the bag.
 */
using UnityEngine;
using UnityEngine.UI;
namespace RENRINEX
{
    public class M6Room7 : NormalRoomBase
    {
        public GameObject m_RoleGo;

        public GameObject m_HandGo;

        public GameObject m_BarredGo;

        public GameObject m_ShieldGo;

        public override void Init()
        {
           
			 base.Init();
            // The barred object is shown until the hammer operation is recorded.
            if (!DataMgr.IsDo("SetD6Hammer"))
            {
                m_BarredGo.SetActive(true);
            }
        }

		public override void Open()
        {
            base.Open();     
            GetFlower();
            if (IsEndPuzzle())
            {
                m_ShieldGo.SetActive(true);
            }
            ShowInterstitialAd(6, 7, true, true);
        }

        public void GetFlower()
        {
            // Runs only after "GetFlowers" is done and while chat 60091 is not; the shield is
            // activated as soon as the chat starts, without waiting for an answer.
            if (DataMgr.IsDo("GetFlowers") && !DataMgr.IsDo("60091"))
            {          
                StartChat("60091", (chatItem) =>
                {
					if (chatItem.AnswerID == "L_6008")
					{
						StartChat1("6011", () =>
						{
							m_RoleGo.SetActive(false);
							m_HandGo.SetActive(true);
							SetRoleDie(true);
							EndPuzzle();
							Bag.DeleteItem("RENRINEX_D6PetalYellew");
							Bag.DeleteItem("RENRINEX_D6PetalRed");
							StartChat1("6018", () =>
							{
								UIRoot.Instance.getBadge.ShowBadge(7);
							});
						});
					}
					else if (chatItem.AnswerID == "L_6007")
					{
						StartChat1("6010", () =>
						{
							DataMgr.SaveDo("D6PetalRed");
							EndPuzzle();
							Bag.DeleteItem("RENRINEX_D6PetalRed");
							Bag.DeleteItem("RENRINEX_D6PetalYellew");
						});
					}

				}); 
                m_ShieldGo.SetActive(true);
            }
        }

        public void Btn_RoleClick()
        {
				
        }

    }
}
