/*
 * Controls the thermostat popup. It removes the lid once both screws are undone, shows tips, and
 * lights one of two images based on the bedroom temperature. Each screw handler checks the other
 * screw's flag, so whichever screw finishes second hides the lid, both in this popup and in the
 * bedroom.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    //温控器-------------------------------------------------------------------------------------------

    /// <summary>
    /// 温控器
    /// </summary>
    public class M4TemperatureController : PopBase
    {
        public M4BedRoom m_bedRoom;
        public Image m_temperatureControllerLib;
        public Image m_BedTemperatureControllerLib;
        public Image[] m_Images;
        /// <summary>
        /// 左边打开
        /// </summary>
        public void LeftScrewOver()
        {
            if (DataMgr.IsDo(M4BedRoom.M5OpenRightScrew))
            {
                HideLibe();
            }
        }

        /// <summary>
        /// 右边打开
        /// </summary>
        public void RightScrewOver()
        {
            if (DataMgr.IsDo(M4BedRoom.M5OpenLeftScrew))
            {
                HideLibe();
            }
        }

        private void HideLibe()
        {
            m_temperatureControllerLib.Hide();
            m_BedTemperatureControllerLib.Hide();
            // Clicks on the popup lid are turned off once it is hidden.
            m_temperatureControllerLib.raycastTarget = false;
        }

        //温控器打开
        public void Btn_TText()
        {
            // With the lid group flag set, Top4012 needs both M5_Plug and M5ConnectLine, and
            // otherwise Top4002 is shown. Without that flag, Top4002 shows only when plugged, and
            // nothing shows when unplugged.
            if (DataMgr.IsDo("盖子拆卸完Group"))
            {
                if (DataMgr.IsDo("M5_Plug") && DataMgr.IsDo("M5ConnectLine"))
                {
                    UIRoot.Instance.ShowTopID("Top4012");
                }
                else
                {
                    UIRoot.Instance.ShowTopID("Top4002");
                }
            }
            else if (DataMgr.IsDo("M5_Plug"))
            {
                UIRoot.Instance.ShowTopID("Top4002");
            }
        }

        /// <summary>
        /// 打开刷新界面
        /// </summary>
        public override void Open()
        {
            base.Open();
            ShowTemperature();
        }
        /// <summary>
        /// 改变房间温度
        /// </summary>
        public void ShowTemperature()
        {
            // Without both power flags, both images are hidden. With power, image 1 shows only at
            // 21, for example the default 18 with air +8, fan -2 and lib -3. Any other reading
            // shows image 0.
            if (DataMgr.IsDo("M5_Plug") && DataMgr.IsDo("M5ConnectLine"))
            {

                if (m_bedRoom.getTemperature() == 21)
                {
                    ExtendClass.SetActive(m_Images[1], true);
                    ExtendClass.SetActive(m_Images[0], false);
                }
                else
                {
                    ExtendClass.SetActive(m_Images[0], true);
                    ExtendClass.SetActive(m_Images[1], false);
                }
            }
            else
            {
                ExtendClass.SetActive(m_Images[0], false);
                ExtendClass.SetActive(m_Images[1], false);
            }
        }
    }
}
