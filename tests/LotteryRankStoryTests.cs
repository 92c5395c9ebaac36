// The lottery's new-pet reveal and possible rewards (from the Main scene's gacha button), the ranking boards (its ranking
// button), and the rows and panels whose opener is not in the repository, run through their public methods as their
// caller would: ranking rows, the boss guild-war labels, the raid result, the world-map stage tile, the treasure box;
// and the story data.
using System.Linq;
using UnityEngine;
using Xunit;

public class LotteryRankStoryTests : GameTest
{
    /// <summary>
    /// Path prefix of the lottery panel under the UI root; the reveal panel and the
    /// possible-rewards panel are looked up beneath it.
    /// </summary>
    const string Lottery = "UIRoot/UILotteryPanel(Clone)/";

    /// <summary>
    /// Instantiates the named prefab from Resources and returns its component of type T, so a row
    /// or panel can be driven directly without the button that would open it; the cast fails if the
    /// resource is not a GameObject.
    /// </summary>
    static T Prefab<T>(string name) where T : Component
    {
        return ((GameObject)Object.Instantiate(Resources.Load(name))).GetComponent<T>();
    }

    [Fact]
    public void TheLotteryRevealsEachNewPetAndShowsThePossibleRewards()
    {
        EnterMain();
        // The newbie gift is claimed and its panel closed before the lottery button is pressed.
        Click("UIRoot/btnXSLB");
        WaitFor("UIRoot/GiftPlane(Clone)/btnOK");
        Click("UIRoot/GiftPlane(Clone)/btnOK");
        Click("UIRoot/btnNiuDan");
        const string Show = Lottery + "LotteryNewShowPanel(Clone)/";
        // The reveal panel is not there at once, so its name label is waited for before any label
        // is read.
        WaitFor(Show + "Name");
        Assert.Equal("Hana", Label(Show + "Name"));
        Assert.Equal("1/20", Label(Show + "LeftLevel"));
        Assert.Equal("004_shuxing1", Find(Show + "PropertyIcon").GetComponent<UISprite>().spriteName);
        Assert.Equal("004_star2", Find(Show + "NewShowStarLevel").GetComponent<UISprite>().spriteName);
        Assert.Equal("256", Label(Show + "HpValue"));
        Assert.Equal("46", Label(Show + "AtkValue"));
        Assert.Equal("Charge", Label(Show + "InitiativeSkillName"));
        // The round label is the skill's round count, 2, followed by a suffix text from the config
        // table, so the expected text is built the same way.
        Assert.Equal("2" + ChineseConfig.WagnerTipsVar[0][12], Label(Show + "InitiativeSkillRount"));
        Assert.Equal("Courage", Label(Show + "CaptainSkillName"));
        Assert.Equal("004_yidong1", Find(Show + "FlyIcon").GetComponent<UISprite>().spriteName);
        // The pet's model is instantiated as the first child of PetModleTrans, and Unity names the
        // copy with "(Clone)".
        Assert.Equal("YZ_ZD_007_GSQ(Clone)", Find(Show + "PetModleTrans").transform.GetChild(0).name);

        // Opening the detail view shows PetDetailPanel and hides NewPropPanel; StarLevel holds one
        // LotteryStar child per star, two here, as the "004_star2" sprite above.
        Click(Show + "ShowPetDetailEvent");
        Run(1f);
        Assert.True(Shown(Show + "PetDetailPanel"));
        Assert.False(Shown(Show + "NewPropPanel"));
        Assert.Equal(2, Find(Show + "StarLevel").transform.Cast<Transform>().Count(t => t.name.StartsWith("LotteryStar")));

        // Confirming moves the lottery on to the next new pet, index 1, and closes this reveal;
        // the trailing slash is trimmed so the path names the panel itself.
        Click(Show + "ConfirmEvent");
        Run(0.1f);
        Assert.Equal(1, UIClass.CurrentLotteryPetIndex);
        Assert.False(Shown(Show.TrimEnd('/')));

        // The lottery panel's child named "2" opens the possible-rewards list; waiting for the
        // fourth GetItem (index [3]) ensures the list is filled at least that far.
        Click(Lottery + "2");
        WaitFor(Lottery + "LotteryShowCanGetPanel(Clone)/ItemList/GetItem(Clone)[3]");
        Assert.Equal(ChineseConfig.LotteryLbl[0][5], Label(Lottery + "LotteryShowCanGetPanel(Clone)/TipLbl"));
        Assert.Equal("icon_10001", Find(Lottery + "LotteryShowCanGetPanel(Clone)/ItemList/GetItem(Clone)/spIcon").GetComponent<UISprite>().spriteName);
        Assert.Equal("002_daoju10", Find(Lottery + "LotteryShowCanGetPanel(Clone)/ItemList/GetItem(Clone)[3]/spIcon").GetComponent<UISprite>().spriteName);
        // Btn_ok closes the list, and 0.1 s lets the close take effect.
        Click(Lottery + "LotteryShowCanGetPanel(Clone)/Btn_ok");
        Run(0.1f);
        Assert.False(Shown(Lottery + "LotteryShowCanGetPanel(Clone)"));
    }

