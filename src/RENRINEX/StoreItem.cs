/*
 * Drives one shop button: on Awake it looks up the IAPItem for m_ID, fills the title, price and
 * promotion badges, and hooks the button click to a purchase. A purchase plays the click sound,
 * goes through GameAnalysis.IAPBuyProduct_Analysis, and hands the outcome to OnBuyCallBack, which
 * the owning panel has to assign.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class StoreItem : MonoBehaviour
    {
        [Header("商品ID-----------------------")]
        public int m_ID;
        [Header("标题_购买数量-----------------")]
        public Text mTitle;
        [Header("按钮上的价格------------------")]
        public Text mPrice;
        [Header("限时优惠买一送一 --------------")]
        public GameObject m_DoubleObj;
        [Header("限时优惠买一送一文字------------")]
        public Text m_DoubleText;

        [Header("首次购买----------------------")]
        public GameObject m_FirstBuyObj;
        [Header("首次购买文字------------------")]
        public Text m_FirstBuyText;




        float m_TimeLeft;
        Text mTimeText;

        [HideInInspector]
        public IAPItem iapItem;

        public System.Action<bool, IAPItem> OnBuyCallBack;


        void Awake()
        {
            // m_ID must already be set in the Inspector, since the item lookup and all text
            // filling happen here.
            iapItem = IAPManager.Instance.GetIAPItemByID(m_ID);
            Open();
            gameObject.GetComponent<Button>().onClick.AddListener(BuyProduct);
        }



        public void Open()
        {
            mTitle.text = iapItem.CN_Describe;
            // For example CN_Price 6 gives "¥6.00"; the decimals are fixed text appended to the
            // price.
            mPrice.text = "¥" + iapItem.CN_Price + ".00";

            // The buy-one-get-one badge shows only while LuckyDoubleBuyTime is positive; item 1
            // advertises half of CN_BuyNum as its bonus, so 60 shows 30, while other items show
            // the full amount.
            if (GameDataManager.LuckyDoubleBuyTime > 0)
            {
                m_DoubleText.SetActive(true);
                m_DoubleObj.SetActive(true);
                m_DoubleText.text = "限时特惠加送" + iapItem.CN_BuyNum + "个";

                if (m_ID == 1)
                {
                    m_DoubleText.text = "限时特惠加送" + (iapItem.CN_BuyNum / 2) + "个";
                }
            }
            else
            {
                m_DoubleText.SetActive(false);
                m_DoubleObj.SetActive(false);
            }


            if (m_ID == 1)
            {
                // The first-purchase badge applies only to item 1 and stays hidden once the
                // setting key "FirstBuy1" reads true.
                if (GameDataManager.GetSetttingData("FirstBuy" + m_ID, false))
                {
                    m_FirstBuyObj.SetActive(false);
                }
                else
                {
                    m_FirstBuyObj.SetActive(true);
                    m_FirstBuyText.text = "首次购买加送" + iapItem.CN_FirstBuyGiveNum + "个";
                }
            }
            else
            {
                m_FirstBuyObj.SetActive(false);
            }
        }


        void OnDestroy()
        {
            NotificationCenter.Instance.RemoveObserver(this);
        }

        void BuyProduct()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            GameAnalysis.IAPBuyProduct_Analysis(m_ID,
                (bool isSuss, string id) =>
                {
                    if (isSuss)
                    {
                        // Only a successful purchase of the item with ID 1 hides this button.
                        if (IAPManager.Instance.GetIAPItemByID(m_ID).ID == 1)
                        {
                            gameObject.SetActive(false);
                        }
                    }
                    // Called on success and failure alike, passing the item looked up in Awake.
                    BuyResult(m_ID, isSuss, iapItem);
                });


        }

        void BuyResult(int ID, bool isSuss, IAPItem m_iapItem)
        {

            // The purchase outcome reaches the owner only through this callback; when it is unset
            // the result is just logged.
            if (OnBuyCallBack != null)
            {
                iapItem = m_iapItem;
                OnBuyCallBack(isSuss, m_iapItem);
            }
            else
            {
                Debug.LogError("-----------请设置 OnBuyCallBack 回调!---------------");
            }

        }
    }
}
