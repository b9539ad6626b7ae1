/*
 * Controls the intro animation. Start makes m_Text fade in and out endlessly (-1 loops, yoyo) and
 * routes the animation's exit callback to StateExitCall. Finishing or skipping both invoke
 * OnEndCall and record "GameStartAnim", which Mission0 checks so the intro plays once.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M0StartAnim : MonoBehaviour
    {
        public Action OnEndCall;
        public AnimBase m_Anim;
        public Text m_Text;

        private void Awake()
        {
            
        }

        void Start()
        {
            m_Anim.m_callback = new System.Action(StateExitCall);
            m_Text.DOFade(1, 0.8f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.OutQuint);
        }

        public void StateExitCall()
        {
            OnEndCall?.Invoke();
            DataMgr.SaveDo("GameStartAnim");
        }

        public void Btn_SkipAnim()
        {
            OnEndCall?.Invoke();
            DataMgr.SaveDo("GameStartAnim");
        }

    }
}
