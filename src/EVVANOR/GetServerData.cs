/*
 * Fetches the current time from public NTP servers on background threads and publishes it through
 * static fields. DataStandardTime first stores the local UTC clock as a fallback and then starts
 * NtpTime, which polls every 0.1 s until HaveNetWork is true and then queries one host from the
 * list. GetTime sends an NTP client request, converts the reply to Unix seconds in NTPServerTime
 * and sets IsGetServerTime; after any failure it schedules another NtpTime attempt 0.3 s later,
 * and that attempt uses the next host. TestGetTime runs a single query guarded by isRequestTime,
 * and a failure there also enters the retry loop.
 */
using System.Threading;
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;

namespace EVVANOR
{
    /// <summary>
    /// 获取服务器数据（时间等）
    /// </summary>
    public class GetServerData
    {

        /// <summary>
        /// Gate for NtpTime. Nothing in this class sets it, so NtpTime keeps polling until other
        /// code sets it to true.
        /// </summary>
        public static bool HaveNetWork = false;
        //服务器时间
        public static long NTPServerTime = 0;
        //是否已经获取到服务器数据
        public static bool IsGetServerTime = false;

        //北京标准偏移时间
        private static int CST_Offset = 8 * 60 * 60;

        //时间服务器列表
        private static string[] timeUrl = { "ntp.aliyun.com", "time.windows.com", "time-a.nist.gov", "europe.pool.ntp.org", "oceania.pool.ntp.org", "south-america.pool.ntp.org", "pool.ntp.org", "cn.ntp.org.cn", "time1.apple.com", "time1.google.com" };
        //当前使用的服务器Index
        private static int requestIndex = 0;

        /// <summary>
        /// True while a query runs, and TestGetTime will not start another while it is set; NtpTime
        /// also sets and clears it around its own query.
        /// </summary>
        private static bool isRequestTime = false;

        /// <summary>
        /// 获取服务器标准时间
        /// </summary>
        public static void DataStandardTime()
        {
            IsGetServerTime = false;
            // Fallback value of whole seconds since the Unix epoch from the local clock, replaced
            // when an NTP reply arrives. IsGetServerTime is cleared first so readers can tell the
            // two apart.
            NTPServerTime = (int)Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds);
            ThreadNtpTime();
        }

        private static void ThreadNtpTime()
        {
            // NtpTime runs on a new Thread because GetTime blocks on DNS and on a socket receive
            // that can wait up to 4 seconds.
            Loom.RunAsync(() => { new Thread(NtpTime).Start(); });
        }

        private static void NtpTime()
        {
            if (!HaveNetWork)
            {
                // The 0.1 s retry goes through DelayCallAction, whose coroutine has to be started
                // on Unity's main thread, so it is queued there.
                Loom.QueueOnMainThread((param) =>
                {
                    DelayCallAction.Instance.DelayStart(0.1f, () =>
                    {
                        ThreadNtpTime();
                    });

                }, null);
                return;
            }

            isRequestTime = true;
            // Wraps back to the first host after the last. requestIndex is incremented after
            // GetTime returns, so the next attempt, including a retry scheduled by a failure, uses
            // the following host.
            requestIndex = requestIndex >= timeUrl.Length ? 0 : requestIndex;
            GetTime(timeUrl[requestIndex % timeUrl.Length]);
            requestIndex++;
            isRequestTime = false;
        }

