/*
 * Popup that opens its juicer panel whenever the popup itself opens.
 */
namespace RENRINEX
{
    public class M2JuicerPop : PopBase
    {
        public M2JuicerPanel m_JuicerPanel;
        public override void Open()
        {
            base.Open();
            m_JuicerPanel.Open();
        }
    }
}
