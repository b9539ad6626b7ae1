using EVVANOR;

namespace RENRINEX
{
    /// <summary>
    /// The game's debug panel, opened from Window_Common's debug button.
    /// </summary>
    public class DebugPanel : NorvarioDebugPanel
    {
        public static void ShowDebugPanel()
        {
            ShowNorvarioDebugPanel();
        }
    }
}
