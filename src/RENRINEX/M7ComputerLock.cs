/*
 * Keypad lock whose keys work only after Btn_NumLock switches a flag on, with m_GreenDotGo showing
 * that flag; while the flag is off, presses are ignored with no sound and no input.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RENRINEX
{
    public class M7ComputerLock : LockTextBase
    {
        public GameObject m_GreenDotGo;
        bool isNumLock;
        public override void Init()
        {
            base.Init();

        }
        public void Btn_NumLock()
        {
            // The dot is switched together with the flag on each press.
            if (!isNumLock)
            {
                isNumLock = true;
                m_GreenDotGo.SetActive(true);
            }
            else
            {
                isNumLock = false;
                m_GreenDotGo.SetActive(false);
            }
        }
        public override void Open()
        {
            base.Open();
        }
        public override void Btn_TriggerClick(int index)
        {
            if (isNumLock)
            {
                SoundManager.PlayClickEffect();
                base.Btn_TriggerClick(index);
            }

        }
    }
}
