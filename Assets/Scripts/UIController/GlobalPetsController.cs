/*
 * Converts player pets, items and refit parts into display objects by joining PlayerConfig data
 * with SystemConfig tables. Each conversion builds a new object, so pages can change the result
 * without touching the source data. TurnPlayerPetBeWagnerPet runs each owned pet through
 * GetCurrentPetDetail and then sorts the results.
 */
using System.Collections.Generic;
using System.Globalization;
using PlayerStruct;
using SystemStruct;

/// <summary>
/// 战姬数据的换算：玩家的战姬 + 配置表 → 页面显示用的 WagnerPet
/// </summary>
public static class GlobalPetsController
{
    /// <summary>
    /// 玩家全部的战姬（每次新建，页面可以改它的 TeamOrder/IsLeader）；isSort 时按战力从高到低
    /// </summary>
    public static List<WagnerPet> TurnPlayerPetBeWagnerPet(bool isSort)
    {
        List<WagnerPet> list = new List<WagnerPet>();
        // Iterates the values of UserPetList; the sort below replaces their order.
        foreach (PlayerStruct.Pet pet in PlayerConfig.UserPetList.Values)
        {
            list.Add(GetCurrentPetDetail(pet));
        }
        list.Sort(delegate(WagnerPet a, WagnerPet b)
        {
            // FightValue strings come from int.ToString, so unequal strings mean unequal numbers;
            // for example, 1200 sorts before 900.
            if (isSort && a.FightValue != b.FightValue)
            {
                return int.Parse(b.FightValue).CompareTo(int.Parse(a.FightValue));
            }
            // Ties, and every pair when isSort is false, are ordered by AutoPetID ascending as
            // numbers, so "9" comes before "10".
            return int.Parse(a.AutoPetID).CompareTo(int.Parse(b.AutoPetID));
        });
        return list;
    }

    //玩家的战姬（或按 PetID、等级新建的）→ 详细信息：战力 = 生命 + 攻击，领导力、技能、模型和移动方向来自 PetTable
    public static WagnerPet GetCurrentPetDetail(PlayerStruct.Pet pet)
    {
        // Every template value comes from the PetTable entry for pet.PetID.
        SystemStruct.Pet sp = (SystemStruct.Pet)SystemConfig.PetTable[pet.PetID];
        WagnerPet wp = new WagnerPet();
        wp.AutoPetID = pet.AutoPetID;
        wp.PetID = pet.PetID;
        wp.Name = sp.pet_name;
        wp.Level = pet.Level;
        wp.MaxLevel = sp.max_level;
        wp.StarLevel = sp.pet_star;
        wp.MainProperty = sp.main_property;
        // Both values come from CaculateValue with the pet's three factors and its level;
        // FightValue is their sum, so 800 and 200 give "1000".
        int hp = PlayerConfig.CaculateValue(sp.hp_factor_a, sp.hp_factor_b, sp.hp_factor_c, pet.Level);
        int atk = PlayerConfig.CaculateValue(sp.attack_factor_a, sp.attack_factor_b, sp.attack_factor_c, pet.Level);
        wp.HpValue = hp.ToString();
        wp.AtkValue = atk.ToString();
        wp.FightValue = (hp + atk).ToString();
        wp.AtkTimes = sp.attack_times;
        wp.LeaderValue = sp.leadership;
        // SkillID falls back to "0" when there is no passive skill, while PassiveSkillID below
        // keeps the raw value.
        wp.SkillID = string.IsNullOrEmpty(sp.passive_skill) ? "0" : sp.passive_skill;
        wp.IsFly = sp.is_flyer;
        wp.MainSkillID = sp.main_skill;
        wp.PassiveSkillID = sp.passive_skill;
        wp.ModleID = sp.pet_model;
        wp.NomalMove = sp.move_direction;
        wp.HighMove = sp.speed_move_direction;
        return wp;
    }

    /// <summary>
    /// 改装件附加属性的说明，如 "攻击加50"；千分比的种类显示为百分比
    /// </summary>
    public static string GetAddPropertyDes(string additionalPropertyId)
    {
        PropertyAddition pa = (PropertyAddition)SystemConfig.AdditionalPropertyTable[additionalPropertyId];
        // param_1 is 1-based, so "2" picks tip index 1.
        string tip = ChineseConfig.ItemPluseTips[UIClass.LanguangType][int.Parse(pa.param_1) - 1];
        float value = float.Parse(pa.param_value_1, CultureInfo.InvariantCulture);
        if (tip.Contains("%"))
        {
            // A value of 150 becomes 15.
            value = value / 10f;
        }
        // The tip needs a {0} placeholder to receive the value.
        return string.Format(tip, value);
    }

    //物品 → 名字、图标、说明、拥有的数量
    public static PlayerStruct.WagnerItem GetCurrentItemDetail(string itemID)
    {
        SystemStruct.ResourceType res = (SystemStruct.ResourceType)SystemConfig.ResTable[itemID];
        PlayerStruct.WagnerItem item = new PlayerStruct.WagnerItem();
        item.ItemID = itemID;
        item.Name = res.Name;
        item.Icon = res.Icon;
        item.Desc = res.Desc;
        // Items the player does not own keep Amount at its default.
        if (PlayerConfig.UserItemList.ContainsKey(itemID))
        {
            item.Amount = ((PlayerStruct.Item)PlayerConfig.UserItemList[itemID]).Amount;
        }
        return item;
    }

    //改装件 → 种类、附加属性
    public static PlayerStruct.WagnerRefitParts GetCurrentReftPartDetail(string partID)
    {
        SystemStruct.RefitParts rp = (SystemStruct.RefitParts)SystemConfig.RefitPartsTable[partID];
        PlayerStruct.WagnerRefitParts part = new PlayerStruct.WagnerRefitParts();
        part.PartID = partID;
        part.Type = rp.part_type;
        part.AdditionalPropertyID = rp.additional_property_id;
        return part;
    }

    //属性的图标
    public static string GetCurrentMainPropName(string mainProperty)
    {
        // Property "3" gives the sprite 004_shuxing3.
        return "004_shuxing" + mainProperty;
    }
}
