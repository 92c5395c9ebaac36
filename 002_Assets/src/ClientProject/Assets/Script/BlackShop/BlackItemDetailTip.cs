using UnityEngine;

/// <summary>
/// 黑市商品的详细信息（BlackDetail 预设）
/// </summary>
public class BlackItemDetailTip : MonoBehaviour
{
    public UISprite spIcon;
    public UILabel lblName;
    public UILabel lblDesc;
    public UILabel lblAmount;
    public UILabel lblPrice;
    public UIEventListener btnClose;

    public PlayerStruct.BlackItemInfo CurrentInfo;

    public void SetCurrentStoreDetailTips(PlayerStruct.BlackItemInfo info)
    {
        CurrentInfo = info;
        spIcon.spriteName = info.Item_icon;
        lblName.text = info.Item_name;
        lblDesc.text = info.Item_desc;
        lblAmount.text = "x" + info.Item_amount;
        lblPrice.text = info.Item_price;
        btnClose.onClick = Close;
    }

    void Close(GameObject go)
    {
        Destroy(gameObject);
    }
}
