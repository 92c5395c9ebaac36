/*
 * Plain data classes and structs for the player's server data, mostly kept as strings and parsed
 * where they are used. BlackItemInfo, Award, RandomGuanqia and BossMassage are structs, so a copy
 * taken from a list must be written back for a change to stick. The other types are classes,
 * shared by reference.
 */
using System.Collections.Generic;

/// <summary>
/// 玩家数据的结构：服务器下发的玩家信息，由 LoadData 解析到 PlayerConfig
/// </summary>
namespace PlayerStruct
{
    //玩家基本信息（LoadData.LoadBasic 按 basic 数组的下标填写）
    public class PlayerInfo
    {
        /// <summary>
        /// Used as the prefix of per-user PlayerPrefs keys, such as the selected arena and ladder
        /// teams.
        /// </summary>
        public string user_id;
        public string nickname;
        //"1"男 "2"女，空或"0"未选择
        public string sex;
        public string user_level;
        public string current_exp;
        /// <summary>
        /// user_coins, user_diamond and user_diamond_debris are parsed with int.Parse when buying,
        /// so they must hold whole numbers.
        /// </summary>
        public string user_coins;
        //魔石
        public string user_diamond;
        public string energy;
        //下一点体力恢复的秒数
        public string energy_update_time;
        public string vip_level;
        public string pwd;
        //新手进度，15及以上引导完成
        public int newbie_state;
        public int buy_energy_times;
        public int buy_coin_times;
        public int raids_times;
        public int pve_times;
        //可领取的奖励数
        public int NewBonus;
        //未读邮件数
        public int NewMsg;
        //活动有奖励可领
        public bool NewActivityBouns;
        //新手礼包未领取
        public bool NewbieGift;
        //首充礼包 [物品, 数量]，null 时已领取
        public List<string[]> FirstBlood;
        //累计充值
        public string TotleRMB = "0";
        //下一个在线奖励的分钟数，"0"今天已领完
        public string Online = "0";
        //背包的格数（扩展后增加）
        public string bag_num = "0";
        //已解锁的站位数 0..3
        public int Unlock_times;
        //魔石碎片
        public string user_diamond_debris = "0";
    }

    //玩家的战姬
    public class Pet
    {
        /// <summary>
        /// The key of the pet in PlayerConfig.UserPetList and in the in-team set checked by pet
        /// icons.
        /// </summary>
        public string AutoPetID;
        /// <summary>
        /// The key into SystemConfig.PetTable and ResTable for the pet's config and icon.
        /// </summary>
        public string PetID;
        /// <summary>
        /// Shown as-is on the pet icon's level label.
        /// </summary>
        public string Level;
        public string Exp = "0";
        //战斗力
        public string Fight = "0";
    }

    //队伍里的一员
    public class PetTeam
    {
        /// <summary>
        /// Looked up in PlayerConfig.UserPetList to get the member's name.
        /// </summary>
        public string AutoPetID;
        //队伍里的位置
        public string TeamOrder;
        //"1" 队长
        public string Leader;
    }

    //物品
    public class Item
    {
        public string ItemID;
        /// <summary>
        /// Parsed with int.Parse for the storehouse count, so it must be a whole number.
        /// </summary>
        public string Amount;
    }

    //战姬装上的改装件
    public class RefitPart
    {
        public string AutoPetID;
        public string PartID;
    }

    //活动
    public class Activity
    {
        public string Id;
        public string activityId;
        public string allNums;
        public string WentId;
        public string type;
        public string des;
        public string danwei;
        public string nowNums;
        public string isfinish;
        public string CanGetaward;
    }

    //排行榜的一项（成员随读取它的页面加入）
    public class ListBangInfo
    {
        public string Name;
        public string LeaderPetId;
        public string LeaderLevel;
        public string NormalGuanqiaNums;
        public string NormalStarsNums;
        public string VipLevel;
        public string YuanZGuanQiaNums;
        public string PveWinTimes;
        public string PveShenglv;
        public string PvpShenglV;
        public string PvpJiFen;
        public string PvpLiansheng;
        public string PvpWinTimes;
        public string AllPetZhanli;
        public string TeamPetZhanli;
        public string AllPetStars;
    }

