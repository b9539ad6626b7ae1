/*
 * Gift-code window. Btn_Ok lowercases the entered code and passes it to the adapter's
 * GiftExchange, which credits gold when the reply's prop type is "golds". qg decodes a Base64 JSON
 * GiftInfo and sends a positive num through StoreFactory.UpdateData as if it were a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using System;

namespace RENRINEX
{
    [Serializable]
    public class GiftInfo
    {
        public int code;
        /// <summary>
        /// The default "0" means a missing field leads IapGift to the rejection text.
        /// </summary>
        public string num = "0";
    }

    public class Window_GiftKey : WindowBase
    {
        public InputField m_InputField;
        public Text m_Text;

        public void ChangeText()
        {
        }

        public static string Base64Decode(string message)
        {
            byte[] bytes = Convert.FromBase64String(message);
            // Throws FormatException on invalid Base64, which qg catches.
            return Encoding.GetEncoding("utf-8").GetString(bytes);
        }

        public void Btn_Ok()
        {
            VALDERIXGift();
        }

        private void IapGift(GiftInfo info)
        {
            string numStr = info.num;
            int num = 0;
            int.TryParse(numStr, out num);
            if (num > 0)
            {
                int itemID = -1;
                int.TryParse(info.num, out itemID);
                // Passing through UpdateData applies the lucky bonus and first-buy rules for that
                // ID, as for a real purchase.
                StoreFactory.UpdateData(new IAPResult(itemID));
            }
            else
            {
                UIRoot.Instance.ShowFloatingText("103");
            }
        }

        private void VALDERIXGift()
        {
            string giftcode = m_InputField.text.ToLower();
            // A false return means the exchange did not start, so the same failure text the
            // callback uses is shown at once.
            if ( !VALDERIXQuickAdapter.Adapter.GiftExchange(giftcode, delegate (bool isSuc, int result, string propType)
            {
                if (isSuc)
                {
                    int num = result;
                    // A successful reply with any other prop type shows nothing.
                    if (propType == "golds")
                    {
                        GameDataManager.Gold += num;
                        UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("New30") + " " + num + " 金币");
                        return;
                    }

                }
                else
                {
                    UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("New31"));
                }
            }
            ))
            {
                UIRoot.Instance.ShowFloatingText(LanguageManager.GetText("New31"));
            }
        }



        public static Window_GiftKey OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_GiftKey>(WindowName.Window_GiftKey);
        }

		void qg(string result)
		{
            string iapItem = "";
            try
            {
                iapItem = Base64Decode(result);

            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
            }
            
            // A failed decode leaves an empty string and failed parsing leaves null. Null is
            // replaced by a default GiftInfo whose num is "0", so IapGift shows the rejection
            // text.
            GiftInfo info = null;
            try
            {
                info = JsonUtility.FromJson<GiftInfo>(iapItem);
            }
            catch (Exception e)
            {
                Debug.LogWarning(e.ToString());
            }

            if (info == null)
            {
                info = new GiftInfo();
            }
            IapGift(info);
        }

    }

}
