using System;
using System.Security.Cryptography;
using System.Text;

public static class SystemTools
{
    //当前的Unix时间戳（秒）
    public static int GetSystemTimestamp()
    {
        return (int)DateTimeOffset.Now.ToUnixTimeSeconds();
    }

    //当前时间（秒）
    public static int GetSystemTime()
    {
        return GetSystemTimestamp();
    }

    //当前日期 yyyyMMdd
    public static string GetSystemYMD()
    {
        return DateTime.Now.ToString("yyyyMMdd");
    }

    public static string MDFive(string s)
    {
        byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(s));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}
