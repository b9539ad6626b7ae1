/*
 * Each time it is enabled, if the saved "M4_SetCoal" flag is set, it plays every background
 * animation and shows the light object, so the room reflects that saved state.
 */
using UnityEngine;

namespace RENRINEX
{
    public class Room5Bg : MonoBehaviour
    {
        public AnimBase[] m_Anims;
        public GameObject m_LightGo;
        private void OnEnable()
        {
            if (GameDataManager.GetData_Original("M4_SetCoal"))
            {
                for (int i = 0; i < m_Anims.Length; i++)
                {
                    m_Anims[i].PlayAnim();
                }
                m_LightGo.SetActive(true);
            }
        }
    }
}
