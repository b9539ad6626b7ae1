/*
 * Shows the current mission's bought tips and lets the player buy further tips with gold. Open
 * records the mission ID, calls TipManager.ShortGameTips, then ShowTyep picks a panel. It shows
 * the tip pager when some tip is already bought, otherwise a first-purchase offer, or a no-tip
 * panel when nothing can be bought. The pager keeps nowIndex into nowMisAreadyBuyTipIDs, and the
 * previous and next buttons move it. Pressing next past the last page buys the tip found by
 * CheckBuy, deducting GameDataManager.Gold and unlocking it through TipManager. Close resets the
 * pager state and calls m_CloseCall.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using System;

namespace RENRINEX
{
    public class Window_AlreadyBuyTip : WindowBase
    {
        #region Public variable

        [Header("提示图片")]
        public Image m_TipImage;
        [Header("上一提示->按钮")]
        public Image m_BtnPreImage;
        [Header("下一提示->按钮")]
        public Image m_BtnNextImage;

        [Header("提示图片ID 测试使用")]
        public Text m_PicName;

        [Header("遮罩图片,点空白地方关闭窗口")]
        public Image m_MaskImage;

        [Header("购买下一个需要的金币的背景图片")]
        public GameObject m_NextBuyImage;
        [Header("购买下一个需要的金币")]
        public Text m_NextTipGold;
        [Header("第一购买提示显示的提示文本")]
        public Text firstCcontentText;
        [Header("第一购买提示显示在按钮上需要的金币")]
        public Text m_firstBuyBtnText;
        public GameObject m_firstBuyBtnImage;

        /// <summary>
        /// Child panels found by name in Awake: tipPanel is the pager of bought tips, and
        /// firstBuyPanel is the offer shown when none is bought yet.
        /// </summary>
        private GameObject tipPanel;
        private GameObject firstBuyPanel;

        [Header("提示对应的文本")]
        public Text m_TipText;

        [Header("提示已完成")]
        public GameObject m_CompleteObj;

        public RectTransform m_FirstBuyRt;

        [Header("没有可购买的提示面板")]
        public GameObject m_NoTipPanel;

        /// <summary>
        /// Index of the page shown. OnBtnNextTouch may push it one past the end to request a
        /// purchase, and steps it back when nothing can be bought.
        /// </summary>
        private int nowIndex;
        private int infoCount;
        /// <summary>
        /// Bought tip IDs for m_MissionId as given by TipManager; EnterTip replaces it and
        /// purchases insert into it.
        /// </summary>
        private List<string> nowMisAreadyBuyTipIDs = new List<string>();

        /// <summary>
        /// Invoked at the end of Close, after the window object is deactivated.
        /// </summary>
        [HideInInspector]
        public System.Action m_CloseCall;

        #endregion
        /// <summary>
        /// Anchored position captured in Awake, raised by 50 units.
        /// </summary>
        private Vector2 initPos;

        private void Awake()
        {
            var rt = transform as RectTransform;
            initPos = rt.anchoredPosition;
            initPos.y += 50;
            // Requires children named TipsPanel and FirstBuyPanel; both start hidden until
            // ShowTyep chooses one.
            tipPanel = transform.Find("TipsPanel").gameObject;
            firstBuyPanel = transform.Find("FirstBuyPanel").gameObject;
            tipPanel.SetActive(false);
            firstBuyPanel.SetActive(false);
        }


        //初始化
        /// <summary>
        /// 放在OnDesktop里面，初始化数据
        /// </summary>
        public override void Init(WindowName Name)
        {
            base.Init(Name);
            

        }


        public override void Close()
        {
            base.Close();

            // Resets pager state so the next Open positions itself again through EnterTip.
            nowIndex = 0;
            infoCount = 0;
            nowMisAreadyBuyTipIDs.Clear();

            gameObject.SetActive(false);

            if (m_CloseCall != null)
                m_CloseCall();

        }

        /// <summary>
        /// Mission whose tips are shown; set in Open and passed to the per-mission TipManager
        /// queries.
        /// </summary>
        private int m_MissionId;

        /// <summary>
        /// 当前关卡的提示已经全部显示了
        /// </summary>
        /// <returns></returns>
        private bool IsNowMissionAreadyBuyTip()
        {
            // True when at least one tip of this mission is already bought, which decides between
            // the pager and the first-purchase panel.
            if (TipManager.Instance.GetMissionAreadyBuyTips(m_MissionId).Count <= 0)
            {
                return false;
            }
            return true;
        }


        private void ShowTyep()
        {
            m_NoTipPanel.SetActive(false);
            if (IsNowMissionAreadyBuyTip())
            {
                tipPanel.SetActive(true);
                firstBuyPanel.SetActive(false);

                EnterTip();
            }
            else
            {
                // No tip bought yet: offer the first tip IsCanBuy accepts, or show m_NoTipPanel
                // when there is none.
                var targetTip=EnterFisrtTip();
                if (targetTip == null)
                {
                    tipPanel.SetActive(false);
                    firstBuyPanel.SetActive(false);
                    m_NoTipPanel.SetActive(true);
                    return;
                }
                tipPanel.SetActive(false);
                firstBuyPanel.SetActive(true);
                string str = LanguageManager.GetText("105");
                // The price is written into the [consume] placeholder of text 105 and onto the buy
                // button. A price of 0 uses text New7 instead and hides the button's gold image.
                if (targetTip.Gold != 0)
                {

                    str = str.Replace("[consume]", targetTip.Gold.ToString());
                    firstCcontentText.text = str;

                    m_firstBuyBtnText.text = targetTip.Gold.ToString();
                    m_firstBuyBtnImage.SetActive(true);
                }
                else
                {
                    string word = LanguageManager.GetText("New7");
                    str = str.Replace("[consume]", word);

                    firstCcontentText.text = str;
                    m_firstBuyBtnText.text = word;
                    m_firstBuyBtnImage.SetActive(false);
                }



            }
        }

        /// <summary>
        /// 定位到最后解锁的一页
        /// </summary>
        private void EnterTip()
        {
            // Chooses the starting page and sets the previous and next buttons. It also shows the
            // next tip's price when CheckBuy finds one.
            m_NextBuyImage.SetActive(false);
            infoCount = 0;
            nowMisAreadyBuyTipIDs.Clear();
            nowMisAreadyBuyTipIDs = TipManager.Instance.GetMissionAreadyBuyTips(m_MissionId);


            if (nowMisAreadyBuyTipIDs.Count > 0)
            {
                // With a single bought tip, both branches below act the same: show it, then offer
                // the next purchase if any, or else hide next.
                if (nowMisAreadyBuyTipIDs.Count == 1)
                {
                    m_BtnPreImage.gameObject.SetActive(false);
                    m_BtnNextImage.gameObject.SetActive(true);

                    ShowLastImage();//直接跳转到最后一张图

                    if (IsCheckOk(nowMisAreadyBuyTipIDs[0]))
                    {
                        TipsInfo info = CheckBuy();
                        if (info != null)
                        {
                            m_NextBuyImage.SetActive(true);
                            m_NextTipGold.text = info.Gold.ToString();
                        }
                        else
                        {
                            m_BtnNextImage.gameObject.SetActive(false);
                            firstBuyPanel.SetActive(false);
                        }
                    }
                    else
                    {
                        TipsInfo info = CheckBuy();
                        if (info != null)
                        {
                            m_NextBuyImage.SetActive(true);
                            m_NextTipGold.text = info.Gold.ToString();
                        }
                        else
                        {
                            m_BtnNextImage.gameObject.SetActive(false);
                            firstBuyPanel.SetActive(false);
                        }
                    }

                }
                else
                {
                    m_BtnPreImage.gameObject.SetActive(false);

                    // Finds the first bought tip that IsCheckOk reports unsolved. For IDs A, B, C
                    // with only A solved, it shows B and sets isShowIndex to 1.
                    int isShowIndex = -1;
                    for (int i = 0; i < nowMisAreadyBuyTipIDs.Count; i++)
                    {
                        string nowID = nowMisAreadyBuyTipIDs[i];

                        if (!IsCheckOk(nowID))
                        {
                            ShowImageById(nowID);
                            isShowIndex = i;
                            break;
                        }
                    }
                    if (isShowIndex > -1)
                    {

                        // The unsolved tip is the last page: also offer the next buyable tip.
                        if (isShowIndex + 1 == nowMisAreadyBuyTipIDs.Count)
                        {
                            m_NextBuyImage.SetActive(false);
                            TipsInfo info = CheckBuy();
                            if (info != null)
                            {
                                m_NextBuyImage.SetActive(true);
                                m_NextTipGold.text = info.Gold.ToString();
                                m_BtnNextImage.gameObject.SetActive(true);
                            }
                            if (nowMisAreadyBuyTipIDs.Count == 1)
                                m_BtnPreImage.gameObject.SetActive(false);
                            else
                                m_BtnPreImage.gameObject.SetActive(true);

                            ShowLastImage();
                        }
                        else
                        {
                            // The first page hides the previous button; any later page shows it.
                            // Next stays available because more bought pages follow.
                            if (isShowIndex == 0)
                            {
                                m_BtnPreImage.gameObject.SetActive(false);

                                if (isShowIndex + 1 == nowMisAreadyBuyTipIDs.Count)
                                {
                                    TipsInfo info = CheckBuy();
                                    if (info != null)
                                    {
                                        m_NextBuyImage.SetActive(true);
                                        m_NextTipGold.text = info.Gold.ToString();
                                        m_BtnNextImage.gameObject.SetActive(true);
                                    }
                                    else
                                    {
                                        m_BtnNextImage.gameObject.SetActive(false);
                                        firstBuyPanel.SetActive(false);
                                    }
                                }
                            }
                            else
                                m_BtnPreImage.gameObject.SetActive(true);

                            m_BtnNextImage.gameObject.SetActive(true);
                        }

                    }
                    else
                    {
                        // Every bought tip is solved: open on the last page with previous enabled.
                        // Next stays enabled only when another tip can be bought.
                        ShowLastImage();

                        m_BtnPreImage.gameObject.SetActive(true);
                        TipsInfo info = CheckBuy();
                        m_BtnNextImage.gameObject.SetActive(true);
                        if (info != null)
                        {
                            m_NextBuyImage.SetActive(true);
                            m_NextTipGold.text = info.Gold.ToString();
                            m_BtnNextImage.gameObject.SetActive(true);
                        }
                        else
                        {
                            m_BtnNextImage.gameObject.SetActive(false);
                            firstBuyPanel.SetActive(false);
                        }
                    }
                }

                RefreshTotalGold();
            }
            else
            {
                // No bought tips remain for this mission, so the window closes.
                Close();
            }
        }

        private bool isShowLast(int index)
        {
            if (index + 1 == nowMisAreadyBuyTipIDs.Count)
            {
                return true;
            }
            return false;
        }


        public override void Open()
        {
            base.Open();
            // The current mission's enum value serves as the mission ID for TipManager.
            int misId = (int)MissionManager.Instance.m_NowMissionName;
            m_MissionId = misId;
            TipManager.Instance.ShortGameTips();

            ShowTyep();
            UpdateTotalGold();
            // The tip ID label is shown only in debug mode.
            if (GameDataManager.IsDubug)
                m_PicName.SetActive(true);
            else
                m_PicName.SetActive(false);

            // Reports each opening as a Get_tips analytics event.
            GameAnalysis.Umeng_Event("Get_tips");
        }

        private void UpdateTotalGold()
        {
        }


        /// <summary>
        /// 显示最后一张图
        /// </summary>

        public void ShowLastImage()
        {
            // Jumps to the last bought tip and sets the mask alpha to 100/255, about 0.39.
            nowIndex = nowMisAreadyBuyTipIDs.Count - 1;
            ShowImage(nowIndex);

            Color color = m_MaskImage.color;
            color.a = 100.0f / 255;
            m_MaskImage.color = color;
        }

        public void NowUnlockImage(string ID)
        {

            // Inserts a newly bought tip at nowIndex. When OnBtnNextTouch has moved nowIndex one
            // past the end, Insert appends at that index. For example, with 2 tips, nowIndex 2
            // puts the new ID at position 2, and that page is then shown.
            if (nowIndex > nowMisAreadyBuyTipIDs.Count)
            {
                nowMisAreadyBuyTipIDs.Add(ID.ToString());

                nowIndex = nowMisAreadyBuyTipIDs.Count - 1;
            }
            else
            {
                nowMisAreadyBuyTipIDs.Insert(nowIndex, ID.ToString());
            }

            ShowImage(nowIndex);

            // The list is non-empty after the insert, so the previous button becomes available.
            if (nowMisAreadyBuyTipIDs.Count > 0)
            {
                m_BtnPreImage.gameObject.SetActive(true);

            }

        }

        /// <summary>
        /// 通过index 显示 图片
        /// </summary>
        /// <param name="index"></param>
        private void ShowImage(int index)
        {
            // Out-of-range indexes, such as -1 or one past the end, are ignored and the current
            // page stays.
            if (nowMisAreadyBuyTipIDs.Count > 0 && index > -1 && index < nowMisAreadyBuyTipIDs.Count)
            {
                string ID = nowMisAreadyBuyTipIDs[index];
                TipsInfo info = TipManager.Instance.GetTipInfoByID(ID);
                var mis = MissionManager.Instance.m_NowMissionName;
                string assetbundle = AssetBundleNames.renrinex_textures.ToString();
                
                Sprite sprite = AssetBundleManager.Instance.LoadAssetStr<Sprite>(assetbundle, info.PicName);
                if (sprite != null)
                {
                    m_TipImage.sprite = sprite;
                    // Scales the image to 600 units wide while keeping its aspect; for example, a
                    // 300x450 sprite becomes 600x900.
                    float factor = 600f / sprite.textureRect.width;
                    m_TipImage.rectTransform.sizeDelta =
                                new Vector2(sprite.textureRect.width * factor, sprite.textureRect.height * factor);
                }
                else
                {

                    Debug.LogWarning("缺失提示图片: " + info.PicName);
                }

                m_PicName.text = info.ID;

                m_TipText.text = TipManager.Instance.GetTipWord(info.ID);

                // Called for its side effect: when the tip's conditions are met, it marks the
                // bought tip complete, which the check below then shows.
                IsCheckOk(info.ID);
                if (TipManager.Instance.GetAlreadyBuyTip(info.ID).IsComplete)
                {
                    m_CompleteObj.SetActive(true);
                }
                else
                {
                    m_CompleteObj.SetActive(false);
                }
            }
        }

        private void ShowImageById(string id)
        {
            // Sets nowIndex to the first matching position; an ID that is not in the list leaves
            // the page and index unchanged.
            for (int i = 0; i < nowMisAreadyBuyTipIDs.Count; i++)
            {
                if (nowMisAreadyBuyTipIDs[i].Equals(id.ToString()))
                {
                    ShowImage(i);
                    nowIndex = i;
                    break;
                }
            }
        }




        //按钮

        public void OnBtnPreTouch()
        {
            SoundManager.Instance.PlayButtonEffect();

            // Index 0 hides this button, so stepping back stops at the first page.
            nowIndex--;
            if (nowIndex >= 0)
            {
                m_BtnNextImage.gameObject.SetActive(true);
                ShowImage(nowIndex);
                if (nowIndex == 0)
                {
                    m_BtnPreImage.gameObject.SetActive(false);
                }
                // The next-price badge belongs to the last page, so moving back hides it.
                m_NextBuyImage.SetActive(false);
            }


        }
        /// <summary>
        /// 下一个按钮
        /// </summary>
        public void OnBtnNextTouch()
        {
            SoundManager.Instance.PlayButtonEffect();

            // Moving past the last page turns this press into a purchase of the next buyable tip.
            nowIndex++;

            //显示上一个按钮
            if (nowMisAreadyBuyTipIDs.Count > 1)
            {
                m_BtnPreImage.gameObject.SetActive(true);
            }

            bool showOk = false;
            if (nowIndex < nowMisAreadyBuyTipIDs.Count)
            {
                ShowImage(nowIndex);
                showOk = true;
            }

            if (showOk)
            {
                // On reaching the last page, show the next tip's price if one can be bought;
                // otherwise hide next.
                if (nowIndex + 1 >= nowMisAreadyBuyTipIDs.Count)
                {
                    TipsInfo info = CheckBuy();
                    if (info != null)
                    {
                        m_NextBuyImage.SetActive(true);
                        m_NextTipGold.text = info.Gold.ToString();
                        m_BtnNextImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_NextBuyImage.SetActive(false);
                        m_BtnNextImage.gameObject.SetActive(false);
                    }
                }
                else
                {
                    Debug.Log("===========OnBtnNextTouch===========1");
                }
            }
            else
            {
                TipsInfo info = CheckBuy();
                if (info != null)
                {
                    // Not enough gold opens the gold-not-enough prompt and closes this window
                    // without buying.
                    if(GameDataManager.Gold < info.Gold)
                    {
                        Window_CW.OpenWindow().ShowGoldNotEnough();
                        Close();
                        return;
                    }
                    // Deducts the price, logs the purchase, unlocks the tip through TipManager and
                    // inserts it as the shown page.
                    int todoTime = info.Gold;
                    GameDataManager.Gold -= todoTime;
                    OnTipBuyAnalysis(info.ID, todoTime);
                    SaveTipData(info.ID);
                    NowUnlockImage(info.ID);

                    RefreshTotalGold();

                    // Queried again after unlocking, since CheckBuy skips unlocked tips and now
                    // finds the following one.
                    var tmp = CheckBuy();
                    if (tmp != null)
                    {
                        m_NextBuyImage.SetActive(true);
                        m_NextTipGold.text = tmp.Gold.ToString();
                        m_BtnNextImage.gameObject.SetActive(true);
                    }
                    else
                    {
                        m_NextBuyImage.SetActive(false);
                        m_BtnNextImage.gameObject.SetActive(false);
                        m_NextTipGold.text = "";
                    }
                }
                else
                {
                    // Nothing left to buy: step back to the last page and hide next.
                    nowIndex--;
                    m_BtnNextImage.gameObject.SetActive(false);
                    m_NextBuyImage.SetActive(false);
                    firstBuyPanel.SetActive(false);
                    m_BtnPreImage.gameObject.SetActive(true);
                }
            }
        }



        /// <summary>
        /// Returns the first tip of the mission, in TipManager's order, that IsCanBuy accepts and
        /// that is not yet unlocked, or null when there is none.
        /// </summary>
        private TipsInfo CheckBuy()
        {
            TipsInfo info = null;
            var allInfo = TipManager.Instance.GetNowMissionAllTipsInfo(m_MissionId);
            if (allInfo != null)
            {
                for (int i = 0; i < allInfo.Count; i++)
                {
                    if (IsCanBuy(allInfo[i].ID) && !TipManager.Instance.IsUnLock(allInfo[i].ID))
                    {
                        info = allInfo[i];
                        break;
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// 根据提示ID条件是否满足
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        private bool IsCheckOk(string id)
        {
            // Returns true when every comma-separated condition passes DataMgr.IsDo, or when the
            // bought tip is already marked complete. Passing conditions also set IsComplete.
            // Unknown IDs give false.
            TipsInfo info = TipManager.Instance.GetTipInfoByID(id);

            if (info != null)
            {

                
                // Every condition is checked with no early exit; a single failure gives false
                // unless IsComplete was already set.
                string[] conditions = info.Condition.Split(',');
                bool checkIsOk = true;
                for (int i = 0; i < conditions.Length; i++)
                {
                    if (!DataMgr.IsDo(conditions[i]))
                    {
                        checkIsOk = false;
                    }
                }
                var tip = TipManager.Instance.GetAlreadyBuyTip(id);
                if (checkIsOk && tip != null)
                {
                    tip.IsComplete = true;
                }
                if (tip != null && tip.IsComplete)
                {
                    checkIsOk = true;
                }

                return checkIsOk;
            }
            return false;
        }


        /// <summary>
        /// A tip is buyable while at least one of its conditions is empty or not done. For example,
        /// conditions a,b with only a done give true.
        /// </summary>
        private bool IsCanBuy(string ID)
        {
            bool CanBuy = true;
            string[] conditions = TipManager.Instance.GetTipInfoByID(ID).Condition.Split(',');
            bool checkIsOk = false;
            for (int i = 0; i < conditions.Length; i++)
            {
                if (string.IsNullOrEmpty(conditions[i]) || !DataMgr.IsDo(conditions[i]))
                {
                    checkIsOk = true;
                    break;
                }
            }

            // A tip still marked buyable is withdrawn when it appears in the CloseTips list of an
            // m_NeedSkipTip entry whose own tip conditions are all done.
            if (checkIsOk)
            {
                var needData = TipManager.Instance.m_NeedSkipTip;
                for (int i = 0; i < needData.needSkipTip.Count; i++)
                {
                    var closeTips = needData.needSkipTip[i].CloseTips;
                    if (!string.IsNullOrEmpty(closeTips))
                    {
                        foreach (var item in closeTips.Split(','))
                        {
                            if (item == ID)
                            {
                                var otherId = needData.needSkipTip[i].ID;
                                string[] tmpConditions = TipManager.Instance.GetTipInfoByID(otherId).Condition.Split(',');
                                bool tmpOk = true;
                                for (int j = 0; j < tmpConditions.Length; j++)
                                {
                                    if (!DataMgr.IsDo(tmpConditions[j]))
                                    {
                                        tmpOk = false;
                                        break;
                                    }
                                }
                                if (tmpOk)
                                {
                                    checkIsOk = false;
                                }
                            }
                        }
                    }
                }
            }

            if (!checkIsOk)
            {
                CanBuy = false;
            }
            return CanBuy;
        }


        /// <summary>
        /// Unlocking is stored through the static TipManager.AddUnLockTip.
        /// </summary>
        private void SaveTipData(string ID)
        {
            TipManager.AddUnLockTip(ID);
        }



        /// <summary>
        /// 刷新下面的文本中的数值
        /// </summary>
        private void RefreshTotalGold()
        {
            UpdateTotalGold();
        }


        /// <summary>
        /// 转到商店
        /// </summary>
        public void Btn_GoStore()
        {
            SoundManager.Instance.PlayButtonEffect();


            // Opens the store window and closes this one.
            WindowManager.Instance.OpenWindow<Window_Store>(WindowName.Window_Store);
            Close();

        }

        /// <summary>
        /// 关闭第一次
        /// </summary>
        public void Btn_FirstPanelClose()
        {
            SoundManager.Instance.PlayButtonEffect();

            Close();
        }


        /// <summary>
        /// 购买第一次的提示
        /// </summary>
        public void Btn_FirstPanelBuyTip()
        {
            OnBtnBuyPuzzles();
        }

        /// <summary>
        /// 获取当前关卡第一个可购买的提示
        /// </summary>
        private TipsInfo EnterFisrtTip()
        {
            // Unlike CheckBuy, this does not filter on IsUnLock, so it returns the first tip
            // IsCanBuy accepts.
            TipsInfo info = null;
            var allInfo = TipManager.Instance.GetNowMissionAllTipsInfo(m_MissionId);
            if (allInfo != null)
            {
                for (int i = 0; i < allInfo.Count; i++)
                {
                    if (IsCanBuy(allInfo[i].ID))
                    {
                        info = allInfo[i];
                        break;
                    }
                }
            }
            return info;
        }


        private void OnTipBuyAnalysis(string tipsID, int priceInVirtualCurrency)
        {

            //购买次数
            GameAnalysis.OnPurchase("购买提示:" + tipsID, 1, priceInVirtualCurrency);
        }


        public void OnBtnBuyPuzzles()
        {

            // Buys the tip from EnterFisrtTip. On success, ShowTyep runs again to pick the panel
            // for the new state.
            TipsInfo info = EnterFisrtTip();
            if (info != null)
            {
                int todoTime = info.Gold;
                if (GameDataManager.Gold >= todoTime)
                {
                    GameDataManager.Gold -= todoTime;
                    SaveTipData(info.ID);
                    OnTipBuyAnalysis(info.ID, todoTime);

                    
                    ShowTyep();
                    RefreshTotalGold();
                }
                else
                {
                    // Short of gold: open the gold prompt through WindowManager and close this
                    // window.
                    WindowManager.Instance.OpenWindow<Window_CW>(WindowName.Window_CW).ShowGoldNotEnough();
                    Close();
                }
            }

        }
        #region 静态打开关闭窗口

        /// <summary>
        /// Static helpers that open or fetch this window through WindowManager.
        /// </summary>
        public static Window_AlreadyBuyTip OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
        }

        public static Window_AlreadyBuyTip GetWindow()
        {
            return WindowManager.Instance.GetWindow<Window_AlreadyBuyTip>(WindowName.Window_AlreadyBuyTip);
        }

        #endregion

    }

}
