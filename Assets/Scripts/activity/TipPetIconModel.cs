/*
 * Sets a face sprite from a pet's resource table icon and a name from the pet table. petId needs
 * an entry in both tables, or SetPetInfo fails.
 */
using UnityEngine;

/// <summary>
/// 战姬头像：奖励是战姬时显示的头像和星级
/// </summary>
public class TipPetIconModel : MonoBehaviour
{
    public UISprite spFace;
    public UILabel lblName;

    public void SetPetInfo(string petId)
    {
        SystemStruct.ResourceType res = (SystemStruct.ResourceType)SystemConfig.ResTable[petId];
        SystemStruct.Pet pet = (SystemStruct.Pet)SystemConfig.PetTable[petId];
        spFace.spriteName = res.Icon;
        lblName.text = pet.pet_name;
    }
}
