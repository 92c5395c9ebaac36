/*
 * Parses server JSON into the static stores of PlayerConfig, SystemConfig and UIClass. System data
 * is generic: each line names a SystemConfig field by reflection, the kind of collection held
 * there decides how rows are read, and SetFields copies values onto same-named fields. Player
 * loaders read positional arrays by index; most clear their target first, so a call replaces
 * earlier state, while ReLoad variants merge changes. Pets get fight values from
 * GlobalPetsController, fight rows get hp and attack from PlayerConfig.CaculateValue, and
 * LoadBasic refreshes the main scene when one exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// 把服务器返回的JSON解析到 PlayerConfig / SystemConfig
/// 玩家数据多是数组的行，如 list: [[AutoPetID, PetID, 等级], ...]
/// </summary>
public static class LoadData
{
    #region 系统数据

    /// <summary>
    /// 解析系统数据的一行：一行一张表
    /// {"table":"PetTable","type":"Pet","key":"pet_id","rows":[{...}]}  Hashtable：key 字段 → SystemStruct.type
    /// 加 "group":"1" 时 key 字段 → List&lt;type&gt;（如 StageTable 按地图分组）
    /// 加 "keytype":"int" 时 key 为 int（如 VipTable）
    /// {"table":"SelectCaptainList","rows":[["10001","5","10001"]]}    List&lt;string[]&gt;
    /// {"table":"PvpTable","rows":[{...}]}                             List&lt;T&gt;
    /// {"table":"ConfigInfo","rows":[{...}]}                           一条记录
    /// 行里的字段按名字填到记录的同名字段上
    /// </summary>
    public static void LoadSystemData(string line)
    {
        // A line that fails to parse, or lacks table or a rows array, is logged and skipped,
        // leaving the target table as it was.
        JSONObject json = JSONObject.Parse(line);
        if (json == null || !json.ContainsKey("table") || json.GetArray("rows") == null)
        {
            Debug.LogError("system data: bad line " + line);
            return;
        }
        // table must name a public field of SystemConfig exactly, or the line is logged and
        // skipped.
        FieldInfo table = typeof(SystemConfig).GetField(json["table"].Str);
        if (table == null)
        {
            Debug.LogError("system data: no table " + json["table"].Str);
            return;
        }
        JSONArray rows = json.GetArray("rows");
        // GetValue(null) reads the static field, whose existing collection is refilled in place;
        // its runtime type picks the branch. List<string[]> and List<int> are tested before the
        // general IList so they aren't read as records.
        object target = table.GetValue(null);
        if (target is Hashtable)
        {
            Hashtable ht = (Hashtable)target;
            //加 "value":字段 时记录为该字段的字符串（如 StageDropTable：stage_id → List<string>）
            string value = json.ContainsKey("value") ? json["value"].Str : null;
            // With value set, records are that field's string; otherwise type is looked up as
            // SystemStruct.<type> in SystemConfig's assembly, and an unknown name leaves type
            // null, so record creation throws.
            Type type = value != null ? typeof(string) : typeof(SystemConfig).Assembly.GetType("SystemStruct." + json["type"].Str);
            string key = json["key"].Str;
            bool group = json.ContainsKey("group") && json["group"].Str == "1";
            bool intKey = json.ContainsKey("keytype") && json["keytype"].Str == "int";
            // Cleared first, so each line replaces the whole table rather than merging into it.
            ht.Clear();
            foreach (JSONValue row in rows)
            {
                object record = value != null ? row.Obj[value].Str : NewRecord(type, row.Obj);
                // keytype int parses the key, so "3" is stored as 3 and a lookup with the string
                // "3" misses.
                object k = intKey ? (object)int.Parse(row.Obj[key].Str) : row.Obj[key].Str;
                // Without group, a repeated key keeps the last row.
                if (!group)
                {
                    ht[k] = record;
                    continue;
                }
                if (!ht.ContainsKey(k))
                {
                    // Grouping makes one List of the record type per key on first sight and
                    // appends in row order; keys 1, 1, 2 give lists of 2 and 1 records.
                    ht[k] = Activator.CreateInstance(typeof(List<>).MakeGenericType(type));
                }
                ((IList)ht[k]).Add(record);
            }
        }
        else if (target is List<string[]>)
        {
            List<string[]> list = (List<string[]>)target;
            list.Clear();
            foreach (JSONValue row in rows)
            {
                // Each row is a JSON array, copied element by element into a string array.
                list.Add(Strings(row.Array));
            }
        }
        else if (target is List<int>)
        {
            //{"table":"UnlockPosPriceList","rows":["50", ...]}   List&lt;int&gt;
            List<int> list = (List<int>)target;
            list.Clear();
            foreach (JSONValue row in rows)
            {
                // Rows are bare strings; int.Parse throws on anything non-numeric.
                list.Add(int.Parse(row.Str));
            }
        }
        else if (target is IList)
        {
            IList list = (IList)target;
            // The element type comes from the field's declared generic argument, so the field must
            // be declared as a generic list.
            Type type = table.FieldType.GetGenericArguments()[0];
            list.Clear();
            foreach (JSONValue row in rows)
            {
                list.Add(NewRecord(type, row.Obj));
            }
        }
        else if (rows.Length > 0)
        {
            // Any other object is one record filled from the first row; further rows are ignored,
            // and an empty rows array leaves it unchanged.
            SetFields(target, rows[0].Obj);
        }
    }

    static object NewRecord(Type type, JSONObject row)
    {
        // Needs a parameterless constructor; fields missing from the row keep their defaults.
        object record = Activator.CreateInstance(type);
        SetFields(record, row);
        return record;
    }

    //同名字段：string 原样，int 解析，bool 为 "1"
    static void SetFields(object record, JSONObject row)
    {
        // Walks the JSON keys, so keys without a public field of that name are ignored.
        foreach (KeyValuePair<string, JSONValue> kv in row)
        {
            FieldInfo f = record.GetType().GetField(kv.Key);
            string s = kv.Value.Str;
            //int[]：一行数字，如 ChargesInfo.BlackShopRefresh
            if (f != null && f.FieldType == typeof(int[]) && kv.Value.Array != null)
            {
                // An array value fills an int[] field, e.g. ["1","2"] becomes {1, 2}; each element
                // is read as a string and parsed.
                f.SetValue(record, Array.ConvertAll(Strings(kv.Value.Array), int.Parse));
                continue;
            }
            // Skips keys with no matching field or no string value.
            if (f == null || s == null)
            {
                continue;
            }
            if (f.FieldType == typeof(string))
            {
                f.SetValue(record, s);
            }
            else if (f.FieldType == typeof(int))
            {
                f.SetValue(record, int.Parse(s));
            }
            else if (f.FieldType == typeof(bool))
            {
                // Only exactly "1" is true; fields of any other type, such as float or long, are
                // left untouched.
                f.SetValue(record, s == "1");
            }
        }
    }

    static string[] Strings(JSONArray row)
    {
        string[] items = new string[row.Length];
        for (int i = 0; i < row.Length; i++)
        {
            items[i] = row[i].Str;
        }
        return items;
    }

    #endregion

    #region 登录

    /// <summary>
    /// 服务器列表 [[sid, 区号, 名字, 状态, 接口地址], ...]
    /// </summary>
    public static void LoadServerList(JSONArray list)
    {
        // Cleared first, so the list mirrors the latest response in its order; Host at index 4 is
        // what InitAPIServer builds URLs from.
        SystemConfig.ServerList.Clear();
        foreach (JSONValue val in list)
        {
            JSONArray js = val.Array;
            SystemStruct.ServerList sl = new SystemStruct.ServerList();
            sl.Sid = js[0].Str;
            sl.Index = js[1].Str;
            sl.Name = js[2].Str;
            sl.State = js[3].Str;
            sl.Host = js[4].Str;
            SystemConfig.ServerList.Add(sl);
        }
    }

    /// <summary>
    /// 玩家基本信息 basic：
    /// [0 user_id, 1 nickname, 2 sex, 3 user_level, 4 current_exp, 5 user_coins, 6 user_diamond,
    ///  7 energy, 8 energy_update_time, 9 vip_level, 10 可领奖励数, 11 未读邮件数, 12 活动奖励("1"有), 13 背包格数, 14 已解锁的站位数, 15 魔石碎片]
    /// </summary>
    public static void LoadBasic(JSONArray basic)
    {
        if (basic == null)
        {
            // Null, as when a stage response carries no basic, leaves the previous values.
            return;
        }
        // Updated in place, so anything holding UserBasic sees the new values.
        PlayerStruct.PlayerInfo info = PlayerConfig.UserBasic;
        info.user_id = basic[0].Str;
        info.nickname = basic[1].Str;
        info.sex = basic[2].Str;
        info.user_level = basic[3].Str;
        info.current_exp = basic[4].Str;
        info.user_coins = basic[5].Str;
        info.user_diamond = basic[6].Str;
        info.energy = basic[7].Str;
        info.energy_update_time = basic[8].Str;
        info.vip_level = basic[9].Str;
        // These counters are parsed to int; a non-numeric value throws after the earlier fields
        // have already been written.
        info.NewBonus = int.Parse(basic[10].Str);
        info.NewMsg = int.Parse(basic[11].Str);
        // Only "1" marks an activity reward.
        info.NewActivityBouns = basic[12].Str == "1";
        info.bag_num = basic[13].Str;
        info.Unlock_times = int.Parse(basic[14].Str);
        info.user_diamond_debris = basic[15].Str;
        //主界面的信息栏随之刷新
        if (MainSceneContoller.Instance != null)
        {
            // Refreshes only when the main scene controller exists.
            MainSceneContoller.Instance.BindPlayerInfo();
        }
    }

    /// <summary>
    /// 随机昵称 ["名字", ...]，sex 1男 2女
    /// </summary>
    public static void LoadNickname(JSONArray list, int sex)
    {
        // sex 1 picks the male list and any other value the female list; names are appended
        // without clearing, so repeated calls accumulate duplicates.
        List<string> names = sex == 1 ? SystemConfig.MaleNicknameList : SystemConfig.FemaleNicknameList;
        foreach (JSONValue val in list)
        {
            names.Add(val.Str);
        }
    }

    #endregion

    #region 战姬、队伍、物品

    static PlayerStruct.Pet ReadPet(JSONArray js)
    {
        PlayerStruct.Pet pet = new PlayerStruct.Pet();
        pet.AutoPetID = js[0].Str;
        pet.PetID = js[1].Str;
        pet.Level = js[2].Str;
        // Fight comes from GlobalPetsController using the pet built so far, so PetID and Level
        // must be set before this line.
        pet.Fight = GlobalPetsController.GetCurrentPetDetail(pet).FightValue;
        return pet;
    }

    /// <summary>
    /// 玩家全部的战姬 [[AutoPetID, PetID, 等级], ...]
    /// </summary>
    public static void LoadPetList(JSONArray list)
    {
        // Clearing here and then merging makes a full replace; ReLoadPetList alone only adds or
        // overwrites and never removes.
        PlayerConfig.UserPetList.Clear();
        ReLoadPetList(list, false);
    }

    /// <summary>
    /// 新得到或改变的战姬，行同 LoadPetList；showGet 时记到 UIClass.petList 里给页面显示
    /// </summary>
    public static void ReLoadPetList(JSONArray list, bool showGet)
    {
        if (showGet)
        {
            // The display list is reset so it holds only this batch.
            UIClass.petList.Clear();
        }
        foreach (JSONValue val in list)
        {
            PlayerStruct.Pet pet = ReadPet(val.Array);
            // Keyed by AutoPetID, so a pet already held is replaced by the new row.
            PlayerConfig.UserPetList[pet.AutoPetID] = pet;
            if (showGet)
            {
                UIClass.petList.Add(pet);
            }
        }
    }

    /// <summary>
    /// 队伍 [{"team_id":"1","team":[[AutoPetID, 位置, 队长"1"/"0"], ...]}, ...]
    /// </summary>
    public static void LoadTeamList(JSONArray list)
    {
        PlayerConfig.UserPetTeamList.Clear();
        // Both stores are rebuilt together; the in-team list holds each AutoPetID once, even when
        // a pet sits in several teams.
        PlayerConfig.UserPetAutoIDInTeam.Clear();
        foreach (JSONValue val in list)
        {
            List<PlayerStruct.PetTeam> team = new List<PlayerStruct.PetTeam>();
            foreach (JSONValue member in val.Obj["team"].Array)
            {
                JSONArray js = member.Array;
                PlayerStruct.PetTeam pt = new PlayerStruct.PetTeam();
                pt.AutoPetID = js[0].Str;
                pt.TeamOrder = js[1].Str;
                pt.Leader = js[2].Str;
                team.Add(pt);
                if (!PlayerConfig.UserPetAutoIDInTeam.Contains(pt.AutoPetID))
                {
                    PlayerConfig.UserPetAutoIDInTeam.Add(pt.AutoPetID);
                }
            }
            // Stored under the team_id string; InitFightTeamPropertyList looks teams up by
            // teamNo.ToString(), so "1" matches team 1 but "01" would not.
            PlayerConfig.UserPetTeamList[val.Obj["team_id"].Str] = team;
        }
    }

    static PlayerStruct.Item ReadItem(JSONArray js)
    {
        PlayerStruct.Item item = new PlayerStruct.Item();
        item.ItemID = js[0].Str;
        item.Amount = js[1].Str;
        return item;
    }

    /// <summary>
    /// 玩家全部的物品 [[ItemID, 数量], ...]
    /// </summary>
    public static void LoadItemList(JSONArray list)
    {
        PlayerConfig.UserItemList.Clear();
        foreach (JSONValue val in list)
        {
            PlayerStruct.Item item = ReadItem(val.Array);
            // A repeated ItemID keeps the last row.
            PlayerConfig.UserItemList[item.ItemID] = item;
        }
    }

    /// <summary>
    /// 改变了的物品 [[ItemID, 现在的数量], ...]，数量为0的去掉；showGet 时记到 UIClass.itemList 里
    /// </summary>
    public static void ReLoadItemList(JSONArray list, bool showGet)
    {
        if (showGet)
        {
            UIClass.itemList.Clear();
        }
        foreach (JSONValue val in list)
        {
            PlayerStruct.Item item = ReadItem(val.Array);
            // Compared as text, so only exactly "0" removes the item; removed items still go to
            // the display list when showGet is set.
            if (item.Amount == "0")
            {
                PlayerConfig.UserItemList.Remove(item.ItemID);
            }
            else
            {
                PlayerConfig.UserItemList[item.ItemID] = item;
            }
            if (showGet)
            {
                UIClass.itemList.Add(item);
            }
        }
    }

    /// <summary>
    /// 战姬装上的改装件 [[AutoPetID, PartID], ...]
    /// </summary>
    public static void LoadRefitList(JSONArray list)
    {
        PlayerConfig.UserRefitList.Clear();
        foreach (JSONValue val in list)
        {
            JSONArray js = val.Array;
            PlayerStruct.RefitPart rp = new PlayerStruct.RefitPart();
            rp.AutoPetID = js[0].Str;
            rp.PartID = js[1].Str;
            // Parts of one pet are grouped into a list in arrival order.
            if (!PlayerConfig.UserRefitList.ContainsKey(rp.AutoPetID))
            {
                PlayerConfig.UserRefitList[rp.AutoPetID] = new List<PlayerStruct.RefitPart>();
            }
            ((List<PlayerStruct.RefitPart>)PlayerConfig.UserRefitList[rp.AutoPetID]).Add(rp);
        }
    }

    /// <summary>
    /// 图鉴 [[PetID, 获得次数], ...]；add 时加到已有的次数上，否则整表替换
    /// </summary>
    public static void LoadPetCount(JSONArray list, bool add)
    {
        // Without add the table is replaced; with add, counts are summed, e.g. a stored "3" plus
        // an incoming 2 gives "5"; counts are kept as strings.
        if (!add)
        {
            PlayerConfig.PetCountList.Clear();
        }
        foreach (JSONValue val in list)
        {
            JSONArray js = val.Array;
            int count = int.Parse(js[1].Str);
            if (add && PlayerConfig.PetCountList.ContainsKey(js[0].Str))
            {
                count += int.Parse((string)PlayerConfig.PetCountList[js[0].Str]);
            }
            PlayerConfig.PetCountList[js[0].Str] = count.ToString();
        }
    }

    #endregion

    #region 关卡与战斗

    /// <summary>
    /// 通关记录 [[stage_id, 星数], ...]
    /// </summary>
    public static void LoadStageHistory(JSONArray list)
    {
        // Not cleared: rows merge into the history and overwrite the star count of stages already
        // there, unlike LoadStageHistoryAddPlus.
        foreach (JSONValue val in list)
        {
            JSONArray js = val.Array;
            PlayerConfig.StageHistory[js[0].Str] = js[1].Str;
        }
    }

    /// <summary>
    /// 进入关卡的返回：monster [[波次, petID, 等级], ...] 怪物，drop [[物品, 数量], ...] 掉落
    /// </summary>
    public static void LoadStageEntry(JSONObject json)
    {
        // Both lists are cleared even when their array is missing, so a response without monster
        // or drop leaves them empty.
        PlayerConfig.StageMonsterList.Clear();
        if (json.GetArray("monster") != null)
        {
            foreach (JSONValue val in json.GetArray("monster"))
            {
                PlayerConfig.StageMonsterList.Add(Strings(val.Array));
            }
        }
        UIClass.CurrentStageDropItem.Clear();
        if (json.GetArray("drop") != null)
        {
            foreach (JSONValue val in json.GetArray("drop"))
            {
                UIClass.CurrentStageDropItem.Add(Strings(val.Array));
            }
        }
    }

    /// <summary>
    /// 活动、BOSS挑战、随机挑战进入关卡的返回（调用处都传 false：不是新手关）：同 LoadStageEntry(json)，和 basic、用掉的挑战券 item
    /// </summary>
    public static void LoadStageEntry(JSONObject json, bool isNewbie)
    {
        // Adds the refreshed basic info and the items used to enter, merged without filling the
        // display list.
        LoadStageEntry(json);
        LoadBasic(json.GetArray("basic"));
        if (json.GetArray("item") != null)
        {
            ReLoadItemList(json.GetArray("item"), false);
        }
    }

    //出战的一员 [AutoPetID, PetID, 等级, 生命, 攻击, 队长]；改装件的加成在战斗里由 UIClass.GetPetRefitPart 算
    static string[] FightRow(string autoPetID, string petID, string level, string leader)
    {
        // petID must be in SystemConfig.PetTable; hp and attack come from its coefficients at this
        // level and are stored as strings.
        SystemStruct.Pet sp = (SystemStruct.Pet)SystemConfig.PetTable[petID];
        int hp = PlayerConfig.CaculateValue(sp.hp_factor_a, sp.hp_factor_b, sp.hp_factor_c, level);
        int atk = PlayerConfig.CaculateValue(sp.attack_factor_a, sp.attack_factor_b, sp.attack_factor_c, level);
        return new string[] { autoPetID, petID, level, hp.ToString(), atk.ToString(), leader };
    }

    /// <summary>
    /// 准备出战队伍到 PlayerConfig.FightList：teamNo 为玩家的队伍号；
    /// 1001 为新手关的预设队伍（UIClass.NewbieStagePlayer1Team，等级 NewbieStagePlayer1PetLevel，第一个为队长）
    /// </summary>
    public static void InitFightTeamPropertyList(int teamNo)
    {
        PlayerConfig.FightList.Clear();
        // 1001 is the preset newbie team: AutoPetID is "0" for each member, and the first entry is
        // leader.
        if (teamNo == 1001)
        {
            for (int i = 0; i < UIClass.NewbieStagePlayer1Team.Length; i++)
            {
                PlayerConfig.FightList.Add(FightRow("0", UIClass.NewbieStagePlayer1Team[i], UIClass.NewbieStagePlayer1PetLevel, i == 0 ? "1" : "0"));
            }
            return;
        }
        // A missing team number gives null here, and FightList stays empty after the log.
        List<PlayerStruct.PetTeam> team = PlayerConfig.UserPetTeamList[teamNo.ToString()] as List<PlayerStruct.PetTeam>;
        if (team == null)
        {
            Debug.LogError("no team " + teamNo);
            return;
        }
        foreach (PlayerStruct.PetTeam pt in team)
        {
            // Each team member's AutoPetID must be in UserPetList.
            PlayerStruct.Pet pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[pt.AutoPetID];
            PlayerConfig.FightList.Add(FightRow(pet.AutoPetID, pet.PetID, pet.Level, pt.Leader));
        }
    }

    /// <summary>
    /// 天梯对手：petTeam [[AutoPetID, PetID, 等级, 队长], ...]，refitPart {AutoPetID: [PartID, ...]}
    /// </summary>
    public static void LoadPlayer2Info(JSONArray petTeam, JSONObject refitPart)
    {
        // All three opponent stores are cleared before filling; the leader flag is at index 3
        // because ReadPet uses 0 to 2.
        PlayerConfig.Player2PetTable.Clear();
        PlayerConfig.Player2RefitTable.Clear();
        PlayerConfig.Player2FightList.Clear();
        foreach (JSONValue val in petTeam)
        {
            JSONArray js = val.Array;
            PlayerStruct.Pet pet = ReadPet(js);
            PlayerConfig.Player2PetTable[pet.AutoPetID] = pet;
            PlayerConfig.Player2FightList.Add(FightRow(pet.AutoPetID, pet.PetID, pet.Level, js[3].Str));
        }
        // Without refitPart the opponent has no parts.
        if (refitPart == null)
        {
            return;
        }
        foreach (KeyValuePair<string, JSONValue> kv in refitPart)
        {
            List<PlayerStruct.RefitPart> parts = new List<PlayerStruct.RefitPart>();
            foreach (JSONValue id in kv.Value.Array)
            {
                PlayerStruct.RefitPart rp = new PlayerStruct.RefitPart();
                rp.AutoPetID = kv.Key;
                rp.PartID = id.Str;
                parts.Add(rp);
            }
            PlayerConfig.Player2RefitTable[kv.Key] = parts;
        }
    }

    #endregion

    #region 排行榜

    static PlayerStruct.ListBangInfo ReadBang(JSONArray js)
    {
        PlayerStruct.ListBangInfo info = new PlayerStruct.ListBangInfo();
        info.Name = js[0].Str;
        info.LeaderPetId = js[1].Str;
        info.LeaderLevel = js[2].Str;
        info.NormalGuanqiaNums = js[3].Str;
        info.NormalStarsNums = js[4].Str;
        info.VipLevel = js[5].Str;
        info.YuanZGuanQiaNums = js[6].Str;
        info.PveWinTimes = js[7].Str;
        info.PveShenglv = js[8].Str;
        info.PvpShenglV = js[9].Str;
        info.PvpJiFen = js[10].Str;
        info.PvpLiansheng = js[11].Str;
        info.PvpWinTimes = js[12].Str;
        info.AllPetZhanli = js[13].Str;
        info.TeamPetZhanli = js[14].Str;
        info.AllPetStars = js[15].Str;
        return info;
    }

    /// <summary>
    /// 排行榜：list 十个榜（类型1-10）各自按名次排好的行 → PlayerConfig.AllPaiHang[类型-1] = List&lt;ListBangInfo&gt;；
    /// mine 自己的一行 → MyPaiHangInfo；rank 自己在十个榜上的名次 → MyAllPaiHangList。
    /// 行 [名字, 队长PetID, 队长等级, 普通关卡数, 普通关卡星数, VIP等级, 远征关卡数, 竞技场胜场, 竞技场胜率,
    ///     天梯胜率, 天梯积分, 连胜, 天梯胜场, 全部战姬战力, 小队战力, 全部战姬星数]
    /// </summary>
    public static void LoadPaiHangList(JSONObject json)
    {
        // Board order sets the type: entry i holds type i + 1.
        PlayerConfig.AllPaiHang.Clear();
        foreach (JSONValue board in json["list"].Array)
        {
            List<PlayerStruct.ListBangInfo> list = new List<PlayerStruct.ListBangInfo>();
            foreach (JSONValue val in board.Array)
            {
                list.Add(ReadBang(val.Array));
            }
            PlayerConfig.AllPaiHang.Add(list);
        }
        PlayerConfig.MyPaiHangInfo = ReadBang(json["mine"].Array);
        JSONArray rank = json["rank"].Array;
        // Reads as many ranks as MyAllPaiHangList holds, so rank needs at least that many entries,
        // and extras are ignored.
        for (int i = 0; i < PlayerConfig.MyAllPaiHangList.Length; i++)
        {
            PlayerConfig.MyAllPaiHangList[i] = int.Parse(rank[i].Str);
        }
    }

    #endregion

    #region 任务与远征

    /// <summary>
    /// Overloads that merge without filling the display lists.
    /// </summary>
    public static void ReLoadPetList(JSONArray list)
    {
        ReLoadPetList(list, false);
    }

    public static void ReLoadItemList(JSONArray list)
    {
        ReLoadItemList(list, false);
    }

    /// <summary>
    /// 任务 [[AutoTaskID, task_id, task_type, task_name, target_desc, target_value, task_schedule_value, is_done, get_bonus], ...]
    /// </summary>
    public static void LoadAwardList(JSONArray list)
    {
        // Replaced on each call, keeping the server's order.
        PlayerConfig.AwardList.Clear();
        foreach (JSONValue val in list)
        {
            JSONArray js = val.Array;
            PlayerStruct.Award award = new PlayerStruct.Award();
            award.AutoTaskID = js[0].Str;
            award.task_id = js[1].Str;
            award.task_type = js[2].Str;
            award.task_name = js[3].Str;
            award.target_desc = js[4].Str;
            award.target_value = js[5].Str;
            award.task_schedule_value = js[6].Str;
            award.is_done = js[7].Str;
            award.get_bonus = js[8].Str;
            PlayerConfig.AwardList.Add(award);
        }
    }

    /// <summary>
    /// 任务的奖励 [[task_id, bonus_id, bonus_amount], ...] → AwardBonusList[task_id] = List&lt;AwardBonus&gt;
    /// </summary>
    public static void LoadAwardBonusList(JSONArray list)
    {
        PlayerConfig.AwardBonusList.Clear();
        foreach (JSONValue val in list)
        {
            JSONArray js = val.Array;
            PlayerStruct.AwardBonus bonus = new PlayerStruct.AwardBonus();
            bonus.bonus_id = js[1].Str;
            bonus.bonus_amount = js[2].Str;
            // Bonuses are grouped by task_id, which is not stored in the bonus itself.
            if (!PlayerConfig.AwardBonusList.ContainsKey(js[0].Str))
            {
                PlayerConfig.AwardBonusList[js[0].Str] = new List<PlayerStruct.AwardBonus>();
            }
            ((List<PlayerStruct.AwardBonus>)PlayerConfig.AwardBonusList[js[0].Str]).Add(bonus);
        }
    }

    /// <summary>
    /// 把打过的关卡加进通关记录（已有记录的不变）
    /// </summary>
    public static void LoadStageHistoryAddPlus(string stageId, string star)
    {
        // Only stages not yet recorded are added; an existing star count is never raised.
        if (!PlayerConfig.StageHistory.ContainsKey(stageId))
        {
            PlayerConfig.StageHistory[stageId] = star;
        }
    }

    #endregion
}