    // The rank's sprites: the top three a word, up to 99 digits ("009_shuzi_20" for a zero), from 100 a label.
    [Theory]
    [InlineData(2, "009_wenzi17", null, null)]
    [InlineData(7, null, "009_shuzi_17", null)]
    [InlineData(40, null, "009_shuzi_20", "009_shuzi_14")]
    [InlineData(150, null, null, null)]
    public void ARankingRowShowsItsRank(int rank, string top, string units, string tens)
    {
        EnterMain();
        AllPaiHangBangItems row = Prefab<AllPaiHangBangItems>("PaiHangBangItem");
        // Bind(info, rank, type) takes the rank from its second argument; board type 5 makes the
        // value column show AllPetZhanli, "5400". Digit sprites are 009_shuzi_ plus ten plus the
        // digit, with 20 for zero: 7 gives 17, and 40 gives tens 14 and units 20.
        row.Bind(Info("1500", "3"), rank, 5);
        // Only one presentation is active for a rank: the top word for the top three, digit
        // sprites below 100, the Mingci label from 100; rank 7 shows units only, with tens off.
        Assert.Equal(top != null, row.QianShan.gameObject.activeSelf);
        Assert.Equal(units != null, row.GeWei.gameObject.activeSelf);
        Assert.Equal(tens != null, row.ShiWei.gameObject.activeSelf);
        Assert.Equal(rank >= 100, row.Mingci.gameObject.activeSelf);
        if (top != null) Assert.Equal(top, row.QianShan.spriteName);
        if (units != null) Assert.Equal(units, row.GeWei.spriteName);
        if (tens != null) Assert.Equal(tens, row.ShiWei.spriteName);
        if (rank >= 100) Assert.Equal("150", row.Mingci.text);
        Assert.Equal("Kirika", row.Pet_Name.text);
        Assert.Equal("icon_10001", row.PetIcon.spIcon.spriteName);
        // Info's LeaderPetId "10001" becomes the icon name icon_10001, and the List_zhandouli
        // column group is active on board type 5.
        Assert.True(row.List_zhandouli.activeSelf);
        Assert.Equal("5400", row.Stars_changeThings.text);
    }

    // The board's type picks its columns; another player's row with nothing on that board goes, the player's own
    // row says it is being rated.
    [Theory]
    [InlineData(2, "1500", "0", false, "009_duanwei2")]
    [InlineData(3, "1500", "4", false, "4")]
    [InlineData(3, "1500", "0", false, null)]
    [InlineData(3, "1500", "0", true, "rated")]
    public void ARankingRowShowsItsBoardsValue(int type, string points, string streak, bool own, string shown)
    {
        EnterMain();
        AllPaiHangBangItems row = Prefab<AllPaiHangBangItems>("PaiHangBangItem");
        // IsYourself is set before Bind, since it decides whether an empty row is removed or
        // marked as being rated.
        row.IsYourself = own;
        // Rank 5 here; type 2 shows the duanwei sprite for 1500 points, type 3 the streak,
        // PvpLiansheng, in Pvp_ChangeThings.
        row.Bind(Info(points, streak), 5, type);
        // One frame lets a row removed during Bind be gone before Program.Find looks for it.
        Engine.Frame(FrameTime);
        if (shown == null)
        {
            Assert.Null(Program.Find("PaiHangBangItem(Clone)"));
            return;
        }
        Assert.True(row.List_pvp.activeSelf);
        if (type == 2) Assert.Equal(shown, row.Pvp_duanwei.spriteName);
        else if (shown == "rated")
        {
            // The own row with streak "0" on board 3 shows the rated text in Pvp_Rank and hides
            // its digit sprite.
            Assert.Equal(ChineseConfig.CompeteBeginTime[0][2], row.Pvp_Rank.text);
            Assert.False(row.GeWei.gameObject.activeSelf);
        }
        else Assert.Equal(shown, row.Pvp_ChangeThings.text);
    }

