/*
 * Runs the badge award popup. Open marks every saved badge on the shelf. ShowBadge loads the badge
 * sprite and plays the intro animation, which enables collecting once it finishes. getBadge slides
 * the shelf out, flies the badge image into its slot and stamps it. ShowEnd then reveals the slot
 * badge, slides the shelf back, closes the window and invokes the stored callback. m_index,
 * canGet, isGeting and OnCloseCall carry state across these steps, so ShowBadge must run before
 * getBadge does anything.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
	public class Window_GetBadge : WindowBase
	{
        public GameObject m_MaskGo;
        public AnimBase m_anim;
        public AnimBase m_anim2;
        public Image m_BadgeImg;
        public CanvasGroup m_CGroup;
        public RectTransform m_Badges;
        public RectTransform[] m_BadgePos;
        public GameObject[] m_BadgeGos;
        public RectTransform m_Halo;
        public ParticleSystem m_Particle;
        /// <summary>
        /// Stays false until m_anim's intro finishes, so taps on getBadge during the intro or after
        /// a failed sprite load are ignored.
        /// </summary>
        bool canGet = false;
        /// <summary>
        /// Zero-based slot index, equal to the badge number minus 2; badge 2 uses slot 0.
        /// </summary>
        int m_index;

        /// <summary>
        /// Set by ShowBadge and invoked only after the window has closed at the end of ShowEnd.
        /// </summary>
        System.Action OnCloseCall;

        // Use this for initialization
        void Start()
        {
            // Spins the halo a full 360 degrees every 6 seconds; a loop count of -1 repeats it
            // forever at constant speed.
            m_Halo.DORotate(new Vector3(0, 0, 360), 6, RotateMode.WorldAxisAdd).SetLoops(-1, LoopType.Restart).SetEase(Ease.Linear);
        }

        public override void Open()
        {
            base.Open();
            // Every slot is hidden first, so only badges present in the saved list end up visible.
            for (int i = 0; i < m_BadgeGos.Length; i++)
            {
                m_BadgeGos[i].SetActive(false);
            }
            List<string> datas = GameDataManager.GetAllBadge();
            for (int i = 0; i < datas.Count; i++)
            {
                int index;
                // Entries that do not parse as integers are skipped, and parsed numbers get the
                // same minus-2 offset: a saved "3" shows m_BadgeGos[1].
                if (int.TryParse(datas[i], out index))
                {
                    m_BadgeGos[index - 2].SetActive(true);
                }
            }
        }

        public void ShowBadge(int index = 2,System.Action onCloseCall = null)
        {
            OnCloseCall = onCloseCall;
            m_index = index-2;
            // Hides the slot's own copy while the flying image is shown; ShowEnd turns it back on.
            m_BadgeGos[m_index].SetActive(false);

            canGet = false;
            // The group stays invisible until the intro callback fades it in over 0.5 seconds.
            m_CGroup.alpha = 0;
            gameObject.SetActive(true);
            m_MaskGo.SetActive(true);
            m_Halo.gameObject.SetActive(true);
            m_anim.gameObject.SetActive(true);
            m_BadgeImg.SetActive(true);
            // Resets position and size, because the previous getBadge left the image moved to a
            // slot and shrunk.
            m_BadgeImg.rectTransform.anchoredPosition = Vector2.zero;
            m_BadgeImg.SetNativeSize();
            string badgeName = "Badge" + index;
            Sprite spr = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.renrinex_textures, badgeName);
            // Without the sprite the window is hidden and canGet stays false, so getBadge cannot
            // proceed.
            if (spr == null)
            {
                Debug.Log("Asset spr is NULL");
                gameObject.SetActive(false);
                return;
            }
            m_BadgeImg.sprite = spr;
            m_BadgeImg.SetNativeSize();
            SoundManager.Instance.PlayEffect(SoundName.GetBadge);
          m_anim.transform.localScale = Vector3.zero;
            m_anim.PlayAnim(()=> {
                canGet = true;
                m_CGroup.DOFade(1, 0.5f);
            });
        }
        /// <summary>
        /// Blocks repeat taps for the whole collect sequence; only the last callback in ShowEnd
        /// clears it.
        /// </summary>
        bool isGeting;
        public void getBadge()
        {
            if (canGet == false)
            {
                return;
            }

            if (isGeting == true)
            {
                return;
            }

            isGeting = true;

            // Timeline: the shelf slides to x = -519 in 0.3 s, and after 0.8 s the badge moves and
            // grows to 159x178 over 0.8 s. After a 0.2 s delay it shrinks to 118.63x132.51 in 0.1
            // s, the particles play, and 0.5 s later ShowEnd runs.
            m_CGroup.alpha = 0;
            m_Badges.DOAnchorPosX(-519, 0.3f);
            m_anim2.PlayAnim(() => {
             
            });
            DelayStart(0.8f, ()=> {
                m_Halo.gameObject.SetActive(false);
                // Converts the target slot's position into the UI coordinates used for the badge
                // image's anchored position.
                Vector2 pos = GameBase.UIPointConvert(m_BadgePos[m_index], null);
                // Both tweens are inserted at time 0, so they run in parallel; the sequence starts
                // paused and begins only at PlayForward.
                Sequence s = DOTween.Sequence().SetAutoKill(true).Pause();
                s.Insert(0, m_BadgeImg.rectTransform.DOSizeDelta(new Vector2(159, 178), 0.8f));
                s.Insert(0, m_BadgeImg.rectTransform.DOAnchorPos(pos, 0.8f));
                s.OnComplete(delegate{
                    SoundManager.Instance.PlayEffect(SoundName.stamp);
                    m_Particle.transform.localPosition = m_BadgeImg.transform.localPosition;
                    m_BadgeImg.rectTransform.DOSizeDelta(new Vector2(118.63f, 132.51f), 0.1f).SetDelay(0.2f).OnComplete(() => {
                        m_Particle.Play();
                        m_Particle.gameObject.SetActive(true);
                        DelayStart(0.5f, () => {
                            ShowEnd();
                            m_Particle.gameObject.SetActive(false);
                        });
                    });
                });
                s.PlayForward();
            });            
        }
        /// <summary>
        /// Waits 0.5 s, then swaps the flying image for the slot badge and slides the shelf back to
        /// x = 0 over 0.5 s before closing.
        /// </summary>
        void ShowEnd() {
            DelayStart(0.5f, () => {
                m_BadgeImg.SetActive(false);
                m_BadgeGos[m_index].SetActive(true);
                m_Badges.DOAnchorPosX(0, 0.5f).OnComplete(delegate {
                    CloseWindow();
                    m_MaskGo.SetActive(false);
                    m_anim.gameObject.SetActive(false);
                    OnCloseCall?.Invoke();
                    // Reset last, so a new collect cannot start until the close and callback have
                    // run.
                    isGeting = false;
                });
            });
        }
		public static void CloseWindow()
		{
			WindowManager.Instance.CloseWindow(WindowName.Window_GetBadge);
		}
		public static Window_GetBadge OpenWindow()
		{
			return WindowManager.Instance.OpenWindow<Window_GetBadge>(WindowName.Window_GetBadge);
		}
	}
}
