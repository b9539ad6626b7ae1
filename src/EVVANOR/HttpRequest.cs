/*
 * Downloads a URL with Unity's WWW on a coroutine run by one persistent host component, and
 * reports the result to an optional callback. The static constructor creates that host on first
 * use of the type. Request starts a coroutine that polls every frame until the download finishes,
 * an error appears, or ten seconds pass. It then invokes the callback once, with a success flag
 * and the request.
 */
using System;
using System.Collections;
using UnityEngine;
namespace EVVANOR
{
    public class HttpRequest : MonoBehaviour
    {
        public static HttpRequest Instance;
        static HttpRequest()
        {
            GameObject m_HttpRequestManager = null;
            try
            {
                m_HttpRequestManager = new GameObject("EvvaNor_HttpRequest");
                Instance = m_HttpRequestManager.AddComponent<HttpRequest>();
                GameObject.DontDestroyOnLoad(m_HttpRequestManager);
            }
            catch (UnityException)
            {
                Debug.LogWarning("It looks like you have the HttpRequestManager on a GameObject in your scene. Please remove the script from your scene.");
            }
        }

        public void Request(string URL, Action<bool, WWW> FinishCallBack = null)
        {
            StartCoroutine(RequestCoroutine(URL, FinishCallBack));
        }

        IEnumerator RequestCoroutine(string url, Action<bool, WWW> finishCallBack)
        {
            float timer = 0;
            string status = string.Empty;
            WWW request = new WWW(url);
            while (true)
            {
                status = request.error;
                // Time.deltaTime is scaled by Time.timeScale, so the ten-second limit stretches or
                // stops along with game time.
                timer += Time.deltaTime;
                if (request.isDone || !string.IsNullOrEmpty(status))
                    break;
                else if (timer > 10)
                {
                    status = "OverTime!";
                    break;
                }
                yield return 0;
            }
            // A timeout leaves isDone false, and an error leaves status non-empty, so both reach
            // the failure branch. That branch still passes the request object.
            if (request.isDone && string.IsNullOrEmpty(status))
            {
                if (finishCallBack != null)
                {
                    finishCallBack(true, request);
                }
            }
            else
            {
                if (finishCallBack != null)
                {
                    finishCallBack(false, request);
                }
            }
            request.Dispose();
        }
    }
}
