/*
 * Eases three camera filter effects on the same GameObject toward target strengths each frame, and
 * switches a fourth on or off directly. The Show methods enable a filter and raise its target. The
 * Hide methods only set the target to zero; Update keeps moving the value and disables the filter
 * once both value and target are at or below 0.1.
 */
using UnityEngine;

namespace RENRINEX
{
    public class CameraFx : MonoBehaviour
    {
        public static CameraFx Instance { get; private set; }

        void Awake()
        {
            Instance = this;
        }

        private CameraFilterPack_TV_Old_Movie_2 m_CameraFilterPack;
        private CameraFilterPack_FX_Drunk m_CameraFilterPackFXDrunk;
        private CameraFilterPack_TV_Distorted m_CFP_TV_Distorted;
        private CameraFilterPack_TV_VHS_Rewind m_TV_VHS_Rewind;

        void Start()
        {
            // All four filter components must sit on this GameObject. Update reads three of them
            // every frame and the Show and Hide methods use all four, so a missing one throws.
            m_CameraFilterPack = gameObject.GetComponent<CameraFilterPack_TV_Old_Movie_2>();
            m_CameraFilterPackFXDrunk = gameObject.GetComponent<CameraFilterPack_FX_Drunk>();
            m_CFP_TV_Distorted = gameObject.GetComponent<CameraFilterPack_TV_Distorted>();
            m_TV_VHS_Rewind = gameObject.GetComponent<CameraFilterPack_TV_VHS_Rewind>();
        }

        private float TV_VHS_fade = 1f;
        private float TV_VHS_fadeSpeed = 0.8f;
        //卡带效果
        public void Show_TV_VHS()
        {
            // Sets target 1 at speed 0.8; the strength rises from whatever Cryptage value the
            // component already holds.
            TV_VHS_fade = 1;
            TV_VHS_fadeSpeed = 0.8f;

            m_TV_VHS_Rewind.enabled = true;
        }
        public void Hide_TV_VHS()
        {
            TV_VHS_fade = 0;
        }

        public void Show_Old_Movie()
        {
            m_CameraFilterPack.enabled = true;
        }
        public void Hide_Old_Movie()
        {
            m_CameraFilterPack.enabled = false;
        }

        private float TV_D_fade = 3f;
        private float TV_D_fadeSpeed = 1f;

        public void ShowTV_Distorted()
        {
            TV_D_fade = 3;
            TV_D_fadeSpeed = 1;
            m_CFP_TV_Distorted.enabled = true;
        }
        public void HideTV_Distorted()
        {
            TV_D_fade = 0;
        }

        float fade = 1f;
        float fadeSpeed = 1f;
        public void ShowDrunk()
        {
            fade = 1;
            fadeSpeed = 1;
            m_CameraFilterPackFXDrunk.enabled = true;
        }
        public void HideDrunk()
        {
            fade = 0;
        }


        /// <summary>
        /// Each Lerp with factor speed × deltaTime closes about that fraction of the remaining gap
        /// per second, so the value decays roughly as e^(-speed·t). After a Hide call, drunk falls
        /// from 1 to 0.1 in about 2.3 s, distortion falls from 3 in about 3.4 s, and VHS falls from
        /// 1 at speed 0.8 in about 2.9 s. The switch-off test uses the value from before this
        /// frame's step.
        /// </summary>
        void Update()
        {
            {
                float oldValue = m_CameraFilterPackFXDrunk.Fade;
                if(m_CameraFilterPackFXDrunk.enabled)
                {
                    m_CameraFilterPackFXDrunk.Fade = Mathf.Lerp(oldValue, fade, fadeSpeed * Time.deltaTime);
                    if (oldValue <= 0.1f && fade <= 0.1f)
                    {
                        m_CameraFilterPackFXDrunk.enabled = false;
                    }
                }
            }

            {
                float oldValue = m_CFP_TV_Distorted.Distortion;
                if (m_CFP_TV_Distorted.enabled)
                {
                    m_CFP_TV_Distorted.Distortion = Mathf.Lerp(oldValue, TV_D_fade, TV_D_fadeSpeed * Time.deltaTime);
                    if (oldValue <= 0.1f && TV_D_fade <= 0.1f)
                    {
                        m_CFP_TV_Distorted.enabled = false;
                    }
                }
            }

            {
                float oldValue = m_TV_VHS_Rewind.Cryptage;
                if (m_TV_VHS_Rewind.enabled)
                {
                    m_TV_VHS_Rewind.Cryptage = Mathf.Lerp(oldValue, TV_VHS_fade, TV_VHS_fadeSpeed * Time.deltaTime);
                    if (oldValue <= 0.1f && TV_VHS_fade <= 0.1f)
                    {
                        m_TV_VHS_Rewind.enabled = false;
                    }
                }
            }
        }
    }
}
