/*
 * Lazily resolves one component of type T: it caches the first scene instance found, or adds one
 * to a GameObject named after the type, creating that object if absent.
 */
using UnityEngine;

namespace Martian
{
    public class MonoSingleton<T> : MonoBehaviour where T: MonoBehaviour
    {
        protected static T Instance;
        public static T GetInstance()
        {
            if (Instance == null)
            {
                Instance = FindObjectOfType<T>();

                var objs = FindObjectsOfType<T>();
                // With duplicates it logs and returns the first one found, which stays cached, so
                // later calls skip this check.
                if (objs.Length > 1)
                {
                    Debug.LogError("singleton objects are not unique ");
                    return Instance;
                }

                if (Instance == null)
                {
                    string instanceName = typeof(T).Name;

                    GameObject obj = GameObject.Find(instanceName);
                    if (obj == null)
                    {
                        obj = new GameObject(instanceName);
                    }

                    Instance = obj.AddComponent<T>();
                }
            }
            return Instance;
        }
    }
}
