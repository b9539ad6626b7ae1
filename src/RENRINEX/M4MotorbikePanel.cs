/*
 * Panel with four gears that finishes a linked operation once three gear flags are saved.
 * CheckAllOpersOk saves m_AllOpersOkName, starts the gears and blocks touch. After 2 seconds it
 * closes the panel, stops the lamp's blink loop and starts a 10-blink run. After another 1.5
 * seconds it completes m_OperationBase and allows touch again. Open restarts the gears when the
 * flag is already saved, and runs the check again while the operation's value is still 0 or less.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M4MotorbikePanel : MPanelBase
    {
        public RectTransform[] m_GearRectTrs;
        public string m_AllOpersOkName;
        public OperationBase m_OperationBase;
        public Image m_lamp;
        public override void Open()
        {
            base.Open();
            if (DataMgr.IsDo(m_AllOpersOkName))
            {
                GearRoate();
                // The completion flag can be saved while the operation is not yet complete, and in
                // that case the whole sequence is replayed.
                if (m_OperationBase.m_Value <= 0)
                {
                    CheckAllOpersOk();
                }
            }
        }
        public void CheckAllOpersOk() {
            if (DataMgr.IsDo("Set齿轮1")&& DataMgr.IsDo("Set齿轮2") && DataMgr.IsDo("Set齿轮3")) {
                DataMgr.SaveDo(m_AllOpersOkName);
                GearRoate();
                // Touch stays blocked for the whole timed sequence, also after Btn_Close, until
                // the final callback sets CanTouch back to true.
                CanTouch = false;
                DelayStart(2, () =>
                {
                    Btn_Close();
                    CanTouch = false;
                    // Clearing OnEndAction before Stop is what ends M4FireOper.LampBlink's
                    // self-rescheduling loop.
                    m_lamp.GetComponent<Blink>().OnEndAction = null;
                    m_lamp.GetComponent<Blink>().Stop();
                    DelayStart(0.1f, () =>
                    {
                        m_lamp.RunBlink(1.5f, 10, () =>
                        {
 
                        });
                        // This waits as long as the new blink run, 1.5 seconds, before completing
                        // the operation.
                        DelayStart(1.5f, () => {
                            m_OperationBase.CompleteTween();
                            CanTouch = true;
                        });                       
                    });
                });
            }
        }
        private void GearRoate()
        {
            // Killing the running tweens first keeps Open and CheckAllOpersOk from stacking
            // rotations on the same gear; m_GearRectTrs needs at least four entries.
            for (int i = 0; i < 4; i++) m_GearRectTrs[i].DOKill();
            // Each gear adds 360 degrees per loop without end, with periods of 4, 8, 6 and 5
            // seconds, so gear 0 turns twice as fast as gear 1.
            m_GearRectTrs[0].DORotate(new Vector3(0, 0, 360), 4, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            m_GearRectTrs[1].DORotate(new Vector3(0, 0, 360), 8, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            m_GearRectTrs[2].DORotate(new Vector3(0, 0, 360), 6, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            m_GearRectTrs[3].DORotate(new Vector3(0, 0, 360), 5, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
        }
    }
}
