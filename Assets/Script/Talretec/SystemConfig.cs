using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 系统数据：服务器列表与配置表（LoadData 填写）
/// </summary>
public static class SystemConfig
{
    //服务器列表
    public static List<SystemStruct.ServerList> ServerList = new List<SystemStruct.ServerList>();

    //pet_id → SystemStruct.Pet
    public static Hashtable PetTable = new Hashtable();
    //skill_id → SkillProperty
    public static Hashtable SkillTable = new Hashtable();
    //state_id → StateProperty
    public static Hashtable StateTable = new Hashtable();
    //user_level → UserLevelProperty
    public static Hashtable PlayerLevelTable = new Hashtable();
    //map_id → World
    public static Hashtable WorldTable = new Hashtable();
    //map_id → List<Stage>
    public static Hashtable StageTable = new Hashtable();
    //res_id → ResourceType
    public static Hashtable ResTable = new Hashtable();
    //part_id → RefitParts
    public static Hashtable RefitPartsTable = new Hashtable();
    //additional_property_id → PropertyAddition
    public static Hashtable AdditionalPropertyTable = new Hashtable();
    //VIP等级(int) → VIP；Keys 从小到大（UIClass.GetCurrentViprLevel 按这个顺序找）
    public static Hashtable VipTable = new SortedKeysHashtable();
    //天梯等级，按 limit 从小到大
    public static List<SystemStruct.PvpLevel> PvpTable = new List<SystemStruct.PvpLevel>();

    //新手可选的队长 [petID, 等级, 展示模型的petID]
    public static List<string[]> SelectCaptainList = new List<string[]>();

    //随机昵称
    public static List<string> MaleNicknameList = new List<string>();
    public static List<string> FemaleNicknameList = new List<string>();

    //公告
    public static List<SystemStruct.News> NewsList = new List<SystemStruct.News>();

    public static SystemStruct.ConfigInfo ConfigInfo = new SystemStruct.ConfigInfo();
    public static SystemStruct.ChargesInfo ChargesInfo = new SystemStruct.ChargesInfo();

    //stage_id → Stage
    public static Hashtable StageList = new Hashtable();
    //stage_id → List<string> 掉落的物品
    public static Hashtable StageDropTable = new Hashtable();
    //解锁第1、2、3个站位的魔石
    public static List<int> UnlockPosPriceList = new List<int>();
    //扭蛋的种类 → List<string> 可能得到的
    public static Hashtable LotteryGetList = new Hashtable();
    //BOSS挑战的BOSS
    public static List<SystemStruct.BossTiaozhan> BossTianzhan = new List<SystemStruct.BossTiaozhan>();
    //活动副本列表里正在开放或要显示的（UIGuanQiaAct 填写）
    public static List<SystemStruct.World> AcitvityNormalList = new List<SystemStruct.World>();

    /// <summary>
    /// Keys 按从小到大排列的 Hashtable（Hashtable 本身的顺序随运行时而不同）
    /// </summary>
    public class SortedKeysHashtable : Hashtable
    {
        /// <summary>
        /// Each read returns a new sorted copy, which costs O(n log n) per access; editing the copy
        /// does not change the table. Only Keys is sorted: Values and direct enumeration keep
        /// Hashtable order.
        /// </summary>
        public override ICollection Keys
        {
            get
            {
                ArrayList keys = new ArrayList(base.Keys);
                // Sort needs mutually comparable keys, so keys must be one type (e.g. all int).
                // Mixed types throw InvalidOperationException.
                keys.Sort();
                return keys;
            }
        }
    }

    //pet_id → Monster（怪物的个体）
    public static Hashtable MonsterTable = new Hashtable();
    //pet_id → List<string> 怪物的技能，按顺序
    public static Hashtable MonsterSkill = new Hashtable();
    //monster_ai_id → 一回合最多触发的次数（string）
    public static Hashtable MonsterAI = new Hashtable();
    //monster_ai_id → List<MonsterAIEvent>，按顺序，第i个事件对应怪物的第i个技能
    public static Hashtable MonsterAIEventTable = new Hashtable();
}
