/*
 * Toggles a UI Image or Text between near-invisible and fully opaque a set number of times, using
 * a self-restarting coroutine hosted on DelayCallAction.Instance. StartBlink may run before or
 * after Start. If it runs before, it only sets isRun, and Start launches the coroutine. If it runs
 * after, it launches the coroutine at once. Stop restores the alpha captured by StartBlink and
 * fires the end callback.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

namespace RENRINEX
{
    // 按一定时间及闪烁次数进行闪烁  
    public class Blink : MonoBehaviour
    {
        //默认参数，可以通过Inspector直接面板直接设置参数
        public float duration;     //闪烁持续的时间  
        public int blinks;            //闪烁的次数  
        private Graphic image;
        private float slice;             //由闪烁总次数确定的，每次闪烁间隔时间  
        private float start_a;      //记录Image原始alpha值  
        private int countTime;         //记录闪烁的第几次  
        public Action OnEndAction;         //闪烁结束的回调  
        private bool isStart;
        private bool isRun;
        private Coroutine blinkRoutine;   //当前正在运行的闪烁协程
        public void StartBlink(Action onEndAction = null)
        {
            isRun = true;
            OnEndAction = onEndAction;
            countTime = 0;
            // Each blink takes one slice, split into two half-slice toggles. For example, duration
            // 2 and blinks 4 give slice 0.5, so each state is held for 0.25 seconds.
            slice = duration / blinks;
            image = this.gameObject.GetComponent<Image>();
            if (image == null)
            {
                // Falls back to a Text when there is no Image. Both are Graphic, so the alpha
                // handling below is shared.
                image = this.gameObject.GetComponent<Text>();
            }
            start_a = image.color.a;
            if(isStart)
            {
                blinkRoutine = DelayCallAction.Instance.StartCoroutine(BlinkCoroutine());
            } 
        }

        void Start()
        {
            if(isRun)
            {
                blinkRoutine = DelayCallAction.Instance.StartCoroutine(BlinkCoroutine());
            }
            isStart = true;
        }

        public void StartBlink(float duration, int blinks, Action onEndAction = null)
        {
            this.duration = duration;
            this.blinks = blinks;
            StartBlink(onEndAction);
        }

        IEnumerator BlinkCoroutine()
        {
            // Alpha 0.001 stands for hidden. Anything above it gets hidden, and anything at or
            // below it is shown at 1 rather than at the original alpha, which only Stop restores.
            Color c = image.color;
            if (c.a > 0.001f)
            {
                c.a = 0.001f;
            }
            else
            {
                c.a = 1f;
            }
            image.color = c;
            yield return new WaitForSeconds(slice / 2);


            Color c_t = image.color;
            if (c_t.a > 0.001f)
            {
                c_t.a = 0.001f;
            }
            else
            {
                c_t.a = 1f;
            }
            image.color = c_t;
            yield return new WaitForSeconds(slice / 2);
            countTime++;
            if (countTime >= blinks)
            {
                Stop();
            }
            else
            {
                DelayCallAction.Instance.StopCoroutine(BlinkCoroutine());
                // The next cycle is a fresh coroutine whose handle replaces blinkRoutine, so Stop
                // always stops the one currently running.
                blinkRoutine = DelayCallAction.Instance.StartCoroutine(BlinkCoroutine());
            }
        }

        public void Stop()
        {
            Color c = image.color;
            c.a = start_a;
            image.color = c;
            if (blinkRoutine != null)
            {
                DelayCallAction.Instance.StopCoroutine(blinkRoutine);
                blinkRoutine = null;
            }
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }
    }
}