    //随机关卡（成员随读取它的页面加入）
    public struct RandomGuanqia
    {
        public string rand_id;
        public string Stage_id;
        public string StageStar;
        public string randIcon;
    }

    //Boss挑战（成员随读取它的页面加入）
    public struct BossMassage
    {
        public string Id;
        //"2" 今天已挑战
        public string status;
        public string CreatTime;
    }

    //远征信息（成员随读取它的页面加入）
    public class WarshipInfo
    {
    }

    //远征排行（成员随读取它的页面加入）
    public class WarShipBang
    {
    }

    //竞技场：我的排名、排名、战报、对手（成员随读取它们的页面加入）
    public class MyPveRank
    {
    }

    public class PveRank
    {
    }

    public class PveHistory
    {
    }

    public class PveOpponentsItems
    {
    }

    //任务（结构体：AwardCtrl 改了副本再放回列表）
    public struct Award
    {
        public string AutoTaskID;
        public string task_id;
        //1任务 2活动 3日常 4成就 5收集
        public string task_type;
        public string task_name;
        public string target_desc;
        //目标值，多个时用","分隔，最后一个为完成值
        public string target_value;
        /// <summary>
        /// Progress toward target_value; with a target_value of "10,20,30", the last entry, 30, is
        /// the completion value.
        /// </summary>
        public string task_schedule_value;
        public string is_done;
        public string get_bonus;
    }

    //任务的奖励
    public class AwardBonus
    {
        public string bonus_id;
        public string bonus_amount;
    }

    //黑市的一件商品（结构体：改了要写回列表）
    public struct BlackItemInfo
    {
        /// <summary>
        /// Sent with Black_type to the purchase endpoint to identify the item.
        /// </summary>
        public string Black_id;
        //"1"黑市 "2"商人 "3"大佬 "0"商店
        public string Black_type;
        /// <summary>
        /// Selects which balance the purchase checks, and is also the resource-table key for the
        /// price icon.
        /// </summary>
        public string Buy_type;
        public string Item_id;
        /// <summary>
        /// Displayed with an "x" prefix, so "3" shows as "x3".
        /// </summary>
        public string Item_amount;
        /// <summary>
        /// Must be a whole number, because the purchase parses it with int.Parse.
        /// </summary>
        public string Item_price;
        //"0"可购买 "1"已售出
        public string Buy_status;
        public string Item_name;
        public string Item_icon;
        public string Item_desc;
        public string resType;
        public bool isPet;
        //-1战姬 0物品 其他为改装件的种类
        public int ItemType;
        /// <summary>
        /// pet, Item and RefitItem are classes, so copies of this struct share the same objects.
        /// </summary>
        public Pet pet;
        public WagnerItem Item;
        public WagnerRefitParts RefitItem;
    }

    //物品的详细信息
    public class WagnerItem
    {
        public string ItemID;
        public string Name;
        public string Icon;
        public string Desc;
        //拥有的数量
        public string Amount = "0";
    }

    //改装件的详细信息
    public class WagnerRefitParts
    {
        public string PartID;
        public string Type;
        public string AdditionalPropertyID;
    }

    //战姬的详细信息（GlobalPetsController 由 Pet 和 SystemConfig.PetTable 算出）
    public class WagnerPet
    {
        public string AutoPetID;
        public string PetID;
        public string Name;
        public string Level;
        //"1" 的是只能当材料的战姬
        public string MaxLevel;
        public string StarLevel;
        public string MainProperty;
        public string FightValue;
        //领导力
        public string LeaderValue;
        //队长技能 → StateTable，"0" 没有
        public string SkillID;
        public string ModleID;
        //移动方向（8方向的位掩码）
        public string NomalMove;
        public string HighMove;
        //在队伍里：位置 1..8，"1" 队长
        public string TeamOrder = "0";
        /// <summary>
        /// Both default to "0", which lies outside the 1..8 positions, until the pet is placed in a
        /// team.
        /// </summary>
        public string IsLeader = "0";
        public string HpValue;
        public string AtkValue;
        public string AtkTimes;
        public string IsFly;
        public string MainSkillID;
        public string PassiveSkillID;
    }
}
