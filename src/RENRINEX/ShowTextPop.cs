/*
 * Popup whose button shows the localized text for m_LanguageKey as game text.
 */
using UnityEngine;

namespace RENRINEX
{
    public class ShowTextPop : PopBase
    {
        public string m_LanguageKey;

        public void Btn_ShowText()
        {
            UIRoot.Instance.ShowGameText(LanguageManager.GetText(m_LanguageKey));
        }
    }
}
