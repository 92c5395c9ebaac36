using UnityEngine;

/// <summary>
/// 奖励物品的图标和数量
/// </summary>
public class TipItem : MonoBehaviour
{
    public UISprite icon;
    public UILabel lblAmount;

    public void BindIcon(string itemID, int amount)
    {
        icon.spriteName = itemID;
        lblAmount.text = "x" + amount;
    }
}
