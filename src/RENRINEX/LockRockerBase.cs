/*
 * Builds the entered code by appending each value passed to AddMyKey, and checks it once it is at
 * least as long as m_Key. A match calls LockOpen and sets the tween's completion callback to null.
 * A mismatch empties the input and calls ResetRocker when that tween completes.
 */
using UnityEngine;
using DG.Tweening;

namespace RENRINEX
{
    public class LockRockerBase : LockBase
    {
        public RockerPart m_Rocker;
        public string m_Key;
        private string m_MyKey;

        protected override void OpenInit()
        {
            base.OpenInit();
            m_Rocker.Init();
            m_Rocker.m_Trigger.raycastTarget = false;
        }

        protected override void CloseInit()
        {
            base.CloseInit();
            m_Rocker.Init();
        }
        public void AddMyKey(int Key, Tweener Tweener)
        {
            // Appends the value's decimal text, so 12 adds two characters.
            m_MyKey += Key;
            if (m_MyKey.Length >= m_Key.Length)
            {
                if (m_MyKey == m_Key)
                {
                    LockOpen();
                    Tweener.OnComplete(null);
                }
                else
                {
                    m_MyKey = string.Empty;
                    Tweener.OnComplete(() =>
                    {
                        m_Rocker.ResetRocker();
                    });
                }
            }
        }
    }

}
