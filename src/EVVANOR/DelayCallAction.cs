/*
 * Provides a single persistent MonoBehaviour that runs coroutines for code that is not itself a
 * component. The static constructor creates the hidden GameObject the first time the type is used,
 * so Instance exists before any member runs; Create has an empty body, so calling it only forces
 * that construction. AddCoroutine and RemoveCoroutine keep at most one tracked coroutine per name.
 * DelayStart and DelayAction run an action once after a delay in seconds without tracking it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EVVANOR
{
  
    public class DelayCallAction:MonoBehaviour
    {

        public static DelayCallAction Instance { get; private set; }

        /// <summary>
        /// Maps each name to the coroutine started under it; an entry stays after its coroutine
        /// finishes until the same name is added again or removed.
        /// </summary>
        private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

        /// <summary>
        /// DontDestroyOnLoad keeps the object across scene loads. A UnityException raised during
        /// creation is caught and only logged, and can leave Instance null.
        /// </summary>
        static DelayCallAction()
        {
            try
            {
                GameObject sdkManagerObject = new GameObject("[DelayCallAction]");
                Instance = sdkManagerObject.AddComponent<DelayCallAction>();
                DontDestroyOnLoad(sdkManagerObject);
            }
            catch (UnityException)
            {
                Debug.LogWarning("It looks like you have the DelayCallAction on a GameObject in your scene. Please remove the script from your scene.");
            }
        }  //静态构造函数结束


        public static void Create()
        {

        }

        /// <summary>
        /// 添加协程
        /// </summary>
        /// <param name="name">要添加的流程的名称</param>
        /// <param name="action">执行的流程</param>
        public void AddCoroutine(string name, IEnumerator action)
        {
            //每次添加前先 移除上一个
            RemoveCoroutine(name);

            Coroutine value = StartCoroutine(action);
            // Dictionary.Add would throw on a duplicate key; the RemoveCoroutine call above makes
            // sure the name is free.
            m_Coroutines.Add(name, value);
        }

        /// <summary>
        /// 移除协程
        /// </summary>
        /// <param name="name">要移除的流程的名称</param>
        public void RemoveCoroutine(string name)
        {
            // An unknown name is ignored.
            if (m_Coroutines.TryGetValue(name, out Coroutine value))
            {
                StopCoroutine(value);
                m_Coroutines.Remove(name);

            }
        }

        /// <summary>
        /// The coroutine is not recorded in m_Coroutines, so RemoveCoroutine cannot cancel it. Time
        /// is in seconds of scaled time, because it uses WaitForSeconds.
        /// </summary>
        public void DelayStart(float Time, Action Action)
        {
            StartCoroutine(DelayFloat(Time, Action));
        }

        IEnumerator Delay(int Frame, Action Action)
        {
            yield return Frame;
            Action();
        }

        IEnumerator DelayFloat(float Time, Action Action)
        {
            yield return new WaitForSeconds(Time);
            Action();
        }

        public void DelayAction(float Time, Action Action)
        {
            DelayStart(Time, Action);
        }

    }
}
