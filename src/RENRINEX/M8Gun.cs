/*
 * Static Instance set in Awake; PlayAnim plays the gun sound and hands the callback to m_anim's
 * animation.
 */
using UnityEngine;

namespace RENRINEX
{
    public class M8Gun : MonoBehaviour
    {
        public static M8Gun Instance;

        public AnimBase m_anim;
        private void Awake()
        {
            Instance = this;
        }

        public void PlayAnim(System.Action callback)
        {
            SoundManager.Instance.PlayEffect(SoundName.Gun);
            m_anim.PlayAnim(callback);
        }
    }
}
