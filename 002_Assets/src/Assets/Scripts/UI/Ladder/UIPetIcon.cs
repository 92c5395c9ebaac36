using UnityEngine;

/// <summary>
/// 战姬的头像（PetIcon 预设）：图标、等级、星级，在队伍里的标记
/// </summary>
public class UIPetIcon : MonoBehaviour
{
    public UISprite spIcon;
    public UISprite spStar;
    public UILabel lblLevel;
    //在队伍里的标记
    public GameObject spState;
    public PlayerStruct.Pet Pet = new PlayerStruct.Pet();
    //不显示在队伍里的标记
    public bool ClearStateAndLock;
    //按下不弹出战姬信息
    public bool DisablePressAction;

    public void SetPetInfo()
    {
        SystemStruct.ResourceType res = SystemConfig.ResTable[Pet.PetID] as SystemStruct.ResourceType;
        spIcon.spriteName = res != null ? res.Icon : Pet.PetID;
        SystemStruct.Pet sp = SystemConfig.PetTable[Pet.PetID] as SystemStruct.Pet;
        if (sp != null)
        {
            spStar.spriteName = "004_star" + sp.pet_star;
        }
        lblLevel.text = Pet.Level;
        spState.SetActive(!ClearStateAndLock && PlayerConfig.UserPetAutoIDInTeam.Contains(Pet.AutoPetID));
    }
}
