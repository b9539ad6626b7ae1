/*
 * Runs a pipe rotation puzzle over every direct child of this object. CloseInit scrambles each
 * pipe that has a sprite to a random multiple of 90 degrees and gives it a click button, and each
 * click turns that pipe a further 90 degrees. The lock opens once every pipe reads 0 degrees.
 * OpenInit and Btn_Skip set all pipes to 0, and OpenInit also makes them unclickable.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using System;
namespace RENRINEX
{
    public class M5WaterPipeLock : LockBase
    {
        private List<Transform> m_Pipes;

        public override void Init()
        {
            m_Pipes = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                m_Pipes.Add(transform.GetChild(i));
            }
            base.Init();
        }

        protected override void OpenInit()
        {
            base.OpenInit();
            for (int i = 0; i < m_Pipes.Count; i++)
            {
                m_Pipes[i].DOLocalRotate(new Vector3(0,0,0), 0f);
            }
            for (int i = 0; i < m_Pipes.Count; i++)
            {
                m_Pipes[i].GetComponent<Image>().raycastTarget = false;
            }
        }

        protected override void CloseInit()
        {
            base.CloseInit();
            for (int i = 0; i < m_Pipes.Count; i++)
            {
                var pipe = m_Pipes[i];
                var image = pipe.GetComponent<Image>();
                if (image?.sprite != null)
                {
                    // Integer Range excludes 5, giving 0 to 4. A value of 4 means 360 degrees, the
                    // same pose as 0, so each pipe starts aligned with odds of 2 in 5.
                    var index = UnityEngine.Random.Range(0, 5);
                    Quaternion cRot = Quaternion.AngleAxis(index * 90, pipe.forward);
                    pipe.rotation = cRot;
                    // Copied so each listener passes its own pipe index.
                    int k = i;
                    m_Pipes[i].gameObject.AddComponent<Button>().onClick.AddListener(()=> { Btn_TriggerClick(k); });
                }
                else
                {
                    image.raycastTarget = false;
                }
            }
        }

        public override void Btn_TriggerClick(int index)
        {
            SoundManager.PlayClickEffect();
            Quaternion q = m_Pipes[index].rotation;
            Quaternion cRot1 = Quaternion.AngleAxis(q.eulerAngles.z + 90, m_Pipes[index].forward);
            m_Pipes[index].rotation = cRot1;        
            bool isWin = true;
            for (int i = 0; i < m_Pipes.Count; i++)
            {
                var pipe = m_Pipes[i];
                Debug.Log(pipe.rotation.eulerAngles.z);
                // Rounding counts angles within half a degree of 0 or 360 as aligned. Pipes
                // without a sprite are included in this check too.
                if (Mathf.RoundToInt(pipe.rotation.eulerAngles.z) % 360 != 0)
                {
                    isWin = false;
                    break;
                }
            }
            if (isWin)
            {
                for (int i = 0; i < m_Pipes.Count; i++)
                {
                    m_Pipes[i].GetComponent<Image>().raycastTarget = false;
                }
                LockOpen();
            }
        }

        public void Btn_Skip()
        {
            for (int i = 0; i < m_Pipes.Count; i++)
            {
                m_Pipes[i].DOLocalRotate(new Vector3(0, 0, 0), 0f);
            }
            LockOpen();
        }
    }
}
