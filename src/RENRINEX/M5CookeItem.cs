/*
 * A moving marker for the stove game that records whether it overlaps the object named CircleBox
 * and plays show and hide tweens.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
namespace RENRINEX
{
    public class M5CookeItem : MonoBehaviour
    {
        [HideInInspector]
        public bool isCollision;
        [HideInInspector]
        public int type;
        [HideInInspector]
        public float showTime;
        [HideInInspector]
        public bool IsFail;
        void Awake()
        {
            isCollision = false;
        }
        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.name == "CircleBox")
            {
                // M5GasCookerPanel reads this to decide whether a hit lands in time; it stays true
                // only between entering and leaving CircleBox.
                isCollision = true;
            }
        }
        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.name == "CircleBox")
            {
                isCollision = false;
            }
        }

        /// <summary>
        /// Returns the tween length so callers can time follow-up steps: 0.3 for Hide and 0.5 for
        /// Show.
        /// </summary>
        public float Hide(TweenCallback callBack = null)
        {
            var time = 0.3f;
            this.GetComponent<Image>().DOFade(0, 0.3f).SetEase(Ease.Linear).OnComplete(callBack);
            return time;
        }

        public float Show(TweenCallback callBack = null)
        {
            var time = 0.5f;
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, time).SetEase(Ease.OutBack).OnComplete(callBack);
            this.GetComponent<Image>().SetAlpha255(255);
            return time;
        }
    }
}
