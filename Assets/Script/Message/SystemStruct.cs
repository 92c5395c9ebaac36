/*
 * Data types for the server's configuration tables, kept as strings and parsed by the code that
 * reads them. Other code looks entries up in SystemConfig tables: PetTable is read with a player
 * pet's PetID, and StageTable with a world's map_id. The two enums list the newbie-guide steps and
 * the kinds of battle.
 */
using System;

/// <summary>
/// 系统数据的结构：服务器下发的配置表，由 LoadData 解析到 SystemConfig
/// </summary>
namespace SystemStruct
{
    //服务器列表的一项（结构体：未选服时 currentsl.Sid 为空）
    [Serializable]
    public struct ServerList
    {
        public string Sid;
        //显示的区号
        public string Index;
        public string Name;
        //"0"新区 "1"爆满 "2"一般 "3"空闲 "4"未开服 "5"已停服（ChineseConfig.ServerState）
        public string State;
        //该服务器接口的地址
        public string Host;
    }

    //战姬
    public class Pet
    {
        public string pet_id;
        public string pet_name;
        //属性 1..5
        public string main_property;
        /// <summary>
        /// Combined into the star sprite name as "004_star" followed by this value on pet icons.
        /// </summary>
        public string pet_star;
        /// <summary>
        /// Passed to the pet detail panel to pick the model it shows.
        /// </summary>
        public string pet_model;
        public string attack_times;
        public string leadership;
        //主动技能 → SkillTable
        public string main_skill;
        //队长技能 → StateTable
        public string passive_skill;
        //"1" 飞行
        public string is_flyer;
        //移动方向（8方向的位掩码）
        public string move_direction;
        public string speed_move_direction;
        //生命、攻击 = PlayerConfig.CaculateValue(a, b, c, 等级)
        public string hp_factor_a;
        public string hp_factor_b;
        public string hp_factor_c;
        public string attack_factor_a;
        public string attack_factor_b;
        public string attack_factor_c;
        //最高等级，"1" 只能当材料
        public string max_level;
        //当材料时每级给的经验
        public string exp_value;
        public string pet_type;
    }

    //技能
    public class SkillProperty
    {
        public string skill_id;
        public string skill_name;
        public string skill_desc;
        //冷却回合
        public string froze_time;
    }

    //状态（队长技能）
    public class StateProperty
    {
        public string state_id;
        public string state_name;
        public string state_desc;
    }

    //玩家等级
    public class UserLevelProperty
    {
        public string user_level;
        public string MaxEnergy;
        //最大统率（出战队伍的统率上限）
        public string MaxLeadership;
    }

    //世界地图
    public class World
    {
        /// <summary>
        /// The key of this map's stage list in SystemConfig.StageTable.
        /// </summary>
        public string map_id;
        public string map_name;
        //"5" Boss地图
        public string map_type;
        public string pre_map;
        public string bonus_amount;
        //每天可挑战的次数，"0"不限
        public string times_limit;
        //开放的日期 yyyy-MM-dd，"0000-00-00"每天或每周
        public string open_date;
        //开放的时间 HH:mm:ss
        public string open_time;
        //开放多少秒
        public string time_duration;
        //"0"每天，1..7 每周几
        public string open_daily;
        public string is_loop;
        //活动副本的种类（ActStageContoller.BindStage）
        public string world_id;
        //图标的名字
        public string world_name;
        //"1" 不在开放时间也显示
        public string isNeedShow;
        public bool isHightlight;
    }

    //关卡（SystemConfig.StageTable 按地图分组）
    public class Stage
    {
        /// <summary>
        /// Cleared stages are keys of PlayerConfig.StageHistory, and the expedition count walks a
        /// map's stage list in order.
        /// </summary>
        public string stage_id;
        public string map_id;
        public string stage_name;
        public string stage_desc;
        //进入消耗的体力
        public string energy;
    }

    //资源（物品、战姬的图标）
    public class ResourceType
    {
        public string res_id;
        /// <summary>
        /// Used as the sprite name for pets and, when looked up by currency type, for shop price
        /// icons.
        /// </summary>
        public string Icon;
        public string Name;
        public string Desc;
        //"1"战姬 "2""6"物品 "3"改装件
        public string Type;
    }

    //改装件
    public class RefitParts
    {
        public string part_id;
        //"0" 没有附加属性
        public string additional_property_id;
        //没有附加属性时的状态 → StateTable
        public string state_id;
        //改装件的种类（装的位置）
        public string part_type;
    }

    //附加属性
    public class PropertyAddition
    {
        public string additional_property_id;
        //"1" 数值加成
        public string additional_type;
        //加成的种类，见 UIClass.GetPetRefitPart
        public string param_1;
        public string param_value_1;
    }

