/*
 * Replaces the completion animation with a DOTween sequence. The bottle tilts 120° over 1.5 s and
 * then drops to local y -240 over 2 s. Only after that does the base CompleteTween run with the
 * caller's callback, about 3.5 s later.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M1BottleAnimation : OperationItem
    {
        public Image m_bottleImage;

        public override void CompleteTween(Action callBack = null)
        {
            var sequence = DOTween.Sequence();
            sequence.Append(m_bottleImage.rectTransform.DOLocalRotate(new Vector3(0, 0, 120), 1.5f).SetEase(Ease.Linear));
            sequence.Append(m_bottleImage.rectTransform.DOLocalMoveY(-240, 2));
            sequence.AppendCallback(() =>
            {
                base.CompleteTween(callBack); 
            });

        }
    }
}
