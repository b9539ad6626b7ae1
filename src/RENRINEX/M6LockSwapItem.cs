/*
 * Swap-puzzle piece that holds its index, forwards button clicks to a callback and shows selection
 * by scaling to 1.1 and back.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
public class M6LockSwapItem : MonoBehaviour
{
	public int index;

	public bool haveDot;

	public Action<M6LockSwapItem> OnClickCall;

	public void OnClick()
	{
		OnClickCall?.Invoke(this);
	}

	public void UnSelect()
	{
		transform.localScale=Vector3.one;
	}

	public void Select()
	{
		transform.localScale=Vector3.one*1.1f;
	}
}
}
