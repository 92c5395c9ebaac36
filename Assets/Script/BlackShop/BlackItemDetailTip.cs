/*
 * Detail popup for one black-market item that also runs the purchase. SetCurrentStoreDetailTips
 * stores the item and wires both buttons, so it must be called first. Buying checks the balance of
 * the item's currency, asks for confirmation and, on confirm, posts to the blackbuy endpoint. A
 * success reply reloads the player's basic data, pets and items, updates the shop through
 * BlackShopController and closes the popup.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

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
    public UIEventListener btnBuy;

    public PlayerStruct.BlackItemInfo CurrentInfo;
    private GameObject popWindow;

    public void SetCurrentStoreDetailTips(PlayerStruct.BlackItemInfo info)
    {
        CurrentInfo = info;
        spIcon.spriteName = info.Item_icon;
        lblName.text = info.Item_name;
        lblDesc.text = info.Item_desc;
        lblAmount.text = "x" + info.Item_amount;
        lblPrice.text = info.Item_price;
        btnClose.onClick = Close;
        btnBuy.onClick = onBuyHdl;
    }

    void Close(GameObject go)
    {
        Destroy(gameObject);
    }

    //购买：按货币 Buy_type（1金币 2魔石 4魔石碎片）确认
    void onBuyHdl(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        // The price and the balances are parsed with int.Parse, so a non-numeric string throws
        // here.
        int price = int.Parse(CurrentInfo.Item_price);
        // A Buy_type other than "1", "2" or "4" matches no case, and the tap does nothing.
        switch (CurrentInfo.Buy_type) {
        case "2":
            // For example, a price of 50 with 30 gems fails this check and shows the recharge
            // prompt, whose confirm opens the shop.
            if (int.Parse(PlayerConfig.UserBasic.user_diamond) < price) {
                //魔石不足，是否充值？
                UIClass.AlertObj = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][16], price.ToString()), MainSceneContoller.Instance.openshop);
                return;
            }
            // The confirmation is kept in popWindow so doBuy can close it; its confirm button
            // calls doBuy.
            popWindow = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][13], price.ToString()), doBuy);
            break;
        case "1":
            if (int.Parse(PlayerConfig.UserBasic.user_coins) < price) {
                AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][10]);
                return;
            }
            popWindow = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][14], price.ToString()), doBuy);
            break;
        case "4":
            if (int.Parse(PlayerConfig.UserBasic.user_diamond_debris) < price) {
                AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][11]);
                return;
            }
            popWindow = AlertController.ErrorTwoBtn(string.Format(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][15], price.ToString()), doBuy);
            break;
        }
    }

    void doBuy(GameObject go)
    {
        // The confirmation is closed first so it does not stay open while the request runs.
        if (popWindow != null) {
            popWindow.GetComponent<UIAlertClass>().ClosePanel(go);
        }
        StartCoroutine("buyBlackItem");
    }

    private IEnumerator buyBlackItem()
    {
        string postString = "userid=" + PlayerConfig.UserID + "&black_id=" + CurrentInfo.Black_id + "&black_type=" + CurrentInfo.Black_type;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/blackbuy", postString, false);
        string requestString = string.Empty;
        // The coroutine waits here until the request callback has stored the response text.
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => {
            requestString = value;
        }, httpString[1], true));

        Debua.TORVEFEN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "buyBlackItem");
        // A null result from WebReturnDelegate ends the purchase with no further handling here.
        if (json == null) {
            yield break;
        }
        // Only error "0" counts as success. The pet and item arrays are reloaded only when they
        // are present and non-null.
        if (json["error"].Str == "0") {
            LoadData.LoadBasic(json.GetArray("basic"));
            if (json.ContainsKey("pet") && json.GetArray("pet") != null) {
                LoadData.ReLoadPetList(json.GetArray("pet"));
            }
            if (json.ContainsKey("item") && json.GetArray("item") != null) {
                LoadData.ReLoadItemList(json.GetArray("item"));
            }
            //商城页的商品买后下架，其他页标为售罄
            if (CurrentInfo.Black_type == "0") {
                BlackShopController.Instance.refreshShopItem(CurrentInfo);
            } else {
                BlackShopController.Instance.refreshSingleItem(CurrentInfo);
            }
            BlackShopController.Instance.UpdateSuipian();
            Destroy(gameObject);
        } else {
            AlertController.ErrorBtn(json["msg"].Str);
        }
    }
}
