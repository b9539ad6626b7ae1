// Stand-in for UnityEngine.SceneManagement: one scene at a time, no scene files; loading a scene clears what is not kept (Unity engine, not on this machine).
using System;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here; Unity's LoadSceneMode also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal string m_Name;
        public GameObject[] GetRootGameObjects() => Engine.SceneObjects().Where(g => g.transform.m_Parent == null && (g.hideFlags & HideFlags.HideInHierarchy) == 0).ToArray();
    }

    public static class SceneManager
    {
        static Scene s_Active = new Scene { m_Name = "Main" };
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;
        public static Scene GetActiveScene() => s_Active;
        // As in Unity, the load happens on the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);
        /// <summary>
        /// Any name loads, with no content; Unity logs an error for a scene missing from the build
        /// settings.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => new SceneLoad(() => Load(sceneName, mode));
        static void Load(string sceneName, LoadSceneMode mode)
        {
            var old = s_Active;
            if (mode == LoadSceneMode.Single)
            {
                foreach (var g in old.GetRootGameObjects()) if (!g.m_DontDestroy) Engine.DestroyNow(g);
                sceneUnloaded?.Invoke(old);
                s_Active = new Scene { m_Name = sceneName };
                activeSceneChanged?.Invoke(old, s_Active);
            }
            sceneLoaded?.Invoke(new Scene { m_Name = sceneName }, mode);
        }
        sealed class SceneLoad : AsyncOperation { readonly Action m_Load; public SceneLoad(Action load) { m_Load = load; Engine.s_Pending.Add(this); } internal override void OnDone() => m_Load(); }
    }
}
