/*
 * On open, shows the bedroom temperature through the static M4BedRoom.Instants, so a bedroom
 * instance must exist at that moment.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    // 温度计-------------------------------------------------------------------------------------------
    /// <summary>
    /// 温度计
    /// </summary>
    public class M4TemperPop : BagPopBase
    {
        public Text m_Text;

        public override void Open()
        {
            base.Open();

            m_Text.text = M4BedRoom.Instants.getTemperature()+"℃";
        }
    }
}
