/*
 * Food click that counts clicks in saved data, showing one tip on the first click and another from
 * the fourth on.
 */
using UnityEngine.EventSystems;
namespace RENRINEX
{
    public class M2FoodClick : OperationItem
    {
        public override void OnPointerClick(PointerEventData eventData)
        {
            int pressNum = DataMgr.GetInt("M2_FirstClickFood");
            if (pressNum <= 0)
            {
                UIRoot.Instance.ShowTop(LanguageManager.GetText("Top1001"));
            }
            pressNum += 1;
            DataMgr.SaveInt("M2_FirstClickFood", pressNum);
            // The count is saved before this check, so the fourth click (3 -> 4) and every later
            // one show the second tip.
            if (pressNum >= 4)
            {
                UIRoot.Instance.ShowTop(LanguageManager.GetText("Top1002"));
            }
            CompleteTween();
            // Value becomes 1 on every click, after the completion tween starts.
            m_Value = 1;
        }
    }
}
