/*
 * Panel type with no members of its own; its behaviour comes from M2PanelBase.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M1IcePanel : M2PanelBase
    {
    
    }
}
