/*
 * Panel type with no behaviour of its own beyond M2PanelBase.
 */
using UnityEngine;
using UnityEngine.UI;
namespace RENRINEX
{
    public class M1R2TablePanel : M2PanelBase
    {

    }
}
