/*
 * Fills a pet icon prefab from a player pet and wires its input. A tap opens the property panel
 * for that pet, and holding for one second opens the detail panel with the pet's model. SetPetInfo
 * must run after Pet is set, because it reads the config tables by PetID and assigns the handlers.
 */
using UnityEngine;

/// <summary>
/// 战姬的头像（预设 PetIcon）：图标、等级、星级，在队伍里的标记；点击打开战姬属性，长按进入战姬详细界面（DisablePressAction 时都不响应）
/// </summary>
public class UIPetIcon : MonoBehaviour
{
    public PlayerStruct.Pet Pet = new PlayerStruct.Pet();
    public bool DisablePressAction;
    public UISprite spIcon;
    public UISprite spStar;
    public UILabel lblLevel;
    //在队伍里的标记
    public GameObject spState;
    //不显示在队伍里的标记
    public bool ClearStateAndLock;

    public void SetPetInfo()
    {
        SystemStruct.Pet sp = (SystemStruct.Pet)SystemConfig.PetTable[Pet.PetID];
        SystemStruct.ResourceType res = SystemConfig.ResTable[Pet.PetID] as SystemStruct.ResourceType;
        // Without a resource entry, the pet id itself is used as the sprite name.
        spIcon.spriteName = res != null ? res.Icon : Pet.PetID;
        // A pet_star of "3" picks the sprite "004_star3".
        spStar.spriteName = "004_star" + sp.pet_star;
        lblLevel.text = Pet.Level;
        spState.SetActive(!ClearStateAndLock && PlayerConfig.UserPetAutoIDInTeam.Contains(Pet.AutoPetID));
        // With DisablePressAction the handlers are set to null, which also removes any handlers
        // left from earlier calls.
        UIEventListener.Get(gameObject).onClick = DisablePressAction ? null : new UIEventListener.VoidDelegate(ShowPetProperty);
        UIEventListener.Get(gameObject).onPress = DisablePressAction ? null : new UIEventListener.BoolDelegate(PressIcon);
    }

    //按住1秒进入详细界面
    void PressIcon(GameObject go, bool press)
    {
        if (press)
        {
            // Releasing before the second has passed cancels the pending call, so only a full hold
            // opens the detail panel.
            Invoke("ShowPetDetail", 1f);
        }
        else
        {
            CancelInvoke("ShowPetDetail");
        }
    }

    void ShowPetDetail()
    {
        GameObject panel = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("PetDetailPanel") as GameObject);
        panel.GetComponent<UIPetDetailPanelController>().SetCurrentPetModle(((SystemStruct.Pet)SystemConfig.PetTable[Pet.PetID]).pet_model);
    }

    void ShowPetProperty(GameObject go)
    {
        GameObject panel = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("PetPropertyPanel") as GameObject);
        panel.GetComponent<PetPropertyController>().PetAutoID = Pet.AutoPetID;
    }
}
