/*
 * A lazily created, process-wide message hub keyed by the NotificationName enum's text.
 * addObserver appends a target and action pair, so registering the same pair twice makes it run
 * twice. RemoveObserver strips every pair for one target under all names. DoNotificationCenter
 * calls the actions for one name in registration order, passing args through and skipping pairs
 * whose target is null.
 */
using System;
using System.Collections.Generic;
namespace RENRINEX
{
    public class NotificationCenter
    {

        private static NotificationCenter m_Instance;
        public static NotificationCenter Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new NotificationCenter();
                }
                return m_Instance;
            }
        }
        /// <summary>
        /// Keys are enum names from ToString(), so two enum members that share a name would share
        /// one list.
        /// </summary>
        Dictionary<string, List<NotCenterStruct>> notifyDic = new Dictionary<string, List<NotCenterStruct>>();// 通知字典

        /*--------------注册通知------------*/
        public void addObserver(Action<Object> action, Object regTaget, NotificationName enumName)
        {
            string name = enumName.ToString();
            NotCenterStruct removeTaget;
            removeTaget.regTaget = regTaget;
            removeTaget.action = action;

            if (notifyDic.ContainsKey(name))
            {
                notifyDic[name].Add(removeTaget);
            }
            else
            {
                List<NotCenterStruct> active = new List<NotCenterStruct>();
                active.Add(removeTaget);
                notifyDic.Add(name, active);
            }
        }

        /*---------------通知中心注销类型-----------*/
        public void RemoveObserver(Object regTaget)
        {
            foreach (KeyValuePair<string, List<NotCenterStruct>> keyValue in notifyDic)//遍历启动的方法（已经注册的）
            {
                List<NotCenterStruct> active = keyValue.Value;
                // Walks backwards so RemoveAt does not shift the next element into an index that
                // has already been checked.
                for (int i = active.Count - 1; i >= 0; i--)
                {
                    if (active[i].regTaget == regTaget)
                    {
                        active.RemoveAt(i);
                    }
                }
            }
        }

        /*---------------通知中心启动某个方法---------*/
        public void DoNotificationCenter(NotificationName enumName, Object args = null)
        {
            string notifyName = enumName.ToString();

            if (notifyDic.ContainsKey(notifyName))//如果字典里有
            {
                // Count is read on every pass, so observers added for the same name during
                // dispatch are also called in that pass.
                for (int i = 0; i < notifyDic[notifyName].Count; i++)
                {
                    NotCenterStruct not = notifyDic[notifyName][i];
                    if (not.regTaget != null)
                    {
                       
                        not.action(args);//启动方法
                    }
                }
            }
        }
    }
}
