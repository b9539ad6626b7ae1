/*
 * Turns pointer down and pointer up on this object into OnTouch(true) and OnTouch(false); nothing
 * is sent while no handler is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

namespace RENRINEX
{
    /// <summary>
    ///  保险箱按钮
    /// </summary>
    public class SafeBoxTouch : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Action<bool> OnTouch;
        public void OnPointerDown(PointerEventData eventdata)
        {
            OnTouch?.Invoke(true);
        }

        public void OnPointerUp(PointerEventData eventdata)
        {
            OnTouch?.Invoke(false);
        }
    }
}
