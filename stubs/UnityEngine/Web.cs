// Stand-in for UnityEngine's WWW: a real HTTP request through System.Net.Http (Unity engine, not on this machine).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // Done on a frame after the request task ends; on a machine without network it ends in an error.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task<(byte[] body, string error, Dictionary<string, string> headers)> m_Task;
        readonly int m_StartFrame = Time.frameCount;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Task = Send(url, postData, headers);
        }
        static async Task<(byte[], string, Dictionary<string, string>)> Send(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (var h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                using var resp = await s_Client.SendAsync(req).ConfigureAwait(false);
                var body = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                var hs = new Dictionary<string, string> { ["STATUS"] = $"HTTP/1.1 {(int)resp.StatusCode} {resp.ReasonPhrase}" };
                foreach (var h in resp.Headers) hs[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                return (body, resp.IsSuccessStatusCode ? null : $"{(int)resp.StatusCode} {resp.ReasonPhrase}", hs);
            }
            catch (Exception e) { return (new byte[0], (e.InnerException ?? e).Message, new Dictionary<string, string>()); }
        }

        public string url { get; }
        public bool isDone => m_Task.IsCompleted && Time.frameCount > m_StartFrame;
        public string error => isDone ? m_Task.Result.error : null;
        public byte[] bytes => isDone ? m_Task.Result.body : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => !isDone;
        /// <summary>
        /// Unity aborts an unfinished download and frees it on Dispose; this stub does nothing, so
        /// the request runs on to its end.
        /// </summary>
        public void Dispose() { }
    }
}
