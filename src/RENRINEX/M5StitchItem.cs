/*
 * Reports the name of each object its 2D collider hits through OnCollisionCall.
 */
using System;
using UnityEngine;

namespace RENRINEX
{
	public class M5StitchItem : MonoBehaviour
	{
		public Action<string> OnCollisionCall;

		private void OnCollisionEnter2D(Collision2D other)
		{
			Debug.Log(other.gameObject.name);
			OnCollisionCall?.Invoke(other.gameObject.name);
		}
	}
}
