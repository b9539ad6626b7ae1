/*
 * Plays animation prefabs over the UI. OpenAnim loads a prefab by name from the prefab bundle,
 * parents a clone under this window at unit scale and closes Window_Common. Close destroys every
 * child and reopens Window_Common before the base close.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RENRINEX
{
    public class Window_Anim : WindowBase
    {
        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="AnimName"></param>
        public void OpenAnim(string AnimName)
        {
            Transform Anim = Instantiate<GameObject>(AssetBundleManager.Instance.LoadAsset<GameObject>(
                AssetBundleNames.renrinex_prefabs, AnimName)).transform;

            Anim.SetParent(GetComponent<RectTransform>());
            Anim.localScale = Vector3.one;
            WindowManager.Instance.CloseWindow(WindowName.Window_Common, false);
        }

        public override void Close()
        {
            //清空所有动画
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            WindowManager.Instance.OpenWindow<Window_Common>(WindowName.Window_Common);
            base.Close();
        }

    }

}
