/*
 * Loads asset bundles for the running platform from the streaming assets folder and serves assets
 * and scenes from them. Init must run first, because it fixes the per-platform folder path and
 * loads the manifest. Synchronous loads go straight into the loaded table. Asynchronous loads wait
 * in a pending table until Update sees them finish and moves them across. Asset and scene requests
 * look the bundle up in the loaded table by name, and the unload methods remove entries by exact
 * name or by name substring.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RENRINEX
{
    public class AssetBundleManager : MonoBehaviour
    {
        private static AssetBundleManager m_Instance;

        /// <summary>
        /// Created on first access by adding the component to GameManager's GameObject, so that
        /// object must already exist; a copy placed in a scene is never looked for.
        /// </summary>
        public static AssetBundleManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
                }

                return m_Instance;
            }
        }

        public const string AssetBundlesFodlerName = "AssetBundles";
        private string m_LoadingAssetPath;
        private AssetBundleManifest m_AssetBundleManifest;
        /// <summary>
        /// True while at least one asynchronous load is still waiting for Update to move it into
        /// the loaded table.
        /// </summary>
        public bool IsLoadAseetBundle
        {
            get
            {
                return m_AssetBundleRequests.Count > 0;
            }
        }

        /// <summary>
        /// Keys are bundle names. The enum overloads use AssetBundleNames.ToString() and the string
        /// overloads use the raw text, so both share an entry when the text matches an enum name.
        /// </summary>
        private Dictionary<string, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<string, LoadedAssetBundle>();
        /// <summary>
        /// Every load method checks both tables before adding, so a name is either pending here or
        /// loaded, not both.
        /// </summary>
        private Dictionary<string, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<string, AssetBundleCreateRequest>();

        /// <summary>
        /// Returns the folder and manifest name for the five listed player platforms. Any other
        /// platform, the editor included, gets null, and Init then passes null to Path.Combine,
        /// which throws ArgumentNullException.
        /// </summary>
        public static string GetPlatformName()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                default:
                    return null;
            }
        }

        // 获取 加载好了的 AssetBundle
        public bool GetLoadedAssetBundle(AssetBundleNames AssetBundleName, out LoadedAssetBundle LoadedAssetBundle)
        {
            // Returns false with a null out value both when the bundle was never loaded and when
            // its asynchronous load is still pending.
            LoadedAssetBundle = null;
            if (!m_LoadedAssetBundles.TryGetValue(AssetBundleName.ToString(), out LoadedAssetBundle))
            {
                return false;
            }

            return true;
        }

        public bool GetLoadedAssetBundleStr(string AssetBundleName, out LoadedAssetBundle LoadedAssetBundle)
        {
            LoadedAssetBundle = null;
            if (!m_LoadedAssetBundles.TryGetValue(AssetBundleName, out LoadedAssetBundle))
            {
                return false;
            }

            return true;
        }


        public void Init()
        {
            // Builds a path such as <streamingAssets>/AssetBundles/Android/ and loads the manifest
            // from the bundle named after the platform inside it, e.g. .../Android/Android. Every
            // later load appends a bundle name to this path, so Init must run before any of them.
            m_LoadingAssetPath = Path.Combine(Application.streamingAssetsPath, AssetBundlesFodlerName);
            m_LoadingAssetPath = Path.Combine(m_LoadingAssetPath, GetPlatformName()) + "/";

            m_AssetBundleManifest = AssetBundle.LoadFromFile(m_LoadingAssetPath + GetPlatformName()).LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        }

        /// <summary>
        /// Returns null when the bundle is already loaded and the existing request when it is
        /// pending, so repeated calls start only one file read. Otherwise it starts the read and
        /// records it for Update to finish.
        /// </summary>
        public AssetBundleCreateRequest LoadAssetBundleAsync(AssetBundleNames assetBundleName)
        {
            // 已加载
            if (m_LoadedAssetBundles.ContainsKey(assetBundleName.ToString())) return null;

            // 加载中
            AssetBundleCreateRequest assetBundleCreateRequest;
            if (m_AssetBundleRequests.TryGetValue(assetBundleName.ToString(), out assetBundleCreateRequest))
            {
                return assetBundleCreateRequest;
            }

            //加载资源
            assetBundleCreateRequest = AssetBundle.LoadFromFileAsync(m_LoadingAssetPath + assetBundleName);
            m_AssetBundleRequests.Add(assetBundleName.ToString(), assetBundleCreateRequest);

            return assetBundleCreateRequest;
        }

        /// <summary>
        /// Reads the file at once and records it. If an asynchronous load of the same name is
        /// pending, it returns without loading, and the bundle only appears once Update moves it
        /// across.
        /// </summary>
        public void LoadAssetBundle(AssetBundleNames assetBundleName)
        {
            // 已加载
            if (m_LoadedAssetBundles.ContainsKey(assetBundleName.ToString()))
            {
                return;
            }

            // 加载中
            AssetBundleCreateRequest assetBundleCreateRequest;
            if (m_AssetBundleRequests.TryGetValue(assetBundleName.ToString(), out assetBundleCreateRequest))
            {
                return;
            }

            AssetBundle assetBundle = AssetBundle.LoadFromFile(m_LoadingAssetPath + assetBundleName);
            m_LoadedAssetBundles.Add(assetBundleName.ToString(), new LoadedAssetBundle(assetBundle));
        }

        /// <summary>
        /// String-keyed twin of LoadAssetBundle; it reads the file named by the raw text.
        /// </summary>
        public void LoadAssetBundleStr(string assetBundleName)
        {
            // 已加载
            if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
            {
                return;
            }

            // 加载中
            AssetBundleCreateRequest assetBundleCreateRequest;
            if (m_AssetBundleRequests.TryGetValue(assetBundleName, out assetBundleCreateRequest))
            {
                return;
            }

            AssetBundle assetBundle = AssetBundle.LoadFromFile(m_LoadingAssetPath + assetBundleName);
            m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(assetBundle));
        }


        /// <summary>
        /// Runs every frame. Finished requests are collected in one pass and removed in a second,
        /// because removing from a Dictionary while a foreach walks it throws
        /// InvalidOperationException.
        /// </summary>
        void Update()
        {
            List<string> keyNames = new List<string>();
            //判断是否加载完成，完成后把ab包保存在m_LoadedAssetBundles中，并把名称保存在临时变量中
            foreach (var request in m_AssetBundleRequests)
            {
                if (request.Value.isDone)
                {
                    m_LoadedAssetBundles.Add(request.Key, new LoadedAssetBundle(request.Value.assetBundle));
                    keyNames.Add(request.Key);
                }
            }
            //移除已经加载完成的m_AssetBundleRequests内容
            for (int i = 0; i < keyNames.Count; i++)
            {
                m_AssetBundleRequests.Remove(keyNames[i] + "");
            }
        }

        /// <summary>
        /// Reads the named asset synchronously from a loaded bundle. When the bundle is absent it
        /// logs and returns null. An asset missing from a loaded bundle also comes back null from
        /// Unity, but without a log.
        /// </summary>
        public T LoadAsset<T>(AssetBundleNames AssetBundleName, string AssetName) where T : UnityEngine.Object
        {
            LoadedAssetBundle loadedAssetBundle;
            if (GetLoadedAssetBundle(AssetBundleName, out loadedAssetBundle))
            {
                return loadedAssetBundle.m_AssetBundle.LoadAsset<T>(AssetName); ;
            }

            Debug.LogError($"There is no asset with name \"{AssetName}\" in loadedAssetBundle {AssetBundleName.ToString()}");

            return null;
        }

        public T LoadAssetStr<T>(string AssetBundleName, string AssetName) where T : UnityEngine.Object
        {
            LoadedAssetBundle loadedAssetBundle;
            if (GetLoadedAssetBundleStr(AssetBundleName, out loadedAssetBundle))
            {
                return loadedAssetBundle.m_AssetBundle.LoadAsset<T>(AssetName); ;
            }

            Debug.LogError($"There is no asset with name \"{AssetName}\" in loadedAssetBundle {AssetBundleName.ToString()}");

            return null;
        }

        // 加载Asset
        public LoadAssetOperationBase LoadAssetAsync<T>(AssetBundleNames AssetBundleName, string AssetName, LoadFinishCallBack CallBack = null) where T : UnityEngine.Object
        {
            // Stays null, with no log, when the bundle is not loaded; otherwise Unity's
            // asynchronous asset read is wrapped with the callback in a LoadAssetOperation.
            LoadAssetOperation loadAssetOperation = null;
            LoadedAssetBundle loadedAssetBundle;
            if (GetLoadedAssetBundle(AssetBundleName, out loadedAssetBundle))
            {
                loadAssetOperation = new LoadAssetOperation(loadedAssetBundle.m_AssetBundle.LoadAssetAsync<T>(AssetName), CallBack);
            }

            return loadAssetOperation;
        }

        public void LoadLevel(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single)
        {
            // This only checks that the bundle is loaded and then loads the scene by name, so the
            // scene must be reachable by that name from a loaded scene bundle or the build
            // settings.
            if (m_LoadedAssetBundles.ContainsKey(AssetBundleName.ToString()))
            {
                SceneManager.LoadScene(LevelName, LoadMode);
            }
            else
            {
                Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
            }
        }

        public LoadOperationBase LoadLevelAsync(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single,System.Action CallBack = null)
        {
            LoadOperationBase loadOperationBase = null;
            // Same check as LoadLevel: the result is null when the bundle is missing, and
            // otherwise a LoadLevelOperation built from the scene name, mode and callback.
            if (m_LoadedAssetBundles.ContainsKey(AssetBundleName.ToString()))
            {
                loadOperationBase = new LoadLevelOperation(LevelName, LoadMode, CallBack);
            }
            else
            {
                Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
            }

            return loadOperationBase;
        }

        void Unload()
        {
            foreach (string key in m_LoadedAssetBundles.Keys)
            {
                AssetBundle value = m_LoadedAssetBundles[key].m_AssetBundle;

                if (value != null)
                {
                    value.Unload(false);
                    value = null;
                }
            }

            m_LoadedAssetBundles.Clear();
        }

        /// <summary>
        /// Unload(true) also destroys every object already loaded from these bundles, so anything
        /// still using them loses its assets. The table is cleared after the loop, since clearing
        /// it inside the loop would throw.
        /// </summary>
        public void UnloadForce()
        {
            foreach (string key in m_LoadedAssetBundles.Keys)
            {
                AssetBundle value = m_LoadedAssetBundles[key].m_AssetBundle;

                if (value != null)
                {
                    value.Unload(true);
                    value = null;
                }
            }

            m_LoadedAssetBundles.Clear();
        }

        public void UnloadUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Unloads one bundle by its exact key and destroys its loaded objects; an unknown name
        /// does nothing. If the stored bundle object is null or already destroyed, the Unload call
        /// is skipped but the entry is still removed.
        /// </summary>
        public void UnloadAssets(string abName)
        {
            LoadedAssetBundle loadedAssetBundle;
            if (m_LoadedAssetBundles.TryGetValue(abName, out loadedAssetBundle))
            {
                if (loadedAssetBundle.m_AssetBundle) {
                    loadedAssetBundle.m_AssetBundle.Unload(true);
                }
                m_LoadedAssetBundles.Remove(abName);
            }
        }

        // 退出房间时卸载指定资源
        public void UnloadRoomAssets()
        {
            // Matches by substring, so every key containing "renrinex_room" is removed, not just one
            // name. Keys are gathered first because the table cannot change during the foreach.
            List<string> dellist = new List<string>();
            foreach (string key in m_LoadedAssetBundles.Keys)
            {
                if (key.Contains("renrinex_room"))
                {
                    dellist.Add(key);
                    Debug.Log("UnloadRoomAssets======" + key);
                }
            }

            for (int i = 0; i < dellist.Count; i++)
            {
                LoadedAssetBundle loadedAssetBundle;
                if (m_LoadedAssetBundles.TryGetValue(dellist[i], out loadedAssetBundle))
                {
                    if (loadedAssetBundle.m_AssetBundle) {
                        loadedAssetBundle.m_AssetBundle.Unload(true);
                    }
                    m_LoadedAssetBundles.Remove(dellist[i]);
                }
            }
        }

        // 关闭提示时卸载指定资源
        public void UnloadTipAssets()
        {
            // Same two-pass removal as UnloadRoomAssets, for keys containing "renrinex_tip".
            List<string> dellist = new List<string>();
            foreach (string key in m_LoadedAssetBundles.Keys)
            {
                if (key.Contains("renrinex_tip"))
                {
                    dellist.Add(key);
                    Debug.Log("UnloadTipAssets======" + key);
                }
            }

            for (int i = 0; i < dellist.Count; i++)
            {
                LoadedAssetBundle loadedAssetBundle;
                if (m_LoadedAssetBundles.TryGetValue(dellist[i], out loadedAssetBundle))
                {
                    if (loadedAssetBundle.m_AssetBundle) {
                        loadedAssetBundle.m_AssetBundle.Unload(true);
                    }
                    m_LoadedAssetBundles.Remove(dellist[i]);
                }
            }
        }
    }
}
