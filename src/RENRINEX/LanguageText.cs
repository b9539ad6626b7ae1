/*
 * Passes its key to the Text's SetText on start, on enable and whenever a RefreshLanguage
 * notification arrives. It unsubscribes on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using EVVANOR;

namespace RENRINEX
{
    public class LanguageText : MonoBehaviour
    {
        public string m_LanguageKey;

        private Text m_Text;

        void Start()
        {
            NotificationCenter.Instance.addObserver(Refresh, this, NotificationName.RefreshLanguage);
            m_Text = gameObject.GetComponent<Text>();
            Refresh(null);
        }


        void OnEnable()
        {
            // Before Start has cached m_Text this call does nothing, and Start then refreshes.
            Refresh(null);
        }

        void OnDestroy()
        {
            NotificationCenter.Instance.RemoveObserver(this);
        }

        private void Refresh(object obj)
        {
            if(m_Text != null)
            {
                m_Text.SetText(m_LanguageKey);
            }
        }
    }
}
