/*
 * Shows a coloured wok sprite for spice types 1 to 4 and plays an animation, keeping the caller's
 * callback to run when AnimEnd is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX {
    public class M2UseSpices : MonoBehaviour
    {
        public Image m_Image;
        public Animation m_anim;
        System.Action m_endCall;
        public void DoUseSpices(int type, System.Action endCall)
        {
            m_endCall = endCall;
            // Any other type keeps the previous sprite but still plays the animation.
            if (type == 1){
                m_Image.SetSprite("RENRINEX_R2_snWoksRed2");
            }else if (type == 2)
            {
                m_Image.SetSprite("RENRINEX_R2_snWoksBlue2");
            }
            else if (type == 3)
            {
                m_Image.SetSprite("RENRINEX_R2_snWoksGreen2");
            }
            else if (type == 4)
            {
                m_Image.SetSprite("RENRINEX_R2_snWoksYellow2");
            }
            m_anim.Play();
        }

        /// <summary>
        /// Runs the callback from the latest DoUseSpices call; a newer call made before this runs
        /// replaces the earlier callback.
        /// </summary>
        public void AnimEnd() {
            if (m_endCall != null) {
                m_endCall();
            }
        }
    }
}
