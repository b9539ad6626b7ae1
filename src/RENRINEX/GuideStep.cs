/*
 * Marks a UI object as a target for one or more guides; Guide forwards an intercepted click to it
 * only when IsHaveStep finds the guide's name in StepID.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RENRINEX
{
    public class GuideStep : MonoBehaviour
    {
        public string[] StepID;
        
        /// <summary>
        /// Exact, case-sensitive match; an empty array matches nothing.
        /// </summary>
        public bool IsHaveStep(string id)
        {
            for (int i = 0; i < StepID.Length; i++)
            {
                if (StepID[i] == id)
                    return true;
            }

            return false;
        }
    }
}
