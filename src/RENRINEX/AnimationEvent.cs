/*
 * Animation event handlers that each close the animation window, most of them after starting a
 * chat by id. The fifth one waits for its chat to finish, fades to black, closes the window,
 * returns to the start and then lifts the black screen.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;

namespace RENRINEX
{
    public class AnimationEvent : MonoBehaviour
    {
        //第一次下楼梯出发
        public void Anim1()
        {
            Window_Chat.StartChat("4");
            WindowManager.Instance.CloseWindow(WindowName.Window_Anim);
        }

        //第二次下楼梯出发
        public void Anim2()
        {
            WindowManager.Instance.CloseWindow(WindowName.Window_Anim);
        }

        //到了未知的地方通知
        public void Anim3()
        {
            Window_Chat.StartChat("10");
            WindowManager.Instance.CloseWindow(WindowName.Window_Anim);
        }

        //进入房间门后

        public void Anim4()
        {
            Window_Chat.StartChat("14");
            WindowManager.Instance.CloseWindow(WindowName.Window_Anim);
        }

        public void Anim5()
        {
            // The closing steps run only in this chat's completion callback. The window close and
            // the return to start sit inside the one-second black fade, so both happen while the
            // screen is covered.
            Window_Chat.StartChat("18", (cid) =>
            {
                UIRoot.Instance.ShowBlack(1, () =>
                {
                    WindowManager.Instance.CloseWindow(WindowName.Window_Anim);
                    GameManager.Instance.BackToStart();
                    UIRoot.Instance.HideBlack();
                });
            }, false);
           
        }
    }
}
