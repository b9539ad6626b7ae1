// Stand-in for UIEffect's UIShiny and ParameterTexture (namespace P_UIEffect as the game names it; plug-in not on this machine).
using System;
using System.Collections;
using UnityEngine;

namespace P_UIEffect
{
    /// <summary>The shine over a UI graphic; nothing is drawn, only its time passes.</summary>
    public class UIShiny : MonoBehaviour
    {
        public float duration = 1f;
        public float delay = 0f;

        /// <summary>Plays the shine once and calls back when its delay and duration have passed in game time.</summary>
        public void Play(Action callback)
        {
            StartCoroutine(Run(callback));
        }

        IEnumerator Run(Action callback)
        {
            yield return new WaitForSeconds(delay + duration);
            if (callback != null) callback();
        }
    }

    /// <summary>Named by the game's IParameterTexture; the shader parameters it holds are not drawn here.</summary>
    public class ParameterTexture { }
}
