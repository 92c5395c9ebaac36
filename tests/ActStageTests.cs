// The activity map and its stages, as player1 opens them from the Main scene (the activity row that goes to them, 401,
// as the activity building's tap would), and the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives player1 from Main to the activity map list, and from there into each kind of stage panel.
/// It checks labels, sprite names, shown state and the requests in the test server's log. Most
/// tests go through OpenList, which walks Main, the activity panel and its fifth item's button to
/// the list; OpenAct then taps one map row and waits for ActStagePanel. Tests that need used-up
/// daily counts post stage entries to the server before opening anything, so the panels read those
/// counts when they load. The constructor resets two UIClass statics; xUnit builds a new instance
/// for every test, so each test starts from the same flags.
/// </summary>
public class ActStageTests : GameTest
{
    /// <summary>
    /// Each map row is a child of MapListRoot named by its map id, so List + "2001" is that map's
    /// row.
    /// </summary>
    const string List = "UIRoot/createParent/UIGuanQiaPanelAct(Clone)/MapListRoot/";
    /// <summary>
    /// The trailing slash is for joining child paths; TrimEnd('/') gives the panel's own path for
    /// WaitFor and Shown.
    /// </summary>
    const string Act = "UIRoot/ActStagePanel(Clone)/";

    public ActStageTests()
    {
        // These are statics, so a value left by an earlier test would carry over without this
        // reset; later tests assert NewActFresh true after a random entry and atc_close false
        // after Return.
        UIClass.NewActFresh = true;
        UIClass.atc_close = false;
    }

    void OpenList()
    {
        EnterMain();
        Click("UIRoot/btnActivity");
        // The activity rows appear only after the panel's data arrives, so the row is awaited
        // before its button is tapped.
        WaitFor("UIRoot/ActivityShowPanel(Clone)/Grid/ActivityShowItem5");
        Click("UIRoot/ActivityShowPanel(Clone)/Grid/ActivityShowItem5/Btn_Get");
        // 2010 is the row the first test finds last in the list; the short run after it lets the
        // list's frame scripts start before a tap.
        WaitFor(List + "2010");
        Run(0.1f);
    }

    void OpenAct(string mapId)
    {
        OpenList();
        Click(List + mapId);
        // Only the panel is awaited; its labels may still be empty, which is why tests read them
        // through Shows.
        WaitFor(Act.TrimEnd('/'));
    }

    // waits until the label shows its text (the panel's data is downloaded), then one frame more: the scripts of the view
    // just shown start, as before a player's tap
    static string Shows(string path)
    {
        RunUntil(() => Shown(path) && !string.IsNullOrEmpty(Label(path)));
        Engine.Frame(FrameTime);
        return Label(path);
    }

    [Fact]
    public void TheListShowsOpenActivitiesFirstWithTheirCountdownsAndAClosedOneOpensWhenItsCountdownEnds()
    {
        OpenList();
        Assert.Contains("/client/user/activitymap", Paths());
        // Row names are read in sibling order, so the array reflects the order the list placed
        // them in.
        string[] order = Find(List.TrimEnd('/')).transform.Cast<Transform>().Select(t => t.name).ToArray();
        Assert.Equal(7, order.Length);
        Assert.Equal("2010", order.Last());
        Assert.StartsWith("关闭倒计时", Label(List + "2001/lblTime"));
        Assert.Equal("3", Label(List + "2001/lblNums"));
        Assert.Equal("无限制", Label(List + "2008/lblNums"));
        // Open rows use the haluo1 sprite and the past activity uses haluo2_1, as asserted a few
        // lines below.
        Assert.Equal("003_haluo1", Find(List + "2001/Clone").GetComponent<UISprite>().spriteName);
        // a dated activity long past: greyed, with its date and no countdown
        Assert.Equal("2000-01-01 10:00", Label(List + "2010/lblTime"));
        Assert.Equal("003_haluo2_1", Find(List + "2010/Clone").GetComponent<UISprite>().spriteName);
        // The closed row has no UIEventListener at all, so a tap on it reaches nothing; the open
        // row's onClick is set.
        Assert.Null(Find(List + "2010").GetComponent<UIEventListener>());
        Assert.NotNull(Find(List + "2001").GetComponent<UIEventListener>().onClick);

        // the event boss opens a minute after the server starts
        Assert.Matches(@"^开启倒计时  00:0[01]:\d\d$", Label(List + "2007/lblTime"));
        Click(List + "2007");
        Run(0.1f);
        // A tap while the opening countdown runs shows no stage panel.
        Assert.False(Shown(Act.TrimEnd('/')));
        // 62 seconds carries the clock past the one-minute opening with a margin; the label then
        // counts down from under an hour, so the boss stays open for an hour.
        Run(62f);
        Assert.StartsWith("关闭倒计时  00:59:", Label(List + "2007/lblTime"));
        Click(List + "2007");
        WaitFor(Act.TrimEnd('/'));
        Assert.Equal("Event Boss", Label(Act + "boss/lblBossTitle"));
        Assert.Equal("Titan", Label(Act + "boss/lblBossStagename"));
        // Opening a stage hides the map list behind it.
        Assert.False(Shown("UIRoot/createParent/UIGuanQiaPanelAct(Clone)"));
    }

