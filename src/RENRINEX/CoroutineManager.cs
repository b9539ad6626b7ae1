/*
 * Runs coroutines on one component that is added lazily to the GameManager's game object. Named
 * coroutines are tracked in a dictionary, so starting a name again stops its earlier run. One-off
 * callbacks can also be scheduled after a frame count or a delay in seconds; these are untracked
 * and can't be stopped by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RENRINEX
{
    public class CoroutineManager : MonoBehaviour
    {
        private static CoroutineManager m_Instance;
        public static CoroutineManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    // This is created on first access and needs GameManager.Instance to exist.
                    m_Instance = GameManager.Instance.gameObject.AddComponent<CoroutineManager>();
                }
                return m_Instance;
            }
        }
        Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();
        public void AddCoroutine(string name, IEnumerator action)
        {
            // Stopping any earlier run under this name first keeps Add from throwing on a
            // duplicate key.
            RemoveCoroutine(name);
            Coroutine coroutine = StartCoroutine(action);
            m_Coroutines.Add(name, coroutine);
        }
        public void RemoveCoroutine(string name)
        {
            Coroutine coroutine;
            if (m_Coroutines.TryGetValue(name, out coroutine))
            {
                StopCoroutine(coroutine);
                m_Coroutines.Remove(name);
            }

        }

        public void DelayStart(int Frame , System.Action Action)
        {
            StartCoroutine(Delay(Frame, Action));
        }

        public void DelayStart(float Time, System.Action Action)
        {
            StartCoroutine(Delay(Time, Action));
        }

        IEnumerator Delay(int Frame, System.Action Action)
        {
            // With Frame 0 or less, Action runs at once inside StartCoroutine; with 3, it runs
            // after three frame yields.
            for (int i = 0; i < Frame; i++)
            {
                yield return null;
            }
            Action();
        }
        IEnumerator Delay(float Time, System.Action Action)
        {
            // WaitForSeconds counts scaled game time.
            yield return new WaitForSeconds(Time);
            Action();
        }
    }
}
