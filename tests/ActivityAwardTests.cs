// Activities, the task/award panel, the expedition star map, the shop and the reward rows, as player1 opens them from Main.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives player1 from Main through the activity list, the award panel and its five task tabs, the
/// expedition star map reached from activity row 2, and the shop. It also builds two reward row
/// prefabs directly under UIRoot and binds them. Tests read labels, sprite names, fillAmount and
/// shown state, and check requests through server.Received or Paths. Some tests change PlayerConfig
/// values or post stage entries before acting, so the panels meet a low-stamina, full-bag or
/// used-up state. OpenActivities and OpenStarMap are the shared entry paths; the star map tests all
/// start from OpenStarMap.
/// </summary>
public class ActivityAwardTests : GameTest
{
    const string Root = "UIRoot/";
    /// <summary>
    /// The row index is appended to this prefix: Act + "0" is ActivityShowItem0.
    /// </summary>
    const string Act = Root + "ActivityShowPanel(Clone)/Grid/ActivityShowItem";
    const string Award = Root + "AwardPrefab(Clone)/";
    const string Map = Root + "YuanZhengPanel(Clone)/";

    static string Sprite(string path) { return Find(path).GetComponent<UISprite>().spriteName; }

    /// <summary>
    /// Returns the names of the active children of addParent, in sibling order, so a tab's rows and
    /// their order can be compared as one joined string.
    /// </summary>
    List<string> Rows() { return Find(Award + "addParent").transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).ToList(); }

    void OpenActivities()
    {
        EnterMain();
        Click(Root + "btnActivity");
        // Row 2 is awaited because it is the last row the tests use, the star map row.
        WaitFor(Act + "2");
    }

    [Fact]
    public void ActivityRowsShowTheirStateAndAClaimPaysOnce()
    {
        OpenActivities();
        Assert.Equal("3/3", Label(Act + "0/jindu"));
        // Row 0 is complete (3/3) and shows anniu10, a button that can claim; row 1 at 2/5 shows
        // anniu13.
        Assert.Equal("004_anniu10", Sprite(Act + "0/Btn_Get"));
        Assert.Equal("x 10", Label(Act + "0/Bonus(Clone)[1]/child0"));
        Assert.Equal("004_anniu13", Sprite(Act + "1/Btn_Get"));
        Assert.Equal("2/5", Label(Act + "1/jindu"));

        Click(Act + "0/Btn_Get");
        WaitFor(Root + "GiftPlane(Clone)");
        Assert.Equal("x3000", Label(Root + "GiftPlane(Clone)/itemParent/item0/lblAmount"));
        Assert.True(Shown(Act + "0/IsAlerdyDo"));
        Assert.False(Shown(Act + "0/Btn_Get"));
        Assert.Equal("28000", Label(Root + "lblcoin"));
        // Single requires exactly one activitybonus request, id 1, for row 0.
        Assert.Equal("1", server.Received.Single(r => r.Path == "/client/task/activitybonus")["id"]);

        // a row not finished goes where its WentId leads, and the list closes
        Click(Act + "1/Btn_Get");
        Run(0.1f);
        Assert.True(Shown(Root + "UILotteryPanel(Clone)"));
        Assert.False(Shown(Root + "ActivityShowPanel(Clone)"));
    }

    [Theory]
    [InlineData("renwu_btn", "2001,2002")]
    [InlineData("huodong_btn", "3001")]
    [InlineData("richang_btn", "4001")]
    [InlineData("chengjiu_btn", "5001")]
    [InlineData("collect_btn", "6001")]
    public void EachTabListsItsTasksAndIsTheOneHighlighted(string tab, string rows)
    {
        EnterMain();
        Click(Root + "btnAward");
        // The panel opens on the task tab, whose first row is 2001.
        WaitFor(Award + "addParent/2001");
        Click(Award + tab);
        Run(0.1f);
        Assert.Equal(rows, string.Join(",", Rows()));
        // Only the selected tab's background uses anniu1; the other four use anniu2.
        foreach (string b in new[] { "renwu_btn", "huodong_btn", "richang_btn", "chengjiu_btn", "collect_btn" })
            Assert.Equal(b == tab ? "004_anniu1" : "004_anniu2", Sprite(Award + b + "/Background"));
    }

    [Fact]
    public void ClaimingATaskShowsItsRewardsMovesTheRedMarksAndClaimAllClosesThePanel()
    {
        EnterMain();
        Click(Root + "btnAward");
        WaitFor(Award + "addParent/2001");
        // Where keeps the listed order, so only the daily and task red marks are shown at the
        // start.
        Assert.Equal(new[] { "richangRed", "renwuRed" }, new[] { "richangRed", "renwuRed", "huodongRed", "chengjiuRed", "collectRed" }.Where(r => Shown(Award + r)));
        Assert.Equal("80%", Label(Award + "addParent/2002/schedule"));
        // Row 2002 is at 80% and so has no claim button.
        Assert.False(Shown(Award + "addParent/2002/getBtn"));
        Assert.Equal("004_anniu10", Sprite(Award + "Btn_allGet"));

        Click(Award + "addParent/2001/getBtn/btnGetItem");
        WaitFor(Award + "AwardInfo(Clone)");
        // Claiming row 2001 sends tid 1.
        Assert.Equal("1", server.Received.Single(r => r.Path == "/client/task/award")["tid"]);
        Assert.Equal("x2000", Label(Award + "AwardInfo(Clone)/insParent/GetItem(Clone)/lblAmount"));
        Assert.Equal("27000", Label(Root + "lblcoin"));
        // The claimed task leaves the task tab, leaving 2002; its red mark goes while the daily
        // one stays.
        Assert.Equal(new[] { "2002" }, Rows());
        Assert.False(Shown(Award + "renwuRed"));
        Assert.True(Shown(Award + "richangRed"));
        // The AwardInfo popup is dismissed by tapping its listener before the next tab is chosen.
        Click(Award + "AwardInfo(Clone)/listener");
        Run(0.1f);

        // a claimed achievement stays listed; its pet reward opens the detail popup
        Click(Award + "chengjiu_btn");
        Run(0.1f);
        Assert.False(Shown(Award + "addParent/5001/getBtn"));
        Assert.Equal("icon_10271", Sprite(Award + "addParent/5001/petIcon/spFace"));
        Click(Award + "addParent/5001/petIcon");
        Run(0.1f);
        Assert.True(Shown(Award + "AwardGetInfo(Clone)/insParent/GetItem(Clone)/btnShowPetTip"));

        // Claim all posts allbonus, shows a one-button alert and closes the panel, then NewBonus
        // reads 0 and energy 55.
        Click(Award + "Btn_allGet");
        WaitFor(Root + "AlertOneBtn(Clone)");
        Assert.Contains("/client/task/allbonus", Paths());
        Assert.Equal(ChineseConfig.AlertOneBtn[0][9], TakeAlert());
        Assert.False(Shown(Root + "AwardPrefab(Clone)"));
        Assert.Equal(0, PlayerConfig.UserBasic.NewBonus);
        Assert.Equal("55", PlayerConfig.UserBasic.energy);
    }

    void OpenStarMap()
    {
        OpenActivities();
        Click(Act + "2/Btn_Get");
        WaitFor(Map + "Grid");
    }

    [Fact]
    public void TheStarMapShowsClearedCurrentAndLockedStagesAndStartsTheCurrentOne()
    {
        OpenStarMap();
        // Dismisses the XingYunDesc popup shown over the map so its stages can be tapped.
        Click(Root + "XingYunDesc(Clone)/Panel/btnOK");
        // Stages 6001 and 6002 are cleared (guanka1), 6003 is current (guanka2), and 6004 and 6005
        // are locked (guanka3).
        Assert.Equal(new[] { "016_guanka1", "016_guanka1", "016_guanka2", "016_guanka3", "016_guanka3" },
            new[] { "6001", "6002", "6003", "6004", "6005" }.Select(s => Sprite(Map + "Grid/" + s)));
        Assert.True(Shown(Map + "Grid/6003/current_fx_UI_10"));
        // Line0, between cleared stages, is fully filled; Line2 is empty.
        Assert.Equal(1f, Find(Map + "Grid/Line0").GetComponent<UISprite>().fillAmount);
        Assert.Equal(0f, Find(Map + "Grid/Line2").GetComponent<UISprite>().fillAmount);

        Click(Map + "Grid/6004");
        // Tapping a locked stage only raises an alert.
        Assert.Equal(ChineseConfig.WarshipLbl[0][10], TakeAlert());

        // The 0.6 seconds let the map finish moving; the expected y is -(2560 - 1800 - 320) =
        // -440.
        Click(Map + "Btn_Dingwei");
        Run(0.6f);
        Assert.Equal(new Vector3(0, -(2560 - 1800 - 320), 0), Find(Map + "GameObject").transform.localPosition);

        Click(Map + "Grid/6003");
        Assert.Equal("Ion Storm", Label(Map + "WarGuanQiaPanel(Clone)/lblstageName"));
        Assert.Equal("002_daoju1", Sprite(Map + "WarGuanQiaPanel(Clone)/Grid/GetItem(Clone)[1]/spIcon"));
        Click(Map + "WarGuanQiaPanel(Clone)/btnGameStart");
        RunUntil(() => Application.loadedLevelName == "Fight");
        GameServer.Request entry = server.Received.Single(r => r.Path == "/client/stage/entry");
        // The entry carries the stage and the ship, 1001, which is then kept as LastWarShip.
        Assert.Equal(new[] { "6003", "1001" }, new[] { entry["stageid"], entry["shipid"] });
        Assert.Equal(SystemStruct.GameMethod.FightET, UIClass.GameMethod);
        Assert.Equal(2, PlayerConfig.StageMonsterList.Count);
        Assert.Equal(1001, UIClass.LastWarShip);
    }

    [Theory]
    [InlineData("5", "50", 0)]
    [InlineData("45", "4", 4)]
    public void StartingAStageWithTooLittleStaminaOrAFullBagOffersToBuy(string energy, string bag, int alert)
    {
        OpenStarMap();
        PlayerConfig.UserBasic.energy = energy;
        PlayerConfig.UserBasic.bag_num = bag;
        Click(Map + "Grid/6003");
        Click(Map + "WarGuanQiaPanel(Clone)/btnGameStart");
        Run(0.1f);
        Assert.Equal(string.Format(ChineseConfig.AlertInfo[0][alert], "50"), Label(Root + "AlertTwoBtn(Clone)/lblInfo"));
        Assert.DoesNotContain("/client/stage/entry", Paths());
    }

    [Fact]
    public void AQuickRunTakesTheClearedStagesDropsAndShowsTheWin()
    {
        OpenStarMap();
        // Opening the map sets this PlayerPrefs key, named with player1's user id 100001.
        Assert.True(PlayerPrefs.HasKey("100001Firstxingyun"));
        Click(Map + "btnQuickPlay");
        WaitFor(Root + "UIFightWin(Clone)");
        // A quick run posts autofetch with the ship id as wid, then shows the win panel.
        Assert.Equal("1001", server.Received.Single(r => r.Path == "/client/stage/autofetch")["wid"]);
        Assert.Equal(SystemStruct.GameMethod.QuickFightET, UIClass.GameMethod);
        Assert.Equal("26300", Label(Root + "lblcoin"));
        Assert.Equal("002_daoju7", Sprite(Root + "UIFightWin(Clone)/Grid/GetItem(Clone)[3]/spIcon"));
        // 3.1 seconds after the win, the star map is no longer shown.
        Run(3.1f);
        Assert.False(Shown(Root + "YuanZhengPanel(Clone)"));
    }

    [Fact]
    public void TheShopShowsTheVipProgressThePrivilegePagesAndTheGems()
    {
        EnterMain();
        Click(Root + "btnShop");
        WaitFor(Root + "Shop(Clone)/Grid");
        const string Shop = Root + "Shop(Clone)/";
        Assert.Equal("005_shuzi1", Sprite(Shop + "curVipLevelSprite"));
        // 5 of 50 charged: the label asks for 50 - 5 = 45 more, and the bar fill is 5 / 50 = 0.1.
        Assert.Equal("5/50", Label(Shop + "Label_ChargeNum"));
        Assert.Equal("充值45", Label(Shop + "Label_HowNum"));
        Assert.Equal(0.1f, Find(Shop + "VipValue").GetComponent<UISprite>().fillAmount, 3);
        Assert.Equal(20, Find(Shop + "Grid").transform.childCount);
        // The previous-page button is hidden on the first page.
        Assert.False(Shown(Shop + "Pre"));

        Click(Shop + "Next/NextPage");
        Assert.Equal(new[] { "005_shuzi2", "005_shuzi1", "005_shuzi3" }, new[] { 0, 1, 2 }.Select(i => Sprite(Shop + "vipShowFirst" + i)));
        Assert.True(Shown(Shop + "Pre/PrePage"));
        Assert.Equal(20, Label(Shop + "tequanGrid/UILabel").Split('\n').Length);

        // After the switch, the button's label names the recharge page, the TeQuan page is shown
        // and ChongZhi is hidden.
        Click(Shop + "TeQuanBtn");
        Assert.Equal("充值", Label(Shop + "TeQuanBtn/UILabel"));
        Assert.True(Shown(Shop + "TeQuan"));
        Assert.False(Shown(Shop + "ChongZhi"));
    }

    [Fact]
    public void APveRewardRowShowsTheAwardIcons()
    {
        EnterMain();
        // The row prefab is loaded from the UI bundle and bound to two awards; one frame lets its
        // scripts lay out the items.
        GameObject row = NGUITools.AddChild(Find("UIRoot"), NetworkResources.GetInstance().UIBundle.Load("PVEAwardItem") as GameObject);
        row.GetComponent<PVEAwardItem>().Bind(new List<SystemStruct.PVEAward>
        {
            new SystemStruct.PVEAward { AwardId = "2", AwardAmount = "30" },
            new SystemStruct.PVEAward { AwardId = "50007", AwardAmount = "1" }
        });
        Engine.Frame(FrameTime);
        const string Item = Root + "PVEAwardItem(Clone)/AwardList/GetItem(Clone)";
        Assert.Equal("x30", Label(Item + "/lblAmount"));
        Assert.Equal("002_daoju7", Sprite(Item + "[1]/spIcon"));
        // The second item sits at x 125.
        Assert.Equal(125f, Find(Item + "[1]").transform.localPosition.x);
        Assert.Empty(Find(Item).GetComponents<UIPanel>());
    }

    [Fact]
    public void EachGemRowOfTheShopShowsItsGem()
    {
        EnterMain();
        Click(Root + "btnShop");
        WaitFor(Root + "Shop(Clone)/Grid");
        // Reads the private itemList field through reflection, so each grid row can be compared
        // with the Gem it came from.
        var gems = (System.Collections.ArrayList)typeof(Shopping).GetField("itemList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
            .GetValue(Find(Root + "Shop(Clone)").GetComponent<Shopping>());
        Transform grid = Find(Root + "Shop(Clone)/Grid").transform;
        // Grid child i is expected to match gem i, so the rows and the list share one order.
        for (int i = 0; i < gems.Count; i++)
        {
            var gem = (ShopStructData.Gem)gems[i];
            Transform row = grid.GetChild(i);
            Assert.Equal(new[] { gem.Label_baoshiCount, gem.Label_info, gem.Label_price },
                new[] { "Label_baoshiCount", "Label_info", "Label_price" }.Select(n => row.Find(n).GetComponent<UILabel>().text));
            Assert.Equal(gem.is_TuiJian, row.Find("TuiJian").gameObject.activeSelf);
        }
    }

    // Each entry spends the stage's stamina (6003: 10 of player1's 45); with less left the star map offers to buy.
    [Fact]
    public void EnteringStagesSpendsTheirStaminaUntilTheMapOffersToBuy()
    {
        // Three earlier 6003 entries at 10 stamina each take player1 from 45 to 15; the loop's
        // first entry leaves 5, so its second try, needing 10, gets the buy offer.
        for (int i = 0; i < 3; i++) Post("/client/stage/entry", "userid=100001&stageid=6003&shipid=1001");
        OpenStarMap();
        for (int i = 0; i < 2; i++)
        {
            Click(Map + "Grid/6003");
            Click(Map + "WarGuanQiaPanel(Clone)/btnGameStart");
            // The second pass stops after the tap, because that tap raises the alert instead of
            // starting a fight.
            if (i == 1) break;
            RunUntil(() => Application.loadedLevelName == "Fight");
            Find("Music").SendMessage("sdkLogoutCallback", "");   // logs in again (remembered: the welcome screen)
            WaitFor("UIRoot/UIWelcome(Clone)");
            Click("UIRoot/UIWelcome(Clone)/btnGameStart");
            WaitFor(Root + "btnActivity");
            Click(Root + "btnActivity");
            WaitFor(Act + "2");
            Click(Act + "2/Btn_Get");
            WaitFor(Map + "Grid");
        }
        Run(0.1f);
        // 45 - 4 × 10 = 5 stamina left after four entries.
        Assert.Equal("5", PlayerConfig.UserBasic.energy);
        Assert.Equal(ChineseConfig.AlertInfo[0][0], Label(Root + "AlertTwoBtn(Clone)/lblInfo"));
        Assert.Equal(4, Paths().Count(p => p == "/client/stage/entry"));
    }

    [Fact]
    public void TheStageInfoAndTheEvolutionRowShowTheirDropIconsWithNoAmount()
    {
        OpenStarMap();
        Click(Map + "Grid/6003");
        // The stage info's two drop items show empty amounts.
        Assert.Equal(new[] { "", "" }, Find(Map + "WarGuanQiaPanel(Clone)/Grid").GetComponentsInChildren<TipItem>().Select(t => t.lblAmount.text));
        // The evolution row is built directly and given item 30001; one frame lets it fill its
        // TipItem.
        var row = NGUITools.AddChild(Find("UIRoot"), NetworkResources.GetInstance().UIBundle.Load("EvolutionItem") as GameObject).GetComponent<PetPropertyEvolutionClass>();
        row.ItemID = "30001";
        Engine.Frame(FrameTime);
        Assert.Equal("", row.GetComponentInChildren<TipItem>().lblAmount.text);
    }

    [Fact]
    public void TheQuickRunsWinPanelClosesAndALaterRunListsOnlyItsOwnDrops()
    {
        // Local helper that collects the amount text of every drop item in the win panel.
        string[] Drops() { return Find(Root + "UIFightWin(Clone)/Grid").GetComponentsInChildren<TipItem>().Select(t => t.lblAmount.text).ToArray(); }
        OpenStarMap();
        Click(Map + "btnQuickPlay");
        WaitFor(Root + "UIFightWin(Clone)/btnClose");
        Assert.Equal(new[] { "x600", "x1", "x700", "x1" }, Drops());   // the drops of 6001 and 6002
        Click(Root + "UIFightWin(Clone)/btnClose");
        Engine.Frame(FrameTime);
        Assert.False(Shown(Root + "UIFightWin(Clone)"));
        // Closing the win panel also empties the static drop list.
        Assert.Empty(UIClass.CurrentStageDropItem);

        server.Clock = () => System.DateTime.Now.AddDays(1);   // the next day's run
        // Waits as long as the earlier quick-run test does, by which point the star map there is
        // no longer shown.
        Run(3.1f);
        Click(Root + "btnActivity");
        WaitFor(Act + "2");
        Click(Act + "2/Btn_Get");
        WaitFor(Map + "btnQuickPlay");
        Click(Map + "btnQuickPlay");
        WaitFor(Root + "UIFightWin(Clone)/btnClose");
        // The same four drops, not eight, so the second run's list does not still hold the first
        // run's items.
        Assert.Equal(new[] { "x600", "x1", "x700", "x1" }, Drops());
    }
}
