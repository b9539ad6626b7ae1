/*
 * Returns the current UTC time as whole Unix seconds in a decimal string.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using DG.Tweening;

namespace Martian
{
    // 工具类
    public class Tools
    {

        public static string getNowTimeStamp()
        {
            long now = 0;
            DateTime nowTime = DateTime.Now;
            nowTime = nowTime.ToUniversalTime();
            // Integer division truncates: 15,000,000 ticks past the epoch gives 1.
            now = (nowTime.Ticks - 621355968000000000) / 10000000;
            return now.ToString();
        }
    }
}