    [Fact]
    public void HalloOpensItsStageAndTheHirelingScreenStartsTheFight()
    {
        OpenAct("2001");
        Assert.Equal("Red Hallo", Shows(Act + "hallo/lblHalloName"));
        Assert.Equal("01", Label(Act + "hallo/lblHalloDiff"));
        Assert.Equal("003_honghaluojudian1", Find(Act + "hallo/2101").GetComponent<UISprite>().spriteName);
        const string Stage = Act + "UIActStagePanel(Clone)/";
        // The stage title is the hallo name with its two-digit difficulty in parentheses.
        Assert.Equal("Red Hallo(01)", Shows(Stage + "lblStageName"));
        // 3 left matches map 2001's times_limit of 3, since player1 has no entries yet today.
        Assert.Equal("剩余挑战次数:3", Label(Stage + "lblTimes"));
        Assert.Equal("002_daoju1", Find(Stage + "DropRoot/GetItem(Clone)/spIcon").GetComponent<UISprite>().spriteName);

        Click(Stage + "btnStart");
        // btnTeam4 is awaited so every team button exists before team 2 is chosen.
        WaitFor(Stage + "UIHirelingPanel(Clone)/btnTeam4");
        Click(Stage + "UIHirelingPanel(Clone)/btnTeam2");
        // The chosen team shows yeqian1 and the others yeqian2.
        Assert.Equal("004_yeqian1", Find(Stage + "UIHirelingPanel(Clone)/btnTeam2").GetComponent<UISprite>().spriteName);
        Assert.Equal("004_yeqian2", Find(Stage + "UIHirelingPanel(Clone)/btnTeam1").GetComponent<UISprite>().spriteName);
        Click(Stage + "UIHirelingPanel(Clone)/btnStart");
        RunUntil(() => Application.loadedLevelName == "Fight");
        // Last picks the newest entry request, the one this tap sent.
        GameServer.Request entry = server.Received.Last(r => r.Path == "/client/stage/entry");
        Assert.Equal("2101", entry["stageid"]);
        // A hallo entry sends no battle_type, unlike the random and boss entries below, which send
        // rand_task and boss.
        Assert.Null(entry["battle_type"]);
        Assert.Equal(2, PlayerConfig.StageMonsterList.Count);
        Assert.Equal(3, PlayerConfig.FightList.Count);
    }

    [Fact]
    public void GoldStagesShowTheirFourLevelsAndReturnGoesBackToTheList()
    {
        OpenAct("2005");
        // The gold stages are 2501 to 2504; i builds both the stage id and the numbered child
        // names lbldiffi{i} and lblStageName{i}.
        for (int i = 1; i <= 4; i++)
        {
            Assert.Equal("003_jinbiben" + i, Find(Act + "250" + i).GetComponent<UISprite>().spriteName);
            Assert.Equal("0" + i, Label(Act + "250" + i + "/lbldiffi" + i));
            Assert.Equal("Gold Vault", Label(Act + "250" + i + "/lblStageName" + i));
        }
        Click(Act + "2503");
        WaitFor(Act + "UIActStagePanel(Clone)");
        Assert.Equal("Gold Vault(03)", Shows(Act + "UIActStagePanel(Clone)/lblStageName"));

        // Return goes from the stage panel straight back to the list, and leaves atc_close false.
        Click("UIRoot/btnReturn");
        WaitFor(List + "2010");
        Assert.False(Shown(Act.TrimEnd('/')));
        Assert.False(UIClass.atc_close);
    }

