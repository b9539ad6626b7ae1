/*
 * Shows the current gold amount in its Text. It refreshes whenever a RefreshGlod message arrives
 * through either NotificationCenter or EventCenter, and each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using EVVANOR;

namespace RENRINEX
{
    public class GoldText : MonoBehaviour
    {
        private Text m_Text;

        void Start()
        {
            NotificationCenter.Instance.addObserver(Refresh, this, NotificationName.RefreshGlod);
            EventCenter.AddEvent(this, NotificationName.RefreshGlod.ToString(), Refresh);
            m_Text = gameObject.GetComponent<Text>();
            Refresh(null);
        }
        

        void OnEnable()
        {
            // On the first enable this runs before Start has cached m_Text, so Refresh's null
            // check skips it and Start's own call fills the text.
            Refresh(null);
        }

        void OnDestroy()
        {
            NotificationCenter.Instance.RemoveObserver(this);
            EventCenter.RemoveEvent(this);
        }

        void Refresh(object obj)
        {
            if (m_Text != null)
            {
                m_Text.text = "" + GameDataManager.Gold;
            }
        }
    }
}
