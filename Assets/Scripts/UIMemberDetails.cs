/*
 * Fills one team member card from a WagnerPet. SetCurrentMemberInfo builds that pet from the
 * player's pet list and copies the team order and leader flag onto it. SetCurrentReplaceMemberInfo
 * reuses another card's pet. Both end in SetCurrentMemberPetInfo, which sets the labels, icon,
 * leader tag and stars and, for an order above zero, the station markers. CurrentActionMember
 * keeps the shown pet so another card can show the same one.
 */
using UnityEngine;
using PlayerStruct;

/// <summary>
/// 队伍成员的卡片（预设 MemberDetail、MemberLongDetail、MemberAdjustDetail）：显示一个战姬，记住它在队伍里的位置
/// </summary>
public class UIMemberDetails : MonoBehaviour
{
    public WagnerPet CurrentActionMember;
    //站位 1..8，0 不在队伍里
    public int CurrentOrder;
    //队伍号的底图 004_di2.N
    public UISprite XiaBiao;
    public UISprite PetIcon;
    public ChangeLanguageTypeSp01 BgSprite;
    public UIStations StationsController;
    //站位调整列表里的序号 004_biaoji N
    public UISprite TeamOrder;
    public UILabel lblName;
    public UILabel lblLevel;
    public UILabel lblFight;
    public UILabel lblLeader;
    //队长标记
    public GameObject LeaderTag;
    public UIStar StarLevel;

    /// <summary>
    /// 队伍里的一员
    /// </summary>
    public void SetCurrentMemberInfo(PetTeam pt)
    {
        WagnerPet wp = GlobalPetsController.GetCurrentPetDetail((PlayerStruct.Pet)PlayerConfig.UserPetList[pt.AutoPetID]);
        wp.TeamOrder = pt.TeamOrder;
        wp.IsLeader = pt.Leader;
        SetCurrentMemberPetInfo(wp);
    }

    /// <summary>
    /// 一个战姬（替换列表里的，TeamOrder 为 "0"）
    /// </summary>
    public void SetCurrentMemberPetInfo(WagnerPet wp)
    {
        CurrentActionMember = wp;
        // int.Parse throws on a non-numeric TeamOrder. A replacement-list pet gives "0", so the
        // station update below is skipped for it.
        CurrentOrder = int.Parse(wp.TeamOrder);
        lblName.text = wp.Name;
        lblLevel.text = "Lv." + wp.Level;
        lblFight.text = wp.FightValue;
        lblLeader.text = wp.LeaderValue;
        SystemStruct.ResourceType res = SystemConfig.ResTable[wp.PetID] as SystemStruct.ResourceType;
        // When ResTable has a ResourceType entry for the pet, its icon is used; otherwise the pet
        // ID itself is taken as the sprite name.
        PetIcon.spriteName = res != null ? res.Icon : wp.PetID;
        NGUITools.SetActive(LeaderTag, wp.IsLeader == "1");
        StarLevel.ResetCurrentStar();
        StarLevel.SetCurrentStarNum(int.Parse(wp.StarLevel));
        if (CurrentOrder > 0)
        {
            StationsController.SetCurrentMemberStations(CurrentOrder);
        }
    }

    /// <summary>
    /// 显示另一张卡片的战姬（同一个 WagnerPet）
    /// </summary>
    public void SetCurrentReplaceMemberInfo(UIMemberDetails other)
    {
        SetCurrentMemberPetInfo(other.CurrentActionMember);
    }
}
