/*
 * Makes a pointer graphic bob endlessly toward one direction. Awake rotates it to face that way
 * and builds a looping tween, and enabling or disabling the object resumes or pauses that tween.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// 指针移动.
    /// </summary>
    public class ComponentCursorMove : MonoBehaviour
    {
        public CursorDirection m_Direction;

        RectTransform m_Trans;

        void Awake()
        {
            m_Trans = GetComponent<RectTransform>();

            // The target is the start position moved 10 units in the chosen direction. For
            // example, Up from (0, 0) yields (0, 10), so the pointer yoyos between those two
            // points, 0.5 seconds each way.
            Vector2 pos = m_Trans.anchoredPosition;
            switch (m_Direction)
            {
                case CursorDirection.Down:
                    pos.y -= 10f;
                    gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                    break;
                case CursorDirection.Up:
                    pos.y += 10f;
                    gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
                    break;
                case CursorDirection.Left:
                    pos.x -= 10f;
                    gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 270f); ;
                    break;
                case CursorDirection.Right:
                    pos.x += 10f;
                    gameObject.transform.localEulerAngles = new Vector3(0f, 0f, 90f); ;
                    break;
                // LeftDown moves right 15 and up 10 and keeps its current rotation.
                case CursorDirection.LeftDown:
                    pos.x += 15f;
                    pos.y += 10f;
                    break;
            }

            if (CursorDirection.LeftDown == m_Direction)
            {
                // SetLoops(-1) repeats forever, and SetAutoKill(false) keeps the tween alive so
                // the DOPlayForward and DOPause calls below have a tween to act on.
                m_Trans.DOAnchorPos(pos, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).SetAutoKill(false);
            }
            else
            {
                m_Trans.DOAnchorPos(pos, 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad).SetAutoKill(false);
            }
        }

        void OnEnable()
        {
            m_Trans.DOPlayForward();
        }

        void OnDisable()
        {
            m_Trans.DOPause();
        }
    }
}
