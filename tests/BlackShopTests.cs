// The black market, as player1 (level 12: the market's level 2) opens it from the Main scene (the activity row that goes
// to it, 301, as the market building's tap would), and the refresh rules it rests on.
using System.Linq;
using UnityEngine;
using Xunit;

public class BlackShopTests : GameTest
{
    /// <summary>
    /// Shop ends in a slash so child names can be appended directly. Grid holds one child per good
    /// of the open tab.
    /// </summary>
    const string Shop = "UIRoot/createParent/BlackShop(Clone)/";
    const string Grid = Shop + "ScrollView/grid";

    /// <summary>
    /// Every test that starts from the open market calls this, so the market tab is the one showing
    /// when the test begins.
    /// </summary>
    void OpenShop()
    {
        EnterMain();
        Click("UIRoot/btnActivity");
        WaitFor("UIRoot/ActivityShowPanel(Clone)/Grid/ActivityShowItem6");
        Click("UIRoot/ActivityShowPanel(Clone)/Grid/ActivityShowItem6/Btn_Get");
        // The first good showing is the sign that the list has been filled; the short run after it
        // lets the rest settle before anything is counted.
        RunUntil(() => Shown(Grid + "/BlackItem(Clone)"));
        Run(0.1f);
    }

    /// <summary>
    /// Reads the open tab's goods in grid order. Inactive children are skipped, so hidden rows
    /// never count towards a length or a name list.
    /// </summary>
    static string[] Names()
    {
        return Find(Grid).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.GetComponent<BlackItem>().Data.Item_name).ToArray();
    }

    [Fact]
    public void TheGoodsDownloadIntoTabsByLevelTabsSwitchAndAnItemOpensItsDetail()
    {
        OpenShop();
        // At player1's level the merchant tab is offered and the dalao tab is not, and the market
        // tab starts highlighted.
        Assert.Contains("/client/user/black", Paths());
        Assert.True(Shown(Shop + "market_btn/highlight"));
        Assert.True(Shown(Shop + "shangren_btn"));
        Assert.False(Shown(Shop + "dalao_btn"));
        // The market tab draws four goods, all with Black_type "1", and each row's label is taken
        // from its data.
        Assert.Equal(4, Names().Length);
        BlackItem first = Find(Grid + "/BlackItem(Clone)").GetComponent<BlackItem>();
        Assert.Equal("1", first.Data.Black_type);
        Assert.Equal(first.Data.Item_name, Label(Grid + "/BlackItem(Clone)/lblName"));

        // Switching to the merchant tab swaps the title sprite and the highlight. It again shows
        // four goods, every one with Black_type "2".
        Click(Shop + "shangren_btn");
        Run(0.5f);
        Assert.Equal("015_wenzi5", Find(Shop + "title").transform.GetChild(0).GetComponent<UISprite>().spriteName);
        Assert.True(Shown(Shop + "shangren_btn/highlight"));
        Assert.False(Shown(Shop + "market_btn/highlight"));
        Assert.Equal(4, Names().Length);
        Assert.All(Find(Grid).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf),
            t => Assert.Equal("2", t.GetComponent<BlackItem>().Data.Black_type));

        // The shop tab has no refresh button and lists its goods in a fixed order. The detail
        // check below relies on "Refresh Card" being the first row.
        Click(Shop + "Shop_btn");
        Run(0.5f);
        Assert.False(Shown(Shop + "refreshBtn"));
        Assert.Equal(new[] { "Refresh Card", "Evolution Core", "Boss Ticket", "Magic Stone Debris" }, Names());

        Click(Grid + "/BlackItem(Clone)");
        WaitFor(Shop + "BlackDetail(Clone)");
        Assert.Equal("Refresh Card", Label(Shop + "BlackDetail(Clone)/lblName"));
        Assert.Equal("Refreshes the black market once.", Label(Shop + "BlackDetail(Clone)/lblDesc"));
        Assert.Equal("15", Label(Shop + "BlackDetail(Clone)/lblPrice"));
        Click(Shop + "BlackDetail(Clone)/btnClose");
        Run(0.1f);
        Assert.False(Shown(Shop + "BlackDetail(Clone)"));

        // bought (as the purchase would report it): sold out
        Click(Shop + "market_btn");
        Run(0.5f);
        BlackItem item = Find(Grid + "/BlackItem(Clone)").GetComponent<BlackItem>();
        // refreshSingleItem is called with the good's data, as a purchase reply would call it, so
        // the sold-out mark appears without any buy request. A sold-out good then answers a tap
        // with the one-button alert and opens no detail.
        BlackShopController.Instance.refreshSingleItem(item.Data);
        Assert.True(Shown(Grid + "/BlackItem(Clone)/soldOut"));
        Click(Grid + "/BlackItem(Clone)");
        Assert.Equal(ChineseConfig.AlertOneBtn[0][12], TakeAlert());
        Assert.False(Shown(Shop + "BlackDetail(Clone)"));
    }

    [Fact]
    public void ARefreshCardRedrawsTheGoods()
    {
        // player1 holds two refresh cards, so the prompt is formatted with 2. OK posts refreshtype
        // "0", the count of item 50007 falls from 2 to 1, and four goods are drawn again.
        OpenShop();
        Click(Shop + "refreshBtn");
        WaitFor("UIRoot/AlertTwoBtn(Clone)");
        Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][11], 2), Label("UIRoot/AlertTwoBtn(Clone)/lblInfo"));
        Click("UIRoot/AlertTwoBtn(Clone)/Panel/btnOK");
        RunUntil(() => Paths().Contains("/client/user/blackrefresh"));
        Assert.Equal("0", server.Received.Last()["refreshtype"]);
        RunUntil(() => ((PlayerStruct.Item)PlayerConfig.UserItemList["50007"]).Amount == "1");
        Run(0.5f);
        Assert.False(Shown("UIRoot/AlertTwoBtn(Clone)"));
        Assert.Equal(4, Names().Length);
    }

    // Without a card a refresh costs BlackShopRefresh[level - 1] diamonds (20 at level 2): exactly 20 pay for it, with
    // fewer the shop is offered instead (player1 has 120; each coin buy spends 20).
    [Theory]
    [InlineData(0, true)]
    [InlineData(5, true)]
    [InlineData(6, false)]
    public void WithoutACardARefreshCostsDiamondsAndTooFewOfferTheShop(int coinBuys, bool canPay)
    {
        // Two card refreshes posted first use up both cards (2 - 2 = 0), so the refresh below has
        // to be paid in diamonds.
        for (int i = 0; i < 2; i++) Post("/client/user/blackrefresh", "userid=100001&refreshtype=0");
        for (int i = 0; i < coinBuys; i++) Post("/client/shop/coin", "userid=100001");
        // The expected balance is traced like this: 0 buys leave 120, 5 buys leave 20 (exactly the
        // price), and 6 buys leave 0, which is below it.
        int diamonds = 120 - 20 * coinBuys;
        OpenShop();
        Click(Shop + "refreshBtn");
        WaitFor("UIRoot/AlertTwoBtn(Clone)");
        string info = Label("UIRoot/AlertTwoBtn(Clone)/lblInfo");
        Click("UIRoot/AlertTwoBtn(Clone)/Panel/btnOK");
        // When the player can pay, the prompt names the 20-diamond cost, the jewel label drops by
        // 20 and the request carries refreshtype "1". When the player cannot pay, OK opens the
        // shop, which may be placed under createParent or straight under UIRoot. No third refresh
        // is posted and the balance stays as it was.
        if (canPay)
        {
            Assert.Equal(string.Format(ChineseConfig.BlackShop[0][2], 20), info);
            RunUntil(() => Label("UIRoot/lbljewel") == (diamonds - 20).ToString());
            Assert.Equal("1", server.Received.Last(r => r.Path == "/client/user/blackrefresh")["refreshtype"]);
        }
        else
        {
            Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][12], 20), info);
            RunUntil(() => Shown("UIRoot/createParent/Shop(Clone)") || Shown("UIRoot/Shop(Clone)"));
            Assert.Equal(2, Paths().Count(p => p == "/client/user/blackrefresh"));
            Assert.Equal(diamonds.ToString(), Label("UIRoot/lbljewel"));
        }
    }

    // the open tab's good of that name
    static GameObject Good(string name)
    {
        return Find(Grid).transform.Cast<Transform>().Select(t => t.gameObject)
            .First(g => g.activeSelf && g.GetComponent<BlackItem>().Data.Item_name == name);
    }

    // taps the good and its detail's buy button
    static void TapBuy(string name)
    {
        // SendMessage reaches the exact row found by name. A click by path would hit whichever
        // BlackItem(Clone) comes first.
        Good(name).SendMessage("OnClick");
        WaitFor(Shop + "BlackDetail(Clone)");
        Click(Shop + "BlackDetail(Clone)/btnBuy");
        Engine.Frame(FrameTime);
    }

    // the buy prompt's text; its OK buys: the detail closes when the reply is in, and the list redraws
    static string Prompt()
    {
        string info = Label("UIRoot/AlertTwoBtn(Clone)/lblInfo");
        Click("UIRoot/AlertTwoBtn(Clone)/Panel/btnOK");
        // The wait ends either when the detail closes on success or when a one-button alert shows
        // a refusal. This lets the same helper serve the tests where the server refuses.
        RunUntil(() => !Shown(Shop + "BlackDetail(Clone)") || Shown("UIRoot/AlertOneBtn(Clone)"));
        Run(0.5f);
        return info;
    }

    [Fact]
    public void AMerchantGoodBoughtWithMagicStonesIsInTheDepotAndSoldOut()
    {
        // The merchant's Refresh Card costs 35 magic stones and is sent with black_type "2",
        // leaving 120 - 35 = 85. Tapping it again only alerts, so exactly one buy is posted. The
        // depot then lists item 50007 at x4.
        OpenShop();
        Click(Shop + "shangren_btn");
        Run(0.5f);
        TapBuy("Refresh Card");
        Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][13], 35), Prompt());
        Assert.Equal("2", server.Received.Last(r => r.Path == "/client/user/blackbuy")["black_type"]);
        Assert.Equal("85", Label("UIRoot/lbljewel"));
        Assert.True(Good("Refresh Card").GetComponent<BlackItem>().soldOut.activeSelf);
        Good("Refresh Card").SendMessage("OnClick");
        Assert.Equal(ChineseConfig.AlertOneBtn[0][12], TakeAlert());
        Assert.Single(Paths(), p => p == "/client/user/blackbuy");

        Click("UIRoot/btnGenaku");
        WaitFor("UIRoot/WagnerLibraryPanel(Clone)/depot_btn");
        Click("UIRoot/WagnerLibraryPanel(Clone)/depot_btn");
        Assert.Equal("x4", Label("UIRoot/WagnerLibraryPanel(Clone)/StroeHousePal/ItemGrid/50007/lblAmount"));
    }

    [Fact]
    public void AShopTabGoodBoughtLeavesTheList()
    {
        // A shop-tab good paid in coins leaves the list instead of being marked sold out. Coins go
        // from 25000 to 22000 for its price of 3000.
        OpenShop();
        Click(Shop + "Shop_btn");
        Run(0.5f);
        TapBuy("Evolution Core");
        Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][14], 3000), Prompt());
        Assert.Equal(new[] { "Refresh Card", "Boss Ticket", "Magic Stone Debris" }, Names());
        Assert.Equal("22000", Label("UIRoot/lblcoin"));
    }

    [Fact]
    public void WithTooFewMagicStonesTheBuyOffersTheShop()
    {
        // One coin buy leaves 100 magic stones, and Sora costs 120. The prompt offers the shop, OK
        // closes the market and opens the shop, and no buy is posted.
        Post("/client/shop/coin", "userid=100001");   // 120 - 20 magic stones
        OpenShop();
        Click(Shop + "shangren_btn");
        Run(0.5f);
        TapBuy("Sora");
        Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][16], 120), Label("UIRoot/AlertTwoBtn(Clone)/lblInfo"));
        Click("UIRoot/AlertTwoBtn(Clone)/Panel/btnOK");
        RunUntil(() => Shown("UIRoot/Shop(Clone)"));
        Assert.False(Shown(Shop));
        Assert.DoesNotContain("/client/user/blackbuy", Paths());
    }

    // Buy_type 1 coins, 2 magic stones, 4 magic stone debris: each has its prompt and is what the buy spends; the good
    // comes as an item, a pet or debris.
    [Fact]
    public void EachGoodIsPaidInItsBuyTypesCurrency()
    {
        // Debris starts at 30. Boss Ticket costs 10 debris, leaving 20, and raises item 50010 to
        // 2. Magic Stone Debris costs 2000 coins (25000 to 23000) and adds 20 debris, giving 40.
        // Yui costs 60 of the 120 magic stones and adds a pet, taking the list from 10 to 11.
        OpenShop();
        Click(Shop + "Shop_btn");
        Run(0.5f);
        TapBuy("Boss Ticket");
        Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][15], 10), Prompt());
        Assert.Equal("20", Label(Shop + "lbl_suipian"));
        Assert.Equal("2", ((PlayerStruct.Item)PlayerConfig.UserItemList["50010"]).Amount);
        TapBuy("Magic Stone Debris");
        Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][14], 2000), Prompt());
        Assert.Equal("40", Label(Shop + "lbl_suipian"));
        Assert.Equal("23000", Label("UIRoot/lblcoin"));

        Click(Shop + "shangren_btn");
        Run(0.5f);
        TapBuy("Yui");
        Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][13], 60), Prompt());
        Assert.Equal("60", Label("UIRoot/lbljewel"));
        Assert.Equal(11, PlayerConfig.UserPetList.Count);
    }

    // A good bought stays sold out when the market opens again, and one bought elsewhere meanwhile is refused: the
    // server's message shows and nothing is spent.
    [Fact]
    public void ABoughtGoodStaysSoldOutAndTheServerRefusesItAgain()
    {
        OpenShop();
        Click(Shop + "shangren_btn");
        Run(0.5f);
        TapBuy("Yui");
        Prompt();
        string id = Good("Evolution Core").GetComponent<BlackItem>().Data.Black_id;
        // Evolution Core is bought through a direct post with its black_id, as another device
        // would do. The in-game buy then gets the server's "sold out" and the jewels stay at 60.
        Post("/client/user/blackbuy", "userid=100001&black_type=2&black_id=" + id);
        TapBuy("Evolution Core");
        Prompt();
        Assert.Equal("sold out", TakeAlert());
        Assert.Equal("60", Label("UIRoot/lbljewel"));

        Click("UIRoot/btnReturn");
        Run(0.5f);
        Assert.False(Shown(Shop));
        // showblackstore reopens the market straight away. Both bought goods are still marked, and
        // the unbought Sora is not.
        MainSceneContoller.Instance.showblackstore();
        RunUntil(() => Shown(Grid + "/BlackItem(Clone)"));
        Click(Shop + "shangren_btn");
        Run(0.5f);
        Assert.True(Good("Yui").GetComponent<BlackItem>().soldOut.activeSelf);
        Assert.True(Good("Evolution Core").GetComponent<BlackItem>().soldOut.activeSelf);
        Assert.False(Good("Sora").GetComponent<BlackItem>().soldOut.activeSelf);
    }

    // Too few coins or debris: the buy says so and posts nothing; too few for the server (spent elsewhere meanwhile):
    // its message shows. player2 has no debris and 40 magic stones.
    [Fact]
    public void TooLittleOfTheCurrencyIsRefused()
    {
        EnterMain("player2");
        MainSceneContoller.Instance.showblackstore();
        RunUntil(() => Shown(Grid + "/BlackItem(Clone)"));
        Click(Shop + "Shop_btn");
        Run(0.5f);
        TapBuy("Boss Ticket");
        // player2 holds no debris, so Boss Ticket is refused on the client with the one-button
        // alert before any request is made.
        Assert.Equal(ChineseConfig.AlertOneBtn[0][11], TakeAlert());
        Assert.DoesNotContain("/client/user/blackbuy", Paths());

        // The two coin buys spend player2's 40 magic stones (20 each) behind the open detail. The
        // client's own count still allows the Refresh Card buy, so the refusal comes from the
        // server and the card stays listed.
        for (int i = 0; i < 2; i++) Post("/client/shop/coin", "userid=100002");
        // The detail left open by the refused buy is closed first, so the next TapBuy waits for a
        // new one.
        Click(Shop + "BlackDetail(Clone)/btnClose");
        TapBuy("Refresh Card");
        Prompt();
        Assert.Equal("not enough to pay", TakeAlert());
        Assert.Contains("Refresh Card", Names());
    }
}
