/*
 * Runs a stove timing game. Turning the fire switch cycles RotateCount through 1, 2, 3 and 0, and
 * levels 1 to 3 start the marker sliding right at rising speed. A bottom-ball press or a rope pull
 * counts as a hit only if the marker overlaps CircleBox and its type equals the pressed index, and
 * the hits must spell Key one digit at a time. A wrong or late hit calls Fail, which resets the
 * switch, progress and marker, while a full match opens the lock.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace RENRINEX
{
    public class M5GasCookerPanel : LockBase
    {
        public RectTransform m_Rope;
        public RectTransform m_PotCover;
        public GameObject[] m_FireGo;
        public RectTransform m_FireSwitchImage;
        public Sprite[] m_BallSprs;
        public Image m_BallImage;
        public M5CookeItem m5CookeItem;
        public GameObject m_ProgressbarGo;

        private int RotateCount;
        private bool isRotate;

        /// <summary>
        /// Each character is parsed as a ball index, which picks the sprite in m_BallSprs and the
        /// type the next hit must match; index 3 is the rope pull.
        /// </summary>
        private string Key = "33120212";
        private string MyKey = "";

        private float Speed = 220;
        private bool isStartGame;
        private bool isPull;

        public void Btn_FireSwitch()
        {
            // Ignored while the switch is turning or a round is running, which is why
            // CheckCollision clears isStartGame before calling it.
            if (isRotate || isStartGame)
            {
                return;
            }
            isRotate = true;
           
            // Cycles 1, 2, 3, 0; the fourth turn puts all flames out without starting a game.
            RotateCount = ++RotateCount % 4;
            m_FireSwitchImage.DOLocalRotate(new Vector3(0, 0, -90), 0.5f, RotateMode.LocalAxisAdd).OnComplete(delegate {

            if (RotateCount > 0)
            {
                for (int i = 0; i < m_FireGo.Length; i++)
                {
                    m_FireGo[i].SetActive(false);
                }
                if (RotateCount == 1)
                {
                    // Only level 1 loads the first expected ball; later levels keep the ball
                    // CheckCollision already set.
                    int ball = int.Parse(Key.Substring(0,1)); 
                    m_BallImage.sprite = m_BallSprs[ball];
                    m5CookeItem.type = ball;
                }
                m_FireGo[RotateCount - 1].SetActive(true);
                StartGame();
            }else
            {
                for (int i = 0; i < m_FireGo.Length; i++)
                    {
                        m_FireGo[i].SetActive(false);
                    }
            }       
               isRotate = false;
            });
        }

        /// <summary>
        /// Speed is in anchored units per second. The marker travels about 635 units from -320 to
        /// past 315, so a run takes about 5.3 s at 120, 2.9 s at 220 and 2.1 s at 300.
        /// </summary>
        private void StartGame()
        {
            m_ProgressbarGo.SetActive(true);
            if (RotateCount == 1)
            {
                Speed = 120;
                isStartGame = true;
            }else if(RotateCount == 2)
            {
                Speed = 220;
                isStartGame = true;
            }
            else if(RotateCount == 3)
            {
                Speed = 300;
                isStartGame = true;
            }
        }
        
        void Update()
        {
            if (isStartGame)
            {
                RectTransform m5CookeItemRt = m5CookeItem.transform as RectTransform;
                // y is held at 3 while x advances by Speed per second.
                m5CookeItemRt.anchoredPosition = new Vector2(Speed * Time.deltaTime + m5CookeItemRt.anchoredPosition.x, 3);
                if (m5CookeItemRt.anchoredPosition.x > 315)
                {
                    Fail();
                }
            }
        }

        public void Btn_BottomBallClick(int index)
        {
            if (isStartGame)
            {
                CheckCollision(index);
            }
        }


        public void Btn_PullSwitch()
        {
            if (isStartGame)
            {
                if (isPull)
                {
                    return;
                }
                isPull = true;
                // isPull blocks another pull until the rope's down-and-back yoyo ends; the hit
                // itself is checked at once.
                m_Rope.DOAnchorPosY(136, 0.25f).SetLoops(2, LoopType.Yoyo).OnComplete(delegate { isPull = false; });
                m_PotCover.DOAnchorPosY(500, 0.25f).SetLoops(2, LoopType.Yoyo);
                CheckCollision(3);
            }
        }

        public override void LockOpen()
        {
            base.LockOpen();
            isStartGame = false;
        }

        private void CheckCollision(int index)
        {
            if (m5CookeItem.isCollision && m5CookeItem.type == index)
            {
                MyKey = MyKey + index;
                if (MyKey.Length == Key.Length)
                {
                    if (MyKey == Key)
                    {
                        Debug.Log("成功");
                        LockOpen();
                    }
                    else
                    {
                        Fail();
                    }
                   
                }
                else
                {
                    // Loads the next expected digit and sends the marker back to the start for it.
                    int index1 = int.Parse(Key.Substring(MyKey.Length, 1));
                    m_BallImage.sprite = m_BallSprs[index1];
                    m5CookeItem.type = index1;
                    (m5CookeItem.transform as RectTransform).anchoredPosition = new Vector2(-320, 4);
                    // At these hit counts the round stops and the switch advances to the next fire
                    // level, which raises the speed.
                    if (MyKey.Length == 1 || MyKey.Length == 4 || MyKey.Length == 8)
                    {
                        isStartGame = false;
                        Btn_FireSwitch();
                    }
                }
            }
            else
            {
                Fail();
            }
        }

        private void Fail()
        {
            isStartGame = false;
            // MyKey, the marker and the ball image are reset only when this 1 s effect ends.
            var seq = DOTween.Sequence().SetAutoKill(true);
            seq.Insert(0, m_BallImage.rectTransform.DOScale(Vector3.one*4, 1));
            seq.Insert(0, m_BallImage.DOFade(0, 1));
            seq.OnComplete(delegate {
                (m5CookeItem.transform as RectTransform).anchoredPosition = new Vector2(-320, 4);
                m_ProgressbarGo.SetActive(false);
                MyKey = "";
                m_BallImage.rectTransform.localScale = Vector3.one;
                m_BallImage.SetAlpha(1);
            });
            seq.PlayForward();
            
            RotateCount = 0;
            // Turns the switch to an absolute 180 degrees rather than adding to it, and clears
            // isRotate after 0.5 s so a new round can start.
            m_FireSwitchImage.DOLocalRotate(new Vector3(0, 0, 180),0.5f).OnComplete(delegate {
                for (int i = 0; i < m_FireGo.Length; i++)
                {
                    m_FireGo[i].SetActive(false);
                }
                isRotate = false;
            });
            
            Debug.Log("游戏失败");
        }

    }
}
