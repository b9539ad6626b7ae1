/*
 * Runs a four-socket plug puzzle: Btn_ChoosePlug picks a plug, and Btn_TriggerClick places it in a
 * socket or takes it out. m_checkKey decides whether a plug fits a socket correctly, fits it
 * wrongly or does not fit. isLeftRightCheck refuses placements next to a wrong fit. When every
 * socket holds its m_Key plug, the lock opens and switches the bedroom fan.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    /// <summary>
    /// 插头锁
    /// </summary>
    public class M4PlugLock : LockBase
    {
        /// <summary>
        /// Holds the plug index in each socket, or -1 when the socket is empty. It is created in
        /// CloseInit.
        /// </summary>
        private int[] m_MyKey;
        //依次得到 3 1 0 2
        private int[] m_Key = new int[] { 3, 1, 0, 2 };
        //错位的位置
        private int[,] m_checkKey = new int[,] { { 3, 0 }, { 1, 2 }, { 0, 3 }, { 2, 1 } };
        public Image[] m_plugImage;
        public Image[] m_plugSocketCorrectImage;
        public Image[] m_plugSocketErrorImage;
        private int m_plugChooseIndex = -1;

        public M4BedRoom m_bedRoom;

        protected override void CloseInit()
        {
            m_MyKey = new int[m_Key.Length];
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                m_MyKey[i] = -1;
            }
            base.CloseInit();


        }
        protected override void OpenInit()
        {
            base.OpenInit();

            m_bedRoom.m_fanSwitch.raycastTarget = true;
        }
        public override void Btn_TriggerClick(int index)
        {
            SoundManager.PlayClickEffect();
            //是否已放入
            if (m_MyKey[index] == -1)
            {
                //选择插头不能为空
                if (m_plugChooseIndex >= 0)
                {
                    //左右插头插座不能相同
                    if (isLeftRightCheck(index))
                    {
                        //是否是正确接口
                        if (isCheck(index, m_plugChooseIndex) == 1)
                        {
                            // A correct fit and a wrong fit both fill the socket and deselect the
                            // plug; only the overlay differs. A plug rated -1 stays selected and
                            // nothing happens.
                            m_plugSocketCorrectImage[index].Show();
                            m_plugImage[m_plugChooseIndex].Hide();
                            m_MyKey[index] = m_plugChooseIndex;
                            initChoosePlug();
                        }
                        else if (isCheck(index, m_plugChooseIndex) == 0)
                        {
                            m_plugSocketErrorImage[index].Show();
                            m_plugImage[m_plugChooseIndex].Hide();
                            m_MyKey[index] = m_plugChooseIndex;
                            initChoosePlug();
                        }
                    }
                    else
                    {
                        UIRoot.Instance.ShowTopID("Top5010");
                    }


                }
            }
            else
            {
                // Clicking a filled socket takes the plug out, shows its plug image again and
                // clears the selection.
                m_plugSocketCorrectImage[index].Hide();
                m_plugSocketErrorImage[index].Hide();
                m_plugImage[m_MyKey[index]].Show();
                m_MyKey[index] = -1;
                initChoosePlug();

            }

            // Empty sockets hold -1 and wrong fits hold the wrong plug, so the lock opens only
            // when all four sockets hold their m_Key plug.
            for (int i = 0; i < m_MyKey.Length; i++)
            {
                //输入错误
                if (m_MyKey[i] != m_Key[i])
                {
                    return;
                }
            }
            LockOpen();
        }

        public override void LockOpen()
        {
            base.LockOpen();
            // The fan is switched through the bedroom's own handler, which animates it and saves
            // the fan flag only if M5_Plug is already set.
            m_bedRoom.Btn_FanSwitch();
        }

        #region 类方法
        /// <summary>
        /// Example: socket 1 with plug 1 returns 1, with plug 2 returns 0, and with plug 0 or 3
        /// returns -1.
        /// </summary>
        private int isCheck(int index, int chooseIndex)
        {
            //同时对应会return方法，所以没有同时对应会在后面显示
            //return -1不正确
            //return 1 正确
            //return 0 错误

            //判断正确
            if (m_checkKey[index, 0] == chooseIndex)
            {
                return 1;
            }
            //判断错误
            if (m_checkKey[index, 1] == chooseIndex)
            {
                return 0;
            }
            return -1;
        }
        /// <summary>
        /// A socket is refused if a neighbour holds a wrong fit, or if the chosen plug is a wrong
        /// fit and a neighbour holds a correct one. Only fits rated 0 or 1 are ever stored, so a
        /// wrong fit can go only between empty sockets. With plug 2 wrongly in socket 1, any plug
        /// aimed at socket 0 or 2 is refused. The bounds assume four sockets.
        /// </summary>
        private bool isLeftRightCheck(int index)
        {
            if (index > 0)
            {
                if (m_MyKey[index - 1] >= 0)
                {
                    if (isCheck(index - 1, m_MyKey[index - 1]) == 0)
                    {
                        return false;
                    }
                }
                if (isCheck(index, m_plugChooseIndex) == 0)
                {
                    if (m_MyKey[index - 1] >= 0)
                    {
                        if (isCheck(index - 1, m_MyKey[index - 1]) == 1)
                        {
                            return false;
                        }
                    }
                }
            }
            if (index < 3)
            {
                if (m_MyKey[index + 1] >= 0)
                {
                    if (isCheck(index + 1, m_MyKey[index + 1]) == 0)
                    {
                        return false;
                    }
                }
                if (isCheck(index, m_plugChooseIndex) == 0)
                {
                    if (m_MyKey[index + 1] >= 0)
                    {
                        if (isCheck(index + 1, m_MyKey[index + 1]) == 1)
                        {
                            return false;
                        }
                    }
                }
            }
            return true;

        }
        #endregion
        #region 插插头
        public void Btn_PlugSocketCorrect(int index)
        {
            m_plugSocketCorrectImage[index].Hide();
            m_plugSocketCorrectImage[index].raycastTarget = false;
        }
        public void Btn_PlugSocketError(int index)
        {
            m_plugSocketErrorImage[index].Hide();
            m_plugSocketErrorImage[index].raycastTarget = false;
            // Dismissing the error overlay on socket 1 or 2 re-enables clicks on both of its
            // neighbours. Sockets 0 and 3 enable nothing.
            if (index == 1)
            {
                m_Triggers[0].raycastTarget = true;
                m_Triggers[2].raycastTarget = true;
            }
            else if (index == 2)
            {
                m_Triggers[1].raycastTarget = true;
                m_Triggers[3].raycastTarget = true;
            }
        }
        #endregion

        #region 选择插头
        /// <summary>
        /// Clicking the selected plug again deselects it. Any other plug is enlarged to 1.25 and
        /// moved last among its siblings, so it draws on top.
        /// </summary>
        public void Btn_ChoosePlug(int index)
        {
            //重复点击图片
            if (m_plugChooseIndex == index)
            {
                initChoosePlug();
                return;
            }
            initChoosePlug();
            m_plugImage[index].rectTransform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
            //选中
            m_plugChooseIndex = index;
            //置顶
            m_plugImage[index].rectTransform.SetAsLastSibling();

        }
        private void initChoosePlug()
        {
            if (m_plugChooseIndex >= 0)
            {
                m_plugImage[m_plugChooseIndex].rectTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                m_plugChooseIndex = -1;
            }

        }
        #endregion
    }
}
