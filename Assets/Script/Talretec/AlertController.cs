/*
 * Builds NGUI popups from Resources prefabs under the object tagged UIParent and wires their
 * buttons. Create makes the popup and writes its lblInfo text. Bind attaches a click handler to a
 * button under Panel. The public builders combine the two with different prefabs and button names.
 * The waiting popup lives in a static field so at most one is shown.
 */
using UnityEngine;

/// <summary>
/// 弹窗：提示框、确认框、购买确认、等待中、新手引导手
/// 弹窗放在UIParent下，按钮点击后调用传入的委托；没有委托时关闭弹窗
/// </summary>
public static class AlertController
{
    /// <summary>
    /// Null when no waiting popup is shown; Waiting sets it and CancelWaiting clears it.
    /// </summary>
    static GameObject waitingObj;

    //在UIParent下生成弹窗并设置文字
    public static GameObject Create(string prefab, string info)
    {
        GameObject parent = GameObject.FindWithTag("UIParent");
        GameObject alert = NGUITools.AddChild(parent, Resources.Load(prefab) as GameObject);
        alert.transform.localPosition = new Vector3(0, 0, -2000);
        // The prefab needs a child named lblInfo with a UILabel, or this line throws.
        alert.transform.Find("lblInfo").GetComponent<UILabel>().text = info;
        return alert;
    }

    /// <summary>
    /// Looks the button up at Panel/&lt;button&gt;; a null or empty spriteName keeps the prefab's
    /// sprite.
    /// </summary>
    static void Bind(GameObject alert, string button, UIEventListener.VoidDelegate click, string spriteName)
    {
        GameObject btn = alert.transform.Find("Panel/" + button).gameObject;
        if (!string.IsNullOrEmpty(spriteName))
        {
            btn.GetComponent<UISprite>().spriteName = spriteName;
        }
        // Assignment replaces any existing handler, and a caller's delegate takes the place of
        // closing, so the popup stays open unless that delegate destroys it.
        UIEventListener.Get(btn).onClick = click ?? delegate { NGUITools.Destroy(alert); };
    }

    /// <summary>
    /// 一个按钮的提示框
    /// </summary>
    public static GameObject ErrorBtn(string info, UIEventListener.VoidDelegate ok = null)
    {
        GameObject alert = Create("Prefabs/Alert/AlertOneBtn", info);
        Bind(alert, "btnOK", ok, null);
        return alert;
    }

    /// <summary>
    /// 两个按钮的确认框
    /// </summary>
    public static GameObject ErrorTwoBtn(string info, UIEventListener.VoidDelegate ok, UIEventListener.VoidDelegate cancel = null, string okName = null, string cancelName = null)
    {
        GameObject alert = Create("Prefabs/Alert/AlertTwoBtn", info);
        Bind(alert, "btnOK", ok, okName);
        Bind(alert, "btnCancel", cancel, cancelName);
        return alert;
    }

    /// <summary>
    /// 购买金币或体力的确认框；魔石不足或今天的次数用完时，确定去商城
    /// </summary>
    public static GameObject BuyEventConfirm(string kind, UIEventListener.VoidDelegate buy, UIEventListener.VoidDelegate toShop, UIEventListener.VoidDelegate cancel)
    {
        SystemStruct.ConfigInfo config = SystemConfig.ConfigInfo;
        // Any kind other than "coin" is treated as energy.
        bool coin = kind == "coin";
        int cost = coin ? config.coin_buy_cost : config.energy_buy_cost;
        // Times left is the shared limit minus this kind's buy count, e.g. a limit of 5 with 3
        // buys gives 2.
        int timesLeft = config.buy_times_limit - (coin ? PlayerConfig.UserBasic.buy_coin_times : PlayerConfig.UserBasic.buy_energy_times);
        // Checked before the diamond balance, so with no times left message 7 is shown even when
        // diamonds suffice; both refusals send OK to toShop.
        if (timesLeft <= 0)
        {
            return ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][7], toShop, cancel);
        }
        if (int.Parse(PlayerConfig.UserBasic.user_diamond) < cost)
        {
            return ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][2], toShop, cancel);
        }
        // Format arguments {0} to {3} are amount, cost, VIP level and times left; message 6 is for
        // coin, 1 for energy.
        string info = string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][coin ? 6 : 1],
            coin ? config.coin_buy_amount : config.energy_buy_amount, cost, PlayerConfig.UserBasic.vip_level, timesLeft);
        return ErrorTwoBtn(info, buy, cancel);
    }

    /// <summary>
    /// 网络等待中
    /// </summary>
    public static void Waiting()
    {
        if (waitingObj == null)
        {
            waitingObj = Create("Prefabs/Alert/Waiting", ChineseConfig.AlertNetWorkError[UIClass.LanguangType][2]);
        }
    }

    public static void CancelWaiting()
    {
        NGUITools.Destroy(waitingObj);
        waitingObj = null;
    }

    /// <summary>
    /// 新手引导的手，点击后执行引导委托（手是否翻转、是否带遮罩是预设的美术）
    /// </summary>
    public static NewbieHandController NewbieHand(Vector3 pos, bool flip, bool mask, GameObject parent, NewbieHandController.NewbieDelegate onTap)
    {
        // A null parent falls back to UIParent, and the hand is placed in world space, unlike the
        // popups' local position.
        GameObject hand = NGUITools.AddChild(parent ?? GameObject.FindWithTag("UIParent"), Resources.Load("Prefabs/Newbie/NewbieHand") as GameObject);
        hand.transform.position = pos;
        NewbieHandController controller = hand.GetComponent<NewbieHandController>();
        controller.Bind(onTap);
        return controller;
    }

    /// <summary>
    /// 玩法说明：key 为说明的预设（如 "XingYunDesc" 星云的说明），确定后执行委托
    /// </summary>
    public static GameObject Tips(string key, UIEventListener.VoidDelegate ok)
    {
        // key selects a prefab under Prefabs/Tips, which needs Panel/btnOK but no lblInfo, since
        // no text is set.
        GameObject tips = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), Resources.Load("Prefabs/Tips/" + key) as GameObject);
        tips.transform.localPosition = new Vector3(0, 0, -2000);
        Bind(tips, "btnOK", ok, null);
        return tips;
    }
}