    [Fact]
    public void TheRandomChallengeShowsTheDaysSlotsAndASlotEntersTheFight()
    {
        OpenAct("2008");
        Assert.Equal("今日已挑战:0/3", Shows(Act + "RandomTiaozhanObj/Random_Times"));
        Assert.Contains("/client/newact/randtask", Paths());
        // Every slot's children carry Random3_ names, so the slot is chosen by its parent, Random2
        // here.
        Assert.Equal("Ambush", Label(Act + "RandomTiaozhanObj/Random2/Random3_Name"));
        Assert.Equal("难度II", Label(Act + "RandomTiaozhanObj/Random2/Random3_Level"));
        Assert.Equal("003_suiji3", Find(Act + "RandomTiaozhanObj/Random3/Random3_Bg").GetComponent<UISprite>().spriteName);
        Assert.Equal("002_daoju7", Find(Act + "RandomTiaozhanObj/Random2/GetItem(Clone)[1]/spIcon").GetComponent<UISprite>().spriteName);
        // The [n] index picks among siblings of the same name: slot 1 shows an item at index 1 and
        // none at index 2.
        Assert.True(Shown(Act + "RandomTiaozhanObj/Random1/GetItem(Clone)[1]"));
        Assert.False(Shown(Act + "RandomTiaozhanObj/Random1/GetItem(Clone)[2]"));

        Click(Act + "RandomTiaozhanObj/Random2/Random3_Tiaozhan");
        // A random entry shows a loading overlay inside the panel; the request is checked once
        // that overlay appears.
        RunUntil(() => Shown(Act + "RandomTiaozhanObj/UILoadingClose(Clone)"));
        GameServer.Request entry = server.Received.Last(r => r.Path == "/client/stage/entry");
        Assert.Equal("rand_task", entry["battle_type"]);
        // battle_id is the slot number, 2, and stageid is that slot's stage, 3002.
        Assert.Equal("2", entry["battle_id"]);
        Assert.Equal("3002", entry["stageid"]);
        Assert.Equal(SystemStruct.GameMethod.BossAndRandom, UIClass.GameMethod);
        Assert.True(UIClass.NewActFresh);
    }

    [Fact]
    public void PastTheDailyLimitARandomChallengeShowsItsAlertAndPostsNothing()
    {
        // Three earlier rand_task entries bring the day's count to the limit of 3.
        for (int i = 0; i < 3; i++) Post("/client/stage/entry", "userid=100001&stageid=3001&battle_type=rand_task&battle_id=1");

        OpenAct("2008");
        Assert.Equal("今日已挑战:3/3", Shows(Act + "RandomTiaozhanObj/Random_Times"));
        // Entries are counted before the tap, so the last assert proves the tap posted no new one.
        int entries = Paths().Count(p => p == "/client/stage/entry");
        Click(Act + "RandomTiaozhanObj/Random1/Random3_Tiaozhan");
        Assert.Equal("您当前的挑战次数已使用完毕", TakeAlert());
        Assert.Equal(entries, Paths().Count(p => p == "/client/stage/entry"));
    }

