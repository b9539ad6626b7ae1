/*
 * Bridges Unity and the Android activity: requests go out as a type code plus string through
 * currentActivity, and an optional callback is parked per type. recieveMessageFromAndroid parses
 * the JSON reply, fires and removes that callback, then forwards type and content to the
 * registered NativeInterface. Start must have run before any send, since currentActivity is null
 * until then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using DG.Tweening;
using System.Security.Cryptography;



namespace Martian {
    public class NativeControl : MonoSingleton<NativeControl>
    {
        /// <summary>
        /// One pending callback per type; a new request of the same type replaces the earlier one.
        /// </summary>
        private Dictionary<int, Action<string>> nativeEventDict = new Dictionary<int, Action<string>>();

        private NativeInterface nativeInterface;

        public void initNavInterface(NativeInterface nativeInterface)
        {
            this.nativeInterface = nativeInterface;
        }

        /*调用java方法*/
        AndroidJavaClass unityPlayerClass = null;
        AndroidJavaObject currentActivity = null;

        void Awake()
        {
            gameObject.name = "NativeCtrl";
        }
        void Start()
        {
            DontDestroyOnLoad(gameObject);
            unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
        }

        /// <summary>
        /// 调用Android方法funcName
        /// </summary>
        private T sendMessageToAndroid<T>(string funcName)
        {
            // Synchronous call to a parameterless Java method, returning its value directly.
            return currentActivity.Call<T>(funcName);
        }

        private void sendMessageToAndroid(int type, string paramter, Action<string> completeCallback = null)
        {
            // Removal happens even with a null callback, so a send without one also cancels an
            // earlier pending callback.
            if (nativeEventDict.ContainsKey(type))
            {
                nativeEventDict.Remove(type);
            }
            if (completeCallback != null)
            {
                nativeEventDict.Add(type, completeCallback);
            }
            Debug.Log("==sendMessageToAndroid ------- type:" + type + " paramter:" + paramter);
            /* 调用Android端方法 需要传值 */
            currentActivity.Call("recieveMessageFromUnity", type, paramter);
        }

        public void recieveMessageFromAndroid(string data)
        {
            Debug.Log("==recieveMessageFromAndroid ------ " + data);
            // If parsing throws, the finally block still runs with type 0 and empty content, so
            // doWork receives a type no case handles.
            int type = 0;
            string content = "";
            try
            {
                // Expects an object such as {"type":2,"content":"Success"}, where type must parse
                // as an int.
                JsonData jsonData = JsonMapper.ToObject(new JsonReader(data));
                type = int.Parse(jsonData["type"].ToString());
                content = (jsonData["content"].ToString());
               
            }
            catch (Exception e)
            {
                Debug.LogError("recieveMessageFromAndroid Exception:" + e);
            }
            finally
            {

                if (nativeEventDict.ContainsKey(type))
                {
                    Action<string> callback = nativeEventDict[type];
                    // Removed before invoking, so the callback can register a new one for the same
                    // type without it being dropped.
                    nativeEventDict.Remove(type);
                    if (callback != null)
                    {
                        callback(content);
                    }
                }
                else
                {
                    Debug.Log("===recieveMessageFromAndroid type not exist is dict ---- type:" + type);
                }

                // Forwarded whether or not a callback was pending.
                if (nativeInterface != null)
                {
                    nativeInterface.doWork(type, content);
                }

            }


        }

        public void sendMessage(int eventType, Action<string> completeCallback = null)
        {
            sendMessageToAndroid(eventType, "", completeCallback);
        }

        public void sendMessage(int eventType, string paramter,  Action<string> completeCallback = null)
        {
            sendMessageToAndroid(eventType, paramter, completeCallback);
        }

        public T sendMessage<T>(string methodName)
        {
            return sendMessageToAndroid<T>(methodName);
        }

        /// <summary>
        /// Drops a pending callback so a later reply of that type invokes no callback.
        /// </summary>
        public void clearEvent(int type)
        {
            if (nativeEventDict.ContainsKey(type))
            {
                nativeEventDict.Remove(type);
            }
        }
    }
}
