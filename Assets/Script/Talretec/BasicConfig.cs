/*
 * Holds the platform, channel and login address, plus the API base URLs of the chosen game server.
 * LoginDomain is read once from the GAME_SERVER_URL environment variable, with a local fallback.
 * InitAPIServer runs after a server is picked: it records that server in PlayerConfig and builds
 * each API URL by appending a fixed path to its host. The URL fields stay null until then.
 */
using System;

/// <summary>
/// 服务器地址与平台
/// </summary>
public static class BasicConfig
{
    //平台："test" 使用自己的登录，不接SDK
    public static string Platform = "test";
    //友盟渠道
    public static string UmengChannelId = string.Empty;
    //登录服务器地址（设置 GAME_SERVER_URL）
    public static string LoginDomain = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:17171";

    //所选服务器的接口地址，由 InitAPIServer 设置
    public static string GameDomain;
    public static string ClientUserApi;
    public static string ClientActivityApi;
    public static string ClientStageApi;
    public static string ClientBagApi;
    public static string ClientShopApi;
    public static string ClientTaskApi;
    public static string ClientChargeApi;
    public static string PvpApi;
    public static string SystemApi;
    public static string Res1VersionDomain;
    public static string Res2VersionDomain;
    //新活动：随机挑战、BOSS挑战
    public static string NewActApi;

    /// <summary>
    /// 选择服务器后设置接口地址，并记住所选的服务器
    /// </summary>
    public static void InitAPIServer(SystemStruct.ServerList sl)
    {
        PlayerConfig.ServerID = sl.Sid;
        PlayerConfig.ServerName = sl.Name;
        PlayerConfig.ServerHost = sl.Host;
        // Plain concatenation: a host H yields H/client/user and so on, so a trailing slash on the
        // host would give a double slash.
        GameDomain = sl.Host;
        ClientUserApi = sl.Host + "/client/user";
        ClientActivityApi = sl.Host + "/client/activity";
        ClientStageApi = sl.Host + "/client/stage";
        ClientBagApi = sl.Host + "/client/bag";
        ClientShopApi = sl.Host + "/client/shop";
        ClientTaskApi = sl.Host + "/client/task";
        ClientChargeApi = sl.Host + "/client/charge";
        PvpApi = sl.Host + "/pvp";
        SystemApi = sl.Host + "/system";
        Res1VersionDomain = sl.Host + "/res1";
        Res2VersionDomain = sl.Host + "/res2";
        NewActApi = sl.Host + "/client/newact";
    }
}
