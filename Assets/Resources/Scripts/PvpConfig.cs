/*
 * Static store for the data from a ladder match: turn order, random numbers and opponent strings.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// 天梯对战匹配到的数据
/// </summary>
public static class PvpConfig
{
    //行动值
    public static int actIndex;
    public static int PvpId;
    //先后手
    public static int Role;
    public static int Ahead;
    public static string WinRate;
    //战斗用的随机数
    public static List<int> RandNumber = new List<int>();
    //对手信息
    public static List<string> Opponent = new List<string>();

    public static void LoadOpponentData(JSONArray opponent)
    {
        // Clearing first makes each call replace the opponent list rather than add to it.
        Opponent.Clear();
        foreach (JSONValue val in opponent)
        {
            Opponent.Add(val.Str);
        }
    }
}
