/*
 * Shop item cell whose Data setter stores the item and redraws the icon, name, amount, price,
 * currency icon and sold-out mark in one step.
 */
using UnityEngine;

/// <summary>
/// 黑市的一件商品（BlackItem 预设）：设置 Data 时刷新显示
/// </summary>
public class BlackItem : MonoBehaviour
{
    public UISprite spIcon;
    public UILabel lblName;
    public UILabel lblAmount;
    public UILabel lblPrice;
    //价格的货币图标（Buy_type 在资源表里的图标）
    public UISprite spPriceIcon;
    //已售出
    public GameObject soldOut;

    private PlayerStruct.BlackItemInfo data;

    public PlayerStruct.BlackItemInfo Data
    {
        get { return data; }
        set
        {
            data = value;
            spIcon.spriteName = data.Item_icon;
            lblName.text = data.Item_name;
            // An amount of "5" shows as "x5".
            lblAmount.text = "x" + data.Item_amount;
            lblPrice.text = data.Item_price;
            SystemStruct.ResourceType res = SystemConfig.ResTable[data.Buy_type] as SystemStruct.ResourceType;
            // A currency missing from the resource table leaves the price icon blank.
            spPriceIcon.spriteName = res != null ? res.Icon : string.Empty;
            soldOut.SetActive(data.Buy_status == "1");
        }
    }
}
