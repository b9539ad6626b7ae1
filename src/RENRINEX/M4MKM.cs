/*
 * Shows the shelf's ice melting into water once the bedroom reaches a set temperature, and makes
 * the water pistol clickable at that point. Open restores this state from saved flags, and
 * MeltAction plays the melt itself.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    //书架-------------------------------------------------------------------------------------------
    /// <summary>
    /// 书架
    /// </summary>
    public class M4MKM : BagPopBase
    {
        public Image m_waterPistol;
        public Image m_iceImage;
        public Image m_waterImage;

        public M4BedRoom m_bedRoom;
        public static readonly string M5OpenMKMLib = "M5OpenMKMLib";
        public static readonly string M5GetWaterPistol = "M5GetWaterPistol";
        public override void Open()
        {
            base.Open();
            if (DataMgr.IsDo(M5OpenMKMLib) && !DataMgr.IsDo(M5GetWaterPistol))
            {
                // Calling getTemperature also refreshes the bedroom's indicators and thermometer
                // text.
                if (m_bedRoom.getTemperature() == 30)
                {
                    m_iceImage.InVisiable();
                    m_waterImage.Visiable();
                    m_waterPistol.raycastTarget = true;
                }
            }
            else if (DataMgr.IsDo(M5GetWaterPistol))
            {
                // Once the pistol has been taken, only the melted look is restored and the pistol
                // stays unclickable.
                m_iceImage.InVisiable();
                m_waterImage.Visiable();
            }
        }

        public void MeltAction()
        {
            if (m_bedRoom.getTemperature() == 33)
            {
                // Hides the ice, waits 0.5 seconds, shows the water, and only then enables the
                // pistol.
                Sequence seq = DOTween.Sequence();
                seq.Append(m_iceImage.Hide());
                seq.AppendInterval(0.5f);
                seq.Append(m_waterImage.Show());
                seq.AppendCallback(() =>
                {
                    m_waterPistol.raycastTarget = true;
                });
            }
        }
    }
}
