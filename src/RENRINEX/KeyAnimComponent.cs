/*
 * Replaces the configured steps with a fixed key animation on m_SourceImage. It fades in over 0.3
 * s, adds 70 degrees of z rotation over 0.5 s, and fades out over 0.1 s, 0.9 s in total. It then
 * hides the image and runs CompleteTween. The whole animation uses its own m_tweener, so this
 * InitSequence does not build the base sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// 钥匙动画
    /// </summary>

    [RequireComponent(typeof(OperationBase))]
    public class KeyAnimComponent : AnimationComponent
    {
        public Image m_SourceImage;
        protected Sequence m_tweener;

        public override AnimationComponent InitSequence()
        {
            m_tweener = DOTween.Sequence().SetAutoKill(false).Pause();

            Tweener fadein = m_SourceImage.DOFade(1f,0.3f);
            m_tweener.Append(fadein);

            Tweener Rotate = m_SourceImage.rectTransform.DORotate(new Vector3(0, 0, 70), 0.5f, RotateMode.LocalAxisAdd);
            m_tweener.Append(Rotate);
            fadein = m_SourceImage.DOFade(0f, 0.1f);
            m_tweener.Append(fadein);

            m_tweener.OnComplete(() =>
            {
                m_SourceImage.SetActive(false);
                CompleteTween();
            });

            return this;
        }


        /// <summary>
        /// Plays from the start with no empty-step check; InitSequence must have run first.
        /// </summary>
        public override void PlayTweener()
        {
            CanTouch = false;
            m_tweener.Restart();
        }


        /// <summary>
        /// Jumps this class's own sequence to its end. InitSequence must have run first.
        /// </summary>
        public override void SetComplete()
        {
            m_tweener.Complete();
        }



    }
}
