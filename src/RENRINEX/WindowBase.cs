using UnityEngine;
using DG.Tweening;

namespace RENRINEX
{
    /// <summary>
    /// Names that WindowManager uses to find windows. MAX comes last.
    /// </summary>
    public enum WindowName
    {
        Window_Start,
        Window_Common,
        Window_Demo,
        Window_Tips,
        Window_Bag,
        Window_Over,
        Window_Task,
        Window_Book,
        Window_Photo,
        Window_Archive,
        Window_Store,
        Window_End,
        Window_Ending,
        Window_Setting,
        Window_Achievement,
        Window_Tanwei,
        Window_MoreGame,
        Window_CW,
        Window_Phone,
        Window_Roll,
        Window_Discovered,
        Window_Review,
        MAX,
    }
    [System.Serializable]
    public enum Depth
    {
        BG=0,
        Bot=10,
        Mod=20,
        Top=30,
        TPop=40,
    }

    /// <summary>
    /// Base class for every window. WindowManager calls Init once with the window's name, then Open
    /// and Close to show and hide it.
    /// </summary>
    public class WindowBase : GameBase
    {
        public WindowName m_WindowName { get; private set; }

        public Depth m_Depth;
        public bool m_CloseDestroy;

        [HideInInspector]
        public bool IsOpen;

        public virtual void Init(WindowName Name)
        {
            m_WindowName = Name;
        }

        public virtual void Open()
        {
            if (!gameObject.activeInHierarchy)
            {
                gameObject.SetActive(true);
            }
            
            // The window is moved to last sibling so it draws above its siblings under the same
            // parent.
            transform.SetAsLastSibling();
            
            IsOpen = true;
        }
        /// <summary>
        /// Close only deactivates the object; whether it is destroyed is decided by the
        /// m_CloseDestroy flag passed through Btn_CloseWindow.
        /// </summary>
        public virtual void Close()
        {
            if (gameObject.activeInHierarchy)
            {
                gameObject.SetActive(false);
            }

            IsOpen = false;
        }

        public void Btn_CloseWindow()
        {
            SoundManager.Instance.PlayEffect(SoundName.button);

            // The close goes through WindowManager rather than calling Close directly, passing
            // this window's destroy flag.
            WindowManager.Instance.CloseWindow(m_WindowName,m_CloseDestroy);
        }

    }
}
