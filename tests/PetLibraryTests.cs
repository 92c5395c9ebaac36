// The pet library (Genaku) and its team editor as player1 opens them from the Main scene, through the server stand-in.
using System.Collections.Generic;
using System.Linq;
using Boomlagoon.JSON;
using UnityEngine;
using Xunit;

public class PetLibraryTests : GameTest
{
    const string Lib = "UIRoot/WagnerLibraryPanel(Clone)/";
    const string Grid = Lib + "TeamPetPal/PetTeamList/";
    const string Rows = Lib + "UIPetMakeUpTeam/ScrollView/RepacePetLIst/";
    const string Adjust = Lib + "UIAdjustPanel/";

    /// <summary>
    /// Waits for the first member card rather than the panel itself, so the team grid has been
    /// filled before any test reads it.
    /// </summary>
    void OpenLibrary()
    {
        EnterMain();
        Click("UIRoot/btnGenaku");
        WaitFor(Lib + "TeamPetPal/PetTeamList/MemberDetail(Clone)");
    }

    /// <summary>
    /// Returns the lblName texts of the active direct children named child, in transform order;
    /// inactive rows are skipped. For example, Names(Grid, "MemberDetail(Clone)") on team 1 gives
    /// Akane, Mio, Yui.
    /// </summary>
    List<string> Names(string parent, string child)
    {
        // The trailing slash of the path constants is trimmed so the parent object itself is
        // looked up.
        return Find(parent.TrimEnd('/')).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name == child)
            .Select(t => t.Find("lblName").GetComponent<UILabel>().text).ToList();
    }

    // A press with the pointer at the screen's centre, held, moved to the screen point, let go (as the example's drag).
    static void Drag(string path, Vector3 to, float hold = 0)
    {
        GameObject go = Find(path);
        // The press starts at the screen centre, so the drag delta below is measured from there.
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        Input.SetMouseButton(0, true);
        go.SendMessage("OnPress", true);
        // Holding for hold plus one frame lets a long-press timer run out; with hold 0 the press
        // stays short, which the reorder test uses to see a card snap back.
        Run(hold + FrameTime);
        // The delta is taken before the pointer moves, from the centre to the target, and is sent
        // as a single OnDrag step.
        Vector3 delta = to - Input.mousePosition;
        Input.mousePosition = to;
        go.SendMessage("OnDrag", new Vector2(delta.x, delta.y));
        // One frame passes before the button is let go, so the drag is handled before the release.
        Engine.Frame(FrameTime);
        Input.SetMouseButton(0, false);
        go.SendMessage("OnPress", false);
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Converts a world point at z 0 through the main camera, so drop targets follow the world
    /// positions of the UI objects.
    /// </summary>
    static Vector3 ScreenOf(float x, float y) { return Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)); }

    // The teams of the last post to /team, as the server read them: team id → [AutoPetID, order, leader].
    Dictionary<string, string[][]> PostedTeams()
    {
        // Only the most recent post to /client/bag/team is read, so a test that causes two posts
        // sees the second.
        JSONArray teams = JSONArray.Parse(server.Received.Last(r => r.Path == "/client/bag/team")["team"]);
        // Each team_id maps to its members in posted order, each member as a string array.
        return teams.ToDictionary(t => t.Obj["team_id"].Str, t => t.Obj["team"].Array.Select(m => m.Array.Select(v => v.Str).ToArray()).ToArray());
    }

    [Fact]
    public void TheTabsSwitchPagesAndBackRebuildsTheTeamOnMain()
    {
        OpenLibrary();
        // The library opens on the team page, with the pet list hidden.
        Assert.False(Shown(Lib + "PetListPal"));
        Click(Lib + "pet_btn");
        Assert.Equal("004_wenzi24", Find(Lib + "titleName/child0").GetComponent<UISprite>().spriteName);
        Assert.Equal("004_anniu1", Find(Lib + "pet_bg").GetComponent<UISprite>().spriteName);
        Assert.False(Shown(Lib + "TeamPetPal"));
        // The pet tab swaps the title and tab sprites, hides the team page and shows the pet
        // count.
        Assert.Equal("10", Label(Lib + "PetListPal/PetNum"));
        Click(Lib + "depot_btn");
        Assert.Equal("004_wenzi27", Find(Lib + "titleName/child0").GetComponent<UISprite>().spriteName);
        Assert.Equal("x5", Label(Lib + "StroeHousePal/ItemGrid/30001/lblAmount"));
        Click(Lib + "icon_btn");
        Assert.Equal("x1", Label(Lib + "PetIconPal/IconGrid/10002/lblAmount"));
        Click(Lib + "team_btn");
        Assert.True(Shown(Lib + "TeamPetPal"));

        // Team 1 is replaced in memory with a single member before Back, so the rebuilt team on
        // Main can only come from this list.
        PlayerConfig.UserPetTeamList["1"] = new List<PlayerStruct.PetTeam> { new PlayerStruct.PetTeam { AutoPetID = "4", TeamOrder = "1", Leader = "1" } };
        Click(Lib + "Btn_back");
        Run(0.1f);
        Assert.False(Shown(Lib));
        // The team on Main names its children by AutoPetID.
        Assert.Equal(new[] { "4" }, Find("UIRoot/teampet").transform.Cast<Transform>().Select(t => t.name));

        // activity 202 asks for the bag: the library opens on the pet list
        Click("UIRoot/btnActivity");
        WaitFor("UIRoot/ActivityShowPanel(Clone)/Grid/ActivityShowItem4");
        Click("UIRoot/ActivityShowPanel(Clone)/Grid/ActivityShowItem4/Btn_Get");
        Run(0.3f);
        Assert.True(Shown(Lib + "PetListPal"));
        // The bag request flag is cleared once the library has opened on the pet list.
        Assert.False(UIClass.NeedOpenBag);
    }

    [Fact]
    public void TheTeamGridShowsTotalsAndLeaderSkillAndSwitchesTeams()
    {
        OpenLibrary();
        Assert.Equal(new[] { "Akane", "Mio", "Yui" }, Names(Grid, "MemberDetail(Clone)"));
        Assert.True(Shown(Grid + "EmptyMember(Clone)"));
        Assert.Equal(3, Find(Grid + "MemberDetail(Clone)/StarLevel").transform.Cast<Transform>().Count(t => t.name == "Star(Clone)"));
        // TeamFight and PlayerLadder sum over the three members; 18/22 is the leadership used
        // against the limit.
        Assert.Equal("1755", Label(Lib + "TeamPetPal/TeamFight"));
        Assert.Equal("18/22", Label(Lib + "TeamPetPal/PlayerLadder"));
        Assert.Equal("Fire Command", Label(Lib + "LeaderSkillName"));

        Click(Lib + "Btn_showSkill");
        Assert.True(Shown(Lib + "LeaderSkillShow"));
        Click(Lib + "LeaderSkillShow");
        Assert.False(Shown(Lib + "LeaderSkillShow"));
        Click(Lib + "Btn_ShowLeader");
        Assert.True(Shown(Lib + "LeaderShow"));

        // Team 2 is empty: its grid has only empty slots, four children, and the used leadership
        // drops to 0.
        Click(Lib + "TeamPetPal/Team2");
        Engine.Frame(FrameTime);
        Assert.Empty(Names(Grid, "MemberDetail(Clone)"));
        Assert.Equal(4, Find(Grid.TrimEnd('/')).transform.Cast<Transform>().Count());
        Assert.Equal("0/22", Label(Lib + "TeamPetPal/PlayerLadder"));
        // The chosen tab takes the _1 sprite and the others take _2.
        Assert.Equal("004_xiaoduiB_1", Find(Lib + "TeamPetPal/Team2").GetComponent<UISprite>().spriteName);
        Assert.Equal("004_xiaoduiA_2", Find(Lib + "TeamPetPal/Team1").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void TheReplaceListPutsInReplacesWithinLeadershipAndTakesOut()
    {
        OpenLibrary();
        Click(Grid + "EmptyMember(Clone)");
        // The wait lets the replace list slide in before its rows are read.
        Run(0.6f);
        // the pets not in the team, the material-only ones left out, strongest first
        Assert.Equal(new[] { "Rin", "Sora", "Hana", "Kaede", "Nao" }, Names(Rows, "MemberLongDetail(Clone)"));

        // Sora costs 9, and 18 + 9 = 27 exceeds 22, so the tip is shown and the team is unchanged.
        Click(Rows + "MemberLongDetail(Clone)[1]");   // Sora: 18 + 9 > 22
        Assert.Equal(ChineseConfig.WagnerTipsVar[0][13], TakeAlert());
        // Hana costs 4, and 18 + 4 = 22 reaches the limit exactly and is accepted, so the limit is
        // inclusive.
        Click(Rows + "MemberLongDetail(Clone)[2]");   // Hana: 18 + 4
        Run(0.6f);
        Assert.False(Shown(Lib + "UIpetmakeZZ"));
        Assert.Equal(new[] { "Akane", "Mio", "Yui", "Hana" }, Names(Grid, "MemberDetail(Clone)"));
        Assert.Equal("22/22", Label(Lib + "TeamPetPal/PlayerLadder"));
        // The save button appears once the team differs from the saved one.
        Assert.True(Shown(Lib + "SaveTeamChange"));

        // the leader's own card cannot be taken out; another member can
        Click(Grid + "MemberDetail(Clone)");
        // Taking out the leader's card is refused: the overlay is shown instead, and clicking it
        // dismisses it.
        Click(Lib + "UIPetMakeUpTeam/MemberLongDetail(Clone)");
        Assert.True(Shown(Lib + "UIpetmakeZZ"));
        Click(Lib + "UIpetmakeZZ");
        Run(0.6f);
        Click(Grid + "MemberDetail(Clone)[1]");
        Engine.Frame(FrameTime);
        Assert.Equal("Mio", Label(Lib + "UIPetMakeUpTeam/MemberLongDetail(Clone)/lblName"));
        Click(Lib + "UIPetMakeUpTeam/MemberLongDetail(Clone)");
        Run(0.6f);
        Assert.Equal(new[] { "Akane", "Yui", "Hana" }, Names(Grid, "MemberDetail(Clone)"));
        // Taking out Mio drops the used leadership from 22 to 17, so Mio costs 5.
        Assert.Equal("17/22", Label(Lib + "TeamPetPal/PlayerLadder"));
    }

    [Fact]
    public void ScrollingTheReplaceListForwardAndBackKeepsEveryRow()
    {
        OpenLibrary();
        Click(Grid + "MemberDetail(Clone)[1]");
        Run(0.6f);
        // Only four rows are active for five pets, so the rows are reused as the list scrolls.
        Assert.Equal(new[] { "Rin", "Sora", "Hana", "Kaede" }, Names(Rows, "MemberLongDetail(Clone)"));
        // Two drags upward scroll forward until Nao comes into view.
        for (int i = 0; i < 2; i++) { Drag(Rows + "MemberLongDetail(Clone)", new Vector3(480, 420, 0)); Run(0.3f); }
        Assert.Equal(new[] { "Hana", "Kaede", "Nao" }, Names(Rows, "MemberLongDetail(Clone)"));
        for (int i = 0; i < 2; i++) { Drag(Rows + "MemberLongDetail(Clone)", new Vector3(480, 220, 0)); Run(0.3f); }
        // Names reads rows in transform order, so the rows brought back (Rin, Sora) come after the
        // ones that stayed in place.
        Assert.Equal(new[] { "Hana", "Kaede", "Rin", "Sora" }, Names(Rows, "MemberLongDetail(Clone)"));
    }

    [Fact]
    public void ALongPressDragReordersAndSavingPostsTheTeamsAndReloadsThem()
    {
        OpenLibrary();
        // a short press snaps back
        Drag(Grid + "MemberDetail(Clone)", ScreenOf(0.5f, 0.25f));
        Assert.False(Shown(Lib + "SaveTeamChange"));

        // A 1.5 s hold starts the reorder, and dropping at world (0.5, 0.25) puts Akane after Mio.
        Drag(Grid + "MemberDetail(Clone)", ScreenOf(0.5f, 0.25f), 1.5f);
        Run(0.1f);
        Assert.Equal(new[] { "Mio", "Akane", "Yui" }, Names(Grid, "MemberDetail(Clone)"));
        // The first card is the leader, so the leader skill follows Mio.
        Assert.Equal("Sharp Eyes", Label(Lib + "LeaderSkillName"));

        Click(Lib + "SaveTeamChange");
        // Waits until the reloaded team 1 has AutoPetID 2 first.
        RunUntil(() => ((List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList["1"])[0].AutoPetID == "2");
        // Each row is AutoPetID, order, leader: Mio (2) is now order 1 and leader, and Akane (1)
        // is order 2.
        Assert.Equal(new[] { new[] { "2", "1", "1" }, new[] { "1", "2", "0" }, new[] { "3", "3", "0" } }, PostedTeams()["1"]);
        Assert.False(Shown(Lib + "SaveTeamChange"));
        Assert.Equal("1", ((List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList["1"])[0].Leader);
    }

    // Seats 5-7 open one by one from 7 as they are unlocked; a drop on a locked seat goes back.
    [Theory]
    [InlineData(0, 5, 4)]
    [InlineData(1, 6, 7)]
    [InlineData(2, 5, 6)]
    [InlineData(3, 0, 5)]
    public void TheFormationSwapsSeatsRefusesLockedOnesAndSavesOnConfirm(int unlocked, int locked, int free)
    {
        OpenLibrary();
        // Set after the library opens but before the formation panel is built, so the panel reads
        // it when it opens.
        PlayerConfig.UserBasic.Unlock_times = unlocked;
        Click(Lib + "TeamPetPal/Btn_ZhanWei");
        WaitFor(Adjust + "Seat3/AdjustMember");
        // Turns a seat's world position into the screen point used as a drop target.
        Vector3 seat(int n) { Vector3 p = Find(Adjust + "Seat" + n).transform.position; return ScreenOf(p.x, p.y); }

        Drag(Adjust + "Seat2/AdjustMember", seat(1));   // onto Seat1: the two change places
        // With three unlocks every seat from 5 to 7 is open, so that case passes locked 0 and
        // skips the refused drop.
        if (locked > 0) Drag(Adjust + "Seat3/AdjustMember", seat(locked));
        Assert.True(Shown(Adjust + "Seat3/AdjustMember"));
        Drag(Adjust + "Seat3/AdjustMember", seat(free));
        Assert.True(Shown(Adjust + "Seat" + free + "/AdjustMember"));
        Assert.False(Shown(Adjust + "Seat3/AdjustMember"));
        // After the swap, pets 1 and 2 hold orders 2 and 1, and the third has moved to the free
        // seat.
        Assert.Equal(new[] { 2, 1, free }, Find(Adjust + "AdjustPetsList").GetComponentsInChildren<UIMemberDetails>().Select(m => m.CurrentOrder));

        Click(Adjust + "adjust_btn");
        // Waits until two posts to /client/bag/team have been received; PostedTeams reads the
        // later one.
        RunUntil(() => server.Received.Count(r => r.Path == "/client/bag/team") == 2);
        // Pet 1 keeps the leader flag although its order is now 2.
        Assert.Equal(new[] { new[] { "1", "2", "1" }, new[] { "2", "1", "0" }, new[] { "3", free.ToString(), "0" } }, PostedTeams()["1"]);
        Assert.False(Shown(Adjust));
    }

    [Fact]
    public void UnlockingTheNextSeatSpendsDiamondsOtherSeatsAreRefused()
    {
        OpenLibrary();
        Click(Lib + "TeamPetPal/Btn_ZhanWei");
        WaitFor(Adjust + "Seat7/0");
        // Seat 6 is not the next seat to unlock, so only a tip is shown.
        Click(Adjust + "Seat6/1");
        Assert.Equal(ChineseConfig.BuyPos[0][0], TakeAlert());
        Click(Adjust + "Seat7/0");
        // The first unlock is offered at 50 diamonds.
        Assert.Equal(string.Format(ChineseConfig.BuyPos[0][1], 50), Label("UIRoot/AlertTwoBtn(Clone)/lblInfo"));
        Click("UIRoot/AlertTwoBtn(Clone)/Panel/btnOK");
        RunUntil(() => PlayerConfig.UserBasic.Unlock_times == 1);
        Run(0.1f);
        // After paying 50 the player has 70 diamonds left.
        Assert.Equal("70", PlayerConfig.UserBasic.user_diamond);
        Assert.False(Shown(Adjust + "Seat7/0"));
        // Seat 6 now shows the 004_jinzhi sprite as the next seat.
        Assert.Equal("004_jinzhi", Find(Adjust + "Seat6/1").GetComponent<UISprite>().spriteName);

        // The next unlock costs 100, more than the 70 held, so confirming leads to a second alert
        // whose OK opens the shop.
        Click(Adjust + "Seat6/1");   // 100 > 70: the shop is offered
        Click("UIRoot/AlertTwoBtn(Clone)/Panel/btnOK");
        Engine.Frame(FrameTime);
        Assert.Equal(ChineseConfig.AlertTwoBtn[0][2], Label("UIRoot/AlertTwoBtn(Clone)/lblInfo"));
        Click("UIRoot/AlertTwoBtn(Clone)/Panel/btnOK");
        Run(0.3f);
        Assert.True(Shown("UIRoot/Shop(Clone)"));
        // Only the first, paid unlock reached the server; the refused one sent no request.
        Assert.Equal(1, server.Received.Count(r => r.Path == "/client/shop/unlock"));
    }

    // A member put into an empty slot gets a random free order: 1-4 and 8, then 7, 6, 5 as seats are unlocked.
    [Theory]
    [InlineData(0, new[] { 1, 2, 3, 4, 8 })]
    [InlineData(2, new[] { 1, 2, 3, 4, 6, 7, 8 })]
    public void ANewMemberTakesAFreeOrderOfTheUnlockedSeats(int unlocked, int[] allowed)
    {
        OpenLibrary();
        PlayerConfig.UserBasic.Unlock_times = unlocked;
        var orders = new HashSet<int>();
        // The order is random, so 30 rounds are run to see every free value; with no unlocks the
        // free orders are 4 and 8.
        for (int n = 0; n < 30; n++)
        {
            Click(Grid + "EmptyMember(Clone)");
            Click(Rows + "MemberLongDetail(Clone)[2]");
            Run(0.6f);
            // The fourth card of team 1 is the member just added.
            var team = (List<UIMemberDetails>)UIPetTeamControlls.Instance.PetTeamAutoIds["1"];
            int order = int.Parse(team[3].CurrentActionMember.TeamOrder);
            Assert.DoesNotContain(order, team.Take(3).Select(m => int.Parse(m.CurrentActionMember.TeamOrder)));
            Assert.Equal(order, team[3].CurrentOrder);
            orders.Add(order);
            // Taking the member out again starts each round from the same three members.
            Click(Grid + "MemberDetail(Clone)[3]");
            Click(Lib + "UIPetMakeUpTeam/MemberLongDetail(Clone)");
            Run(0.6f);
        }
        Assert.Subset(new HashSet<int>(allowed), orders);
        // Every free order must show up: with no unlocks, 5 allowed minus 3 taken leaves 2.
        Assert.Equal(allowed.Length - 3, orders.Count);
    }

    [Fact]
    public void TheIconPageClosesBackToTheTabThatWasOpen()
    {
        OpenLibrary();
        Click(Lib + "pet_btn");
        Click(Lib + "icon_btn");
        Engine.Frame(FrameTime);
        Assert.Equal("x1", Label(Lib + "PetIconPal/IconGrid/10002/lblAmount"));
        // An icon the player never got shows an empty amount.
        Assert.Equal("", Label(Lib + "PetIconPal/IconGrid/10003/lblAmount"));   // never got
        Click(Lib + "PetIconPal/Btn_close");
        Assert.False(Shown(Lib + "PetIconPal"));
        // Closing the icon page returns to the pet list, the tab open before it.
        Assert.True(Shown(Lib + "PetListPal"));
        Assert.False(Shown(Lib + "TeamPetPal"));
    }

    // Each member card marks its seat; each model of the formation shows its pet's moves (010_jt2 where the speed move
    // has it too: Akane 85/5, Mio 85/1, Yui 255/0) and its place in the team.
    [Fact]
    public void TheCardsMarkTheirSeatsAndTheFormationsModelsShowTheirMoves()
    {
        OpenLibrary();
        // Lists the active children as name=sprite for each UISprite they hold; a child with no
        // sprite gives only its name, as Station1 does.
        string shown(string path) { return string.Join(" ", Find(path).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf)
            .Select(t => t.name + string.Concat(t.GetComponents<UISprite>().Select(sp => "=" + sp.spriteName)))); }
        // Each card's StationsController shows only the station of its own place.
        Assert.Equal(new[] { "Station1", "Station2", "Station3" }, new[] { "", "[1]", "[2]" }.Select(i => shown(Grid + "MemberDetail(Clone)" + i + "/StationsController")));

        Click(Lib + "TeamPetPal/Btn_ZhanWei");
        WaitFor(Adjust + "Seat3/AdjustMember");
        const string Model = "/AdjustMember/AdjustModleUI(Clone)";
        Assert.Equal("arrow1=010_jt2 arrow3=010_jt2 arrow5=010_jt1 arrow7=010_jt1 order=004_biaoji1", shown(Adjust + "Seat1" + Model));
        Assert.Equal("arrow1=010_jt2 arrow3=010_jt1 arrow5=010_jt1 arrow7=010_jt1 order=004_biaoji2", shown(Adjust + "Seat2" + Model));
        // The third model has all eight arrows as 010_jt1, and its order mark is biaoji3.
        Assert.Equal(string.Join(" ", Enumerable.Range(1, 8).Select(i => "arrow" + i + "=010_jt1")) + " order=004_biaoji3", shown(Adjust + "Seat3" + Model));
    }
}
