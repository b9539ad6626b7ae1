/*
 * Self-moving ball that, each frame, moves by Speed times frame time times its offsets; collisions
 * with objects named Top, Down, Left or Right set the matching offset so it bounces. It moves only
 * while isStart is set.
 */
using UnityEngine;
namespace RENRINEX {
    public class M2Room4GameItem1 : MonoBehaviour
    {
        bool isCollision;

        [HideInInspector]
        public bool isStart;

        public Vector2 m_InitPos;

        /// <summary>
        /// Only the position is reset; the offsets keep their current direction.
        /// </summary>
        public void ResetPos() {
            (this.transform as RectTransform).anchoredPosition = m_InitPos;
        }

      

        /// <summary>
        /// Offsets are subtracted, so Top (0.9) sends y downward and Down (-0.9) sends it upward;
        /// Left and Right do the same for x.
        /// </summary>
        void OnCollisionEnter2D(Collision2D other)
        {
            isCollision = true;
            if (other.gameObject.name == "Top")
            {
                offsetY = 0.9f;
            }
            else if (other.gameObject.name == "Down")
            {
                offsetY = -0.9f;
            }
            else if (other.gameObject.name == "Left")
            {
                offsetX = -0.9f;
            }
            else if (other.gameObject.name == "Right")
            {
                offsetX = 0.9f;
            }
        }


        void OnCollisionExit2D(Collision2D other)
        {
            isCollision = false;
        }

      


        /// <summary>
        /// Both start at 1, so the ball first moves left and down; e.g. at 60 fps each frame moves
        /// 300 x 1/60 = 5 units per axis.
        /// </summary>
        float offsetX = 1;
        float offsetY = 1;

        float Speed = 300;

        void Update()
        {
            if (isStart)
            {
                RectTransform transform1 = this.transform as RectTransform;
                // The first frame after a collision skips movement.
                if (isCollision)
                {
                    isCollision = false;
                    return;
                }
                transform1.anchoredPosition = new Vector2(transform1.anchoredPosition.x - Speed * Time.deltaTime * offsetX, transform1.anchoredPosition.y - Speed * Time.deltaTime * offsetY);
            }
        }
    }
}
