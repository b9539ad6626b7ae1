/*
 * Handles a door that opens only after its prerequisites. A click does nothing once m_Value is 1.
 * While any listed operation or lock has an m_Value other than 1, it shows tip m_TipID instead.
 * Otherwise it plays CompleteTween with an empty callback.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Linq;
using System.Collections.Generic;

namespace RENRINEX
{
    public class OperationDoor : OperationBase,IPointerClickHandler
   {
        public OperationBase[] m_Operations;
        public LockBase[] m_LockBases;
        public string m_TipID = "Top0013";
 
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (m_Value == 1)
            {
                return;
            }
            List<OperationBase> opers = m_Operations.Where(p => p.m_Value != 1).ToList();
            List<LockBase> opers2 = m_LockBases.Where(p => p.m_Value != 1).ToList();
            if (opers.Count > 0 || opers2.Count > 0)
            {
                UIRoot.Instance.ShowTopID(m_TipID);
                return;
            }

            CompleteTween(() =>
            {

            });
        }
   }
}