        private static bool GetTime(string url)
        {
            bool isSuc = false;
            try
            {
                // Locate NTP server
                var NtpServer = url;
                // Convert to big endian format
                const int LeapIndicator = 0;
                const int VersionNumber = 3;
                const int Mode = 3;
                byte[] NtpData = new byte[48];
                // The first byte holds leap indicator 0, version 3 and mode 3 (client), so
                // (0<<6)|(3<<3)|3 = 27; the other 47 bytes stay zero.
                NtpData[0] = ((LeapIndicator << 6) | (VersionNumber << 3) | Mode);
                var Addresses = Dns.GetHostEntry(NtpServer).AddressList;
                // Uses the first resolved address and NTP port 123; a failed lookup or an empty
                // address list throws into the catch.
                var EndPoint = new IPEndPoint(Addresses[0], 123);
                using (Socket NtpSocket = new Socket(EndPoint.AddressFamily, SocketType.Dgram, ProtocolType.Udp))
                {
                    // Connect to NTP server and receive data
                    NtpSocket.Connect(EndPoint);
                    // Receive gives up after 4000 ms with a SocketException, which the catch also
                    // handles.
                    NtpSocket.ReceiveTimeout = 4000;
                    NtpSocket.Send(NtpData);
                    NtpSocket.Receive(NtpData);
                    NtpSocket.Close();
                }

                // Read seconds and fractions from result 
                const byte ServerReplyTime = 40;
                // The reply's transmit timestamp starts at byte 40: 32-bit seconds since 1900,
                // then a 32-bit fraction of a second in units of 1/2^32, both big-endian.
                ulong IntPart = BitConverter.ToUInt32(NtpData, ServerReplyTime);
                ulong FractPart = BitConverter.ToUInt32(NtpData, ServerReplyTime + 4);

                // BitConverter reads the bytes in machine order, so they are reversed here to undo
                // the big-endian layout on a little-endian reader.
                IntPart = swapEndian(IntPart);
                FractPart = swapEndian(FractPart);
                // A fraction of 0x80000000 adds 0x80000000 * 1000 / 2^32 = 500 ms.
                ulong milliseconds = (IntPart * 1000) + ((FractPart * 1000) / 0x100000000L);
                // Subtracting 1970-01-01 converts the 1900-based time to Unix time, which is
                // rounded to whole seconds.
                System.TimeSpan span = new System.DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(milliseconds) - new System.DateTime(1970, 1, 1, 0, 0, 0);
                long serverbgDelta = Convert.ToInt64(span.TotalSeconds);
                // The +8 hour offset is used only for the log line; NTPServerTime stores the UTC
                // value.
                long CST_ServerTime = serverbgDelta + CST_Offset; //获取北京时间
                Debug.Log(url + "===NTP格林时间戳: " + serverbgDelta + "   北京时间:[" + Tools.GetDateTime(CST_ServerTime).ToString("yyyy-MM-dd HH:mm:ss") + "]");
                NTPServerTime = serverbgDelta;
                isSuc = true;
                IsGetServerTime = true;
            }
            catch (Exception ex)
            {
                Debug.Log(url + "=====取服务器时间失败=====" + ex);
                // Every failure schedules another attempt, so attempts continue until some host
                // answers.
                Loom.QueueOnMainThread((param) =>
                {
                    DelayCallAction.Instance.DelayStart(0.3f, () =>
                    {
                        ThreadNtpTime();
                    });
                
                }, null);
                return false;
            }
            return isSuc;
        }

        /// <summary>
        /// Reverses the four low bytes, so 0x11223344 becomes 0x44332211; bits above 32 are
        /// dropped.
        /// </summary>
        private static uint swapEndian(ulong x)
        {
            return (uint)(((x & 0x000000ff) << 24) +
                           ((x & 0x0000ff00) << 8) +
                           ((x & 0x00ff0000) >> 8) +
                           ((x & 0xff000000) >> 24));
        }

        /// <summary>
        /// 获取服务器时间（请求进行中重复调用无效）
        /// </summary>
        public static void TestGetTime()
        {
            // isRequestTime is set before the thread starts, so a second call made right away is
            // ignored.
            if (!isRequestTime)
            {
                isRequestTime = true;
                requestIndex = requestIndex >= timeUrl.Length ? 0 : requestIndex;
                Loom.RunAsync(() => { new Thread(ThreadGetTestTime).Start(); });
            }
        }

        private static void ThreadGetTestTime()
        {
            // Unlike NtpTime, this path does not wait for HaveNetWork.
            int index = requestIndex % timeUrl.Length;
            GetTime(timeUrl[index]);
            requestIndex = index + 1;
            // Cleared after the query whether it succeeded or failed, so TestGetTime can run
            // again.
            isRequestTime = false;
        }
    }
}
