/*
 * Plays m_Anim with UI touch turned off, and turns touch back on only when m_Anim reports
 * completion, before calling the given callback. It requires an OperationBase on the same object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    [RequireComponent(typeof(OperationBase))] public class UnityAnimComponent : GameBase
    {
        public AnimBase m_Anim;

        public void PlayAnim(System.Action callback)
        {
            CanUITouch = false;

            m_Anim.PlayAnim(() =>
            {
                CanUITouch = true;
                if (callback != null)
                {
                    callback();
                }
            });
        }
    }
}
