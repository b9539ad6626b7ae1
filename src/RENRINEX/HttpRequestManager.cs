/*
 * Runs HTTP GET requests as coroutines on the GameManager object, with a ten-second timeout and a
 * callback that receives the response text. GetServerTime sends two requests to different time
 * services at the same time. Each callback parses its own format into a long, and the shared
 * IsGetServerTime flag lets only the first successful parse reach the caller's callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace RENRINEX
{
    public class HttpRequestManager : MonoBehaviour
    {

        private static HttpRequestManager m_Instance;
        /// <summary>
        /// Created lazily as a component on the GameManager object, so GameManager.Instance must
        /// already exist.
        /// </summary>
        public static HttpRequestManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = GameManager.Instance.gameObject.AddComponent<HttpRequestManager>();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Set by whichever time source parses first and checked by both; nothing in this class
        /// clears it.
        /// </summary>
        private bool IsGetServerTime;

        /// <summary>
        /// With FailedDefaultInit set, a failure also calls the callback, passing the error text
        /// instead of a body, so that callback must tell the two apart.
        /// </summary>
        public void Request(string URL, System.Action<string> FinishCallBack = null, bool FailedDefaultInit = false, bool FailedRequest = false)
        {
            StartCoroutine(RequestCoroutine(URL, FinishCallBack, FailedDefaultInit, FailedRequest));
        }

        private IEnumerator RequestCoroutine(string url, System.Action<string> finishCallBack, bool FailedDefaultInit, bool FailedRequest)
        {
            float timer = 0;
            string error = string.Empty;
            WWW request = new WWW(url);
            while (true)
            {
                error = request.error;
                // The timer adds scaled Time.deltaTime, so the ten-second limit stretches under
                // GameTimeScale and does not advance while timeScale is 0.
                timer += Time.deltaTime;
                if (request.isDone || !string.IsNullOrEmpty(error))
                {
                    break;
                }

                if (timer > 10)
                {
                    error = "OverTime!";
                    break;
                }
                yield return 0;
            }

            // A timeout leaves isDone false, so it falls into the failure branch with error
            // "OverTime!".
            if (request.isDone && string.IsNullOrEmpty(error))
            {
                if (finishCallBack != null)
                {
                    finishCallBack(request.text);
                }

            }
            else
            {
                Debug.Log(url);
                Debug.Log("Request Server Failled : " + error);

                if (FailedDefaultInit)
                {
                    if(finishCallBack!=null)
                    finishCallBack(error);
                }
            }
            request.Dispose();

        }


        //获取服务器时间:两个接口相互备用
        public void GetServerTime(System.Action<long> FinishCallBack = null)
        {

            StartCoroutine(RequestCoroutine(FinishCallBack));


        }

        /// <summary>
        /// Both requests start in the same frame and the coroutine yields only once; results arrive
        /// later through the callbacks.
        /// </summary>
        private IEnumerator RequestCoroutine(System.Action<long> finishCallBack)
        {
            Instance.Request("https://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2", (info) =>
            {
                if (IsGetServerTime == false)
                {
                    string nowTime = "";
                    try
                    {
                        // Takes the text after the first '=' and keeps its first ten characters,
                        // e.g. "a=1234567890123" gives "1234567890"; a missing '=' or shorter text
                        // throws, and the return leaves the flag unset so the other source can
                        // still answer.
                        nowTime = info.Split('=')[1].Substring(0, 10);
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    IsGetServerTime = true;

                    long timeout = 0;

                    // The flag is already set here, so text that does not parse still ends the
                    // race and passes 0 to the callback.
                    long.TryParse(nowTime, out timeout);

                    if (finishCallBack != null)
                    {
                        finishCallBack(timeout);
                    }
                }
            });

            Instance.Request("https://api.m.taobao.com/rest/api3.do?api=mtop.common.getTimestamp", (info) =>
            {
                if (IsGetServerTime == false)
                {

                    APTBTime taobaoTime = null;
                    try
                    {
                        taobaoTime = JsonUtility.FromJson<APTBTime>(info);
                    }
                    catch (Exception)
                    {

                        return;
                    }


                    // A response without a data.t of at least ten characters is ignored without
                    // setting the flag.
                    if (taobaoTime != null && taobaoTime.data != null && taobaoTime.data.t != null && taobaoTime.data.t.Length >= 10)
                    {
                        string nowTime = taobaoTime.data.t.Substring(0, 10);
                        IsGetServerTime = true;

                        long timeout = 0;

                        long.TryParse(nowTime, out timeout);

                        if (finishCallBack != null)
                        {
                            finishCallBack(timeout);
                        }
                    }
                }

            });
            yield return null;
        }

    }

    [System.Serializable]
    public class APTBTime
    {
        public string api;
        public string v;
        public string ret;
        public APTBTimeData data;
    }

    [System.Serializable]
    public class APTBTimeData
    {
        public string t;
    }
}
