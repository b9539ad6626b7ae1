// Stand-in for the phone and SDK threads (not on this machine): runs the stand-ins' replies on later frames.
using System;
using System.Collections;
using UnityEngine;

namespace StandIns
{
    /// <summary>Hidden runner, made on first use and again after PlayerLoop.Reset() destroyed it.</summary>
    internal sealed class SdkRunner : MonoBehaviour
    {
        static SdkRunner s_Runner;

        /// <summary>Runs the action on the next frame.</summary>
        public static void Later(Action action)
        {
            if (s_Runner == null)
            {
                GameObject go = new GameObject("[SdkRunner]");
                go.hideFlags = HideFlags.HideAndDontSave;
                DontDestroyOnLoad(go);
                s_Runner = go.AddComponent<SdkRunner>();
            }
            s_Runner.StartCoroutine(Run(action));
        }

        static IEnumerator Run(Action action)
        {
            yield return null;
            action();
        }
    }
}
