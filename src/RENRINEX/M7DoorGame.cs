/*
 * Sliding-tile door lock over slots 0–11 in two columns (0–5 and 6–11), stored in m_MyKey as 0 for
 * empty, 1 or 2 for two shapes, and 3 or 4 for the same shapes upside down. M7GraphItem reports
 * vertical drags, and GraphSlide moves a tile one slot into an empty neighbour. GearAction turns a
 * plate that carries slots 2 and 3 over to 9 and 8 and back, flipping each tile. The lock opens
 * when m_MyKey equals m_Key after a finished move, and tile raycasts are off while animations run.
 */
using UnityEngine;
using UnityEngine.UI; 

using System.Collections.Generic;
using DG.Tweening;
/// <summary>
/// M6木板拼图
/// </summary>
/// 
namespace RENRINEX
{
    public class M7DoorGame : LockBase
    {
        public Sprite[] m_Sprites; 
        public int[] m_Key;
        public int[] m_MyKey;
        private int[] m_initKey;
        public Image[] m_graphImage;
        /// <summary>
        /// 0 after a reset or a turn to 180 degrees, 1 after a turn to 0 degrees; it picks which
        /// slot pair the next turn carries and which pair isCheckMove keeps closed.
        /// </summary>
        private int m_direction;
        public Image m_graphActionImage;
        public Image m_bgImage;
        /// <summary>
        /// Set while the plate turns; further gear clicks are ignored until the tween completes.
        /// </summary>
        private bool m_isGearAction;
        /// <summary>
        /// Values 3 and 4 reuse sprites 0 and 1 turned by 180 degrees; adding or subtracting 2
        /// flips a tile between the two forms.
        /// </summary>
        enum GraphRect
        {
            GraphRectGem = 1,
            GraphRectMoon =2,
            GraphRectHandstandGem = 3,
            GraphRectHandstandMoon = 4
        }
        protected override void OpenInit()
        { 
            // The tiles are redrawn in the solved layout and can no longer be dragged.
            CompleteKey();
            SetGraphImageRaycast(false);
            base.OpenInit();
        }
        /// <summary>
        /// Draws the solved layout by taking images in order, one for each non-zero target value;
        /// Rotate is relative to each image's current angle.
        /// </summary>
        void CompleteKey()
        {
            int index = 0;
            m_graphActionImage.rectTransform.Rotate(new Vector3(0,0,0));
            for (int i=0;i<m_Key.Length;i++)
            {
                if (m_Key[i] > 0)
                {
                    if (m_Key[i]>2)
                    {
                        // Example: target value 4 uses sprite 1 turned by -180 degrees, and value
                        // 2 uses sprite 1 upright.
                        m_graphImage[index].sprite = m_Sprites[m_Key[i] - 3];
                        m_graphImage[index].rectTransform.Rotate(new Vector3(0, 0, -180));
                        index ++;
                    }
                    else
                    {
                       
                        m_graphImage[index].sprite = m_Sprites[m_Key[i] - 1];
                        m_graphImage[index].rectTransform.Rotate(new Vector3(0, 0, 0));
                        index ++;
                    }                  
                }
            }
        }
        protected override void CloseInit()
        {
            // Binds image n to the n-th non-empty slot of the starting key, recording the slot,
            // image number and value in its M7GraphItem, then snapshots the key for LockReset.
            int index = 0;
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] > 0)
                {
                    if (m_MyKey[i] > 2)
                    {
                        m_graphImage[index].sprite = m_Sprites[m_MyKey[i] - 3];                 
                        m_graphImage[index ].GetComponent<M7GraphItem>().m_itemIndex = i;
                        m_graphImage[index ].GetComponent<M7GraphItem>().m_index = index;
                        m_graphImage[index ].GetComponent<M7GraphItem>().m_Key = m_MyKey[i];
                        index++;
                    }
                    else
                    {
                        m_graphImage[index].sprite = m_Sprites[m_MyKey[i] - 1];                  
                        m_graphImage[index].GetComponent<M7GraphItem>().m_itemIndex = i;
                        m_graphImage[index].GetComponent<M7GraphItem>().m_index = index;
                        m_graphImage[index].GetComponent<M7GraphItem>().m_Key = m_MyKey[i];
                        index++;
                    }
                }
            }
            m_initKey = new int[m_MyKey.Length];
            m_MyKey.CopyTo(m_initKey, 0);
            base.CloseInit();
        }

        public override void Btn_TriggerClick(int index)
        {
            // The trigger's index is not used; every trigger turns the plate.
            GearAction();
            SoundManager.PlayClickEffect();
        }

        public override void LockOpen()
        {
            // When the lock opens without the tiles matching, the solved layout is drawn first.
            if (!IsKeyMatched())
            {
                CompleteKey();
            }
            base.LockOpen();
        }

        private bool IsKeyMatched()
        {
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                if (m_MyKey[i] != m_Key[i])
                {
                    return false;
                }
            }
            return true;
        }

        public override void Close()
        {
            base.Close();
        }


        public void GearAction()
        {
            if (m_isGearAction)
            {
                return;
            }
            m_isGearAction = true;
            // m_direction alternates between 0 and 1, so from a fresh or reset state the first
            // turn sets it to 1 and takes the else branch.
            m_direction ++;
            if (m_direction > 1)
            {
                m_direction = 0;
            }
            SetGraphImageRaycast(false);
            if (m_direction==0)
            {
                // Tiles in slots 8 and 9 are parented to the plate so they rotate with it, and are
                // moved back to the background once it stops.
                for (int i = 0; i < m_graphImage.Length; i++)
                {
                    if (m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex == 8 || m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex == 9)
                    {
                        m_graphImage[i].transform.SetParent(m_graphActionImage.transform);
                    }
                }
                m_graphActionImage.rectTransform.DOLocalRotate(new Vector3(0, 0, 180), 0.8f).OnComplete(delegate ()
                {
                    for (int i = 0; i < m_graphImage.Length; i++)
                    {
                        if (m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex == 9)
                        {
                            // Slot 9 lands in slot 2 and slot 8 in slot 3, each flipped: a 1 in
                            // slot 9 becomes a 3 in slot 2, and slot 9 becomes 0.
                            m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex = 2;
                            m_graphImage[i].transform.SetParent(m_bgImage.transform);
                            if (m_MyKey[9] > 2)
                            {
                                m_MyKey[9] = m_MyKey[9] - 2;
                            }
                            else
                            {
                                m_MyKey[9] = m_MyKey[9] + 2;
                            }
                            m_MyKey[2] = m_MyKey[9];
                            m_MyKey[9] = 0;
                        }
                        else if (m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex == 8)
                        {
                            m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex = 3;
                            m_graphImage[i].transform.SetParent(m_bgImage.transform);
                            if (m_MyKey[8] > 2)
                            {
                                m_MyKey[8] = m_MyKey[8] - 2;
                            }
                            else
                            {
                                m_MyKey[8] = m_MyKey[8] + 2;
                            }
                            m_MyKey[3] = m_MyKey[8];
                            m_MyKey[8] = 0;
                        }
                    }
                    SetGraphImageRaycast(true);
                    m_isGearAction = false;
                    // The win check runs only once the plate has stopped and touch is restored.
                    if (IsKeyMatched())
                    {
                        LockOpen();
                    }
                    for (int i = 0; i < m_MyKey.Length; i++)
                    {
                        Debug.Log(i + "=" + m_MyKey[i] + " ");
                    }
                });
            }
            else
            {
                // Reverse turn: tiles in slots 2 and 3 ride the plate back to 0 degrees and land
                // flipped in slots 9 and 8.
                for (int i = 0; i < m_graphImage.Length; i++)
                {
                    if (m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex == 2 || m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex == 3 )
                    {
                        m_graphImage[i].transform.SetParent(m_graphActionImage.transform);
                    }
                }
                m_graphActionImage.rectTransform.DOLocalRotate(new Vector3(0, 0, 0), 0.8f).OnComplete(delegate ()
                {
                    for (int i = 0; i < m_graphImage.Length; i++)
                    {
                        if (m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex == 2 )
                        {
                            m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex = 9;
                            m_graphImage[i].transform.SetParent(m_bgImage.transform);
                            if (m_MyKey[2] > 2)
                            {
                                m_MyKey[2] = m_MyKey[2] - 2;
                            }
                            else
                            {
                                m_MyKey[2] = m_MyKey[2] + 2;
                            }
                            m_MyKey[9] = m_MyKey[2];
                            m_MyKey[2] = 0;
                        }
                        else if (m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex == 3)
                        {
                            m_graphImage[i].GetComponent<M7GraphItem>().m_itemIndex = 8;
                            m_graphImage[i].transform.SetParent(m_bgImage.transform);
                            if (m_MyKey[3] > 2)
                            {
                                m_MyKey[3] = m_MyKey[3] - 2;
                            }
                            else
                            {
                                m_MyKey[3] = m_MyKey[3] + 2;
                            }
                            m_MyKey[8] = m_MyKey[3];
                            m_MyKey[3] = 0;
                        }
                    }
                    SetGraphImageRaycast(true);
                    m_isGearAction = false;
                    if (IsKeyMatched())
                    {
                        LockOpen();
                    }
                    for (int i = 0; i < m_MyKey.Length; i++)
                    {
                        Debug.Log(i + "=" + m_MyKey[i] + " ");
                    }
                });
            }
        }

        public void GraphSlide(int index,int value,int upDown)
        {
            // index is the image number and value the tile's current slot; upDown 0 moves up to
            // slot value-1 (y +50), and 1 moves down to slot value+1 (y -50).
            if (isCheckMove(value, upDown))
            {              
                SetGraphImageRaycast(false);
                m_graphActionImage.raycastTarget = false;
                 float  move_to = m_graphImage[index].rectTransform.anchoredPosition.y + (upDown == 0 ? 50 : -50);
                // Any tween still running on this tile is finished at once before the new move
                // starts.
                m_graphImage[index].rectTransform.DOComplete();
                m_graphImage[index].rectTransform.DOLocalMoveY(move_to, 0.5f).OnComplete(delegate()
                    {
                        // The key swap and slot update happen inside the completion callback, so
                        // m_MyKey changes only when the move has finished.
                        SetNextMoveKey(value, upDown);
                        if (upDown == 0)
                        {
                            m_graphImage[index].GetComponent<M7GraphItem>().m_itemIndex -= 1;
                        }
                        else
                        {
                            m_graphImage[index].GetComponent<M7GraphItem>().m_itemIndex += 1;
                        }
                        SetGraphImageRaycast(true);
                        m_graphActionImage.raycastTarget = true;
                        // The win check runs only after a completed move.
                        if (IsKeyMatched())
                        {
                            LockOpen();
                        }
                    });
            }
        }
     
        private void SetNextMoveKey(int index,int upDown)
        {
            if (upDown==0)
            {            
                // Swaps the slot with its neighbour; isCheckMove has already required that
                // neighbour to be 0, so this moves the tile value into it.
                int key = m_MyKey[index - 1];
                m_MyKey[index - 1] = m_MyKey[index];
                m_MyKey[index] = key;            
            }
            else
            {
                int key = m_MyKey[index + 1];
                m_MyKey[index + 1] = m_MyKey[index];
                m_MyKey[index] = key;
            }
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                Debug.Log(i + "=" + m_MyKey[i] + " ");
            }
        }

        /// <summary>
        /// Refuses moves past a column end (up from 0 or 6, down from 5 or 11). With direction 1,
        /// slots 3 and 2 cannot be entered from 4 and 1; with direction 0, slots 9 and 8 cannot be
        /// entered from 10 and 7. Otherwise the target slot must be 0.
        /// </summary>
        private bool isCheckMove(int index,int upDown)
        {
            if (upDown == 0)
            {
                if (index == 0 || index == 6)
                {
                    return false;
                }
                if (m_direction == 1 && index == 4)
                {
                    return false;
                }
                if(m_direction == 0 && index == 10)
                { 
                    return false; 
                }
                if (m_MyKey[index - 1] == 0)
				{
					return true;
				}
				return false;
            }
            else
            {
                if (index == 5 || index == 11)
                {
                    return false;
                }
                if (m_direction == 1 && index == 1)
                {
                    return false;
                }
                if(m_direction == 0 && index == 7)
                { 
                    return false; 
                }
                if (m_MyKey[index + 1] == 0)
                {
                    return true;
                }
                return false;
            }          
        }

		private void SetGraphImageRaycast(bool raycast)
		{
			for (int i = 0; i < m_graphImage.Length; i++)
			{
				m_graphImage[i].raycastTarget = raycast;
			}
		}

		public override void LockReset()
		{
			// If a reset comes mid-turn, the plate tween is killed and every tile is parented back
			// to the background before positions are restored.
			if (m_isGearAction)
			{
				m_graphActionImage.rectTransform.DOKill();
				for (int i = 0; i < m_graphImage.Length; i++)
				{
					m_graphImage[i].transform.SetParent(m_bgImage.transform);
				}
				m_isGearAction = false;
				SetGraphImageRaycast(true);
			}
			// Direction 0 with the plate at 180 degrees matches the state that a completed
			// direction-0 turn leaves.
			m_direction = 0;
            var quaternion = Quaternion.identity;
            quaternion.eulerAngles = new Vector3(0, 0, 180);
            m_graphActionImage.rectTransform.localRotation = quaternion;
            int Index = 0;
			// Restores m_MyKey from the snapshot and rebinds images in the same order as
			// CloseInit. Each image goes to its stored m_itemPoint, and its rotation is set
			// absolutely: -180 degrees for values 3 and 4, identity otherwise.
			for (int i = 0; i < m_initKey.Length; i++)
			{
				m_MyKey[i] = m_initKey[i];
				if (m_initKey[i] > 0)
				{
					m_graphImage[Index].rectTransform.anchoredPosition = m_graphImage[Index].GetComponent<M7GraphItem>().m_itemPoint;
					if (m_initKey[i] > 2)
					{
						m_graphImage[Index].sprite = m_Sprites[m_initKey[i] - 3];
						m_graphImage[Index].GetComponent<M7GraphItem>().m_itemIndex = i;
						m_graphImage[Index].GetComponent<M7GraphItem>().m_index = Index;
						m_graphImage[Index].GetComponent<M7GraphItem>().m_Key = m_initKey[i];
						quaternion.eulerAngles = new Vector3(0, 0, -180);
						m_graphImage[Index].rectTransform.localRotation = quaternion;
						Index++;
					}
					else
					{
						m_graphImage[Index].sprite = m_Sprites[m_initKey[i] - 1];
						m_graphImage[Index].GetComponent<M7GraphItem>().m_itemIndex = i;
						m_graphImage[Index].GetComponent<M7GraphItem>().m_index = Index;
						m_graphImage[Index].GetComponent<M7GraphItem>().m_Key = m_initKey[i];
						m_graphImage[Index].rectTransform.localRotation = Quaternion.identity;
						Index++;
					}
				}
			}
		}
	}
}