    [Fact]
    public void TheBossChallengeShowsTheBossesLocksAndTheChallengeEntersTheFight()
    {
        OpenAct("2009");
        Assert.Equal("剩余挑战次数:3/3", Shows(Act + "BossTiaozhanObj/FightTimes"));
        Assert.Contains("/client/newact/bosschallenge", Paths());
        // The first child of BossPlace1 is the boss model placed there.
        Assert.Equal("YZ_ZD_061_GSQ", Find(Act + "BossTiaozhanObj/BossPlace1").transform.GetChild(0).name);
        // unlocked by level 10 (player1 is 12), by clearing 1102 (cleared); level 30 is not reached
        Assert.True(Shown(Act + "BossTiaozhanObj/BossBg1"));
        Assert.True(Shown(Act + "BossTiaozhanObj/BossBg2"));
        Assert.False(Shown(Act + "BossTiaozhanObj/BossBg3"));

        // The boss buttons are named by their number; "3" is the locked level-30 boss.
        Click(Act + "BossTiaozhanObj/3");
        WaitFor("UIRoot/BossTiaozhanPanel(Clone)");
        const string Boss = "UIRoot/BossTiaozhanPanel(Clone)/";
        Assert.Equal("Void Leviathan", Label(Boss + "BossNames"));
        Assert.True(Shown(Boss + "JiesuoObj"));
        Assert.Equal("Reach level 30", Label(Boss + "tiaojianLbl"));
        Assert.Equal("004_anniu26", Find(Boss + "Btn_Tiaozhan").GetComponent<UISprite>().spriteName);
        Click(Boss + "Btn_Tiaozhan");   // its collider is off: the tap does nothing
        Run(0.2f);
        // No entry has been posted at any point in this test.
        Assert.DoesNotContain("/client/stage/entry", Paths());
        Click(Boss + "Btn_quit");
        Run(0.1f);

        Click(Act + "BossTiaozhanObj/1");
        WaitFor(Boss + "AwardObj/GetItem(Clone)");
        Assert.False(Shown(Boss + "JiesuoObj"));
        Assert.Equal("001_moshi", Find(Boss + "AwardObj/GetItem(Clone)/spIcon").GetComponent<UISprite>().spriteName);
        // Team 1 shows the xiaoduiA_1 sprite, and TeamNums shows di2.1.
        Assert.Equal("004_xiaoduiA_1", Find(Boss + "1").GetComponent<UISprite>().spriteName);
        Assert.Equal("004_di2.1", Find(Boss + "TeamNums").GetComponent<UISprite>().spriteName);
        Assert.Equal("Fire Command", Label(Boss + "LadderSkillName"));
        Assert.Equal("12", Label(Boss + "TeamPanel/pet1/lblLevel"));
        Assert.True(Shown(Boss + "TeamPanel/pet3"));
        // player1 has no team 2: an empty team
        Click(Boss + "2");
        Run(0.1f);
        Assert.Equal("004_xiaoduiB_1", Find(Boss + "2").GetComponent<UISprite>().spriteName);
        Assert.Equal("004_di2.2", Find(Boss + "TeamNums").GetComponent<UISprite>().spriteName);
        Assert.False(Shown(Boss + "TeamPanel/pet1"));
        // An empty team has a team power of 0.
        Assert.Equal("0", Label(Boss + "Zhandouli"));
        // Team 1 is chosen again before the challenge, so the entry is made with team 1;
        // currentTeamIndex is asserted as 1 below.
        Click(Boss + "1");
        Run(0.1f);

        Click(Boss + "Btn_Tiaozhan");
        RunUntil(() => Shown("UIRoot/UILoadingClose(Clone)"));
        GameServer.Request entry = server.Received.Last(r => r.Path == "/client/stage/entry");
        Assert.Equal("boss", entry["battle_type"]);
        Assert.Equal("1", entry["battle_id"]);
        Assert.Equal("3101", entry["stageid"]);
        // No tickets are sent while daily challenges remain.
        Assert.Null(entry["tickets"]);
        Assert.Equal(1, UIClass.currentTeamIndex);
    }

    [Fact]
    public void PastTheDailyBossChallengesATicketIsOfferedAndUsed()
    {
        // Three earlier boss entries use up the 3 daily challenges, so the next challenge needs a
        // ticket.
        for (int i = 0; i < 3; i++) Post("/client/stage/entry", "userid=100001&stageid=3101&battle_type=boss&battle_id=1");

        OpenAct("2009");
        Assert.Equal("剩余挑战次数:0/3", Shows(Act + "BossTiaozhanObj/FightTimes"));
        Click(Act + "BossTiaozhanObj/1");
        WaitFor("UIRoot/BossTiaozhanPanel(Clone)/Btn_Tiaozhan");
        Click("UIRoot/BossTiaozhanPanel(Clone)/Btn_Tiaozhan");
        WaitFor("UIRoot/AlertTwoBtn(Clone)");
        Assert.Contains("1张", Label("UIRoot/AlertTwoBtn(Clone)/lblInfo"));
        Click("UIRoot/AlertTwoBtn(Clone)/Panel/btnOK");
        RunUntil(() => Shown("UIRoot/UILoadingClose(Clone)"));
        // Confirming sends tickets=1, and afterwards item 50010 is no longer in the player's item
        // list.
        Assert.Equal("1", server.Received.Last(r => r.Path == "/client/stage/entry")["tickets"]);
        Assert.False(PlayerConfig.UserItemList.ContainsKey("50010"));
    }

