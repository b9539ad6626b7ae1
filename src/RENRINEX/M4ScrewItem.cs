/*
 * Passes the optional callback unchanged to OperationItem.CompleteTween, so screws complete
 * exactly as the base item does.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// 螺丝
    /// </summary>
    public class M4ScrewItem : OperationItem
    {
        public override void CompleteTween(Action callBack = null)
        {
            base.CompleteTween(callBack);
        }
    }
}
