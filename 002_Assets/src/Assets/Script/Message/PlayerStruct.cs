using System.Collections.Generic;

/// <summary>
/// 玩家数据的结构：服务器下发的玩家信息，由 LoadData 解析到 PlayerConfig
/// </summary>
namespace PlayerStruct
{
    //玩家基本信息（LoadData.LoadBasic 按 basic 数组的下标填写）
    public class PlayerInfo
    {
        public string user_id;
        public string nickname;
        //"1"男 "2"女，空或"0"未选择
        public string sex;
        public string user_level;
        public string current_exp;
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
    }

    //玩家的战姬
    public class Pet
    {
        public string AutoPetID;
        public string PetID;
        public string Level;
    }

    //队伍里的一员
    public class PetTeam
    {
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
    }

    //随机关卡（成员随读取它的页面加入）
    public class RandomGuanqia
    {
    }

    //Boss挑战（成员随读取它的页面加入）
    public class BossMassage
    {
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

    //战姬的显示数据（GlobalPetsController 由 Pet 和 SystemConfig.PetTable 算出）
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
        public string IsLeader = "0";
    }
}
