using UnityEngine;

/// <summary>
/// 奖励物品的图标和数量
/// </summary>
public class TipItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel lblAmount;
    //战姬的详情按钮，奖励是战姬时显示
    public GameObject btnShowPetTip;
    //碎片的标题
    public GameObject SuiPianTitle;

    //图标（同 icon）
    public UISprite spIcon { get { return icon; } }

    //金币、魔石等资源用资源表的图标，物品用自己的ID
    public void BindIcon(string itemID, int amount)
    {
        SystemStruct.ResourceType res = SystemConfig.ResTable[itemID] as SystemStruct.ResourceType;
        icon.spriteName = res != null ? res.Icon : itemID;
        lblAmount.text = "x" + amount;
        NGUITools.SetActive(btnShowPetTip, res != null && res.Type == "1");
    }

    //为 true 时点击图标不显示物品说明
    public bool needntTips;
}
