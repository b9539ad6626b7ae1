/*
 * Plays background music and sound effects through two AudioSources on the game manager's object,
 * loading each clip once from the sounds asset bundle and caching it by SoundName. Init must run
 * before any play call, since it creates the listener and both sources. It also pauses music when
 * the PlayAd event fires and resumes music plus a click sound once an ad closes. The IsOpenSound
 * setting gates effect playback and the parameterless PlayBGM.
 */
using System.Collections.Generic;
using EVVANOR;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class SoundManager : MonoBehaviour
    {
        static SoundManager m_Instance;
        public static SoundManager Instance
        {
            get
            {
                // The component is attached to GameManager's object on first access, so it shares
                // that object's lifetime.
                if (m_Instance == null)
                    m_Instance = GameManager.Instance.gameObject.AddComponent<SoundManager>();
                return m_Instance;
            }
        }

        /// <summary>
        /// Clip cache; the enum name doubles as the asset name inside the sounds bundle, so each
        /// clip is loaded at most once.
        /// </summary>
        Dictionary<SoundName, AudioClip> m_ACDic = new Dictionary<SoundName, AudioClip>();

        public AudioListener m_AudioListener;
        public AudioSource m_ASBGM;
        public AudioSource m_ASEffect;

        public void Init()
        {
            m_AudioListener = gameObject.AddComponent<AudioListener>();
            m_ASBGM = gameObject.AddComponent<AudioSource>();
            m_ASEffect = gameObject.AddComponent<AudioSource>();

            m_ASBGM.loop = true;
            m_ASEffect.playOnAwake = m_ASBGM.playOnAwake = false;

            // Plain assignment replaces any handler AdManager.OnAdClose already had.
            AdManager.OnAdClose = delegate
            {
                Debug.Log("================广告关闭,播放音效");
                SoundManager.Instance.PlayBGM();
                SoundManager.Instance.PlayButtonEffect();
            };
            EventCenter.AddEvent(this, EventCenterName.PlayAd, (obj) =>
            {
                SoundManager.Instance.PauseBGM();
            });
        }

        public void PlayBGM(SoundName SoundName, bool isLoop = true)
        {
            AudioClip ac;


            if (!m_ACDic.TryGetValue(SoundName, out ac))
            {
                ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.renrinex_sounds, SoundName.ToString());
                m_ACDic.Add(SoundName, ac);
            }

            // If music is already playing the same clip, it keeps running from its current
            // position and isLoop is not applied; a different clip is swapped in and started
            // immediately.
            if (m_ASBGM.isPlaying)
            {
                if (m_ASBGM.clip == ac)
                {
                    return;
                }

                m_ASBGM.clip = ac;
                m_ASBGM.Play();
            }
            else
            {
                m_ASBGM.clip = ac;
                // With sound off the clip is still assigned, so a later parameterless PlayBGM
                // starts it, but the method returns before isLoop is set.
                if (!GameDataManager.IsOpenSound)
                    return;
                m_ASBGM.Play();

            }


            m_ASBGM.loop = isLoop;

        }

        public void PlayButtonEffect()
        {
            PlayEffect(SoundName.button);
        }

        public static void PlayClickEffect()
        {
            Instance.PlayEffect(SoundName.button);
        }


        public static void PlayClick()
        {
            Instance.PlayEffect(SoundName.button);
        }

        /// <summary>
        /// Effects go through the dedicated effect source via PlayOneShot, so pausing BGM does not
        /// affect effects already in flight.
        /// </summary>
        public void PlayEffect(SoundName SoundName)
        {
            if (!GameDataManager.IsOpenSound)
                return;
            AudioClip ac;
            if (!m_ACDic.TryGetValue(SoundName, out ac))
            {
                ac = AssetBundleManager.Instance.LoadAsset<AudioClip>(AssetBundleNames.renrinex_sounds, SoundName.ToString());
                m_ACDic.Add(SoundName, ac);
            }

            m_ASEffect.PlayOneShot(ac);

        }

        public void PlayBGM()
        {
            if (!GameDataManager.IsOpenSound)
                return;

            // Plays whatever clip m_ASBGM currently holds; nothing happens if no
            // PlayBGM(SoundName) call has assigned one.
            m_ASBGM.Play();
        }

        public void PauseBGM()
        {
            m_ASBGM.Pause();
        }
    }
}
