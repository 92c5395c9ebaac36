using UnityEngine;

/// <summary>
/// 战姬、物品、改装件的详细信息：把配置表和玩家的数据合起来
/// </summary>
public static class GlobalPetsController
{
    //玩家的战姬（或按 PetID、等级新建的）→ 详细信息
    public static PlayerStruct.WagnerPet GetCurrentPetDetail(PlayerStruct.Pet pet)
    {
        SystemStruct.Pet sp = (SystemStruct.Pet)SystemConfig.PetTable[pet.PetID];
        PlayerStruct.WagnerPet wp = new PlayerStruct.WagnerPet();
        wp.AutoPetID = pet.AutoPetID;
        wp.PetID = pet.PetID;
        wp.Level = pet.Level;
        wp.Name = sp.pet_name;
        wp.MainProperty = sp.main_property;
        wp.StarLevel = sp.pet_star;
        //最高等级：星级×10
        wp.MaxLevel = (int.Parse(sp.pet_star) * 10).ToString();
        wp.LeaderValue = sp.leadership;
        wp.HpValue = PlayerConfig.CaculateValue(sp.hp_factor_a, sp.hp_factor_b, sp.hp_factor_c, pet.Level).ToString();
        wp.AtkValue = PlayerConfig.CaculateValue(sp.attack_factor_a, sp.attack_factor_b, sp.attack_factor_c, pet.Level).ToString();
        wp.AtkTimes = sp.attack_times;
        wp.NomalMove = sp.move_direction;
        wp.HighMove = sp.speed_move_direction;
        wp.IsFly = sp.is_flyer;
        wp.MainSkillID = sp.main_skill;
        wp.PassiveSkillID = sp.passive_skill;
        wp.ModleID = sp.pet_model;
        return wp;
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
        return "004_shuxing" + mainProperty;
    }
}
