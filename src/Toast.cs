using UnityEngine;

/// <summary>
/// The SDK's toast host: Create makes its one persistent object, kept across scene loads.
/// </summary>
public class Toast : MonoBehaviour
{
    private static Toast m_Instance;

    public static void Create()
    {
        if (m_Instance == null)
        {
            GameObject go = new GameObject("Toast");
            m_Instance = go.AddComponent<Toast>();
            DontDestroyOnLoad(go);
        }
    }
}
