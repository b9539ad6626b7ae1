/*
 * Plays an Image through m_SpriteList in a coroutine, either forward or back and forth, waiting
 * m_PlaySpd seconds per frame after an optional delay during which the image is hidden. Play
 * starts the coroutine by name so that Stop can end it. When the repeats run out, End disables or
 * destroys the object as m_EndType says, and any other end type leaves it as it is.
 */
using UnityEngine;
using UnityEngine.UI;
 
namespace RENRINEX
{
    public class PlayFrameBySprites : MonoBehaviour
    {
        private Image m_MyImage;
        public Sprite[] m_SpriteList;
        public PlayFrameType m_PlayType;
        public PlayFrameEndType m_EndType;
        [Range(0, 1)] public float m_PlaySpd;
        public float m_Delay = 0;
        public bool m_PlayOnEnable = true;
       
        /// <summary>
        /// A negative count moves away from zero as it counts down, so the default of -1 loops
        /// endlessly. A count of zero plays no frames and calls End at once.
        /// </summary>
        public int m_RepeatTime = -1;

        private void OnEnable()
        {
            if (m_PlayOnEnable)
            {
                Play();   
            }
        }

        public void Play()
        {
            if (m_MyImage == null) {
                m_MyImage = GetComponent<Image>();
            }
            // Starting the coroutine by its string name is what lets StopCoroutine("AnimStart")
            // stop it.
            StartCoroutine("AnimStart");
        }

        public void Stop()
        {
            StopCoroutine("AnimStart");
        }

        private void End()
        { 
            switch (m_EndType) {
                case PlayFrameEndType.Disable:
                    gameObject.SetActive(false);
                    break;
                case PlayFrameEndType.Destroy:
                    Destroy(gameObject);
                    break;
            } 
        }


        System.Collections.IEnumerator AnimStart() 
        {   if(m_Delay>0)
            {
                m_MyImage.enabled =false;
                yield return new WaitForSeconds(m_Delay);
                m_MyImage.enabled = true;
            }
            switch (m_PlayType) {
                case PlayFrameType.Forward:
                    // With three sprites and m_RepeatTime 2, this shows frames 0, 1, 2, 0, 1, 2
                    // and then calls End.
                    for(var t=m_RepeatTime;t!=0;--t)
                    { 
                            for (int i = 0; i < m_SpriteList.Length; i++)
                            {
                                m_MyImage.sprite = m_SpriteList[i];
                                yield return new WaitForSeconds(m_PlaySpd);
                            }
                    }
                        End();

                    yield break;
                case PlayFrameType.PingPong:
                    int direction = 1;
                    int time = m_RepeatTime;
                    int index = 0;
                    while (time!=0)
                    {   
                        m_MyImage.sprite = m_SpriteList[index];
                        index += direction;
                        // At either end the step reverses and the index moves back two, so the end
                        // frame is not shown twice. With three sprites and two repeats the frames
                        // are 0, 1, 2, 1, 0.
                        if (index > m_SpriteList.Length - 1 || index < 0)
                        {
                            direction = -direction;
                            index += 2 * direction;
                            --time;
                        } 
                        yield return new WaitForSeconds(m_PlaySpd);
                    }
                    End(); 
                    yield break;
                default:
                    End(); 
                    yield break;
            }

     
        }
    } 
}
