/*
 * Serializable group of motion tuning values with defaults, editable in the Inspector wherever a
 * component holds it.
 */
using UnityEngine;

namespace RENRINEX
{
    [System.Serializable]
    public class SetUp
    {
        [Tooltip("敏感度")]
        public float sensitivity = 5f;
        [Tooltip("最大水平移动速度")]
        public float maxturnSpeed = 15f;
        [Tooltip("最大垂直傾斜角移动速度")]
        public float maxTilt = 15f;
        [Tooltip("位移加成速率")]
        public float posRate = 0.5f;

    }
}
