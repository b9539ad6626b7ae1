/*
 * Base for windows run by WindowManager: Init stores the window's name, Open activates the object
 * and moves it last among its siblings so it draws on top, and Close deactivates it; IsOpen
 * follows both.
 */
using UnityEngine;
using DG.Tweening;

namespace RENRINEX
{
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
            
            transform.SetAsLastSibling();
            
            IsOpen = true;
        }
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

            // Closing goes through WindowManager by name, with m_CloseDestroy passed as its second
            // argument.
            WindowManager.Instance.CloseWindow(m_WindowName,m_CloseDestroy);
        }

    }
}
