using UnityEngine;

/// <summary>
/// 战姬的头像（预设 PetIcon）：图标、等级、星级；按下打开战姬属性，DisablePressAction 时不打开
/// </summary>
public class UIPetIcon : MonoBehaviour
{
    public PlayerStruct.Pet Pet;
    public bool DisablePressAction;
    public UISprite Icon;
    public UISprite Star;
    public UILabel lblLevel;

    public void SetPetInfo()
    {
        SystemStruct.Pet sp = (SystemStruct.Pet)SystemConfig.PetTable[Pet.PetID];
        SystemStruct.ResourceType res = SystemConfig.ResTable[Pet.PetID] as SystemStruct.ResourceType;
        Icon.spriteName = res != null ? res.Icon : Pet.PetID;
        Star.spriteName = "004_star" + sp.pet_star;
        lblLevel.text = "Lv." + Pet.Level;
        UIEventListener.Get(gameObject).onClick = DisablePressAction ? null : new UIEventListener.VoidDelegate(ShowPetProperty);
    }

    void ShowPetProperty(GameObject go)
    {
        GameObject panel = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("PetPropertyPanel") as GameObject);
        panel.GetComponent<PetPropertyController>().PetAutoID = Pet.AutoPetID;
    }
}
