/*
 * Tips window with no behavior beyond WindowBase; static helpers open, look up or close it through
 * WindowManager by its WindowName.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using RENRINEX;
using EVVANOR;

namespace RENRINEX
{
    public class Window_Tips : WindowBase
    {

        public override void Init(WindowName Name)
        {
            base.Init(Name);
        }

        public override void Open()
        {
            base.Open();
        }

        /// <summary>
        /// OpenWindow returns the opened instance; GetWindow only looks it up without opening.
        /// </summary>
        public static Window_Tips OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Tips>(WindowName.Window_Tips);
        }
        public static Window_Tips GetWindow()
        {
            return WindowManager.Instance.GetWindow<Window_Tips>(WindowName.Window_Tips);
        }

        public static void CloseWindow()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Tips);

        }
    }
}