    /// <summary>
    /// Builds one row's data with fixed values except the ladder points and streak, which the
    /// board-value theory varies; every field is a string.
    /// </summary>
    static PlayerStruct.ListBangInfo Info(string points, string streak)
    {
        return new PlayerStruct.ListBangInfo
        {
            Name = "Kirika", LeaderPetId = "10001", LeaderLevel = "12", NormalGuanqiaNums = "6", NormalStarsNums = "28",
            VipLevel = "1", YuanZGuanQiaNums = "0", PveWinTimes = "3", PveShenglv = "60", PvpShenglV = "55",
            PvpJiFen = points, PvpLiansheng = streak, PvpWinTimes = "9", AllPetZhanli = "5400", TeamPetZhanli = "4100", AllPetStars = "10"
        };
    }

    [Fact]
    public void TheRaidResultListsWhatWasGotOnPagesAndTheGuildWarLabelsAreSet()
    {
        EnterMain();
        // The pet list is reset to one pet, so the raid result's first icon is that pet's,
        // icon_10002.
        UIClass.petList.Clear();
        UIClass.petList.Add(new PlayerStruct.Pet { AutoPetID = "9", PetID = "10002", Level = "1" });
        UIClass.rushGetitemList.Clear();
        // Ten items with amounts 1 to 10, so the last one shows "x10".
        for (int i = 0; i < 10; i++) UIClass.rushGetitemList.Add(new PlayerStruct.Item { ItemID = "30001", Amount = (i + 1).ToString() });
        UIRushPanelScript rush = Prefab<UIRushPanelScript>("UIRushPanel");
        // BindRushData(money, exp) shows each value with a leading "+".
        rush.BindRushData("500", "30");
        Engine.Frame(FrameTime);
        Assert.Equal("+500", rush.lblGetMoney.text);
        Assert.Equal("+30", rush.lblGetEXP.text);
        Assert.Equal("12", rush.lblCurrenLV.text);
        Assert.Equal(ChineseConfig.StageLbl[0][3], rush.lblRushGet.text);
        Transform[] icons = rush.itemTag.transform.Cast<Transform>().ToArray();
        // Eleven icons: the pet, then the ten items. The eleventh sits at -210 + 588 = 378, one
        // page width of 588 to the right of -210.
        Assert.Equal(11, icons.Length);
        Assert.Equal("icon_10002", icons[0].GetComponent<TipItem>().spIcon.spriteName);
        Assert.Equal("x10", icons[10].GetComponent<TipItem>().lblAmount.text);
        Assert.Equal(new Vector3(-210 + 588, 0, 0), icons[10].localPosition);
        // On the first page, with more icons to come, only the right button shows.
        Assert.True(rush.btn_right.gameObject.activeSelf);
        Assert.False(rush.btn_left.gameObject.activeSelf);
        // The page turn is sent as NGUI's OnClick message; after 0.5 s the list has slid one page,
        // 588, to the left, and with no further page the two buttons swap.
        rush.btn_right.SendMessage("OnClick");
        Run(0.5f);
        Assert.Equal(new Vector3(-588, 50, 0), rush.itemTag.transform.localPosition);
        Assert.False(rush.btn_right.gameObject.activeSelf);
        Assert.True(rush.btn_left.gameObject.activeSelf);
        // Closing removes the panel; the frame lets it go before the lookup.
        rush.btnClose.SendMessage("OnClick");
        Engine.Frame(FrameTime);
        Assert.Null(Program.Find("UIRushPanel(Clone)"));

        BossJieGuoControlls result = Prefab<BossJieGuoControlls>("BossJieGuoPanel");
        BossPaiMingControlls ranking = Prefab<BossPaiMingControlls>("BossPaiMingPanel");
        // One frame runs before the boss panels' labels are read; each label comes from its own
        // BossLbl entry.
        Engine.Frame(FrameTime);
        Assert.Equal(ChineseConfig.BossLbl[0][5], result.ChangeLbl[0].text);
        Assert.Equal(ChineseConfig.BossLbl[0][2], result.ChangLbl[0].text);
        Assert.Equal(ChineseConfig.BossLbl[0][1], result.ShanghaiLbl[0].text);
        Assert.Equal(ChineseConfig.BossLbl[0][4], result.SameLbl[0].text);
        Assert.Equal(ChineseConfig.BossLbl[0][0], ranking.ChangeLbl[0].text);
    }

