/*
 * Opens a letter-code lock from typed input. Key buttons call the string overload of
 * Btn_TriggerClick to append text, up to m_maxKey characters, shown in m_ContentText. The lock
 * opens as soon as the input equals m_Key, ignoring case. Btn_Delete removes the last character
 * and Btn_Clear empties the input; a solved lock shows m_Key on restore.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace RENRINEX
{
    /// <summary>
    /// 英文密码锁解锁
    /// </summary>
    public class LockEnglishWordBase : LockBase
    {
        //密码的最大位数
        public int m_maxKey = 4;

        #region 点击的数据

        public Text m_ContentText;  //显示文本的Text
        public string m_Key = string.Empty; //正确的key
        public string m_CorrectKeys;   //击打的内容

        #endregion

        /// <summary>
        /// 开启初始化
        /// </summary>
        protected override void OpenInit()
        {
            m_CorrectKeys = m_Key;
            m_ContentText.text = m_CorrectKeys;
            base.OpenInit();
        }


        /// <summary>
        /// 点击打字
        /// </summary>
        /// <param name="key"></param>
        public virtual void Btn_TriggerClick(string key)
        {
            // The length is checked before appending, so with single-letter keys and the default
            // limit of 4, input stops at four characters.
            if (m_CorrectKeys.Length < m_maxKey)
            {
                //增加输入
                m_CorrectKeys += key;
                //更新显示
                m_ContentText.text = m_CorrectKeys;
                //判断是否解锁
                if (m_Key.ToLower().Equals(m_CorrectKeys.ToLower()))
                {
                    LockOpen();
                }
            }
        }

        /// <summary>
        /// 单个清除
        /// </summary>
        public void Btn_Delete()
        {
            if (m_CorrectKeys.Length >= 1)
            {
                m_CorrectKeys = m_CorrectKeys.Remove(m_CorrectKeys.Length - 1);
                //更新显示
                m_ContentText.text = m_CorrectKeys;
            }
        }

        /// <summary>
        /// 全部清除
        /// </summary>
        public virtual void Btn_Clear()
        {
            m_ContentText.text = m_CorrectKeys = string.Empty;
        }

        //保存打开文档
        public void SaveOpenPaper()
        {
            // Marks a fixed key that does not depend on m_OpreationName, so every instance writes
            // the same flag.
            DataMgr.SaveDo("SOpenPaper");
        }
    }
}
