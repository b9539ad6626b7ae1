/*
 * Shared base for the M2 panels, adding nothing to MPanelBase.
 */
using UnityEngine.EventSystems;

namespace RENRINEX {
    public class M2PanelBase : MPanelBase
    {
        
    }
}
