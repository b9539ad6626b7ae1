/*
 * Wraps Unity's asynchronous asset-bundle and scene requests as enumerators, so a coroutine can
 * yield one and resume each frame until the request is done. MoveNext asks the subclass's IsDown,
 * which polls the request and runs the stored callback once it completes. Current reports progress
 * from the same request.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace RENRINEX {
    /// <summary>
    /// 资源加载操作基类
    /// </summary>
    public abstract class LoadOperationBase : IEnumerator {
        /// <summary>
        /// While a coroutine waits on this object, it reads the request's load progress here.
        /// </summary>
        public object Current { get { return GetPrograss(); } }

        /// <summary>
        /// Returns true while the load is running, so the coroutine keeps waiting. The first call
        /// that sees the request done returns false and ends the wait.
        /// </summary>
        public virtual bool MoveNext() {
            return !IsDown();
        }

        public virtual void Reset() {
        }

        /// <summary>
        /// 更新操作是否完成
        /// </summary>
        public abstract bool IsDown();

        public abstract float GetPrograss();
    }

    /// <summary>
    /// 资源加载操作基类
    /// </summary>
    public abstract class LoadAssetOperationBase : LoadOperationBase {
        public abstract T GetAsset<T>() where T : UnityEngine.Object;
    }

    /// <summary>
    /// 主动加载的资源操作类
    /// </summary>
    public class LoadAssetOperation : LoadAssetOperationBase {
        protected AssetBundleRequest m_Request;
        protected LoadFinishCallBack m_CallBack;

        public LoadAssetOperation(AssetBundleRequest Request) {
            m_Request = Request;
        }

        public LoadAssetOperation(AssetBundleRequest Request, LoadFinishCallBack CallBack) {
            m_Request = Request;
            m_CallBack = CallBack;
        }

        public override float GetPrograss() {
            return m_Request.progress;
        }

        public override T GetAsset<T>() {
            return m_Request.asset as T;
        }

        /// <summary>
        /// The callback runs inside this check. Through MoveNext it runs once, as the wait ends,
        /// but any other call made after completion runs it again.
        /// </summary>
        public override bool IsDown() {
            if (m_Request.isDone) {
                if (m_CallBack != null) {
                    // Passes the object the request loaded. The callback is optional and is set
                    // only by the two-argument constructor.
                    m_CallBack(m_Request.asset);
                }
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// 跳转场景资源加载操作
    /// </summary>
    public class LoadLevelOperation : LoadOperationBase {
        protected AsyncOperation m_Request;
        protected System.Action m_CallBack;

        public LoadLevelOperation(string LevelName, LoadSceneMode LoadMode, System.Action CallBack) {
            // The scene starts loading as soon as the operation is built, not when it is first
            // yielded.
            m_Request = SceneManager.LoadSceneAsync(LevelName, LoadMode);
            m_CallBack = CallBack;
        }

        /// <summary>
        /// 获取当前加载进度
        /// </summary>
        public override float GetPrograss() {
            return m_Request.progress;
        }

        /// <summary>
        /// 更新操作是否完成
        /// </summary>
        public override bool IsDown() {
            if (m_Request.isDone) {
                if (m_CallBack != null) {
                    m_CallBack();
                }
                return true;
            }

            return false;
        }
    }
}