    //天梯等级
    public class PvpLevel
    {
        public string limit;
        //段位（图标 009_duanwei + level）
        public string level;
    }

    //VIP等级
    public class VIP
    {
        public string rmb_cost;
    }

    //公告
    public class News
    {
        public string news_id;
        public string news_type;
        public string title;
        public string content;
        public string remarks;
        public string roll_show;
    }

    //常量配置
    public class ConfigInfo
    {
        //体力恢复一点的秒数
        public int energy_auto_add_times;
        //用魔石买金币：一次得到的金币、花的魔石
        public int coin_buy_amount;
        /// <summary>
        /// With, for example, coin_buy_amount 1000 and coin_buy_cost 10, one purchase trades 10
        /// gems for 1000 coins.
        /// </summary>
        public int coin_buy_cost;
        //用魔石买体力：一次得到的体力、花的魔石
        public int energy_buy_amount;
        public int energy_buy_cost;
        //金币、体力每天各可购买的次数
        public int buy_times_limit;
        //随机挑战、BOSS挑战每天的次数
        public int daily_rand_task_times;
        public int daily_boss_challenge_times;
    }

    //魔石消费配置
    public class ChargesInfo
    {
        //背包扩展5格的魔石
        public string BagExpansion;
        //黑市刷新的魔石，按黑市等级 1..3
        public int[] BlackShopRefresh;
    }

    //关卡地图的配置（成员随读取它的页面加入）
    public class StageMapConfig
    {
        //关卡的图标
        public string useimage;
        //在地图上的位置（y 从地图顶部往下数）
        public float x;
        public float y;
    }

    //竞技场奖励（成员随读取它的页面加入）
    public class PVEAward
    {
        public string AwardId;
        public string AwardAmount;
    }

    //远征舰队的状态
    public class WarshipStatus
    {
        //失败次数（可复活次数 = 1 - fail）
        public string fail;
    }

    //新手引导的步骤
    public enum NewbieState
    {
        /// <summary>
        /// Values count up from 0 in the listed order, so PlayMovie is 0 and BuyEnery is 15.
        /// </summary>
        PlayMovie,
        SelectSex,
        StartStage1,
        SelectCaptain,
        OpenMap,
        OpenAct,
        OpenGenaku,
        ChangePageToPetList,
        ForcedPressCaptainAvatar,
        ForcedChangeMember,
        ForcedExitGenaku,
        OpenAward,
        CloseAward,
        ForcedExitAward,
        OpenLottery,
        BuyEnery
    }

    //战斗方式
    public enum GameMethod
    {
        /// <summary>
        /// Values count up from 0, so Stage is 0 and Pvp is 5.
        /// </summary>
        Stage,
        Boss,
        BossAndRandom,
        FightET,
        QuickFightET,
        Pvp
    }

    //怪物的个体
    public class Monster
    {
        public string pet_id;
        //"0" 没有AI
        public string monster_ai_id;
    }

    //怪物AI的一个事件
    public class MonsterAIEvent
    {
        /// <summary>
        /// An event_rate of "250" means a 25% chance, and an event_times of "2" allows at most two
        /// firings in a battle.
        /// </summary>
        public string monster_ai_id;
        //触发类型 "0"-"9"
        public string skill_event_type;
        //触发的概率（千分比）
        public string event_rate;
        //一场战斗里最多触发的次数，0 不限
        public string event_times;
        public string event_param;
        public string event_param_adt;
    }

    //BOSS挑战
    public class BossTiaozhan
    {
        public string Id;
        public string BossModelId;
        public string BossIcon;
        public string BossName;
        //"1" 玩家等级达到 Unlick_param 解锁，"2" 通关关卡 Unlick_param 解锁
        public string Unlock_Type;
        /// <summary>
        /// With Unlock_Type "1" and Unlick_param "20", the boss unlocks at player level 20; with
        /// type "2", the parameter is a stage id.
        /// </summary>
        public string Unlick_param;
        //解锁条件的说明
        public string StageDes;
        //挑战的关卡
        public string stageid;
    }

    //剧情的一步（XML{语言}/story_{n}）
    public class StorySetp
    {
        public string BGMusic;
        public string BGImage;
        public string RoleTpye;
        public string RoleName;
        public string RoleImage;
        public string RolePos;
        public string Body;
        public string IsHide;
        public string Sound;
        public string DisplayShock;
        public string DisplayShockTime;
        public string RolePShock;
        public string RolePShockPos;
        public string RolePShockTime;
        public string Effect;
        public string EffectPos;
    }

    //剧情的配置（XML{语言}/story_config）
    public class StoryConfig
    {
        public string id;
        public string type;
        public string parma1;
        public string parma2;
    }
}
