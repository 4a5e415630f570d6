/*
 * Keeps a client clock aligned with the server. SetServerTime and UpdateServerTime store the gap
 * between a server millisecond timestamp and local UTC in msDeltaTime, and MSecond and Second add
 * it to the local clock. The other methods convert between Unix seconds and DateTime and format
 * remaining-time and date strings.
 */
using System;

public static class TimeHelper
{
    public static long msDeltaTime = 0;     // 修复时差 
    private static long msZoneOffset = 0;   // 本地区时差 
    private static long msNetDelay = 0;       // 网络延迟 

    /// <summary>
    /// The device's UTC offset in milliseconds, taken once when the class is first used.
    /// </summary>
    private static long msClientOffset = (long)TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.UtcNow).TotalMilliseconds;
    /// <summary>
    /// Unspecified kind; subtracting it from DateTime.UtcNow compares raw ticks, giving Unix time.
    /// </summary>
    private static DateTime utc_begin = new DateTime(1970, 1, 1);  

    private static long msPauseTime = 0;  

    /// <summary>
    /// 奇服务器时间, 秒为单位
    /// </summary>

    public static long ServerTime
    {
        get
        {
            return Second();
        }
    }

    /// <summary>
    /// 网络延迟时间,毫秒为单位
    /// </summary>
    public static long NetDelayTime
    {
        get
        {
            return msNetDelay;
        }
    }

    /// <summary>
    /// 奇服务器时间, 10000000为单位
    /// </summary>
    public static long ServerDateTime
    {
        get
        {
            DateTime dt1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            long epochTicks = dt1970.ToUniversalTime().Ticks;

            // Adds 28800 seconds (eight hours) to the server seconds and converts to ticks since
            // year 1, so the value can build a DateTime showing UTC+8 wall time.
            return (ServerTime + 28800) * TimeSpan.TicksPerSecond + epochTicks;
        }
    }

    /// <summary>
    /// 得到时间戳的值, 毫秒为单位
    /// </summary>
    public static long PauseTime
    {
        get
        {
            return msPauseTime;
        }

        set { msPauseTime = value; }
    }

    /// <summary>
    /// UTC时间设定，服务器时区-CST(+8)，毫秒为单位
    /// </summary>    
    /// <param name="time">服务器时间戳，单位：毫秒</param>
    public static void SetServerTime(long time, int zone)
    {
        // zone is in seconds; the offset is the server zone minus the device zone, in
        // milliseconds.
        msZoneOffset = (zone * 1000) - msClientOffset;
        // Later MSecond calls add this gap, so if the server reports 1000 ms more than local UTC,
        // every reading runs 1000 ms ahead.
        msDeltaTime = time - LocalMSecond();

        UnityEngine.Debug.Log("时区误差: " + msZoneOffset + " ms, 时间误差: " + msDeltaTime + " ms");
    }

    /// <summary>
    /// 同步UTC时间和网络延迟, 毫秒为单位
    /// </summary>
    /// <param name="time"> 当前时间戳，单位 :毫秒</param>
    /// <param name="delay">网络延迟，单位:毫秒</param>
    public static void UpdateServerTime(long time, long delay)
    {
        long lastError = msDeltaTime;

        msDeltaTime = time - LocalMSecond();
        msNetDelay = delay;

        // The logged value is how far the gap moved since the previous sync.
        UnityEngine.Debug.Log("修正误差: " + (msDeltaTime - lastError) + " ms 网络延迟(数据包来回): " + delay + " ms");
    }

    /// <summary>
    /// 转化为 UnixTime
    /// </summary> 
    public static long ToUnixTimeStamp(DateTime time)
    {
        // Subtraction ignores DateTimeKind, so pass a UTC time to get true Unix seconds; fractions
        // are truncated.
        return (long)time.Subtract(utc_begin).TotalSeconds;
    }

    /// <summary>
    /// 转化为DataTime
    /// </summary>
    public static DateTime UnixTimeStamp(long seconds)
    {
        DateTime dtStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        // The result is converted to the device's local time.
        return dtStart.AddSeconds(seconds).ToLocalTime();
    }

    /// <summary>
    /// 本地UTC时间 (不含服务器和本地时差), 秒为单位
    /// </summary>
    public static long LocalSecond()
    {
        TimeSpan ts = DateTime.UtcNow.Subtract(utc_begin);
        return (long)ts.TotalSeconds;
    }
    /// <summary>
    /// 本地UTC时间 (不含服务器和本地时差), 毫秒为单位
    /// </summary>
    public static long LocalMSecond()
    {
        TimeSpan ts = DateTime.UtcNow.Subtract(utc_begin);
        return (long)ts.TotalMilliseconds;
    }

    /// <summary>
    /// 的到时间戳的值， 毫秒
    /// </summary>
    public static long MSecond()
    {
        TimeSpan ts = DateTime.UtcNow.Subtract(utc_begin);
        return (long)(ts.TotalMilliseconds + msDeltaTime);
    }

    /// <summary>
    /// 返回UTC距离1970-1-1 00：00：0000的总秒数(不计算时差)
    /// </summary>
    public static long Second()
    {
        return MSecond() / 1000;
    }

    /// <summary>
    /// 返回剩余时间字符串
    /// </summary>
    public static string GetLeftTimeForWord(long lefttime)
    {
        long day = lefttime / 86400;
        // Hours left after whole days: for 90061 s, 1501 minutes minus 1440 gives 61, and 61 / 60
        // is 1.
        long hour = (lefttime / 60 - (lefttime / 86400 * 24 * 60)) / 60;
        long minute = (lefttime / 60) % 60;
        long second = lefttime % 60;

        string strDay = day <= 0 ? string.Empty : string.Format("{0}{1}", day, "天");
        string strHour = hour <= 0 ? string.Empty : string.Format("{0}{1}", hour, "时");
        string strMinute = minute <= 0 ? string.Empty : string.Format("{0}{1}", minute, "分");
        string strSecond = string.Format("{0}{1}", second, "秒");

        string result = string.Empty;
        // Seconds are dropped once a day or an hour is shown: 90061 gives "1天1时1分", 75 gives
        // "1分15秒" and 0 gives "0秒".
        if (day > 0 || hour > 0)
        {
            result = strDay + strHour + strMinute;
        }
        else
        {
            result = strDay + strHour + strMinute + strSecond;
        }

        return result;
    }

    public static string GetLeftTime(long lefttime)
    {
        long days = lefttime / 86400;
        long remaining_left_time = lefttime - days * 86400;
        long hour = remaining_left_time / 3600;
        long minute = remaining_left_time / 60 % 60;
        long sec = remaining_left_time % 60;

        // 90061 gives "1D 1:01:01", 3725 gives "1:02:05" and 65 gives "01:05".
        if (days > 0)
        {
            return string.Format("{0}{4} {1}:{2:D2}:{3:D2}", days, hour, minute, sec, "D");
        }
        if (hour > 0)
        {
            return string.Format("{0}:{1:D2}:{2:D2}", hour, minute, sec);
        }

        return string.Format("{0:D2}:{1:D2}", minute, sec);
    }
    /// <summary>
    /// 根据时间格式化--注意 "{0:MM月dd日 HH:mm}"格式化顺序要在一起
    /// </summary>
    public static string GetDateTimeWord(long time,string format = "{0:yyyy-MM-dd HH:mm:ss}")
    {
        // time is in Unix seconds and is shown in local time through the format string.
        return string.Format(format, UnixTimeStamp(time));
    }
}
