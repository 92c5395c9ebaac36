/*
 * Static wrappers that pass strings, ints or a message with context to UnityEngine.Debug.Log; with
 * only UnityEngine imported, Object means UnityEngine.Object, and show is a flag these methods
 * don't read.
 */
using UnityEngine;

/// <summary>
/// 调试日志，按开发者分开
/// </summary>
public static class Debua
{
    //是否显示屏幕上的调试信息
    public static bool show = false;

    public static void TORVEFEN(string s)
    {
        Debug.Log(s);
    }

    public static void TORVEFEN(int n)
    {
        Debug.Log(n);
    }

    public static void WANGHUAN(string s)
    {
        Debug.Log(s);
    }

    public static void TORVEFEN(object msg, Object context)
    {
        Debug.Log(msg, context);
    }
}