    [Fact]
    public void AStageTileShowsItsStarsAndATreasureBoxOpensToItsItem()
    {
        UIGuanQiaPrefabScript tile = Prefab<UIGuanQiaPrefabScript>("GuanQiaPrefab");
        // ShowStars(2) gives the second star the "003_star_1" sprite and the third, beyond the
        // count, "003_star_2".
        tile.ShowStars(2);
        Assert.Equal("003_star_1", tile.GuanQiaStar2.GetComponent<UISprite>().spriteName);
        Assert.Equal("003_star_2", tile.GuanQiaStar3.GetComponent<UISprite>().spriteName);

        BoxAnimation box = Prefab<BoxAnimation>("BoxPrefab");
        int opened = 0;
        // iconid and callback are set before Open, which uses both.
        box.iconid = "002_daoju1";
        box.callback = () => opened++;
        box.Open();
        // At 0.4 s the box is still opening and the callback has not run; by 1.6 s in all it has
        // run once, the item shows iconid at double scale and the box sits at endPos.
        Run(0.4f);
        Assert.Equal(0, opened);
        Run(1.2f);
        Assert.Equal(1, opened);
        Assert.Equal("002_daoju1", box.item.GetComponent<UISprite>().spriteName);
        Assert.Equal(new Vector3(2, 2, 2), box.item.transform.localScale);
        Assert.Equal(box.endPos, box.transform.localPosition);
    }

    [Fact]
    public void TheStoryStepsAndTheStoryConfigLoadFromTheirXml()
    {
        // StoryXML(1) loads story 1's steps in file order, with every value kept as a string.
        StoryXML story = new StoryXML(1);
        Assert.Equal(2, story.list.Count);
        Assert.Equal("Akane", story.list[0].RoleName);
        Assert.Equal("2", story.list[1].RoleTpye);
        Assert.Equal("Then we sortie at once.", story.list[1].Body);
        Assert.Equal("0.5", story.list[1].DisplayShockTime);

        // StoryConfigXML loads its entries in order; parma1 is checked across both entries.
        StoryConfigXML config = new StoryConfigXML();
        Assert.Equal(new[] { "1187", "1288" }, config.list.Select(c => c.parma1));
        Assert.Equal("2", config.list[1].type);
    }

    /// <summary>
    /// Path prefix of the ranking panel under the UI root.
    /// </summary>
    const string Bang = "UIRoot/PaiHangBangPanel(Clone)/";

    // Opens a board of the open ranking panel: its other players' rows (names) in order, and the own row
    AllPaiHangBangItems[] ShowBang(int type)
    {
        // Board tabs are children named "Bang" plus the board type; 0.1 s lets the list rebuild,
        // and GetComponentsInChildren returns the rows in hierarchy order.
        Click(Bang + "Bang" + type);
        Run(0.1f);
        return Find(Bang + "ListParent").GetComponentsInChildren<AllPaiHangBangItems>();
    }

    /// <summary>
    /// The own row sits apart under MyParent, not among ListParent's rows.
    /// </summary>
    static AllPaiHangBangItems MyRow() { return Find(Bang + "MyParent/PaiHangBangItem(Clone)").GetComponent<AllPaiHangBangItems>(); }

    static string[] Names(AllPaiHangBangItems[] rows) { return rows.Select(r => r.Pet_Name.text).ToArray(); }

