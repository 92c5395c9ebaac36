/*
 * Rebuilds the pet list grid with one PetIcon per player pet, in the order GlobalPetsController
 * returns them, and shows the total count.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayerStruct;

/// <summary>
/// 图鉴面板的战姬列表：玩家全部的战姬，按战力排列
/// </summary>
public class UIPetListPanelControlls : MonoBehaviour
{
    //每行5个
    public GameObject PetGrid;
    public UILabel PetNum;

    public void Reset()
    {
        for (int i = PetGrid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(PetGrid.transform.GetChild(i).gameObject);
        }
        int n = 0;
        List<WagnerPet> pets = GlobalPetsController.TurnPlayerPetBeWagnerPet(true);
        foreach (WagnerPet wp in pets)
        {
            GameObject icon = UIClass.GenerateCurrentObj("PetIcon", PetGrid.transform);
            icon.name = wp.AutoPetID;
            icon.transform.localPosition = new Vector3(-200 + 100 * (n % 5), 150 - 110 * (n / 5), 0);
            n++;
            UIPetIcon uipetIcon = icon.GetComponent<UIPetIcon>();
            // The icon gets the player's pet record by AutoPetID before SetPetInfo, which reads
            // that record to fill the icon and set its handlers.
            uipetIcon.Pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[wp.AutoPetID];
            uipetIcon.SetPetInfo();
        }
        PetNum.text = pets.Count.ToString();
    }
}
