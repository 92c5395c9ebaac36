/*
 * Shows one reward's icon and amount. BindIcon chooses the sprite, the amount text and whether the
 * pet info button is visible.
 */
using UnityEngine;

/// <summary>
/// 奖励物品的图标和数量
/// </summary>
public class TipItem : MonoBehaviour
{
    public UISprite spIcon;
    public UILabel lblAmount;
    //图标的底框
    public UISprite Icon;
    //碎片的标记
    public GameObject SuiPianTitle;
    //战姬的信息按钮，奖励是战姬时显示
    public UIEventListener btnShowPetTip;

    //金币、魔石等资源用资源表的图标，物品用自己的ID；数量为 0 时不显示数量
    public void BindIcon(string itemID, int amount)
    {
        SystemStruct.ResourceType res = SystemConfig.ResTable[itemID] as SystemStruct.ResourceType;
        spIcon.spriteName = res != null ? res.Icon : itemID;
        lblAmount.text = amount == 0 ? string.Empty : "x" + amount;
        // The pet button shows only for a resource table entry whose Type is "1", and items not in
        // the table hide it.
        NGUITools.SetActive(btnShowPetTip.gameObject, res != null && res.Type == "1");
    }

    //为 true 时点击图标不显示物品说明
    public bool needntTips;
}
