// The Main scene's claims and purchases, through the main buttons and the server stand-in.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MainRewardTests : GameTest
{
    const string Root = "UIRoot/";
    /// <summary>
    /// Path of the two-button confirm alert.
    /// </summary>
    const string TwoBtn = Root + "AlertTwoBtn(Clone)";

    /// <summary>
    /// The one-button alert text that follows a successful purchase.
    /// </summary>
    static string Purchased { get { return ChineseConfig.AlertOneBtn[0][8]; } }

    [Fact]
    public void BuyGoldThroughTheConfirmAlert()
    {
        EnterMain();
        Click(Root + "btnAddCoin");
        // The confirm text formats AlertTwoBtn[0][6] with 10000, 20, "1" and 10; the gold bought
        // is the 10000, seen below as the coin label going from 25000 to 35000.
        Assert.Equal(string.Format(ChineseConfig.AlertTwoBtn[0][6], 10000, 20, "1", 10), Label(TwoBtn + "/lblInfo"));
        Click(TwoBtn + "/Panel/btnOK");
        // The success alert appears only after the server has replied.
        WaitFor(Root + "AlertOneBtn(Clone)");

        Assert.Equal(Purchased, TakeAlert());
        Assert.False(Shown(TwoBtn));
        Assert.Equal("35000", Label(Root + "lblcoin"));
        Assert.Equal("100", Label(Root + "lbljewel"));
        // buy_coin_times rises by one with the purchase.
        Assert.Equal(1, PlayerConfig.UserBasic.buy_coin_times);
    }

    [Fact]
    public void BuyStaminaUntilTooFewDiamondsThenTheShopIsOffered()
    {
        EnterMain();
        // Each purchase is awaited through buy_energy_times before the next click, so the two
        // requests never overlap.
        for (int i = 0; i < 2; i++)
        {
            Click(Root + "btnAddStamina");
            Click(TwoBtn + "/Panel/btnOK");
            RunUntil(() => PlayerConfig.UserBasic.buy_energy_times == i + 1);
        }
        // Two purchases take energy from 45 to 165, 60 each, and leave 20 diamonds, too few for a
        // third.
        Assert.Equal("165", PlayerConfig.UserBasic.energy);
        Assert.Equal("20", PlayerConfig.UserBasic.user_diamond);

        // The third attempt shows the not-enough alert, AlertTwoBtn[0][2], with no request; its OK
        // opens the shop and closes the alert, so the server has seen exactly two energy requests.
        Click(Root + "btnAddStamina");
        Assert.Equal(ChineseConfig.AlertTwoBtn[0][2], Label(TwoBtn + "/lblInfo"));
        Click(TwoBtn + "/Panel/btnOK");
        Run(0.3f);
        Assert.True(Shown(Root + "Shop(Clone)"));
        Assert.False(Shown(TwoBtn));
        Assert.Equal(2, server.Received.Count(r => r.Path == "/client/shop/energy"));
    }

    [Fact]
    public void BagExpansionSpendsDiamondsOrOffersTheShop()
    {
        EnterMain();
        MainSceneContoller main = MainSceneContoller.Instance;
        for (int i = 0; i < 2; i++)
        {
            // ErrorTwoBtn shows the confirm alert with main.BuyBag as the OK action, so clicking
            // OK runs the bag purchase.
            AlertController.ErrorTwoBtn(ChineseConfig.AlertInfo[0][4], main.BuyBag);
            Click(TwoBtn + "/Panel/btnOK");
            WaitFor(Root + "AlertOneBtn(Clone)");
            Assert.Equal(Purchased, TakeAlert());
        }
        Assert.Equal("20", PlayerConfig.UserBasic.user_diamond);

        AlertController.ErrorTwoBtn(ChineseConfig.AlertInfo[0][4], main.BuyBag);
        Click(TwoBtn + "/Panel/btnOK");
        // With 20 diamonds the third expansion sends no request; a frame lets the not-enough alert
        // replace the confirm alert.
        Engine.Frame(FrameTime);
        Assert.Equal(ChineseConfig.AlertTwoBtn[0][2], Label(TwoBtn + "/lblInfo"));
        Click(TwoBtn + "/Panel/btnOK");
        Run(0.3f);
        Assert.True(Shown(Root + "Shop(Clone)"));
        Assert.Equal(2, server.Received.Count(r => r.Path == "/client/bag/buy"));
    }

    [Fact]
    public void TheNewbieGiftShowsWhatWasGivenAndItsButtonGoes()
    {
        EnterMain();
        Assert.True(Shown(Root + "btnXSLB"));
        Click(Root + "btnXSLB");
        WaitFor(Root + "GiftPlane(Clone)");

        // The claim's request, the last one received, carries aid "6".
        Assert.Equal("6", server.Received.Last()["aid"]);
        // item0 is the gold, "x5000"; item3 being shown means at least four gifts are listed.
        Assert.Equal("x5000", Label(Root + "GiftPlane(Clone)/itemParent/item0/lblAmount"));
        Assert.Equal("001_jinbi", Find(Root + "GiftPlane(Clone)/itemParent/item0/spIcon").GetComponent<UISprite>().spriteName);
        Assert.True(Shown(Root + "GiftPlane(Clone)/itemParent/item3"));
        // The claim hides btnXSLB and clears NewbieGift at once, before the gift panel is closed.
        Assert.False(Shown(Root + "btnXSLB"));
        Assert.False(PlayerConfig.UserBasic.NewbieGift);
        Click(Root + "GiftPlane(Clone)/btnOK");
        Engine.Frame(FrameTime);
        Assert.False(Shown(Root + "GiftPlane(Clone)"));
    }

    [Fact]
    public void FreeStaminaAtNoonShowsTheEnergyGiven()
    {
        // The server clock is set to 12:30 today before entering, and the claim request carries
        // aid "21".
        server.Clock = () => DateTime.Today.AddHours(12.5);
        EnterMain();
        Click(Root + "btnGetTili");
        WaitFor(Root + "TiLIGetPanel(Clone)");

        Assert.Equal("21", server.Received.Last()["aid"]);
        Assert.Equal("x30", Label(Root + "TiLIGetPanel(Clone)/item/lblAmount"));
        // The 30 energy given brings the 45 from the start to 75; ActivityEnergy12 is cleared, but
        // the button's collider stays enabled.
        Assert.Equal("75", PlayerConfig.UserBasic.energy);
        Assert.False(UIClass.ActivityEnergy12);
        Assert.True(Find(Root + "btnGetTili").collider.enabled);
        Click(Root + "TiLIGetPanel(Clone)/Btn_Sure");
        Engine.Frame(FrameTime);
        Assert.False(Shown(Root + "TiLIGetPanel(Clone)"));
    }

    // The online reward panel: the current row is claimable once its minutes have passed, later rows count down,
    // and claiming one shows the gift and moves on to the next row.
    [Fact]
    public void OnlineRewardRowsClaimAndRefresh()
    {
        EnterMain();
        // TimeCount is moved 61 seconds into the past, so the next one-second check finds the
        // current row's time elapsed and lights onlineRed.
        UIClass.TimeCount = SystemTools.GetSystemTimestamp() - 61;
        Run(1.1f);
        Assert.True(MainSceneContoller.Instance.isCanGetOnlineBouns);
        Assert.True(Shown(Root + "onlineRed"));

        Click(Root + "btnOnlineBouns");
        // The panel is waited on until its fifth row exists; a further frame lets the rows settle.
        RunUntil(() => Shown(Root + "OnlineAwardPanel(Clone)/Gird/OnlineAwardItems(Clone)[4]"));
        Engine.Frame(FrameTime);
        // This path names the first row, and [n] suffixes pick the later ones.
        string rows = Root + "OnlineAwardPanel(Clone)/Gird/OnlineAwardItems(Clone)";
        Assert.True(Shown(rows + "/Btn_Get"));
        Assert.False(Shown(rows + "[1]/Btn_Get"));
        // The second row is still counting down, between 4 and 5 minutes left, so its button is
        // hidden.
        Assert.Matches(@"^00:0[45]:\d\d$", Label(rows + "[1]/Lbl_DaoJiShi"));
        Assert.Equal("2000", Label(rows + "/IconAmount"));

        Click(rows + "/Btn_Get");
        WaitFor(Root + "GiftPlane(Clone)");
        // The claim sends condition "1", and Online becomes "5"; the claimed row's button turns to
        // the 004_anniu26 sprite with its collider off, and the controller's claimable flag
        // clears.
        Assert.Equal("1", server.Received.Last()["condition"]);
        Assert.Equal("5", PlayerConfig.UserBasic.Online);
        Assert.Equal("004_anniu26", Find(rows + "/Btn_Get").GetComponent<UISprite>().spriteName);
        Assert.False(Find(rows + "/Btn_Get").GetComponent<BoxCollider>().enabled);
        Assert.False(MainSceneContoller.Instance.isCanGetOnlineBouns);
    }

    [Fact]
    public void OnlineRewardsWithNoBonusListShowNoRows()
    {
        EnterMain();
        // The route answers with error 0 and no bonus list.
        server.Route("/client/activity/onlinetime", r => "{\"error\":0}");
        var errors = new System.Collections.Generic.List<string>();
        // Exceptions logged while the panel opens are collected; the callback is removed again
        // before the asserts.
        Application.RegisterLogCallback((text, stack, type) => { if (type == LogType.Exception) errors.Add(text); });
        Click(Root + "btnOnlineBouns");
        RunUntil(() => Paths().Contains("/client/activity/onlinetime"));
        // Half a second more lets the reply be handled after the request is seen.
        Run(0.5f);
        Application.RegisterLogCallback(null);
        Assert.True(Shown(Root + "OnlineAwardPanel(Clone)"));
        Assert.False(Shown(Root + "OnlineAwardPanel(Clone)/Gird/OnlineAwardItems(Clone)"));
        Assert.Empty(errors);
    }

    [Fact]
    public void ActivitiesOpenTheirPanelOrSayThereIsNone()
    {
        EnterMain();
        Click(Root + "btnActivity");
        WaitFor(Root + "ActivityShowPanel(Clone)");
        // Seven activities are bound, and AllBounds is filled.
        Assert.Equal(7, UIClass.activityBind.Count);
        Assert.True(UIClass.AllBounds.Count > 0);

        // Switching UserID to a freshly registered account makes the same button show the
        // no-activity alert instead.
        PlayerConfig.UserID = Boomlagoon.JSON.JSONObject.Parse(Post("/user/register", "uname=maiden9&pwd=secret9&mobile=secret9&pt=test"))["userid"].Str;
        Click(Root + "btnActivity");
        WaitFor(Root + "AlertOneBtn(Clone)");
        Assert.Equal(ChineseConfig.NewActStage[0][4], TakeAlert());
    }

    [Fact]
    public void TheWaitingOverlayShowsWhileARequestIsSlow()
    {
        EnterMain();
        // The route sleeps 3 s before replying, and the waiting overlay shows meanwhile; WaitFor
        // allows 5 s for each step.
        server.Route("/client/task/activity", r => { System.Threading.Thread.Sleep(3000); return "{\"error\":0,\"exists\":\"0\"}"; });
        Click(Root + "btnActivity");
        WaitFor(Root + "Waiting(Clone)", 5f);
        Assert.Equal(ChineseConfig.AlertNetWorkError[0][2], Label(Root + "Waiting(Clone)/lblInfo"));
        // After the reply with exists "0" an alert shows and the overlay is gone.
        WaitFor(Root + "AlertOneBtn(Clone)", 5f);
        Assert.False(Shown(Root + "Waiting(Clone)"));
    }

    [Fact]
    public void LadderMatchmakingWaitsJoinsAndLoadsTheFight()
    {
        EnterMain();
        // JoinPvpGame opens LadderFitPanel, and LadderPPStationDone is still false at first.
        MusicController.Instance.JoinPvpGame();
        WaitFor(Root + "LadderFitPanel(Clone)");
        Assert.False(UIClass.LadderPPStationDone);
        RunUntil(() => UIClass.LadderPPStationDone, 10f);
        // Two /pvp/match requests are made before the match is done; it fills RandNumber and the
        // opponent, Shion at index 1, and sets pvp_end.
        Assert.Equal(2, server.Received.Count(r => r.Path == "/pvp/match"));
        Assert.NotEmpty(PvpConfig.RandNumber);
        Assert.Equal("Shion", PvpConfig.Opponent[1]);
        Assert.True(UIClass.pvp_end);

        // PvpReadyOk sets the game method to Pvp and loads the Fight scene, which is given up to
        // 20 s.
        MusicController.Instance.PvpReadyOk();
        Assert.Equal(SystemStruct.GameMethod.Pvp, UIClass.GameMethod);
        RunUntil(() => Application.loadedLevelName == "Fight", 20f);
    }

    [Fact]
    public void CancellingTheLadderLeavesTheQueue()
    {
        EnterMain();
        MusicController.Instance.JoinPvpGame();
        WaitFor(Root + "LadderFitPanel(Clone)");
        // Cancelling sends /pvp/out; 6 s later no /pvp/match has gone out beyond the first.
        MusicController.Instance.CancleCurrentConnectionAction();
        RunUntil(() => Paths().Contains("/pvp/out"));
        Run(6f);
        Assert.Equal(1, server.Received.Count(r => r.Path == "/pvp/match"));
    }
}
