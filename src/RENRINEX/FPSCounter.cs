/*
 * Displays frames per second in green 40-pt IMGUI text. Update counts frames, and once at least
 * m_UpdateShowDeltaTime of real time has passed, it divides the count by the elapsed time and
 * starts a new window. realtimeSinceStartup keeps the reading independent of Time.timeScale.
 * Example: 7 frames in 0.116 s gives 60 after truncation of 60.3.
 */
using UnityEngine;

namespace RENRINEX
{
    public class FPSCounter : MonoBehaviour
    {
        /// <summary>
        /// Length in seconds of each measuring window, and so how often the shown value refreshes.
        /// </summary>
        private float m_UpdateShowDeltaTime = 0.1f;
        private float m_LastUpdateShowTime;
        private int m_FrameUpdate;
        private int m_FPS;


        private void Update()
        {
            m_FrameUpdate++;
            if (Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
            {
                m_FPS = (int)(m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime));
                m_FrameUpdate = 0;
                m_LastUpdateShowTime = Time.realtimeSinceStartup;
            }
        }

        private void OnGUI()
        {
            GUILayout.BeginVertical();
            GUIStyle style = new GUIStyle();
            style.fontSize = 40;
            style.normal.textColor = Color.green;
            GUILayout.Label(m_FPS.ToString(), style);
            GUILayout.EndVertical();
        }
    }
}
