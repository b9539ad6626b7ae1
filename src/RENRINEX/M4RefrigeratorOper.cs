/*
 * Opens the fridge only when the bedroom temperature equals OpenNeedTemperature, which defaults to
 * 30. At any other reading the click opens m_popBase if it is set, or shows m_TipID.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    //冰箱-------------------------------------------------------------------------------------------
    /// <summary>
    /// 冰箱
    /// </summary>
    public class M4RefrigeratorOper : OperationItem, IPointerClickHandler
    {
        public int OpenNeedTemperature = 30;
        public M4BedRoom m_bedRoom;
        /// <summary>
        /// 不满足提示ID
        /// </summary>
        public string m_TipID;
        public PopBase m_popBase;
        public override void OnPointerClick(PointerEventData eventData)
        {
            // getTemperature also refreshes the bedroom indicators on every click.
            if (OpenNeedTemperature != m_bedRoom.getTemperature())
            {
                //切换界面
                if (m_popBase != null)
                {
                    m_popBase.Btn_Open();
                }
                else
                {
                    UIRoot.Instance.ShowTopID(m_TipID);
                }
                return;
            }
            // At the right temperature the fridge still needs the required item selected, and it
            // does nothing once already done.
            if (m_Value == 1 || !IsNeedItemSelect())
            {
                return;
            }
            //动画表现
            CompleteTween(() =>
            {

            });
        }

    }
}
