/*
 * Runs a three-round drum timing game on a stage, followed by a choice between two ropes. Open
 * picks the entry point from saved flags. StartGame sets each round's ball count and speeds,
 * CreateBall spawns staggered balls, FixedUpdate reveals them and LateUpdate slides them left. A
 * drum press clears the colliding balls or fails; clearing all of them advances Round, failing
 * replays from round 0, and passing round 2 wins.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace RENRINEX
{
	public class M5StagePanel : MPanelBase
	{
		[Header("人影")]
		public Image m_Silhouette;

		[Header("左右幕布")]
		public Image[] m_Curtains;

		[Header("左右灯光")]
		public Image[] m_Lamplights;

		[Header("灯光Sprite")]
		public Sprite[] m_LamplightSprs;
		public AnimBase m_knifeAnim;



		public RectTransform m_RopeLeft;
		public RectTransform m_RopeRight;

		public AnimBase m_AnimDrum1;
		public AnimBase m_AnimDrum2;

		public GameObject m_ProgressbarGo;
		public M5CookeItem m5CookeItem;


		public AnimBase m_BallCollisionAnim;//扣碰撞的动画

		public PlayFrameBySprites m_Role;

		public GameObject m_BackBtnGo;

		public GameObject m_BigSceneRoleGo;
		
		public GameObject m_SkipBtn;

		public M5Room6 m_room6;
		private int PlayCount;

		private List<M5CookeItem> m_BallList;
		/// <summary>
		/// Current round: 0 to 2 are played, and anything above 2 means the game is won.
		/// </summary>
		private int Round;
		private bool isStartGame;
		private bool isPull;
		
		/// <summary>
		/// Speed scales the lerp factor in LateUpdate and the spawn spacing in CreateBall, and
		/// speedb is the per-frame step. StartGame overwrites both each round.
		/// </summary>
		private float Speed = 220f;
		private float speedb = 3.5f;
		private void Awake()
		{
			m_BallList = new List<M5CookeItem>();
		}

		public override void Close()
		{
			base.Close();
			SoundManager.Instance.PlayBGM(SoundName.bgm2, true);
		}

		public override void Open()
		{
			base.Open();
		    // Once the game is won the rope scene shows. If a rope was already chosen, both ropes
		    // are hidden and that pull replays; otherwise they are shown for the player.
		    if (DataMgr.IsDo("D5LastGameOk"))
		    {
                m_SkipBtn.SetActive(false);
                if (DataMgr.IsDo("D5PullRope"))
		        {
		            m_RopeLeft.gameObject.SetActive(false);
		            m_RopeRight.gameObject.SetActive(false);
		            // Replays the right rope unless the stage is finished or the left rope was
		            // saved as pulled.
		            if (!DataMgr.IsDo("M5StageOK")&&!DataMgr.IsDo("PullRopeLeft"))
		                Btn_PullRope(1);
		            else
		                Btn_PullRope(0);
		        }
		        else
		        {
		            m_RopeLeft.gameObject.SetActive(true);
		            m_RopeRight.gameObject.SetActive(true);

                }
		    }
		    else
		    {
		        StartChat1("5018",()=> {
		            Round = 0;
		            StartGame();
		        }, false);

            }


            SoundManager.Instance.PlayBGM(SoundName.BeijingOperabgm, true);
		}


		public void StartGame(float delayTime = 2f)
        {
		    m_SkipBtn.SetActive(true);
			// Round 0 also opens the curtains, dims the lamps and fades the silhouette over
			// delayTime before spawning.
			if (Round == 0)
			{
				m_Silhouette.DOFade(0, delayTime);
				for (int i = 0; i < m_Curtains.Length; i++)
				{
					m_Curtains[i].rectTransform.DOSizeDelta(new Vector2(0, 420), delayTime).SetEase(Ease.Linear);//幕布
				}
				for (int i = 0; i < m_Lamplights.Length; i++)
				{
					m_Lamplights[i].DOFade(0.5f, delayTime).SetEase(Ease.Linear);
					m_Lamplights[i].sprite = m_LamplightSprs[Round];
				}

				DelayStart(delayTime, () =>
				{
					// Skip or a failure may change Round during the delay; if it is no longer 0,
					// this deferred start does nothing.
					if (Round != 0) return;
					m_ProgressbarGo.SetActive(true);
					PlayCount = 5;
				    Speed = 120f;
                    speedb = 3.5f;
					CreateBall();
					isStartGame = true;
					m_Role.Play();//人开始走动
				});
			}
			else if (Round == 1)
			{
				for (int i = 0; i < m_BallList.Count; i++)
				{
					Destroy(m_BallList[i].gameObject);
				}
				m_BallList.Clear();
				for (int i = 0; i < m_Lamplights.Length; i++)
				{
					m_Lamplights[i].sprite = m_LamplightSprs[Round];
				}
				m_ProgressbarGo.SetActive(true);
				PlayCount = 8;
			    Speed = 200f;
                speedb = 5.5f;
				CreateBall();
				isStartGame = true;
			}
			else if (Round == 2)
			{
				for (int i = 0; i < m_BallList.Count; i++)
				{
					Destroy(m_BallList[i].gameObject);
				}
				m_BallList.Clear();
				for (int i = 0; i < m_Lamplights.Length; i++)
				{
					m_Lamplights[i].sprite = m_LamplightSprs[2];
				}
				m_ProgressbarGo.SetActive(true);
				PlayCount = 12;

			    Speed = 230f;
			    speedb = 8f;
                CreateBall();
				isStartGame = true;
			}
			else if (Round > 2)
			{
				//胜利了
				CanTouch = false;
			    m_SkipBtn.SetActive(false);

                m_Role.Stop();//人停止走动
			    m_ProgressbarGo.SetActive(false);
				Debug.Log("胜利");
				DataMgr.SaveDo("D5LastGameOk");
				isStartGame = false;
				for (int i = 0; i < m_Curtains.Length; i++)
				{
					m_Curtains[i].rectTransform.DOSizeDelta(new Vector2(499, 420), 2.5f).SetEase(Ease.Linear);//幕布
				}

				SoundManager.Instance.PlayBGM(SoundName.bgm2, true);

				DelayStart(3f, () =>
				{
					m_Silhouette.DOFade(1f,1f);
					CanTouch = true;
					StartChat1("5032",()=> {
                        // After chat 5032 the same rope logic as Open runs, so the win leads
                        // straight into the rope choice.
                        if (DataMgr.IsDo("D5LastGameOk"))
                        {
                            m_SkipBtn.SetActive(false);
                            if (DataMgr.IsDo("D5PullRope"))
                            {
                                m_RopeLeft.gameObject.SetActive(false);
                                m_RopeRight.gameObject.SetActive(false);
                                if (!DataMgr.IsDo("M5StageOK")&&!DataMgr.IsDo("PullRopeLeft"))
                                    Btn_PullRope(1);
                                else
                                    Btn_PullRope(0);
                            }
                            else
                            {
                                m_RopeLeft.gameObject.SetActive(true);
                                m_RopeRight.gameObject.SetActive(true);

                            }
                        }
                    },true);
				});
			}
		}

		void CreateBall()
		{
			for (int i = 0; i < PlayCount; i++)
			{
				var item = Instantiate(m5CookeItem, m5CookeItem.transform.parent);
                (item.transform as RectTransform).anchoredPosition = new Vector2(380f, 195f);
                item.gameObject.SetActive(false);
				// Spacing uses Speed capped at 200. In round 0 (120) each gap is 1.25 to 1.67 s,
				// so ball 4 appears 5 to 6.7 s in. Rounds 1 and 2 use 0.75 to 1 s, and ball 0
				// always starts at 0.
				var minSpeed = Mathf.Min(Speed, 200);
				item.showTime = Random.Range(150f / minSpeed, 200f / minSpeed) * i;
				item.IsFail = false;
				m_BallList.Add(item);
				Debug.LogWarning("CreateBallShowTime:" + item.showTime);
			}
		}

		public void Btn_Drum(int index)
		{
			if (!isStartGame) return;

			SoundManager.Instance.PlayEffect(SoundName.BeijingOperaClick);

			// Both drums run the same hit check and differ only in which drum animation plays.
			if (index == 0)
			{
				CheckCollision();
				m_AnimDrum1.PlayAnim(null);
			}
			else if (index == 1)
			{
				CheckCollision();
				m_AnimDrum2.PlayAnim(null);
			}

		}

		private void FixedUpdate()
		{
			if (isStartGame)
			{
				for (int i = 0; i < m_BallList.Count; i++)
				{
					var item = m_BallList[i];
					if (!item.IsFail)
					{
						item.showTime -= Time.fixedDeltaTime;
						if (item.showTime <= 0)
						{
							item.showTime = 0;
							// The activeInHierarchy check makes Show run only once per ball.
							if (!item.gameObject.activeInHierarchy)
							{
								item.gameObject.SetActive(true);
								item.Show(null);
							}
						}
					}
				}
			}
		}

		private void LateUpdate()
		{
			if (Input.GetKeyDown(KeyCode.F))
			{
				Btn_Drum(0);
			}
			if (isStartGame)
			{
				for (int i = 0; i < m_BallList.Count; i++)
				{
					var item = m_BallList[i];
					if (!item.IsFail && item.showTime <= 0)
					{
						RectTransform _tempRect = item.transform as RectTransform;
						// Mathf.Lerp clamps its factor to 1. Whenever Speed * deltaTime is at
						// least 1 (120 * 0.0167 ≈ 2 at 60 fps), the step equals speedb: 3.5, 5.5
						// or 8 units per frame.
						var nowspeed = Mathf.Lerp(_tempRect.anchoredPosition.x, speedb, Speed * Time.deltaTime);
						_tempRect.anchoredPosition = new Vector2(_tempRect.anchoredPosition.x-nowspeed, 195);
						// A ball that slides past x -400 unhit ends the game. Faild clears
						// m_BallList, which also ends this loop.
						if (_tempRect.anchoredPosition.x < -400)
						{
							Faild();
						}
					}
				}
			}
		}

		/// <summary>
		/// 检测是否有碰撞的
		/// </summary>
		void CheckCollision()
		{
			var ballItemLs = new List<M5CookeItem>();
			for (int i = 0; i < m_BallList.Count; i++)
			{
				if (m_BallList[i].isCollision && !m_BallList[i].IsFail)
				{
					ballItemLs.Add(m_BallList[i]);
				}
			}

			for (int i = 0; i < ballItemLs.Count; i++)
			{
				var item = ballItemLs[i];
				if (item != null)
				{
				    m_BallCollisionAnim.PlayAnim(null);
					item.IsFail = true;
					item.Hide(() =>
					{
						// Once no unhit ball remains when a hidden ball finishes, the next round
						// starts.
						if (m_BallList.Where(x => !x.IsFail).ToList().Count == 0)
						{
							Round++;
							StartGame();
						}
					});
				}
			}

			// A drum press that hits nothing counts as a failure.
			if (ballItemLs.Count <= 0)
			{
				Faild();
			}
		}

		private void Faild()
		{
			isStartGame = false;
			Debug.Log("游戏失败! 重来");
			m_Role.Stop();//人停止走动
			m_ProgressbarGo.SetActive(false);
			for (int i = 0; i < m_BallList.Count; i++)
			{
				Destroy(m_BallList[i].gameObject);
			}
			m_BallList.Clear();
			// After chat 5030 the game restarts from round 0 with a 0.5 s intro instead of 2 s.
			StartChat1("5030",()=> {
				Round = 0;
				StartGame(.5f);
			}, true);
		}

	    public void Btn_PullRope(int index)
        {
	        // isPull blocks another pull while the 0.25 s down-and-back tween runs, and nothing
	        // happens once EndPuzzle is saved.
	        if (isPull || DataMgr.IsDo("EndPuzzle")) return;
	        isPull = true;
	        // Index 0 is the left rope: after chat 5031 it marks the stage done, ends the room
	        // puzzle and goes to the corridor.
	        if (index == 0)
	        {
	            m_RopeLeft.DOAnchorPosY(136f, .25f).SetLoops(2, LoopType.Yoyo).OnComplete(() =>
	            {
	                isPull = false;
	                StartChat1("5031",()=> {
                        m_BackBtnGo.SetActive(true);
                        DataMgr.SaveDo("M5StageOK");
                        m_room6.EndPuzzle();
                        MissionManager.Instance.GoCorridor();
                    }, true);
	            });
	            // PullRopeLeft is saved as soon as the pull starts, so a later Open replays the
	            // left rope.
	            DataMgr.SaveDo("PullRopeLeft");
	        }
	        else
	        {
	            // The right rope fades the silhouette and plays the knife animation. Its end
	            // callback hides the role, saves RoleDie6 and shows badge 6.
	            m_RopeRight.DOAnchorPosY(136f, .25f).SetLoops(2,LoopType.Yoyo).OnComplete(() =>
	            {
	                isPull = false;
	                m_Silhouette.DOFade(0,1f);
	                m_knifeAnim.gameObject.SetActive(true);
	                m_knifeAnim.PlayAnim(() =>
	                {
	                    m_Role.gameObject.SetActive(false);
	                    DataMgr.SaveDo("RoleDie6");
	                    m_room6.SetRoleDie(false);
	                    m_room6.EndPuzzle();
	                    m_BigSceneRoleGo.SetActive(false);
	                    m_BackBtnGo.SetActive(true);
	                    UIRoot.Instance.getBadge.ShowBadge(6);
	                });
	            });
	        }
        }

        public void Btn_Skip()
        {
            // Skipping pushes Round past 2, so StartGame runs the win sequence.
            isStartGame = false;
            Round = 4;
            StartGame();
        }

    }
}
