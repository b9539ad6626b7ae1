/*
 * Lets the player add spices one tap at a time and checks the tapped sequence against a fixed
 * code. Each Btn_UseSpices call appends the spice type to myKey, hides that spice button and plays
 * M2UseSpices' animation. The animation's end callback re-enables input and, once myKey is as long
 * as key, shows either the good or the failed food. A match goes straight on to Btn_GetGoodFood,
 * while a mismatch waits for Btn_GetFailedFood, which clears the attempt after a chat. While the
 * saved OperValue is 1 or more, neither the spices nor the good-food action do anything.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M1PanPanel : M2PanelBase
    {
        public Image m_Food;
        public Image m_FailedFood;
        public Image m_pothot;
        public Text m_Text;
        public GameObject[] m_SpicesGo;
        public M2UseSpices m_UseSpices;
        public OperationItem m_OperItem;
        public OperationItem m_OperItem2;
        /// <summary>
        /// Target sequence; it is compared as a whole string only once myKey has reached the same
        /// length.
        /// </summary>
        string key = "31142";

        /// <summary>
        /// Digits tapped so far, e.g. types 2 then 4 give "24". Cleared by Btn_GetGoodFood or by
        /// the chat callback in Btn_GetFailedFood.
        /// </summary>
        string myKey = "";

        /// <summary>
        /// True while a spice animation runs, so taps during it are ignored.
        /// </summary>
        private bool isPlayAnim;

        /// <summary>
        /// Backed by saved data under a fixed key rather than a field, so the value persists beyond
        /// this panel instance.
        /// </summary>
        public int OperValue
        {
            set {
                DataMgr.SaveDo("M2work苍蝇", value.ToString());
            }
            get {
                return DataMgr.GetInt("M2work苍蝇");
            }
        }

        public override void Init()
        {
            base.Init();
        }

        public override void Open()
        {
            base.Open();
        }

        public void Btn_UseSpices(int type) {
            if (!isPlayAnim) {
                if (OperValue < 1) {
                    // After a full-length wrong attempt myKey stays full, so further taps do
                    // nothing until Btn_GetFailedFood's chat resets it.
                    if (myKey.Length < key.Length) {
                        myKey += type;
                        isPlayAnim = true;
                        // Spice types are 1-based while m_SpicesGo is 0-based.
                        int index = type - 1;
                        m_SpicesGo[index].SetActive(false);
                        CanTouch = false;
                        m_UseSpices.DoUseSpices(type, () => {
                            CanTouch = true;
                            isPlayAnim = false;
                            m_SpicesGo[index].SetActive(true);
                            if (myKey.Length == key.Length) {
                                if (myKey == key) {
                                    m_FailedFood.Hide();
                                    m_FailedFood.raycastTarget = false;

                                    m_Food.SetColor(255, 255, 255, 0);
                                    m_Food.Show();
                                    m_Food.raycastTarget = true;
                                    //成功做出来了
                                    Btn_GetGoodFood();
                                } else {
                                    m_FailedFood.Show();
                                    m_FailedFood.raycastTarget = true;
                                    m_Food.Hide();
                                    m_Food.raycastTarget = false;
                                    
                                }
                            }



                        });
                        // Set right after starting the animation, not in its callback, so the
                        // counter shows the new length at once.
                        m_Text.text = "" + myKey.Length;
                    }
                }

            }
        }

        public void Btn_GetGoodFood() {
            if (OperValue < 1) {
                // Triggers the second operation item as if it had been clicked, with no pointer
                // data.
                m_OperItem2.OnPointerClick(null);
                myKey = "";
            }
        }

        public void Btn_GetFailedFood() {
            m_FailedFood.Hide();
            m_FailedFood.raycastTarget = false;

            m_Food.Hide();
            m_Food.raycastTarget = false;


            // myKey is reset only when the chat's callback runs, so spice taps stay blocked until
            // then.
            Window_Chat.StartChat("1056", (C_2056) => {
                myKey = "";
            });
            m_OperItem.m_Value = 0;
            m_OperItem.FlipTween();
        }

        public void DoSaveUseFly() {
            DataMgr.SaveDo("DoUseFly");
        }
    }
}
