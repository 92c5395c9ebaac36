/*
 * Wraps the device clock and an MD5 helper. Timestamps are local wall time converted to Unix
 * seconds, so values from GetConfigHourMinute and GetTime can be compared directly with
 * GetSystemTime.
 */
using System;
using System.Text;

public static class SystemTools
{
    //当前的Unix时间戳（秒）
    public static int GetSystemTimestamp()
    {
        // Seconds since the Unix epoch, narrowed to int.
        return (int)DateTimeOffset.Now.ToUnixTimeSeconds();
    }

    //当前时间（秒）
    public static int GetSystemTime()
    {
        return GetSystemTimestamp();
    }

    //当前日期 yyyy-MM-dd（与活动的 open_date 相比）
    public static string GetSystemYMD()
    {
        return DateTime.Now.ToString("yyyy-MM-dd");
    }

    public static string MD5(string s)
    {
        byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            // Each hash byte becomes two lowercase hex digits, so the result is always 32
            // characters.
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }

    //今天 HH:mm[:ss] 的时间戳（与 GetSystemTime 相比）
    public static int GetConfigHourMinute(string hourMinute)
    {
        // For "12:30", today's yyyy-MM-dd plus " 12:30" is parsed as local time.
        return GetTime(GetSystemYMD() + " " + hourMinute);
    }

    //星期几，0为星期天
    public static int GetSystemWeek()
    {
        return (int)DateTime.Now.DayOfWeek;
    }

    //本地时间的字符串 → 时间戳
    public static int GetTime(string dateTime)
    {
        // The string is parsed with the current culture, and DateTimeOffset treats the resulting
        // unspecified kind as local time.
        return (int)new DateTimeOffset(DateTime.Parse(dateTime)).ToUnixTimeSeconds();
    }
}
