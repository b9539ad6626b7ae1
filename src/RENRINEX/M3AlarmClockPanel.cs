/*
 * Runs one of two clock-hand endings for a room puzzle. The saved flag that is set picks the
 * ending. When the follow-up chat ends, the popup closes and control goes back to the linked room.
 */
using UnityEngine;
using DG.Tweening;
namespace RENRINEX
{
    public class M3AlarmClockPanel : MPanelBase
    {
        public RectTransform m_ClockPointer;
        public M3Room4 m_room4;
        public PopBase m_PopBase;
        public void PointerRoate()
        {
            SoundManager.PlayClickEffect();
            CanUITouch = false;
            CameraFx.Instance.ShowTV_Distorted();
            DelayStart(2, () =>
            {
                CameraFx.Instance.HideTV_Distorted();
            });
            // L_3007 is tested first, so if both flags are set only the forward spin runs. With
            // neither set, only the screen distortion plays.
            if (DataMgr.IsDo("L_3007"))
            {
                m_ClockPointer.DOLocalRotate(Vector3.forward * 360 * 10, 4, RotateMode.FastBeyond360).OnComplete(() =>
                {
                    CanUITouch = true;
                    StartChat1("3034", () => {
                        m_PopBase.Btn_Close();
                        m_room4.EndPuzzle();
                    }, true);
                });
            }
            else if (DataMgr.IsDo("L_3008"))
            {
                // Ten turns backward (-3600 degrees); FastBeyond360 keeps the whole spin instead
                // of the shortest path. This ending also passes false to SetRoleDie and shows
                // badge 4.
                m_ClockPointer.DOLocalRotate(Vector3.forward * 360 * -10, 4, RotateMode.FastBeyond360).OnComplete(() =>
                {
                    CanUITouch = true;
                    StartChat1("3033", () => {
                        m_PopBase.Btn_Close();
                        m_room4.SetRoleDie(false);
                        m_room4.EndPuzzle();
                        UIRoot.Instance.getBadge.ShowBadge(4);
                    }, true);
                });
            }
        }
    }
}
