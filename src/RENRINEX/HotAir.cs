/*
 * Animates a heat-haze distortion on an Image's material. On enable it zeroes both scroll values,
 * sets the distortion power, and starts two endless linear yoyo tweens that drive the Y scroll
 * toward m_YOffset and the X scroll toward m_XOffset over m_Time seconds each way. On disable it
 * kills every tween whose target is that material.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class HotAir : MonoBehaviour
    {
        [Range(-1,1)]public float m_XOffset;
        [Range(-1, 1)]  public float m_YOffset;
        [Range(0, 10)]public float m_Time;
        [Range(-1, 1)]  public float m_Power;
        private Material m_Material;
        private Tweener m_floatx;
        private Tweener m_floaty;
        private void Awake()
        {
            var graph = GetComponent<Image>();
            m_Material = graph.material;
        }
        private void OnEnable()
        {
            m_Material.SetFloat("_DistortionScrollY",0);
            m_Material.SetFloat("_DistortionScrollX",0);
            m_Material.SetFloat("_DistortionPower", m_Power);
            m_floatx= m_Material.DOFloat( m_YOffset,"_DistortionScrollY", m_Time)
                    .SetLoops(-1, LoopType.Yoyo)
                    .SetEase(Ease.Linear);
            m_floaty = m_Material.DOFloat(m_XOffset, "_DistortionScrollX", m_Time).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        }

        private void OnDisable()
        {
            m_Material.DOKill(false);
        }
    }
}
