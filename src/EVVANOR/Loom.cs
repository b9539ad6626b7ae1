using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace EVVANOR
{
    /// <summary>
    /// Runs work on a pool thread and brings work back: what is queued from any thread runs on the
    /// main thread in the next Update of Loom's one persistent object.
    /// </summary>
    public class Loom : MonoBehaviour
    {
        private static Loom m_Instance;
        private static List<Action> m_Queued = new List<Action>();

        /// <summary>
        /// The first call must come from the main thread: it creates the object that runs the queue.
        /// </summary>
        public static void RunAsync(Action action)
        {
            if (m_Instance == null)
            {
                GameObject go = new GameObject("Loom");
                m_Instance = go.AddComponent<Loom>();
                DontDestroyOnLoad(go);
            }
            ThreadPool.QueueUserWorkItem((state) =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
        }

        public static void QueueOnMainThread(Action<object> action, object param)
        {
            lock (m_Queued)
            {
                m_Queued.Add(() => action(param));
            }
        }

        void Update()
        {
            Action[] running;
            lock (m_Queued)
            {
                running = m_Queued.ToArray();
                m_Queued.Clear();
            }
            for (int i = 0; i < running.Length; i++)
            {
                running[i]();
            }
        }
    }
}
