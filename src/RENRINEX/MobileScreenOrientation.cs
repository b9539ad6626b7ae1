using UnityEngine;

namespace RENRINEX
{
    /// <summary>
    /// Screen-orientation component that UIRoot holds in m_MoblieSO; nothing is called on it.
    /// </summary>
    public class MobileScreenOrientation : MonoBehaviour
    {
    }
}
