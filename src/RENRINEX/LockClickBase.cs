/*
 * Opens a lock when its triggers are clicked in the right order. Each click appends the trigger
 * index as decimal text to m_MyKey, and once the input is as long as m_Key the two strings are
 * compared. A match opens the lock; a mismatch clears the input and flashes every trigger,
 * blocking clicks until the flash ends.
 */
using UnityEngine;
using DG.Tweening;

namespace RENRINEX
{
    /// <summary>
    /// 依次点击打开
    /// </summary>
    public class LockClickBase : LockBase
    {
        //正确的Key
        public string m_Key;
        //我的Key
        protected string m_MyKey;

        //点击
        public override void Btn_TriggerClick(int index)
        {
            // Indices of 10 or more append two characters; for example, index 12 adds "12".
            m_MyKey += index;
            if (m_MyKey.Length >= m_Key.Length)
            {
                if (m_Key == m_MyKey)
                {
                    LockOpen();
                }
                else
                {
                    //重置
                    m_MyKey = string.Empty;

                    //锁住点击
                    for (int i = 0; i < m_Triggers.Length; i++)
                    {
                        m_Triggers[i].raycastTarget = false;
                        int which = i;
                        // Four yoyo loops of 0.1 seconds each, so clicks return after about 0.4
                        // seconds.
                        m_Triggers[i].DOColor(Color.black, 0.1f).SetLoops(4, LoopType.Yoyo).OnComplete(() =>
                        {
                            m_Triggers[which].raycastTarget = true;
                        });
                    }
                }
            }
        }
    }

}
