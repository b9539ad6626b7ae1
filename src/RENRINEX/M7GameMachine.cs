/*
 * Code-entry lock: each trigger press writes that trigger's number into the first empty slot (-1)
 * and shows its sprite, and presses after the last slot is filled are ignored. The star checks the
 * whole entry against m_Key, clearing it on any mismatch and opening the lock on a full match. The
 * delete button clears the entry. Star and delete do nothing once the lock's operation is recorded
 * done.
 */
using UnityEngine;
using UnityEngine.UI; 

using DG.Tweening;
using System;
/// <summary>
/// M6GameMachine
/// </summary>
/// 
namespace RENRINEX
{
    public class M7GameMachine : LockBase
    {
        private RectTransform[] m_Trans;

        public int[] m_Key;
        private int[] m_MyKey;
        public Sprite[] m_inputSprite;
        public Image[] m_inputImage;
        public Image m_starImage;


        protected override void CloseInit()
        {
            // The entry buffer is rebuilt at the key's length each time the lock is closed, then
            // every slot is set to -1 with its image hidden.
            m_MyKey = new int[m_Key.Length];
            initKey();
            base.CloseInit();
        }


        protected override void OpenInit()
        {
            base.OpenInit();
            // After opening, the star no longer takes clicks.
            m_starImage.raycastTarget = false;
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.PlayClickEffect();
            for (int i=0;i<m_MyKey.Length;i++)
            {
                if (m_MyKey[i] == -1)
                {
                    m_inputImage[i].sprite = m_inputSprite[index];
                    m_inputImage[i].Visiable();
                    m_MyKey[i] = index;
                    break;
                }
            }
        }
        public void OnClickStar()
        {
            if (DataMgr.IsDo(m_OpreationName))
            {
                return;
            }
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    initKey();
                    return;
                }
            }
            LockOpen();
            // Schedules the same check to run again 0.5 s after opening.
            DelayStart(0.5f, new System.Action(() => OnClickStar()));

				
        }

        private void initKey()
        {
            for (int i=0;i<m_MyKey.Length;i++)
            {
                m_MyKey[i] = -1;
                m_inputImage[i].InVisiable();
            }
        }

      
        private void UpdateKey()
        {
           
        }

        public void DeleteButton()
        {
            if (DataMgr.IsDo(m_OpreationName))
            {
                return;
            }
            initKey();           
            
        }

        private void SetTrigger(bool touch)
        {
            for (int i = 0; i < m_Triggers.Length; i++)
            {
                m_Triggers[i].raycastTarget = touch;
            }
        }
    }

}
