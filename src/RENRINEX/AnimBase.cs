/*
 * Activates its GameObject, plays a legacy Animation and keeps a callback that AnimEnd invokes.
 */
using System;
using UnityEngine;

namespace RENRINEX
{
	public class AnimBase : MonoBehaviour
	{
		public Animation m_anim;

		/// <summary>
		/// 播放动画的回调
		/// </summary>
		[HideInInspector]
		public Action m_callback;

		private bool isPlaying;

		private void Awake()
		{
			if (m_anim == null)
			{
				m_anim = GetComponent<Animation>();
			}
		}
		public void PlayAnim(Action callback = null)
		{
			isPlaying = true;
			gameObject.SetActive(true);
			m_callback = callback;
			m_anim = m_anim ?? GetComponent<Animation>();
			m_anim?.Play();
		}

		private void Start()
		{
			// If PlayAnim ran before Start, play again here so playback still starts on a freshly
			// activated object.
			if (isPlaying)
			{
				m_anim?.Play();
			}
		}
		//当播放动画结束
		public void AnimEnd()
		{
			isPlaying = false;
			m_callback?.Invoke();
		}
	}
}
