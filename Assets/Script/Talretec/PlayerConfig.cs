/*
 * Holds the account, the chosen server and the player state downloaded from the server as static
 * fields. Most stores are untyped Hashtables or lists keyed by string IDs, so readers must cast
 * values. Each starts as an empty instance that LoadData and the pages clear and refill in place.
 * CaculateValue turns a pet's three coefficients and level into a stat, and CheckBagSpace compares
 * the pet count with the bag size.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using PlayerStruct;

/// <summary>
/// 玩家数据：账号、所在服务器，和从服务器下载的玩家信息（LoadData 填写）
/// </summary>
public static class PlayerConfig
{
    public static string UserID = string.Empty;
    public static string ClientKey = string.Empty;
    public static string UserName = string.Empty;
    public static string PassWord = string.Empty;
    public static string UserMobile = string.Empty;

    //所选的服务器
    public static string ServerID = string.Empty;
    /// <summary>
    /// Like ServerID, ServerName and ServerHost are set by BasicConfig.InitAPIServer.
    /// </summary>
    public static string ServerName = string.Empty;
    public static string ServerHost = string.Empty;

    /// <summary>
    /// LoadBasic rewrites this object's fields in place rather than replacing it.
    /// </summary>
    public static PlayerInfo UserBasic = new PlayerInfo();

    #region 签到
    //七日签到：今天可以签到
    public static bool SevenMonthQiandao = false;
    public static string SevenToday = string.Empty;
    public static int SevenDays = 0;
    //七日签到奖励 [天, 物品, 数量]
    public static List<string[]> SevenDaysQiandaoAward = new List<string[]>();
    //每月签到：今天可以签到
    public static bool EvertMonthqiandao = false;
    public static string MonthToday = string.Empty;
    public static int MonthDays = 0;
    //每月签到奖励 天 → List<[物品, 数量]>
    public static Hashtable EveryMongthQiandaoAward = new Hashtable();
    //在线奖励 yyyyMMdd → List<[分钟, 物品, 数量]>
    public static Hashtable onlineBonus = new Hashtable();
    #endregion

    #region 战姬、队伍、物品
    //AutoPetID → PlayerStruct.Pet
    public static Hashtable UserPetList = new Hashtable();
    //队伍号 → List<PetTeam>
    public static Hashtable UserPetTeamList = new SystemConfig.SortedKeysHashtable();
    //在队伍里的 AutoPetID
    public static List<string> UserPetAutoIDInTeam = new List<string>();
    //ItemID → Item
    public static Hashtable UserItemList = new Hashtable();
    //AutoPetID → List<RefitPart>
    public static Hashtable UserRefitList = new Hashtable();
    //图鉴 PetID → 获得次数
    public static Hashtable PetCountList = new Hashtable();
    #endregion

    #region 关卡
    //stage_id → 星数
    public static Hashtable StageHistory = new Hashtable();
    //已领取星级奖励的地图
    public static List<string> MapStarBonusHistory = new List<string>();
    //stage_id → 今天的扫荡次数
    public static Hashtable StageRaidsTable = new Hashtable();
    //进入的关卡的怪物 [波次, petID, 等级]
    public static List<string[]> StageMonsterList = new List<string[]>();
    //出战队伍 [AutoPetID, PetID, 等级, 生命, 攻击, 队长]
    public static List<string[]> FightList = new List<string[]>();
    #endregion

    #region 天梯对手
    //AutoPetID → PlayerStruct.Pet
    public static Hashtable Player2PetTable = new Hashtable();
    //AutoPetID → List<RefitPart>
    public static Hashtable Player2RefitTable = new Hashtable();
    //对手的出战队伍，同 FightList
    public static List<string[]> Player2FightList = new List<string[]>();
    #endregion

    //以下由各自的页面填写
    public static Hashtable WarshipStatusTable = new Hashtable();
    public static Hashtable WarshipTable = new Hashtable();
    public static WarshipInfo WarshipInfo = new WarshipInfo();
    /// <summary>
    /// One List&lt;ListBangInfo&gt; per board, in board-type order, filled by LoadPaiHangList.
    /// </summary>
    public static ArrayList AllPaiHang = new ArrayList();
    public static ListBangInfo MyPaiHangInfo = new ListBangInfo();
    /// <summary>
    /// Ten slots, one rank per board type, at index type - 1.
    /// </summary>
    public static int[] MyAllPaiHangList = new int[10];
    public static ArrayList IsNeedSelect = new ArrayList();
    public static ArrayList UserInviteBonusList = new ArrayList();
    public static List<Award> AwardList = new List<Award>();
    /// <summary>
    /// task_id → List&lt;AwardBonus&gt;.
    /// </summary>
    public static Hashtable AwardBonusList = new Hashtable();
    public static ArrayList MailList = new ArrayList();
    public static Hashtable MailBonusList = new Hashtable();
    public static ArrayList UserMailList = new ArrayList();

    /// <summary>
    /// 由三个系数和等级算出属性（生命、攻击）：a·等级² + b·等级 + c，取整
    /// </summary>
    public static int CaculateValue(string a, string b, string c, string level)
    {
        // InvariantCulture makes "1.5" parse the same under every device locale.
        float lv = float.Parse(level, CultureInfo.InvariantCulture);
        float value = float.Parse(a, CultureInfo.InvariantCulture) * lv * lv
            + float.Parse(b, CultureInfo.InvariantCulture) * lv
            + float.Parse(c, CultureInfo.InvariantCulture);
        // Truncates toward zero; e.g. a 0.5, b 10 and c 100 at level 10 give 50 + 100 + 100 = 250,
        // and 250.9 would give 250.
        return (int)value;
    }

    /// <summary>
    /// 背包还有空位：战姬数少于背包的格数
    /// </summary>
    public static bool CheckBagSpace()
    {
        // bag_num is parsed on each call; with 50 pets and 50 slots this returns false.
        return UserPetList.Count < int.Parse(UserBasic.bag_num);
    }
}
