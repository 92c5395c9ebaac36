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

    public void InitVip()
    {
        float charged = string.IsNullOrEmpty(PlayerConfig.UserBasic.TotleRMB) ? 0 : float.Parse(PlayerConfig.UserBasic.TotleRMB);
        lblVip.text = "VIP" + UIClass.GetCurrentViprLevel((int)charged);
        lblTotalCharge.text = charged.ToString();
    }
}
