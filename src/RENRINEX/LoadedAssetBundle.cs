/*
 * Keeps a loaded AssetBundle in a settable property so it can be used later.
 */
using UnityEngine;

namespace RENRINEX {
    /// <summary>
    /// 依赖资源被加载信息
    /// </summary>
    public class LoadedAssetBundle {
        public AssetBundle m_AssetBundle { get; set; }

        public LoadedAssetBundle(AssetBundle AssetBundle) {
            m_AssetBundle = AssetBundle;
        }
    }
}
