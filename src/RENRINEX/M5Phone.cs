/*
 * Runs a rotary-dial code lock. Each trigger button appends its code text to the entered string,
 * and the dial turns out and back before the code is checked. A full match opens the lock and
 * hands off to M5PhoneFlow, which pans to the door. A wrong digit clears the entry and starts chat
 * 3036. Triggers are disabled while each dial animation plays, so presses never overlap.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace RENRINEX
{
    /// <summary>
    /// 手机二机酷
    /// </summary>
    public class M5Phone : LockBase
    {
        /// <summary>
        /// 解锁钥匙的变换数组
        /// </summary>
        private RectTransform[] m_Trans;
        /// <summary>
        /// 解锁钥匙
        /// </summary>
        public string m_Key;
        /// <summary>
        /// 钥匙
        /// </summary>
        private string m_MyKey;
        /// <summary>
        /// Parallel to m_Triggers, indexed by trigger position: the text each trigger adds to the
        /// entered code.
        /// </summary>
        public string[] m_buttonKey;
        /// <summary>
        /// Also parallel to m_Triggers: the relative z turn of the dial for each trigger. The tween
        /// time is this value divided by -400, so -200 turns for 0.5 s each way.
        /// </summary>
        public int[] m_rotation;
        public Image m_keyImage;

        public PopBase m_DoorDotPop;

        public Image m_RotateImg;

        public M5PhoneFlow m_PhoneCallFlow;


        protected override void CloseInit()
        {
            base.CloseInit();
        }

        protected override void OpenInit()
        {
            base.OpenInit();
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                // Copied so each listener passes its own trigger index rather than the loop's
                // final value.
                int index = i;
                m_Triggers[i].raycastTarget = true;
                if(m_Triggers[i].GetComponent<Button>() != null)
                {
                    m_Triggers[i].GetComponent<Button>().onClick.AddListener(()=> { Btn_TriggerClick(index); });
                }
            }
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.PlayClickEffect();
            if (m_Value >= 1)
            {
                UIRoot.Instance.ShowTopID(m_NoCluesTipID);
                return;
            }
            // Blocks further presses until the animation callback runs; after a full match they
            // stay off.
            SetTrigger(false);
            m_MyKey = m_MyKey + m_buttonKey[index];
            var time = m_rotation[index]/-400f;
            var seq = DOTween.Sequence();
            seq.Append(m_keyImage.rectTransform.DORotate(new Vector3(0,0,m_rotation[index]),time,RotateMode.LocalAxisAdd));
            seq.AppendInterval(0.3f);
            seq.Append(m_keyImage.rectTransform.DORotate(new Vector3(0, 0, -m_rotation[index]), time, RotateMode.LocalAxisAdd));                   
            seq.AppendCallback(delegate {
                // The entry is cleared at the first mismatch, so it always stays a prefix of
                // m_Key, and Contains is true only once the whole key has been entered. For key
                // 123: entering 1 and then 12 keeps going, while 13 resets.
                if (m_MyKey.Contains(m_Key))
                {
                    LockOpen();
                    m_PhoneCallFlow.ShowDoorClick();
                }
                else
                {
                    SetTrigger(true);
                    for (int i = 0; i < m_MyKey.Length; i++)
                    {
                        if(m_MyKey[i] != m_Key[i])
                        {
                            m_MyKey = "";
                            StartChat1("3036", new Action(() => { }));
                            break;
                        }
                    }
                }
            });
        }

        private void SetTrigger(bool touch)
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = touch;
            }
        }

        public override void Btn_Open()
        {           
            MissionManager.Instance.OpenPop(this);
        }
    }
}
