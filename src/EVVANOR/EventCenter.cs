/*
 * Keeps a static map from event name to listeners, each entry pairing a registering object with an
 * action that takes one object argument. AddEvent appends a listener, and SetEvent replaces all
 * listeners of a name with a single one. RemoveEvent drops every entry of one object under all
 * names, and SendEvent calls the listeners of a name in registration order. The enum overloads
 * convert the value with ToString, so an enum member and a string with the same text share one
 * list.
 */
using System.Collections.Generic;

namespace EVVANOR
{


    public class EventCenter
    {
        /// <summary>
        /// Shared by the whole app for its lifetime; lists emptied by RemoveEvent stay in the map
        /// with no entries.
        /// </summary>
        private static Dictionary<string, List<EventStruct>> notifyDic = new Dictionary<string, List<EventStruct>>();
        /// <summary>
        /// 注册事件
        /// </summary>
        /// <param name="regTaget">注册的对象 一般传this</param>
        /// <param name="Name">观察者名字</param>
        /// <param name="action">收到通知之后要执行的方法</param>
        public static void AddEvent(object regTaget, string Name, System.Action<object> action)
        {
            string name = Name;
            EventStruct listenerstruct = new EventStruct();
            listenerstruct.regTaget = regTaget;
            listenerstruct.action = action;
            if (notifyDic.ContainsKey(name))
            {
                // Duplicates are not checked, so registering the same target and action twice
                // makes SendEvent call it twice.
                notifyDic[name].Add(listenerstruct);
            }
            else
            {
                List<EventStruct> listenerList = new List<EventStruct>();
                listenerList.Add(listenerstruct);
                notifyDic.Add(name, listenerList);
            }
        }

        public static void AddEvent(object regTaget, EventCenterName Name, System.Action<object> action)
        {
            string name = Name.ToString();
            AddEvent(regTaget, name, action);
        }

        public static void SetEvent(object regTaget, string Name, System.Action<object> action)
        {
            string name = Name;
            EventStruct listenerstruct = new EventStruct();
            listenerstruct.regTaget = regTaget;
            listenerstruct.action = action;
            if (notifyDic.ContainsKey(name))
            {
                // Clearing drops the listeners of every target under this name, not only those of
                // regTaget.
                notifyDic[name].Clear();
                notifyDic[name].Add(listenerstruct);
            }
            else
            {
                List<EventStruct> listenerList = new List<EventStruct>();
                listenerList.Add(listenerstruct);
                notifyDic.Add(name, listenerList);
            }
        }

        public static void SetEvent(object regTaget, EventCenterName Name, System.Action<object> action)
        {
            string name = Name.ToString();
            SetEvent(regTaget, name, action);
        }

        /// <summary>
        /// 移除注册的观察者
        /// </summary>
        /// <param name="regTaget">观察者对象</param>
        public static void RemoveEvent(object regTaget)
        {
            foreach (var item in notifyDic)
            {
                var list = item.Value;
                // Walks backward so that RemoveAt does not shift an unvisited entry into the index
                // just checked.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    // Both operands are typed object, so this compares references.
                    if (list[i].regTaget == regTaget)
                    {
                        list.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// 发送通知
        /// </summary>
        /// <param name="Name">观察者名字</param>
        /// <param name="args">传递的参数</param>
        public static void SendEvent(string Name, object args = null)
        {
            string name = Name;
            // An unregistered name does nothing; args, null by default, goes unchanged to every
            // listener.
            if (notifyDic.ContainsKey(name))
            {
                new List<EventStruct>(notifyDic[name]).ForEach(listener =>
                {
                    listener.action(args);
                });
            }
        }

        public static void SendEvent(EventCenterName Name, object args = null)
        {
            SendEvent(Name.ToString(), args);
        }
    }

}
