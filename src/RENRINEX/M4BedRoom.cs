/*
 * Drives the bedroom's powered devices and works out a room temperature from their saved switch
 * flags. Open restores the fan, heater, air unit, controller lid and door visuals from DataMgr
 * flags. Each button handler needs the M5_Plug flag, flips its own flag and then calls
 * getTemperature. getTemperature computes the value and also refreshes the 30-degree indicator
 * objects and the thermometer bag text, so every caller triggers that refresh, including other
 * panels. The static Instants gives other components the live bedroom.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    //卧室-------------------------------------------------------------------------------------------
    /// <summary>
    /// 卧室
    /// </summary>
    public class M4BedRoom : BedRoomBase
    {
        //音乐盒按钮
        public GameObject m_BedBtn;
        //开锁后的开门
        public GameObject m_OpenDoor;

        #region 电源插座开风扇开关灯
        public Image m_fanImage;
        public Image m_fanSwitch;
        public Image m_heatingImage;
        public Image m_HeatingSwitch;
        public Image m_airLedImage;
        //风扇0/1
        public Image m_ElectricFanLine;
        /// <summary>
        /// FanAction and FanStopAction kill this tween before replacing it, so only one spin
        /// sequence drives m_fanImage at a time.
        /// </summary>
        Sequence m_fanSeq;

        #endregion

        #region 温度显示
        //温控器
        public Image m_temperatureControllerLib;
        public GameObject m_OpenGo;
        public GameObject m_CloseGo;
        [HideInInspector]
        public int m_temperature = 18;
        public static M4BedRoom Instants;
        #endregion
        void Awake()
        {

            // M4TemperPop reads this. It is cleared in OnDestroy, so it is null while no bedroom
            // exists, and a second bedroom would overwrite it.
            Instants = this;

        }
        private void OnDestroy()
        {
            Instants = null;
        }
        /// <summary>
        /// 场景表现
        /// </summary>
        public override void Open()
        {
            base.Open();
            #region 功能
            if (DataMgr.IsDo(M5_Plug))
            {
                if (DataMgr.IsDo(M5TouchFanSwitchOff))
                {
                    FanAction();
                }

                if (DataMgr.IsDo(M5_TouchheatingSwitch))
                {
                    m_heatingImage.Show();
                    // A duration of 0 snaps the switch to its on angle when the scene is restored,
                    // instead of the 0.5 second turn that Btn_HeatingSwitch plays.
                    m_HeatingSwitch.rectTransform.DOLocalRotate(new Vector3(0, 0, 90), 0, RotateMode.Fast);
                }
                if (DataMgr.IsDo(M5_TouchAirSwitch))
                {
                    // The LED is hidden while the air unit is on, and Btn_AirSwitch shows it again
                    // when it is switched off.
                    m_airLedImage.Hide();
                }

            }

            #endregion
            #region 打开螺丝
            if (DataMgr.IsDo(M5OpenRightScrew) && DataMgr.IsDo(M5OpenLeftScrew))
            {
                // The controller lid stays gone only after both screws are undone, which is the
                // same rule M4TemperatureController.HideLibe follows.
                m_temperatureControllerLib.InVisiable();
            }

            #endregion
            #region 开门
            if (DataMgr.IsDo(M5DoorOpen))
            {
                m_OpenDoor.SetActive(true);
            }


            getTemperature();
            #endregion
        }
        /// <summary>
        /// 改变房间温度
        /// </summary>
        public void ShowTemperature()
        {
            getTemperature();
        }

        #region 温度计算方法
        /// <summary>
        /// Starts from m_temperature and adds one fixed offset for each saved flag: fan -2, heater
        /// +4, air unit +8, and the lib flag -3 (the same key as M4MKM.M5OpenMKMLib). With the
        /// default of 18, the heater and air unit alone give 30, which shows m_OpenGo. The air
        /// unit, fan and lib together give 21, the value M4TemperatureController checks.
        /// </summary>
        public int getTemperature()
        {
            int temperature = m_temperature;
            if (DataMgr.IsDo(M5TouchFanSwitchOff))
            {
                temperature -= 2;
            }
            if (DataMgr.IsDo(M5_TouchheatingSwitch))
            {
                temperature += 4;
            }
            if (DataMgr.IsDo(M5_TouchAirSwitch))
            {
                temperature += 8;
            }
            if (DataMgr.IsDo("M5OpenMKMLib"))
            {
                temperature -= 3;
            }

            if (temperature == 30)
            {
                m_OpenGo.SetActive(true);
                m_CloseGo.SetActive(false);
            }
            else
            {
                m_OpenGo.SetActive(false);
                m_CloseGo.SetActive(true);
            }
            // The payload is the thermometer item key and the reading joined by a semicolon, for
            // example RENRINEX_D4Thermometer;30°C.
            string message = "RENRINEX_D4Thermometer;" + temperature + "°C";
            NotificationCenter.Instance.DoNotificationCenter(NotificationName.RefreshBagText, message);
            return temperature;
        }
        #endregion
        #region 通用顶部短
        public void Btn_ShowText(string textKey)
        {
            UIRoot.Instance.ShowGameText(LanguageManager.GetText(textKey));
        }
        #endregion
        #region 开机械门
        public void M3DoorLockComplete()
        {
        }

        #endregion
        #region 开机械门
        public void OpenDoorKey()
        {
        }
        #endregion

        public static readonly string M5OpenRightScrew = "M5OpenRightScrew";//右边螺丝
        public static readonly string M5OpenLeftScrew = "M5OpenLeftScrew";//左边螺丝
        public static readonly string M5TouchFanSwitchOff = "M5TouchFanSwitchOff";//风扇开关

        public static readonly string M5_Plug = "M5_Plug";//插头插线
        /// <summary>
        /// DataMgr stores the string values, not the field names, so any literal keys used
        /// elsewhere must match touchheatingSwitch and touchAirSwitch.
        /// </summary>
        public static readonly string M5_TouchheatingSwitch = "touchheatingSwitch";//加热开关
        public static readonly string M5_TouchAirSwitch = "touchAirSwitch";//温度控制
        public static readonly string M5DoorOpen = "M5DoorOpen";//开门
        #region 风扇摆头
        public void Btn_FanSwitch()
        {
            if (DataMgr.IsDo(M5_Plug))
            {
                m_fanSwitch.raycastTarget = true;
                if (DataMgr.IsDo(M5TouchFanSwitchOff))
                {
                    // Both branches play the same press animation: the cord dips to y 145 over 0.3
                    // seconds, then returns to 153.
                    m_ElectricFanLine.rectTransform.DOAnchorPosY(145, 0.3f).OnComplete(() =>
                    {
                        m_ElectricFanLine.rectTransform.DOAnchorPosY(153, 0.3f);
                    });
                    FanStopAction();
                    // Saving "0" marks the fan off, and the else branch saves with no value to
                    // mark it on. getTemperature below reads the flag that was just written.
                    DataMgr.SaveDo(M5TouchFanSwitchOff, "0");
                }
                else
                {
                    m_ElectricFanLine.rectTransform.DOAnchorPosY(145, 0.3f).OnComplete(() =>
                    {
                        m_ElectricFanLine.rectTransform.DOAnchorPosY(153, 0.3f);
                    });
                    FanAction();
                    DataMgr.SaveDo(M5TouchFanSwitchOff);
                }
                getTemperature();
            }
            else
            {
                UIRoot.Instance.ShowTopID("Top4017");
            }
        }
        #endregion
        #region 加热开关
        public void Btn_HeatingSwitch()
        {

            if (DataMgr.IsDo(M5_Plug))
            {
                if (DataMgr.IsDo(M5_TouchheatingSwitch))
                {
                    m_HeatingSwitch.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.5f, RotateMode.Fast);
                    m_heatingImage.Hide();
                    DataMgr.SaveDo(M5_TouchheatingSwitch, "0");
                }
                else
                {
                    m_HeatingSwitch.rectTransform.DOLocalRotate(new Vector3(0, 0, 90), 0.5f, RotateMode.Fast);
                    m_heatingImage.Show();
                    DataMgr.SaveDo(M5_TouchheatingSwitch, "1");
                }
                getTemperature();
            }
            else
            {
                UIRoot.Instance.ShowTopID("Top4017");
            }

        }
        #endregion
        #region 空调开关
        public void Btn_AirSwitch()
        {

            if (DataMgr.IsDo(M5_Plug))
            {
                // Even with power, the air unit toggles only while the controller item is selected
                // in the bag. Otherwise the click does nothing.
                if (WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag).IsSelect("RENRINEX_RoomItem_Controller"))
                {
                    if (DataMgr.IsDo(M5_TouchAirSwitch))
                    {
                        m_airLedImage.Show();
                        DataMgr.SaveDo(M5_TouchAirSwitch, "0");
                    }
                    else
                    {
                        m_airLedImage.Hide();
                        DataMgr.SaveDo(M5_TouchAirSwitch, "1");
                    }
                    getTemperature();
                }
            }
            else
            {
                UIRoot.Instance.ShowTopID("Top4017");
            }

        }
        #endregion

        /// <summary>
        /// Restarts the fan as an endless loop of two 0.1 second linear half-turns, which is one
        /// full turn every 0.2 seconds.
        /// </summary>
        private void FanAction()
        {
            if (m_fanSeq != null)
            {
                m_fanSeq.Kill();
            }
            m_fanSeq = DOTween.Sequence();
            m_fanSeq.Append(m_fanImage.transform.DORotate(new Vector3(0f, 0f, 180), 0.1f).SetEase(Ease.Linear));
            m_fanSeq.Append(m_fanImage.transform.DORotate(new Vector3(0, 0, 360f), 0.1f).SetEase(Ease.Linear));
            m_fanSeq.SetLoops(-1);
        }
        private void FanStopAction()
        {
            // The running sequence is killed and a new one is built, so this assumes m_fanSeq is not
            // null here.
            m_fanSeq.Kill();
            // Plays one slowing run-down with no loop: two 0.2 second half-turns, then two 0.5
            // second half-turns, 1.4 seconds in all.
            m_fanSeq = DOTween.Sequence();
            m_fanSeq.Append(m_fanImage.transform.DORotate(new Vector3(0f, 0f, 180), 0.2f).SetEase(Ease.Linear));
            m_fanSeq.Append(m_fanImage.transform.DORotate(new Vector3(0, 0, 360f), 0.2f).SetEase(Ease.Linear));
            m_fanSeq.Append(m_fanImage.transform.DORotate(new Vector3(0f, 0f, 180), 0.5f).SetEase(Ease.Linear));
            m_fanSeq.Append(m_fanImage.transform.DORotate(new Vector3(0, 0, 360f), 0.5f).SetEase(Ease.Linear));
        }
    }
}
