/*
 * Runs a dial-lock puzzle. Dragging a PeristeleItemLock handle sideways sets how fast the key
 * image spins each frame. The accumulated angle is split into m_angleCount sectors, and the sector
 * under the key is compared with the current entry of m_Key. While it matches and no
 * wrong-direction drag is flagged, the scrolling electrocardiogram strips switch to the second
 * sprite. The confirm button records the sector; a match advances to the next entry. Once the
 * three recorded entries equal m_Key, m_CompleteCall is invoked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RENRINEX { 
    /// <summary>
    /// 解锁界面
    /// </summary>
    public class LockUnlockingRoom : BagPopBase
    {
        //心电图图片
        public Image[] m_electrocardiogramImage;
        //按钮Image
        public Image[] m_bottonImage;
        //图片宽度
        const float imageWidth = 475f;
        //钥匙图片
        public Image m_keyImage;
        /// <summary>
        /// Accumulated key rotation in degrees. AngleMove wraps it back inside -360..360 after each
        /// full turn, keeping its sign as the turning direction.
        /// </summary>
        private float angle;
        //角度移动速度
        private float angleSpeed;
        //是否可以移动钥匙
        private bool m_isMoveKey;
        //除几份
        public int m_angleCount;
        //0-19  1-17  2-21
        //密钥
        public int[] m_Key;
        //我的密钥
        private int[] m_MyKey;
        private int m_index;
        //每份占的角度
        private int m_averageAngle;
        //当先心电图是否和谐
        public Sprite[] m_electrocardiogramSprite;
        /// <summary>
        /// One flag per sprite state, so each sprite swap runs once when the match state changes
        /// rather than every frame.
        /// </summary>
        private bool[] m_isFirst;
        /// <summary>
        /// Set when the handle is dragged toward the side that turns the key against the sign of
        /// the current entry, and while set no sector counts as a match. It is cleared by a full
        /// turn or a correct confirm.
        /// </summary>
        private bool m_orderError;
        [Tooltip("完成后回调")]
        /// <summary>
        /// 创建密码完成后回调
        /// </summary>
        public EventTrigger m_CompleteCall;
        void Start()
        {
            m_MyKey = new int[3];
            m_isFirst = new bool[2];
            // Integer division: for example, 12 sectors give 30 degrees each.
            m_averageAngle = 360 / m_angleCount;
        }

        void Update()
        {
            ElectrocardiogramMove();
            AngleMove();
        }
        /// <summary>
        /// 心电图移动
        /// </summary>
        void ElectrocardiogramMove()
        {
            Vector2 pos = m_electrocardiogramImage[0].rectTransform.anchoredPosition;
            pos.x -= 2f;
            // Both strips move 2 units left per frame and jump from -475 back to 475, so the pair
            // keeps cycling across the view.
            if(pos.x <= -imageWidth)
            {
                pos.x = imageWidth;
            }
            m_electrocardiogramImage[0].rectTransform.anchoredPosition = pos;
            pos = m_electrocardiogramImage[1].rectTransform.anchoredPosition;
            pos.x -= 2f;
            if(pos.x <= -imageWidth)
            {
                pos.x = imageWidth;
            }
            m_electrocardiogramImage[1].rectTransform.anchoredPosition = pos;
        }

        /// <summary>
        /// 动钥匙角度
        /// </summary>
        void AngleMove()
        {
            if(m_isMoveKey)
            {
                angle += angleSpeed;
                m_keyImage.rectTransform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle));
                if(angle >= 360 || angle <= -360)
                {
                    // Wraps while keeping the sign; for example, 365 becomes 5 and -370 becomes
                    // -10.
                    angle = angle % 360;
                    m_orderError = false;
                }
            }
            // C# truncates toward zero. With 30-degree sectors, angle 95 gives sector 3 and -95
            // gives sector -3, so negative key entries are reached by turning the other way.
            if((int)angle % 360 / m_averageAngle == m_Key[m_index] && !m_orderError)
            {
                if(!m_isFirst[1])
                {
                    for (int i = 0; i < m_electrocardiogramImage.Length; i++)
                    {
                        m_electrocardiogramImage[i].sprite = m_electrocardiogramSprite[1];

                    }
                    m_isFirst[1] = true;
                    m_isFirst[0] = false;
                }
            }
            else
            {
                if (!m_isFirst[0])
                {
                    for (int i = 0; i < m_electrocardiogramImage.Length; i++)
                    {
                        m_electrocardiogramImage[i].sprite = m_electrocardiogramSprite[0];

                    }
                    m_isFirst[0] = true;
                    m_isFirst[1] = false;
                }
            }
        }
        public void DragBegin(PeristeleItemLock Item)
        {

        }

        /// <summary>
        /// 拖拽移动时的所处理的角度和移位
        /// </summary>
        /// <param name="Item"></param>
        /// <param name="Delta"></param>
        public void DragMove(PeristeleItemLock Item, Vector2 Delta)
        {
            m_isMoveKey = true;
            RectTransform rect = Item.GetComponent<RectTransform>();
            // The handle moves by half the pointer delta.
            Vector2 pos = rect.anchoredPosition += Delta/2;
            Debug.Log("pos"+pos);
            //左右移动的范围
            if(pos.x > 110)
                pos.x = 110;
            else if (pos.x < -110)
                pos.x = -110;
            //上下移动的范围
            pos.y = 0;
            Item.GetComponent<RectTransform>().anchoredPosition = pos;
            // Speed is proportional to the handle's offset and opposite in sign: x 50 gives -5
            // degrees per frame, and the clamp caps it at 11. The key keeps turning while the
            // handle is held off centre, even with no pointer motion.
            angleSpeed = -pos.x / 10;
            //位移值和角度相反时不能拖曳
            if (m_Key[m_index] < 0 && pos.x < 0)
            {
                m_orderError = true;
            }
            if (m_Key[m_index] > 0 && pos.x > 0)
            {
                m_orderError = true;
            }
        }

        public void DragEnd(PeristeleItemLock Item)
        {
            // Releasing stops rotation but leaves the handle where it is, so the next drag resumes
            // at that offset's speed.
            m_isMoveKey = false;
        }

        /// <summary>
        /// 确认按钮裴定
        /// </summary>
        public void Btn_RightDownClick()
        {
            // Uses the same sector formula as AngleMove, so the recorded value is the sector the
            // highlight reflected.
            m_MyKey[m_index] = (int)angle % 360 / m_averageAngle;
            if (m_MyKey[m_index] == m_Key[m_index])
            {
                m_bottonImage[m_index].Hide();
                m_orderError = false;
                // The index stops at the last entry, so later confirms keep checking that one.
                if(m_index < m_Key.Length - 1)
                {
                    m_index++;
                }
            }

            // Compares all three recorded entries against the first three of m_Key, and any
            // mismatch returns before the completion event.
            for(int i=0;i< m_MyKey.Length; i++)
            {
                if(m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            if(m_CompleteCall != null && m_CompleteCall.m_CallBackEvent != null)
            {
                m_CompleteCall.m_CallBackEvent.Invoke();
            }
        }
    }
}
