/*
 * Once the M5WaterPipeLock flag is set, a click flips m_Rt on Y and then forwards a click to
 * m_Oper; before that, a click flips it and back and shows tip 5000.
 */
using UnityEngine;
using DG.Tweening;

namespace RENRINEX
{
    public class M5ClickDianZ : MonoBehaviour
    {
        public OperationItem m_Oper;
        public RectTransform m_Rt;

        public void Btn_Click() {
            if (DataMgr.IsDo("M5WaterPipeLock")) {
                m_Rt.DOScaleY(-1,0.5f).OnComplete(delegate {
                    m_Oper.OnPointerClick(null);
                });
            } else {
                m_Rt.DOScaleY(-1, 0.5f).SetLoops(2,LoopType.Yoyo);
                UIRoot.Instance.ShowTopID("5000");
            }
        }

    }
}
