/*
 * Runs a branching dialogue. A paragraph ID is looked up in GameDataManager.m_ChatParagraphDic,
 * and each of its ChatIDS lines is typed out, one per click, with the speaker's name and portrait
 * prefab. After the last line, the paragraph's OverChoose entries become answer buttons, when it
 * has any. Btn_Answer either chains into another paragraph through StartChat or ends the dialogue.
 * CloseChat ends a dialogue: it applies item strings, shows the achievement, saves the queued
 * paragraph and answer IDs through DataMgr.SaveDo when m_IsSave is set, and calls the completion
 * callbacks. Callers pass either an Action<ChatEndItem> (StartChat/StartChat1) or a plain Action
 * (StartChat1 static/StartChat2). Both go into fields that CloseChat reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

namespace RENRINEX
{
    public class Window_Chat : WindowBase
    {
        // 蒙板图片
        public Image m_MaskImage;
        // 头像图片.
        public Image m_LeftImage;
        // 姓名.
        public Text m_ChNameText;
        // 内容
        public Text m_ContentText;
        // 光标
        public RectTransform m_CursorTrans;
        // 姓名底图
        public RectTransform m_ChNameBgTrans;
        // 答案
        public GameObject m_AnswerObj;
        // 按扭.
        public GameObject[] m_AnswerBtns;
        // 文本.
        public Text[] m_AnswerTexts;

        // 左上角提示.
        public Text m_LeftTopText;

        // 立绘挂载点
        public Transform m_RoleParent;

        public Canvas m_ChatTopCanvas;

        //打字速度.
        private float m_PerWordSpeed = 0.05f;
        // 默认蒙版.
        private Sprite m_DefaultMaskSprite;
        // 对应的段落ID
        private string m_ParagraphId;
        // 所有文本ID.
        private string[] m_TextsId;
        // 当前正在显示的下标.
        private int m_NowIndex;
        // 是否正在打字.
        private bool m_IsTypeWord = false;
        // 是否开始.
        private bool m_IsBegin = false;
        //是否保存记录.
        private bool m_IsSave = false;
        // 上一次头像显示位置.
        private int m_LastSide;
        // 开始窗口回调方法.
        private static Action<ChatEndItem> m_FinishedCallBack;
        /// <summary>
        /// Plain completion callback from StartChat2. CloseChat takes it and clears it before
        /// calling it, so it runs at most once per dialogue.
        /// </summary>
        private static Action m_FinishedCallBack2;
        // 本次对话项数据.
        private ChatDataItem m_ChatDataItem;
        //结束返回.
        private ChatEndItem chatEndItem;
        //保存的记录.
        private List<string> m_SaveChatIDs;

        /// <summary>
        /// Portrait instance for the current speaker. Close and CloseChat hide it without
        /// destroying it.
        /// </summary>
        private GameObject nowRoleGo;
        /// <summary>
        /// Role ID of the portrait loaded last. When the next line has the same role, the existing
        /// portrait is reused instead of loaded again.
        /// </summary>
        private string nowChID = "";
        /// <summary>
        /// False while a dialogue is running. Together with m_ParagraphId, it lets a repeated start
        /// of the same paragraph return early.
        /// </summary>
        private bool isClose = true;

        public override void Init(WindowName Name)
        {
            base.Init(Name);

            // Builds the cursor bounce once: it moves to y = -50 in 0.5 s and loops forever back
            // and forth. It is created paused and not auto-killed, so DelayStart can resume it
            // with DOPlayForward and CloseChat can pause it.
            m_CursorTrans.DOAnchorPosY(-50, 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).SetAutoKill(false).Pause();
            m_DefaultMaskSprite = m_MaskImage.sprite;
            m_SaveChatIDs = new List<string>();
            chatEndItem = new ChatEndItem();
        }

        public override void Open()
        {
            base.Open();
        }

        #region  对话操作
        /// <summary>
        /// 开始对话.
        /// </summary>
        /// <param name="ParagraphId">段落ID.</param>
        /// <param name="FinishedCallBack">当段落结束时执行委托.</param>
        /// <param name="IsSave">是否保存，默认保存.</param>
        public static Window_Chat StartChat(string ParagraphId, Action<ChatEndItem> FinishedCallBack = null, bool IsSave = true)
        {
            // Reuses the window if it is already open, otherwise opens it, then starts the
            // paragraph on that instance.
            if(GetWindow() != null && GetWindow().IsOpen)
            {
                return GetWindow().StartChat1(ParagraphId, FinishedCallBack, IsSave);
            }
            return OpenWindow().StartChat1(ParagraphId, FinishedCallBack, IsSave);
        }

        /// <summary>
        /// 开始对话.
        /// </summary>
        /// <param name="ParagraphId">段落ID.</param>
        /// <param name="FinishedCallBack">当段落结束时执行委托.</param>
        /// <param name="IsSave">是否保存，默认保存.</param>
        public static Window_Chat StartChat1(string ParagraphId, Action FinishedCallBack = null, bool IsSave = true)
        {
            if (GetWindow() != null && GetWindow().IsOpen)
            {
                return GetWindow().StartChat2(ParagraphId, FinishedCallBack, IsSave);
            }
            return OpenWindow().StartChat2(ParagraphId, FinishedCallBack, IsSave);
        }

        public Window_Chat StartChat2(string ParagraphId, Action FinishedCallBack = null, bool IsSave = true)
        {
            // Asking for the paragraph already running returns the live window and does not reset
            // the index.
            if(!isClose && ParagraphId == m_ParagraphId)
            {
                return this;
            }
            isClose = false;
            // Clears both callback fields, so this start replaces any callbacks left from an
            // earlier dialogue.
            m_FinishedCallBack = null;
            m_FinishedCallBack2 = null;
            Debug.Log("--------=====对话ID=====---------------:" + ParagraphId);

            m_TextsId = null;
            m_ContentText.text = string.Empty;
            if (GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out m_ChatDataItem))
            {
                m_TextsId = m_ChatDataItem.ChatIDS;
            }

            // An unknown ID or an empty line list shows an on-screen message, calls the callback
            // at once, closes the window and returns null. Callers must allow for the null.
            if (m_TextsId == null || m_TextsId.Length == 0)
            {
                Debug.LogWarning("=====没有对话ID=====:" + ParagraphId);
                UIRoot.Instance.ShowTopID("没有对话_ID:" + ParagraphId);
                if (FinishedCallBack != null)
                {
                    chatEndItem.Clear();
                    chatEndItem.ChatId = m_ParagraphId;
                    FinishedCallBack();
                }
                Close();
                return null;
            }

            m_FinishedCallBack2 = FinishedCallBack;
            m_ParagraphId = ParagraphId;
            m_IsSave = IsSave;
            m_NowIndex = 0;

            // The first line waits for DelayStart, one frame later.
            StartCoroutine(DelayStart());
            return this;
        }

        /// <summary>
        /// 开始对话.
        /// </summary>
        /// <param name="ParagraphId">段落ID.</param>
        /// <param name="FinishedCallBack">当段落结束时执行委托.</param>
        /// <param name="IsSave">是否保存，默认保存.</param>
        public Window_Chat StartChat1(string ParagraphId, Action<ChatEndItem> FinishedCallBack = null, bool IsSave = true)
        {
            if (!isClose && ParagraphId == m_ParagraphId)
            {
                return this;
            }
            isClose = false;
            // Clears the static callback before SetFinishCallBack stores the new one. When
            // Btn_Answer chains by passing m_FinishedCallBack back in, the same callbacks carry
            // over to the next paragraph.
            m_FinishedCallBack = null;
            Debug.Log("--------=====对话ID=====---------------:" + ParagraphId);

            m_TextsId = null;
            if (GameDataManager.m_ChatParagraphDic.TryGetValue(ParagraphId, out m_ChatDataItem))
            {
                m_TextsId = m_ChatDataItem.ChatIDS;
            }

            // Unlike StartChat2, this path shows no on-screen message when a paragraph has no
            // lines.
            if (m_TextsId == null || m_TextsId.Length == 0)
            {
                Debug.LogWarning("=====没有对话ID=====:" + ParagraphId);
                if (FinishedCallBack != null)
                {
                    chatEndItem.Clear();
                    chatEndItem.ChatId = m_ParagraphId;
                    FinishedCallBack(chatEndItem);
                }
                Close();
                return null;
            }

            SetFinishCallBack(FinishedCallBack);
            m_ParagraphId = ParagraphId;
            m_IsSave = IsSave;
            m_NowIndex = 0;

            StartCoroutine(DelayStart());
            return this;
        }

        /// <summary>
        /// 叠加对话完成后的回调方法.
        /// </summary>
        private void SetFinishCallBack(Action<ChatEndItem> FinishedCallBack)
        {
            // Assigns the callback when the field is empty, otherwise adds it to the multicast
            // delegate.
            if (m_FinishedCallBack == null)
            {
                m_FinishedCallBack = FinishedCallBack;
            }
            else
            {
                m_FinishedCallBack += FinishedCallBack;
            }
        }
        #endregion

        #region  私有方法
        /// <summary>
        /// 设置文本.
        /// </summary>
        private void SetContentText()
        {
            // m_NowIndex is the next line to show. It is incremented once the typing starts.
            string sonChatID = m_TextsId[m_NowIndex];
            Debug.Log("=====对话子ID=====:" + sonChatID);
            string roleId = null;
            GameDataManager.m_ChatManDic.TryGetValue(sonChatID, out roleId);
            string roleName = "";
            // The speaker name shows only for a role ID that exists, is not "0" and is longer than
            // two characters.
            if (roleId != null && !roleId.Equals("0") && roleId.Length > 2)
            {
                roleName = LanguageManager.GetText(GameDataManager.Instance.GetRoleNameByID(roleId));
            }
            string content = LanguageManager.GetText(sonChatID);
            // A new role removes every child under m_RoleParent. It then loads the prefab with the
            // role ID as the asset name and places it at the origin, scaled by 96.8. When the role
            // matches, the earlier portrait is shown again, because Close may have hidden it.
            if (nowChID != roleId)
            {
                m_RoleParent.RemoveAllChild();
                nowRoleGo = null;
                if (!string.IsNullOrEmpty(roleId))
                {
                    GameObject rolePrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.renrinex_prefabs, roleId);
                    if (rolePrefab != null)
                    {
                        rolePrefab = GameObject.Instantiate(rolePrefab);
                        rolePrefab.transform.parent = m_RoleParent;
                        rolePrefab.transform.localPosition = Vector3.zero;
                        rolePrefab.transform.localScale = Vector3.one * 96.8f;
                        nowRoleGo = rolePrefab;
                    }
                    nowChID = roleId;
                }
                nowChID = roleId;
            }
            else
            {
                nowRoleGo?.SetActive(true);
            }

            //开始打字
            m_ChNameText.text = roleName;
            m_ContentText.text = string.Empty;
            // Typing takes 0.05 s per character, so a 40-character line takes 2 s. OnComplete
            // clears m_IsTypeWord so the next click can move on.
            m_ContentText.DOText(content, m_PerWordSpeed * content.Length).OnComplete(() => m_IsTypeWord = false);

            m_IsTypeWord = true;
            ++m_NowIndex;
        }

        /// <summary>
        /// 关闭当前窗口.
        /// </summary>
        public override void Close()
        {
            // Setting isClose lets the same paragraph be started again after closing.
            isClose = true;
            m_ContentText.text = String.Empty;
            nowRoleGo?.SetActive(false);
            base.Close();
        }

        /// <summary>
        /// 关闭聊天窗口.
        /// </summary>
        /// <param name="endItem"></param>
        private void CloseChat(ChatEndItem endItem = null)
        {
            // Queues the paragraph for saving. Close runs before the rewards and callbacks, so any
            // callback that starts a new chat begins from a closed window.
            m_SaveChatIDs.Add(m_ParagraphId);
            m_IsBegin = false;
            m_CursorTrans.DOPause();
            nowRoleGo?.SetActive(false);
            m_ChNameBgTrans.DOKill();
            Close();
            ChatDataItem chatDataItem;
            GameDataManager.m_ChatParagraphDic.TryGetValue(m_ParagraphId, out chatDataItem);
            // The end item string is applied only when it is longer than two characters, the
            // two-character prefix plus an ID.
            if (!ExtendClass.IsNull(chatDataItem.EndGetSetBagItem) && chatDataItem.EndGetSetBagItem.Length > 2)
            {
                GetSetItem(chatDataItem.EndGetSetBagItem);
            }
            if (!string.IsNullOrEmpty(chatDataItem.AchievementID))
            {
                AchievementMgr.Instance.ShowAchievement(chatDataItem.AchievementID);
            }
            // The queued IDs are written and cleared only when m_IsSave is set. Otherwise they
            // stay queued until a later dialogue that saves reaches this point.
            if (m_IsSave)
            {
                for (int i = 0; i < m_SaveChatIDs.Count; i++)
                {
                    DataMgr.SaveDo(m_SaveChatIDs[i]);
                }
                m_SaveChatIDs.Clear();
            }

            Action action = m_FinishedCallBack2;
            m_FinishedCallBack2 = null;
            if (m_FinishedCallBack != null)
            {
                // An endItem from Btn_Answer keeps its answer IDs. Otherwise the shared
                // chatEndItem is reset to the paragraph ID. Both are marked IsLast.
                if(endItem!=null)
                {
                    endItem.IsLast = true;
                    m_FinishedCallBack(endItem);
                }
                else
                {
                    chatEndItem.Clear();
                    chatEndItem.IsLast = true;
                    chatEndItem.ChatId = m_ParagraphId;
                    m_FinishedCallBack(chatEndItem);
                }
            }
            if (action != null)
            {
                action();
            }
        }
        #endregion

        #region  按扭回调方法
        /// <summary>
        /// 点击内容.
        /// </summary>
        public void Btn_ContentClick()
        {
            // Clicks are ignored until DelayStart has shown the first line.
            if(!m_IsBegin)
            {
                return;
            }

            if (m_IsTypeWord)
            {
                // A click during typing only finishes the tween. DOComplete fills in the whole
                // text and fires OnComplete.
                m_ContentText.DOComplete();
                return;
            }
            else
            {
                // After the last line, the dialogue goes to the choices when the paragraph has
                // any, or else it closes.
                if (m_NowIndex >= m_TextsId.Length)
                {
                    if (CanShowAnswer())
                    {
                        ChatDataItem chatDataItem;
                        GameDataManager.m_ChatParagraphDic.TryGetValue(m_ParagraphId, out chatDataItem);
                        if (!string.IsNullOrEmpty(chatDataItem.AchievementID))
                        {
                            AchievementMgr.Instance.ShowAchievement(chatDataItem.AchievementID);
                        }
                        ShowAnswerBtns();
                    }
                    else
                    {
                        CloseChat();
                    }
                }
                else
                {
                    SetContentText();
                }
            }
            // Reached by every click except the early returns for not-begun and finish-typing.
            SoundManager.Instance.PlayButtonEffect();
        }
        IEnumerator DelayStart()
        {
            m_ChatTopCanvas.enabled = true;
            m_CursorTrans.DOPlayForward();
            // Yielding a non-null value in a Unity coroutine waits one frame. m_IsBegin is set
            // only after the first line has started.
            yield return 1;
            SetContentText();
            m_IsBegin = true;
        }

        private void GetSetItem(string getsetStr)
        {
            // Entries are separated by ';' and each starts with a two-character prefix. "S_"
            // deletes the item and "G_" gives it, so "G_key;S_note" gives "key" and removes
            // "note". Other prefixes are skipped. Each entry must be at least two characters long
            // for Substring.
            string[] getsets = getsetStr.Split(new char[] { ';' });
            for (int i = 0; i < getsets.Length; i++)
            {
                string itemId = getsets[i].Substring(2, getsets[i].Length - 2);
                string gstype = getsets[i].Substring(0, 2);
                if (gstype == "S_")
                {
                    Window_Bag.OpenWindow().DeleteItem(itemId);
                }
                else if (gstype == "G_")
                {
                    Window_Bag.OpenWindow().GetItem(GameDataManager.GetItemInfo(itemId));
                }
            }
        }

        /// <summary>
        /// 回答.
        /// </summary>
        public void Btn_Answer(int index)
        {
            SoundManager.Instance.PlayButtonEffect();
            // Each OverChoose entry has the form "answerKey:nextParagraphId". For example,
            // "A12:P30" chains into P30, while "A12:0" ends the dialogue.
            string[] answerAndIDs = m_ChatDataItem.OverChoose[index].Split(new char[] { ':' });
            string getSetItemStr = "";
            // When ChooseGetSetItem is not empty, it is indexed in step with OverChoose.
            if(m_ChatDataItem.ChooseGetSetItem.Length > 0)
            {
                getSetItemStr = m_ChatDataItem.ChooseGetSetItem[index];
            }

            // The top-left tip shows only when ChooseLeftTipText has an entry for this index.
            if (m_ChatDataItem.ChooseLeftTipText.Length > index)
            {
                string tipStr = m_ChatDataItem.ChooseLeftTipText[index];
                Extension.SetText(m_LeftTopText, tipStr);
                ExtendClass.SetActive(m_LeftTopText, true);
            }
            string endGetSetStr = m_ChatDataItem.EndGetSetBagItem;
            // The paragraph and the chosen answer ID are both queued for DataMgr.SaveDo.
            m_SaveChatIDs.Add(m_ParagraphId);
            m_SaveChatIDs.Add(answerAndIDs[0]);
            // Only in the chaining branch are the choice's item string and the paragraph's end
            // string applied here. Callbacks then get a ChatEndItem with IsLast false.
            if (answerAndIDs[1] != "0")
            {
                if(getSetItemStr.Length > 2)
                {
                    GetSetItem(getSetItemStr);
                }
                if(!ExtendClass.IsNull(endGetSetStr) && endGetSetStr.Length > 2)
                {
                    GetSetItem(endGetSetStr);
                }
                if (m_FinishedCallBack != null)
                {
                    chatEndItem.Clear();
                    chatEndItem.ChatId = m_ParagraphId;
                    chatEndItem.AnswerID = answerAndIDs[0];
                    chatEndItem.AnswerChatID = answerAndIDs[1];
                    m_FinishedCallBack(chatEndItem);
                }
                // Clearing m_ParagraphId stops the same-paragraph check in StartChat1 from
                // matching, so an answer that leads back to the same paragraph starts it again.
                m_ParagraphId = "";
                StartChat(answerAndIDs[1], m_FinishedCallBack, m_IsSave);
                m_AnswerObj.SetActive(false);
                answerMask.SetActive(false);
            }
            else
            {
                m_AnswerObj.SetActive(false);
                answerMask.SetActive(false);

                chatEndItem.Clear();
                chatEndItem.ChatId = m_ParagraphId;
                chatEndItem.AnswerID = answerAndIDs[0];
                chatEndItem.AnswerChatID = answerAndIDs[1];
                CloseChat(chatEndItem);
            }
        }

        /// <summary>
        /// Shown and hidden together with the answer panel.
        /// </summary>
        public GameObject answerMask;

        /// <summary>
        /// 显示回答栏.
        /// </summary>
        private void ShowAnswerBtns()
        {
            ChatDataItem chatDataItem;
            GameDataManager.m_ChatParagraphDic.TryGetValue(m_ParagraphId, out chatDataItem);
            // CanShowAnswer has already set m_ChatDataItem to this same item, so in practice a
            // panel that is already active stops a rebuild on repeated clicks.
            if (m_ChatDataItem == chatDataItem && m_AnswerObj.activeInHierarchy)
            {
                return;
            }
            m_ChatDataItem = chatDataItem;

            if(chatDataItem == null || chatDataItem.OverChoose == null || chatDataItem.OverChoose.Length == 0)
            {
                return;
            }

            m_AnswerObj.SetActive(true);
            answerMask.SetActive(true);
            // Hides every button, then enables one per OverChoose entry. m_AnswerBtns and
            // m_AnswerTexts need at least as many entries as there are choices.
            for(int i=0; i<m_AnswerBtns.Length; ++i)
            {
                m_AnswerBtns[i].SetActive(false);
            }
            for(int i=0; i<chatDataItem.OverChoose.Length; i++)
            {
                string text = LanguageManager.GetText(chatDataItem.OverChoose[i].Split(new char[] { ':' })[0]);
                m_AnswerTexts[i].text = text;
                m_AnswerBtns[i].SetActive(true);
                // Hides any tip left from an earlier choice while the new choices are shown.
                ExtendClass.SetActive(m_LeftTopText, false);
            }
        }

        public Text m_DebugChatIDTxt;

        /// <summary>
        /// Besides the check, this refreshes m_ChatDataItem, which Btn_Answer later reads.
        /// </summary>
        private bool CanShowAnswer()
        {
            ChatDataItem chatDataItem;
            GameDataManager.m_ChatParagraphDic.TryGetValue(m_ParagraphId, out chatDataItem);
            m_ChatDataItem = chatDataItem;
            if (chatDataItem == null || chatDataItem.OverChoose == null || chatDataItem.OverChoose.Length == 0)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region  开始/获取/关闭 窗口
        /// <summary>
        /// 获取窗口.
        /// </summary>
        /// <returns></returns>
        public static Window_Chat GetWindow()
        {
            return WindowManager.Instance.GetWindow<Window_Chat>(WindowName.Window_Chat);
        }
        /// <summary>
        /// 开启窗口.
        /// </summary>
        public static Window_Chat OpenWindow()
        {
            return WindowManager.Instance.OpenWindow<Window_Chat>(WindowName.Window_Chat);
        }
        #endregion

        /// <summary>
        /// 可以对话.
        /// </summary>
        public static Window_Chat CanStart(string ParagraphId, Action<ChatEndItem> FinishedCallBack = null, bool IsSave = true)
        {
            // Starts the paragraph only when DataMgr.IsDo reports false for its ID, and returns
            // null otherwise.
            if (!DataMgr.IsDo(ParagraphId))
            {
                return StartChat(ParagraphId, FinishedCallBack, IsSave);
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Result handed to the completion callbacks. The window reuses one instance, so a callback
    /// that keeps a reference sees later changes. Clear returns this so a reset can be chained.
    /// </summary>
    public class ChatEndItem
    {
        public string ChatId = "";
        public string AnswerID = "";
        public string AnswerChatID = "";
        public bool IsLast = false;

        public ChatEndItem Clear()
        {
            ChatId = "";
            AnswerID = "";
            AnswerChatID = "";
            IsLast = false;
            return this;
        }
    }
}
