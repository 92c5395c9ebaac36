/*
 * Turns raw server replies into results and handles failures in one place: WebReturnDelegate and
 * WebReturnDelegateString either return the reply or show an alert and return null. A retry alert
 * carries the calling MonoBehaviour and coroutine name on its WebError component. Error code 3
 * shows an alert whose OK button calls MusicController.Instance.ServerError.
 */
using UnityEngine;
using Boomlagoon.JSON;

/// <summary>
/// 请求的组装与返回的检查
/// </summary>
public static class HttpClass
{
    //网络错误：{"error":4}
    public const int NetworkError = 4;
    //用户信息验证失败，需要重新登录
    public const int UserVerifyError = 3;

    /// <summary>
    /// 组装请求，返回 {地址, 提交内容}
    /// </summary>
    public static string[] FilterPostString(string url, string post, bool encrypt = false)
    {
        // The post body is returned unchanged: index 0 is the URL and index 1 is the body.
        return new string[] { url, post };
    }

    /// <summary>
    /// 解析服务器返回的JSON；网络失败时弹出重试窗口，验证失败时回到登录，都返回null
    /// 其他的错误码交给调用者自己判断
    /// </summary>
    public static JSONObject WebReturnDelegate(string reply, MonoBehaviour owner, string coroutineName)
    {
        JSONObject json = string.IsNullOrEmpty(reply) ? null : JSONObject.Parse(reply);
        // A reply that is empty, parses to null or has no error key is logged and handled as a
        // network failure.
        if (json == null || !json.ContainsKey("error"))
        {
            Debug.LogError("request " + coroutineName + " failed: " + reply);
            ShowRetry(owner, coroutineName);
            return null;
        }
        int error = (int)json["error"].Number;
        if (error == NetworkError)
        {
            ShowRetry(owner, coroutineName);
            return null;
        }
        if (error == UserVerifyError)
        {
            ShowServerError();
            return null;
        }
        // Any other code, including 0, comes back with the object for the caller to check;
        // {"error":0,...} is returned, while {"error":3} gives null.
        return json;
    }

    /// <summary>
    /// 返回原始文本（非JSON对象的返回，如新闻列表）；失败时返回null
    /// </summary>
    public static string WebReturnDelegateString(string reply, MonoBehaviour owner, string coroutineName)
    {
        if (!string.IsNullOrEmpty(reply) && (reply.StartsWith("[") || reply.StartsWith("{")))
        {
            JSONObject json = JSONObject.Parse(reply);
            // A reply that does not parse as an object, such as a bracketed list, comes back as
            // raw text, as does one with no error key or with error 0.
            if (json == null || !json.ContainsKey("error") || (int)json["error"].Number == 0)
            {
                return reply;
            }
            if ((int)json["error"].Number == UserVerifyError)
            {
                ShowServerError();
                return null;
            }
        }
        // Plain text, an empty reply and any error code other than 0 and 3 all end here with a
        // retry alert.
        ShowRetry(owner, coroutineName);
        return null;
    }

    //网络异常，点击重新请求
    public static void ShowRetry(MonoBehaviour owner, string coroutineName)
    {
        GameObject alert = AlertController.Create("Prefabs/Alert/NetError", ChineseConfig.NetInfo[UIClass.LanguangType][0] + ChineseConfig.NetInfo[UIClass.LanguangType][1]);
        WebError webError = alert.GetComponent<WebError>();
        // The owner and coroutine name are stored on the alert's WebError component.
        webError.WebRequestObject = owner;
        webError.WebRequestMethod = coroutineName;
    }

    //用户信息验证失败，回到登录
    static void ShowServerError()
    {
        GameObject alert = AlertController.Create("Prefabs/Alert/ServerError", ChineseConfig.ServerReturnErrorInfo[UIClass.LanguangType][0]);
        // Assigning onClick replaces any handler the prefab's button already had.
        UIEventListener.Get(alert.transform.Find("btnOK").gameObject).onClick = MusicController.Instance.ServerError;
    }
}