    [Theory]
    [InlineData("2001", 3)]   // times_limit 3
    [InlineData("2008", 0)]   // no limit
    public void AnActivityStageCountsAgainstItsMapsDailyLimit(string map, int limit)
    {
        // Each map is paired with a stage that belongs to it: 2101 for 2001 and 3001 for 2008.
        string stage = map == "2001" ? "2101" : "3001";
        // Four entries are one more than 2001's limit of 3, and the label shows 0; 2008 has no
        // limit, so it keeps its no-limit text.
        for (int i = 0; i < 4; i++) Post("/client/stage/entry", "userid=100001&stageid=" + stage);
        OpenList();
        Assert.Equal(limit == 0 ? "无限制" : "0", Label(List + map + "/lblNums"));
    }

    [Fact]
    public void TheBossPanelsTeamPowerIsTheLibrarysTeamFight()
    {
        EnterMain();
        // The team power is read first from the library panel, then compared with the boss panel's
        // value.
        Click("UIRoot/btnGenaku");
        WaitFor("UIRoot/WagnerLibraryPanel(Clone)/TeamPetPal/PetTeamList/MemberDetail(Clone)");
        string fight = Label("UIRoot/WagnerLibraryPanel(Clone)/TeamPetPal/TeamFight");
        // This route repeats OpenList by hand, since EnterMain has already run, and waits for row
        // 2009 instead of 2010.
        Click("UIRoot/WagnerLibraryPanel(Clone)/Btn_back");
        Run(0.1f);
        Click("UIRoot/btnActivity");
        WaitFor("UIRoot/ActivityShowPanel(Clone)/Grid/ActivityShowItem5");
        Click("UIRoot/ActivityShowPanel(Clone)/Grid/ActivityShowItem5/Btn_Get");
        WaitFor(List + "2009");
        Click(List + "2009");
        // The result is not used; Shows is called only to wait until the panel's data has loaded.
        Shows(Act + "BossTiaozhanObj/FightTimes");
        Click(Act + "BossTiaozhanObj/1");
        // pet3 is awaited so the team panel and its power are filled before Zhandouli is read.
        WaitFor("UIRoot/BossTiaozhanPanel(Clone)/TeamPanel/pet3");
        // Pins the library's value for player1's team 1 at 1755, so the equality below compares
        // two real numbers.
        Assert.Equal("1755", fight);
        Assert.Equal(fight, Label("UIRoot/BossTiaozhanPanel(Clone)/Zhandouli"));
    }

    // Each world shows only its own view, the others held hidden.
    [Fact]
    public void EachWorldShowsOnlyItsOwnView()
    {
        OpenList();
        // These are all the views the stage panel holds; each pair below is a map id and the one
        // view it should show.
        string[] views = { "hallo", "nohallo", "boss", "RandomTiaozhanObj", "BossTiaozhanObj" };
        foreach (string[] world in new[] { new[] { "2001", "hallo" }, new[] { "2006", "nohallo" }, new[] { "2008", "RandomTiaozhanObj" }, new[] { "2009", "BossTiaozhanObj" } })
        {
            Click(List + world[0]);
            WaitFor(Act + world[1]);
            // Where keeps the order of views, so equality with a one-item array means the world's
            // view is shown and the other four are hidden.
            Assert.Equal(new[] { world[1] }, views.Where(v => Shown(Act + v)));
            // Returning to the list between worlds means each world opens from a fresh list.
            Click("UIRoot/btnReturn");
            WaitFor(List + "2010");
        }
    }
}
