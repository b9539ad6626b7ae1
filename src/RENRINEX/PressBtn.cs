/*
 * Click handler that opens the PopBase on m_OpenGameObj, unless the operation named
 * m_OperationName is already recorded in DataMgr; in that case it shows the m_NoCluesTipID tip if
 * one is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    public class PressBtn : GameBase,IPointerClickHandler
    {
        
        public GameBase m_OpenGameObj;
        public string m_OperationName; 
        public string m_NoCluesTipID; 
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            PopBase popObj = m_OpenGameObj.GetComponent<PopBase>();
            PanelBase panelObj = m_OpenGameObj.GetComponent<PanelBase>();
            // An object that carries both a PopBase and a PanelBase is rejected with an error, and
            // one that carries only a PanelBase gets no action here.
            if(popObj!=null&& panelObj!=null)
            {
                Debug.LogError("Have two Base"); 
                return;
            }
            if (popObj!=null)
            {
                if (string.IsNullOrEmpty(m_OperationName) || !DataMgr.IsDo(m_OperationName))
                {
                    popObj.Btn_Open();
                }
                else
                {
                    if (!string.IsNullOrEmpty(m_NoCluesTipID))
                    {
                        UIRoot.Instance.ShowTopID(m_NoCluesTipID);
                    }
                } 
            }
        }           
    }
}
