/*
 * Panel type with no behaviour beyond MPanelBase.
 */
namespace RENRINEX
{
    public class M4TypewriterPanel : MPanelBase
    {
     
    }
}