    [Fact]
    public void TheRankingBoardsListThePlayersInOrderWithTheOwnRowAndShowANewFigureOnReopening()
    {
        EnterMain();
        Click("UIRoot/btnTopShow");
        WaitFor(Bang + "MyParent/PaiHangBangItem(Clone)");
        Assert.Equal(ChineseConfig.Panhangbang[0][1], Label(Bang + "Bang2/Label"));
        AllPaiHangBangItems[] rows = ShowBang(2);
        // On board 2 Shion is first and Kirika second, each with the top-three word sprite of its
        // place; Kirika's own row repeats that rank and shows its 1350 points in Pvp_Rank.
        Assert.Equal(new[] { "Shion", "Kirika" }, Names(rows));
        Assert.Equal(new[] { "009_wenzi18", "009_wenzi17" }, rows.Select(r => r.QianShan.spriteName));
        Assert.Equal("009_duanwei3", rows[0].Pvp_duanwei.spriteName);
        Assert.Equal(new[] { "Kirika", "1350", "009_wenzi17" }, new[] { MyRow().Pet_Name.text, MyRow().Pvp_Rank.text, MyRow().QianShan.spriteName });
        Assert.Equal(ChineseConfig.AllListBang[0][0], Label(Bang + "lblThings"));
        // Shion has cleared no expedition stage
        Assert.Equal(new[] { "Kirika" }, Names(ShowBang(10)));
        Assert.Equal("22", ShowBang(7)[0].Stars_changeThings.text);

        // the newbie gift's pet (two stars) counts on reopening
        Click("UIRoot/btnReturn");
        Click("UIRoot/btnXSLB");
        WaitFor("UIRoot/GiftPlane(Clone)/btnOK");
        Click("UIRoot/GiftPlane(Clone)/btnOK");
        Click("UIRoot/btnTopShow");
        WaitFor(Bang + "MyParent/PaiHangBangItem(Clone)");
        Assert.Equal("24", ShowBang(7)[0].Stars_changeThings.text);
        Assert.Equal("24", MyRow().Stars_changeThings.text);
        // One rank request per opening, two in all; switching boards sends no request.
        Assert.Equal(2, Paths().Count(p => p == "/client/user/rank"));
    }

    // A player made in the run, past the tutorial with the first captain (the account's state set through the routes)
    void NewPlayer(string name)
    {
        // Registration returns JSON whose userid every later call needs, so it comes first; the
        // other calls pick captain 1, set the nickname with gender 2, and set the newbie step to
        // 15.
        string id = System.Text.Json.JsonDocument.Parse(Post("/user/register", "uname=" + name + "&pwd=123456")).RootElement.GetProperty("userid").GetString();
        Post("/client/user/choose", "userid=" + id + "&select=1");
        Post("/client/user/nickname", "userid=" + id + "&nname=" + name + "&gender=2");
        Post("/client/user/newbie", "userid=" + id + "&step=15");
    }

    // Every player with pets is on a board, in the order of the board's figure; another player's row with nothing on the
    // board is dropped; the own row has the player's rank (digits from the fourth), and on a ladder board with no points
    // no rank but "being rated".
    [Fact]
    public void ABoardOrdersItsPlayersDropsTheEmptyRowsAndEndsWithTheOwnRank()
    {
        // Two new players join Kirika and Shion; Bea logs in, so hers is the own row.
        NewPlayer("Ann");
        NewPlayer("Bea");
        EnterMain("Bea");
        Click("UIRoot/btnTopShow");
        WaitFor(Bang + "MyParent/PaiHangBangItem(Clone)");
        // Board 5 lists all four players, and Bea, fourth, gets her rank as the digit sprite
        // 009_shuzi_14, ten plus 4.
        Assert.Equal(new[] { "Kirika", "Shion", "Ann", "Bea" }, Names(ShowBang(5)));
        Assert.Equal("009_shuzi_14", MyRow().GeWei.spriteName);
        // Board 8 drops Ann and Bea, who have nothing there, and Kirika's 14 comes before Shion's
        // 13.
        Assert.Equal(new[] { "Kirika", "Shion" }, Names(ShowBang(8)));
        Assert.Equal(new[] { "14", "13" }, Find(Bang + "ListParent").GetComponentsInChildren<AllPaiHangBangItems>().Select(r => r.FuBen_Stars.text));
        // Board 3 keeps only Kirika; Bea's own row shows the rated text with no rank sprite, and
        // lblNoInfo stays hidden because the list is not empty.
        Assert.Equal(new[] { "Kirika" }, Names(ShowBang(3)));
        Assert.Equal(ChineseConfig.CompeteBeginTime[0][2], MyRow().Pvp_Rank.text);
        Assert.False(MyRow().QianShan.gameObject.activeSelf || MyRow().GeWei.gameObject.activeSelf);
        Assert.False(Shown(Bang + "lblNoInfo"));
    }
}
