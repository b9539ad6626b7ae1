/*
 * Publishes an inspector array of x values through a static Instance, which the component that
 * awoke last sets.
 */
using UnityEngine;

namespace RENRINEX
{
    public class CorridorDoorPos : MonoBehaviour
    {
        public float[] PostionX;

        public static CorridorDoorPos Instance;

        private void Awake()
        {
            Instance = this;
        }
    }
}
