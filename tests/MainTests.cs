// The Main scene's jobs, as player1 (past the tutorial) sees them after logging in.
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests : GameTest
{
    const string Root = "UIRoot/";

    /// <summary>
    /// Shortcut to the Main scene's controller instance.
    /// </summary>
    MainSceneContoller Main { get { return MainSceneContoller.Instance; } }

    [Fact]
    public void MainStartShowsTheInfoBarTheTeamAndTheNews()
    {
        EnterMain();

        Assert.Equal("12", Label(Root + "lblLevel"));
        Assert.Equal("1", Label(Root + "lblVIPLv"));
        Assert.Equal("25000", Label(Root + "lblcoin"));
        // "[FFFFFF]" is an NGUI color tag between current and maximum stamina; the bar's
        // fillAmount is 45/72 = 0.625, compared to 3 decimal places.
        Assert.Equal("45[FFFFFF]/72", Label(Root + "lblstamina"));
        Assert.Equal(45f / 72, Find(Root + "spcurrentstamina").GetComponent<UISprite>().fillAmount, 3);
        Assert.Equal("002_touxiangkuang4", Find(Root + "playerFace").GetComponent<UISprite>().spriteName);
        // The team model parents are named 1, 2 and 3 in order, and the captain, 1, has the front
        // scale of 5200.
        Assert.Equal(new[] { "1", "2", "3" }, Find(Root + "teampet").transform.Cast<Transform>().Select(t => t.name));
        Assert.Equal(new Vector3(5200, 5200, 5200), Find(Root + "teampet/1").transform.localScale);
        Assert.True(MusicController.Instance.audioMgr.isPlaying);

        // News is fetched after entering; the first item shows as a label that scrolls left, so
        // its x falls within a second.
        RunUntil(() => Paths().Contains("/system/news"));
        RunUntil(() => Shown(Root + "noticeParent/Label(Clone)"));
        GameObject news = Find(Root + "noticeParent/Label(Clone)");
        Assert.Equal(SystemConfig.NewsList[0].content, news.GetComponent<UILabel>().text);
        float x = news.transform.localPosition.x;
        Run(1f);
        Assert.True(news.transform.localPosition.x < x);
        // the next news scrolls in after the time the last one takes
        for (int i = 0; i < 160 && !Shown(Root + "noticeParent/Label(Clone)[1]"); i++) Engine.Frame(1f);
        Assert.Equal(SystemConfig.NewsList[0].content, Label(Root + "noticeParent/Label(Clone)[1]"));
        // With no pending sign-in, the seven-day panel does not open by itself.
        Assert.False(Shown(Root + "SevenDaysQianDaoPanel(Clone)"));
    }

    [Fact]
    public void AnUnsignedDayOpensTheSevenDaySignInByItself()
    {
        EnterMain();
        // Setting SevenMonthQiandao and reloading Main makes the scene open the seven-day panel on
        // its own.
        PlayerConfig.SevenMonthQiandao = true;
        Application.LoadLevel("Main");
        RunUntil(() => Shown(Root + "SevenDaysQianDaoPanel(Clone)"));
    }

    [Fact]
    public void HoldingStaminaShowsTheCountdownsAndAPointIsAddedWhenDue()
    {
        EnterMain();
        // OnPress(true) shows the next-point and full countdowns; 27 points from 45 to 72 at about
        // six minutes each make 162 minutes, 02:42, within the 02:4x pattern.
        Find(Root + "Btn_showTili").SendMessage("OnPress", true);
        Assert.True(Shown(Root + "ShowTiLiSence"));
        Assert.Matches(@"^00:0[56]:\d\d$", Label(Root + "ShowTiLiSence/lblNext"));
        Assert.Matches(@"^02:4\d:\d\d$", Label(Root + "ShowTiLiSence/lblAll"));
        // Releasing the press hides the countdowns again.
        Find(Root + "Btn_showTili").SendMessage("OnPress", false);
        Assert.False(Shown(Root + "ShowTiLiSence"));

        // energy_update_time "1" makes the next point already due, so TiLiDaoJiTime adds one: 45
        // becomes 46 and AddVal records 1.
        PlayerConfig.UserBasic.energy_update_time = "1";
        Main.TiLiDaoJiTime();
        RunUntil(() => Label(Root + "lblstamina") == "46[FFFFFF]/72", 5f);
        Assert.Equal(1, UIClass.AddVal);
    }

    [Fact]
    public void ASwipeTurnsTheTeamAndAClickOpensThePetProperties()
    {
        EnterMain();
        GameObject captain = Find(Root + "teampet/1");
        // A leftward drag followed by a release turns the team by one: currnetindex becomes 1, the
        // captain shrinks to 3500 and pet 3 takes the front scale of 5200.
        captain.SendMessage("OnDrag", new Vector2(-5, 0));
        captain.SendMessage("OnPress", false);
        Run(0.3f);
        Assert.Equal(1, captain.GetComponent<MainPetMove>().currnetindex);
        Assert.Equal(new Vector3(3500, 3500, 3500), captain.transform.localScale);
        Assert.Equal(new Vector3(5200, 5200, 5200), Find(Root + "teampet/3").transform.localScale);

        // Clicking pet 2 opens its properties, "Mio"; createParent is pushed to z 1000 while the
        // panel is open and returns to zero on close.
        Click(Root + "teampet/2");
        Engine.Frame(FrameTime);
        Assert.Equal(1000, Find(Root + "createParent").transform.localPosition.z);
        Assert.Equal("Mio", Label(Root + "PetPropertyPanel(Clone)/lblName"));
        Click(Root + "PetPropertyPanel(Clone)/btnClose");
        Engine.Frame(FrameTime);
        Assert.False(Shown(Root + "PetPropertyPanel(Clone)"));
        Assert.Equal(Vector3.zero, Find(Root + "createParent").transform.localPosition);
    }

    [Theory]
    [InlineData("btnGenaku", "WagnerLibraryPanel")]
    [InlineData("btnNiuDan", "UILotteryPanel")]
    [InlineData("btnAward", "AwardPrefab")]
    [InlineData("btnShop", "Shop")]
    [InlineData("btnSetting", "Setting")]
    [InlineData("btnMail", "MailPanel")]
    [InlineData("btnQianDao", "createParent/EveryMonthPanel")]
    [InlineData("btnPlayerInfo", "PlayerInfo")]
    [InlineData("btnTopShow", "PaiHangBangPanel")]
    [InlineData("btnShouChong", "ShouChouPanel")]
    [InlineData("btnOnlineBouns", "OnlineAwardPanel")]
    public void EachMainButtonOpensItsPanelAndReturnRestoresTheMainScreen(string button, string panel)
    {
        // Each button's panel is shown after 0.3 s; Return removes it, puts the info bar back at
        // (480, -320) and shows the top and left button groups.
        EnterMain();
        Click(Root + button);
        Run(0.3f);
        Assert.True(Shown(Root + panel + "(Clone)"));

        Click(Root + "btnReturn");
        Run(0.3f);
        Assert.False(Shown(Root + panel + "(Clone)"));
        Assert.Equal(new Vector3(480, -320, 0), Find(Root + "PlayerInfoPanel").transform.localPosition);
        Assert.True(Shown(Root + "topbuttons"));
        Assert.True(Shown(Root + "leftbuttons"));
    }

    [Fact]
    public void APanelWithReturnMovesTheInfoBarAndHidesTheButtons()
    {
        EnterMain();
        // A panel with Return moves the info bar to (210, -320), places the return button at (245,
        // -43) and hides the top buttons.
        Click(Root + "btnGenaku");
        Run(0.3f);
        Assert.Equal(new Vector3(210, -320, 0), Find(Root + "PlayerInfoPanel").transform.localPosition);
        Assert.Equal(new Vector3(245, -43, 0), Find(Root + "returnBtnPanel").transform.localPosition);
        Assert.False(Shown(Root + "topbuttons"));

        // Opening the shop from there replaces the library panel; the shop shows VIP level 1 as
        // "VIP1".
        Click(Root + "btnShop");
        Run(0.3f);
        Assert.False(Shown(Root + "WagnerLibraryPanel(Clone)"));
        Assert.Equal("VIP1", Label(Root + "Shop(Clone)/lblVip"));
    }

    [Fact]
    public void TheRightMenuOpensAndCloses()
    {
        EnterMain();
        // The first click slides rightMenuList up to y 580 and turns the triangle 180 degrees; the
        // second puts the list back at zero.
        Click(Root + "btnRightTopRotate");
        Run(0.3f);
        Assert.Equal(new Vector3(0, 580, 0), Find(Root + "rightMenuList").transform.localPosition);
        Assert.Equal(180, Mathf.RoundToInt(Find(Root + "triangle").transform.localEulerAngles.z));
        Click(Root + "btnRightTopRotate");
        Run(0.3f);
        Assert.Equal(Vector3.zero, Find(Root + "rightMenuList").transform.localPosition);
    }

    // CheckRedIcon: the dots and the buttons' layout follow the player's state.
    [Fact]
    public void RedDotsAndButtonLayoutFollowThePlayersState()
    {
        EnterMain();
        PlayerStruct.PlayerInfo basic = PlayerConfig.UserBasic;
        // With 12 new mails the count reads "n", and with 3 it reads "3". With NewbieGift false,
        // btnXSLB is hidden and btnGetTili takes y 140; with FirstBlood null, btnShouChong is
        // hidden.
        basic.NewMsg = 12; basic.NewBonus = 0; basic.NewbieGift = false; basic.FirstBlood = null; basic.NewActivityBouns = true;
        PlayerConfig.SevenMonthQiandao = true; PlayerConfig.EvertMonthqiandao = false; PlayerConfig.MonthDays = 30;
        Main.CheckRedIcon();

        Assert.Equal("n", Label(Root + "MailAmount"));
        Assert.True(Shown(Root + "mailRed"));
        Assert.True(Shown(Root + "SevenqiandaoRed"));
        Assert.False(Shown(Root + "MonthqiandaoRed"));
        Assert.False(Shown(Root + "jiangliRed"));
        Assert.True(Shown(Root + "ActivityRed"));
        Assert.False(Shown(Root + "btnXSLB"));
        Assert.False(Shown(Root + "btnShouChong"));
        Assert.False(Shown(Root + "btnQianDao"));
        Assert.Equal(new Vector3(-520f, 140f, -1500f), Find(Root + "btnGetTili").transform.localPosition);
        Assert.Equal(new Vector3(-300f, 240f, 0f), Find(Root + "btnSevenSign").transform.localPosition);

        // With the gift pending, btnXSLB takes y 140, btnGetTili moves down to y -40, and
        // btnSevenSign moves from x -300 to -220.
        basic.NewMsg = 3; basic.NewbieGift = true; basic.FirstBlood = new System.Collections.Generic.List<string[]>(); PlayerConfig.MonthDays = 5;
        // Online "5" with 301 seconds elapsed since TimeCount makes the online reward claimable
        // and lights onlineRed.
        basic.Online = "5"; UIClass.TimeCount = SystemTools.GetSystemTimestamp() - 301;
        Main.CheckRedIcon();
        Assert.Equal("3", Label(Root + "MailAmount"));
        Assert.Equal(new Vector3(-520f, 140f, -1500f), Find(Root + "btnXSLB").transform.localPosition);
        Assert.Equal(new Vector3(-520f, -40f, -1500f), Find(Root + "btnGetTili").transform.localPosition);
        Assert.Equal(new Vector3(-220f, 240f, 0f), Find(Root + "btnSevenSign").transform.localPosition);
        Assert.True(Shown(Root + "onlineRed"));
        Assert.True(Main.isCanGetOnlineBouns);

        // With Online "0", the online reward button is hidden.
        basic.Online = "0";
        Main.CheckRedIcon();
        Assert.False(Shown(Root + "btnOnlineBouns"));
    }

    [Fact]
    public void MusicFollowsTheScenesAndTheSoundSwitch()
    {
        EnterMain();
        AudioSource audio = MusicController.Instance.audioMgr;
        Assert.Equal("main", audio.clip.name);

        // MusicSwitch(false) stops the music and stores AudioActive 0 in PlayerPrefs;
        // MusicSwitch(true) restarts it.
        UIClass.MusicSwitch(false);
        Assert.False(audio.isPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("AudioActive"));
        UIClass.MusicSwitch(true);
        Assert.True(audio.isPlaying);

        // PlayFight switches the clip to "stage" and PlayLogin back to "main", with the music left
        // playing.
        MusicController.Instance.PlayFight();
        Assert.Equal("stage", audio.clip.name);
        Assert.True(audio.isPlaying);
        MusicController.Instance.PlayLogin();
        Assert.Equal("main", audio.clip.name);
    }

    [Fact]
    public void UIClassHelpersReadTheSystemData()
    {
        EnterMain();
        // The ladder and VIP helpers return the tier a value falls in: 1500 points give the tier
        // with limit 1000 and 10 the tier with limit 0; 60 gives rmb_cost 50 and 5 gives 0.
        Assert.Equal("1000", UIClass.GetCurrentLadderLevel(1500).limit);
        Assert.Equal("0", UIClass.GetCurrentLadderLevel(10).limit);
        Assert.Equal("50", UIClass.GetCurrentViprLevel(60).rmb_cost);
        Assert.Equal("0", UIClass.GetCurrentViprLevel(5).rmb_cost);
        // The two model names give the heavy and the light animator.
        Assert.Equal("UIModel_heavy", UIClass.GetModelAnimatorName("YZ_ZD_004_GSP"));
        Assert.Equal("UIModel_light", UIClass.GetModelAnimatorName("YZ_ZD_000"));
        Assert.Equal(3, UIClass.convertStageStarNum(7));

        // Refit part "1" with 1000 and 200 gives 50 in the first slot, while part "2" gives all
        // zeros.
        var refit = UIClass.GetPetRefitPart("1", 1000, 200);
        Assert.Equal(new float[] { 50, 0, 0, 0 }, refit);
        Assert.Equal(new float[] { 0, 0, 0, 0 }, UIClass.GetPetRefitPart("2", 1000, 200));

        // resetAllParams empties the user id and the pet list and sets the map back to 1001.
        UIClass.resetAllParams();
        Assert.Equal("", PlayerConfig.UserID);
        Assert.Empty(PlayerConfig.UserPetList);
        Assert.Equal(1001, UIClass.CurrentMapID);
    }
}
