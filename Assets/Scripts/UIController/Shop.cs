/*
 * Fills the VIP level and total recharge labels from PlayerConfig.UserBasic at Start, and InitVip
 * can be called again to refresh them.
 */
using UnityEngine;

/// <summary>
/// 商城：显示VIP等级和累计充值
/// </summary>
public class Shop : MonoBehaviour
{
    public UILabel lblVip;
    public UILabel lblTotalCharge;

    void Start()
    {
        InitVip();
    }

    //充值后刷新VIP
    public void InitVip()
    {
        lblVip.text = "VIP" + PlayerConfig.UserBasic.vip_level;
        lblTotalCharge.text = PlayerConfig.UserBasic.TotleRMB;
    }
}
