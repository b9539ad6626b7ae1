/*
 * Declares a panel type that adds nothing to MPanelBase.
 */
namespace RENRINEX
{
    public class M3CashCow : MPanelBase
    {
    }
}
