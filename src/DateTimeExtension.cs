/*
 * Converts between DateTime and Unix timestamps in seconds or milliseconds, using the epoch's tick
 * count as the offset. The reverse conversions return null instead of throwing.
 */
using System;
using UnityEngine;

public static class DateTimeExtension
{
    public static long ToTimestamp(this DateTime dt, bool millisecond = false)
    {
        var divisor = millisecond ? TimeSpan.TicksPerMillisecond : TimeSpan.TicksPerSecond;
        // Example: 1970-01-01 00:00:10 UTC is 621355968100000000 ticks. Subtracting the epoch
        // leaves 100000000, and dividing by TicksPerSecond (10000000) gives 10.
        return (dt.ToUniversalTime().Ticks - 621355968000000000L) / divisor;
    }

    public static DateTime? ToDateTime(this long timestamp, bool localTime = false, bool millisecond = false)
    {
        try
        {
            var multiplier = millisecond ? TimeSpan.TicksPerMillisecond : TimeSpan.TicksPerSecond;
            // A result outside DateTime's range makes the constructor throw, and the catch below
            // turns that into null.
            var dt = new DateTime(621355968000000000L + timestamp * multiplier, DateTimeKind.Utc);
            if (localTime) dt = TimeZone.CurrentTimeZone.ToLocalTime(dt);
            return dt;
        }
        catch
        {
            Debug.LogError(string.Format("时间戳转本地时间错误:{0}", timestamp));
            return null;
        }
    }


    public static DateTime? ToDateTime(this string timestamp, bool localTime = false, bool millisecond = false)
    {
        // Empty or non-numeric text returns null without logging.
        if (
            long.TryParse(timestamp, out long timestampNum))
        { return ToDateTime(timestampNum, localTime, millisecond); }
        return null;
    }




}
