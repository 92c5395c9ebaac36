// The pet panels beside the library: the team editor of the arena and the ladder, the pet detail panel, the star rows,
// material rows and small dialogs, the screenshot button and the model check scene.
using System.Linq;
using UnityEngine;
using Xunit;

public class PetPanelTests : GameTest
{
    const string Pve = "UIRoot/BattleFrame(Clone)/";
    const string Ladder = "UIRoot/LadderMatchPanel(Clone)/";

    /// <summary>
    /// Instantiates a prefab from the UI bundle as a child of UIRoot, so its path can be found and
    /// clicked like the game's panels.
    /// </summary>
    static GameObject Prefab(string name)
    {
        return NGUITools.AddChild(Find("UIRoot"), NetworkResources.GetInstance().UIBundle.Load(name) as GameObject);
    }

    static string[] Members(string editor)
    {
        // Names of the members in the editor's PetTeamList, in component order.
        return Find(editor + "PetTeamList").GetComponentsInChildren<UIMemberDetails>().Select(m => m.CurrentActionMember.Name).ToArray();
    }

    [Fact]
    public void TheArenaAndTheLadderShowTheirTeamInTheEditorAndRememberTheChosenOne()
    {
        EnterMain();
        // Sent straight to UIRoot, this takes the same path as tapping the arena building.
        Find("UIRoot").SendMessage("showJJC");   // the arena building's tap
        WaitFor(Pve + "lblTeamNo");
        Click(Pve + "btnChangeTeam");
        Engine.Frame(FrameTime);
        Assert.Equal(new[] { "Akane", "Mio", "Yui" }, Members(Pve + "TeamChangePanel/TeamChange/"));
        Click(Pve + "TeamChangePanel/TeamChange/Team2");
        Click(Pve + "btnClose");
        Engine.Frame(FrameTime);
        // Choosing Team2 and closing stores 1 under the UserID + "PVESElectTeamNO" key, while the
        // label reads 2.
        Assert.Equal(1, PlayerPrefs.GetInt(PlayerConfig.UserID + "PVESElectTeamNO"));
        Assert.False(Shown(Pve + "TeamChangePanel"));
        Assert.Equal("2", Label(Pve + "lblTeamNo"));
        Click(Pve + "btnChangeTeam");
        // Reopening the editor shows the stored team as selected.
        Assert.Equal("004_xiaoduiB_1", Find(Pve + "TeamChangePanel/TeamChange/Team2").GetComponent<UISprite>().spriteName);
        Click(Pve + "btnClose");
        // The first close hides the editor and the second closes the whole frame.
        Click(Pve + "btnClose");
        Engine.Frame(FrameTime);
        Assert.False(Shown(Pve));
    }

    [Fact]
    public void ALongPressOnAPetOpensItsDetailWhoseModelTurnsAndWhosePanelsSlide()
    {
        EnterMain();
        Click("UIRoot/btnGenaku");
        WaitFor("UIRoot/WagnerLibraryPanel(Clone)/pet_btn");
        Click("UIRoot/WagnerLibraryPanel(Clone)/pet_btn");
        GameObject icon = Find("UIRoot/WagnerLibraryPanel(Clone)/PetListPal/PetGrid/1");
        // A 0.5 s press is released too early, so the detail panel does not open.
        icon.SendMessage("OnPress", true);
        Run(0.5f);
        icon.SendMessage("OnPress", false);
        Run(1f);
        Assert.False(Shown("UIRoot/PetDetailPanel(Clone)"));
        // A press held for 1.1 s opens the detail panel.
        icon.SendMessage("OnPress", true);
        Run(1.1f);
        const string Detail = "UIRoot/PetDetailPanel(Clone)/";
        Transform model = Find(Detail + "PetModleTrans/YZ_ZD_052_STD(Clone)").transform;
        Assert.Equal(new Vector3(8000, 8000, 8000), model.localScale);
        // The model starts at scale 8000 facing 180 degrees.
        Assert.Equal(180, model.eulerAngles.y, 3);

        GameObject turn = Find(Detail + "PetModleTrans");
        Input.mousePosition = new Vector3(480, 320, 0);
        Input.SetMouseButton(0, true);
        turn.SendMessage("OnPress", true);
        Engine.Frame(FrameTime);
        // Moving the held pointer 100 px to the left over one frame turns the model away from 180
        // degrees.
        Input.mousePosition = new Vector3(380, 320, 0);
        Engine.Frame(FrameTime);
        Input.SetMouseButton(0, false);
        Engine.Frame(FrameTime);
        Assert.NotEqual(180, model.eulerAngles.y, 3);

        Click(Detail + "btnBreak");
        Run(0.3f);
        // After btnBreak, BreakPanel slides to -240 and MiddlePanel to -200 within 0.3 s.
        Assert.Equal(new Vector3(-240, 325, 0), Find(Detail + "BreakPanel").transform.localPosition);
        Assert.Equal(new Vector3(-200, 0, 0), Find(Detail + "MiddlePanel").transform.localPosition);
        // The first ExitEvent slides both panels back, and the second closes the detail panel, so
        // the order of clicks matters.
        Click(Detail + "ExitEvent");
        Run(0.3f);
        Assert.Equal(new Vector3(300, 325, 0), Find(Detail + "BreakPanel").transform.localPosition);
        Assert.Equal(Vector3.zero, Find(Detail + "MiddlePanel").transform.localPosition);
        Click(Detail + "ExitEvent");
        Engine.Frame(FrameTime);
        Assert.False(Shown(Detail));
    }

    [Fact]
    public void StarsAppearOneByOneAndTheMaterialRowsShowTheirItems()
    {
        EnterMain();
        UIStar stars = Prefab("StarRow").AddComponent<UIStar>();
        // Three stars are asked for, and they appear one at a time.
        stars.SetStarAnimationShow(3);
        Run(0.3f);
        Assert.Single(stars.transform.Cast<Transform>(), t => t.name == "LotteryStar(Clone)");
        Run(0.5f);
        // By 0.8 s all three are placed 50 apart around the centre: -50, 0 and 50.
        Assert.Equal(new[] { -50f, 0f, 50f }, stars.transform.Cast<Transform>().Where(t => t.name == "LotteryStar(Clone)").Select(t => t.localPosition.x));

        var evolution = Prefab("EvolutionItem").GetComponent<PetPropertyEvolutionClass>();
        evolution.ItemID = "30001";
        var refit = Prefab("RefitItem").GetComponent<PetPropertyRefitPartClass>();
        refit.ItemID = "40001";
        refit.HasRefit = true;
        var plain = Prefab("RefitItem").GetComponent<PetPropertyRefitPartClass>();
        plain.ItemID = "40002";
        var upgrade = Prefab("UpgradeItem").GetComponent<PetPropertyUpgradeClass>();
        upgrade.Pet = new PlayerStruct.Pet { AutoPetID = "9", PetID = "20001", Level = "2" };
        // The item ids and the pet are set before one frame runs, so each row's setup reads them.
        Engine.Frame(FrameTime);

        Assert.Equal("Evolution Core", evolution.Name.text);
        Assert.Equal(ChineseConfig.GeNaKuLbl[0][15], evolution.NoeHaveLbl.text);
        TipItem item = evolution.GetComponentInChildren<TipItem>();
        // The row's item icon opens no tip and sits 140 to the left.
        Assert.True(item.needntTips);
        Assert.Equal("002_daoju1", item.spIcon.spriteName);
        Assert.Equal(new Vector3(-140, 0, 0), item.transform.localPosition);
        Assert.Equal("Assault Rifle", refit.Name.text);
        Assert.Equal("002_gaizhuang1", refit.Icon.spriteName);
        Assert.Equal(string.Format(ChineseConfig.ItemPluseTips[0][0], 50), refit.Prop.text);
        // With HasRefit set, the row shows Allready and hides its select button.
        Assert.True(refit.Allready.activeSelf);
        Assert.False(refit.SelectBtn.activeSelf);
        Assert.Equal("Fire Command", plain.Prop.text);
        // Pet 20001 at level 2 gives an experience value of 200 and a prop value of 5.
        Assert.Equal(200f, upgrade.Exp_val);
        Assert.Equal("5", upgrade.Prop_val);
        UIPetIcon petIcon = upgrade.GetComponentInChildren<UIPetIcon>();
        // The icon ignores presses but carries a UIDragScrollView, so dragging on it scrolls its
        // list.
        Assert.True(petIcon.DisablePressAction);
        Assert.Equal("icon_20001", petIcon.spIcon.spriteName);
        Assert.NotNull(petIcon.GetComponent<UIDragScrollView>());

        var reset = Prefab("ResetYuanzheng").GetComponent<ResetYuanzhengControlls>();
        Engine.Frame(FrameTime);
        Assert.Equal(ChineseConfig.WarshipLbl[0][11], reset.Changelbl.text);
        // Btn_no closes the reset dialog.
        Click("UIRoot/ResetYuanzheng(Clone)/Btn_no");
        Engine.Frame(FrameTime);
        Assert.False(Shown("UIRoot/ResetYuanzheng(Clone)"));
    }

    [Fact]
    public void TheScreenshotButtonShowsForFacebookStaysOnScreenAndADoubleClickCaptures()
    {
        EnterMain();
        // The button stays hidden until a Facebook login.
        Assert.False(Shown("WindowsCauth/CauthButton"));
        Find("Music").SendMessage("sdkFacebookLoginCallback", "kirika.fb");
        RunUntil(() => Paths().Contains("/user/bindfacebook"));
        // The logout callback logs in again through the welcome screen, with the login type kept
        // as facebook.
        Find("Music").SendMessage("sdkLogoutCallback", "");   // logs in again (remembered: the welcome screen)
        WaitFor("UIRoot/UIWelcome(Clone)");
        Assert.Equal("facebook", UIClass.LoginType);
        Click("UIRoot/UIWelcome(Clone)/btnGameStart");
        WaitFor("WindowsCauth/CauthButton");

        GameObject button = Find("WindowsCauth/CauthButton");
        Input.mousePosition = new Vector3(2000, 10, 0);
        // A drag with the pointer far past the screen edge is clamped, leaving the button at (450,
        // -290).
        button.SendMessage("OnDrag", new Vector2(5, 5));
        Assert.Equal(new Vector3(450, -290, 0), button.transform.localPosition);

        Click("WindowsCauth/CauthButton");
        // After the first click, 1.2 s must pass before IsCanClick is set again.
        Run(1.2f);
        Assert.True(WindowsCauthControls.Instance.IsCanClick);
        // A double click captures the screen: the child sprite changes, a TweenRotation is added,
        // and Screenshot.png is written to persistentDataPath.
        Click("WindowsCauth/CauthButton");
        Click("WindowsCauth/CauthButton");
        Assert.Equal("002_jietu2", button.transform.GetChild(0).GetComponent<UISprite>().spriteName);
        Assert.NotNull(button.transform.GetChild(0).GetComponent<TweenRotation>());
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "Screenshot.png")));
    }

    [Fact]
    public void TheModelCheckSceneStepsThroughTheModelsAndPlaysTheirAnimations()
    {
        Application.LoadLevel("ModelCheckScene");
        WaitFor("UIRoot/parent/YZ_ZD_000");
        Animator anim() { return Find("UIRoot/parent").transform.GetChild(0).GetComponent<Animator>(); }
        Assert.NotNull(Find("UIRoot/parent/YZ_ZD_000").GetComponent<ModelCheck>());
        Click("UIRoot/panel/btnAttack");
        // btnAttack sets the state parameter to 2 and btnWin sets it to 4.
        Assert.Equal(2, anim().GetInteger("state"));
        Click("UIRoot/panel/btnWin");
        Assert.Equal(4, anim().GetInteger("state"));

        Click("UIRoot/panel/btnNext");
        Engine.Frame(FrameTime);
        // btnNext replaces the single model under parent and resets the state to 0.
        Assert.Equal(new[] { "YZ_ZD_004_GSP" }, Find("UIRoot/parent").transform.Cast<Transform>().Select(t => t.name));
        Assert.Equal(0, anim().GetInteger("state"));
        Click("UIRoot/panel/btnPrevious");
        Click("UIRoot/panel/btnPrevious");
        Engine.Frame(FrameTime);
        // Two steps back from the second model land on YZ_ZD_052_STD, with one model under parent
        // at a time.
        Assert.Equal(new[] { "YZ_ZD_052_STD" }, Find("UIRoot/parent").transform.Cast<Transform>().Select(t => t.name));
    }

    [Fact]
    public void ActivityRow502OpensTheLadderWithItsTeamAndItsEditorKeepsTheChosenTeam()
    {
        EnterMain();
        void OpenLadder()
        {
            Click("UIRoot/btnActivity");
            WaitFor("UIRoot/ActivityShowPanel(Clone)/Grid/ActivityShowItem3");
            // Activity 502 opens the ladder panel rather than BattleFrame and clears NeedOpenPvp.
            Click("UIRoot/ActivityShowPanel(Clone)/Grid/ActivityShowItem3/Btn_Get");   // activity 502
            WaitFor(Ladder + "lblTeamNo");
            Click(Ladder + "btnChangeTeam");
            Engine.Frame(FrameTime);
        }
        OpenLadder();
        Assert.False(Shown(Pve));
        Assert.False(UIClass.NeedOpenPvp);
        Assert.Equal(new[] { "Akane", "Mio", "Yui" }, Members(Ladder + "TeamChangePanel/TeamChange/"));
        Click(Ladder + "TeamChangePanel/TeamChange/Team3");
        // The first Btn_close closes the editor, and the second closes the ladder.
        Click(Ladder + "Btn_close");
        Run(0.1f);
        // Team3 is stored as 2 under user_id + "LadderTeamID", a key separate from the arena's.
        Assert.Equal(2, PlayerPrefs.GetInt(PlayerConfig.UserBasic.user_id + "LadderTeamID"));
        Click(Ladder + "Btn_close");
        Engine.Frame(FrameTime);
        Assert.False(Shown(Ladder));

        OpenLadder();
        // On reopening, the ladder reads the stored team: the label shows 3 and Team3 is selected.
        Assert.Equal("3", Label(Ladder + "lblTeamNo"));
        Assert.Equal("004_xiaoduiC_1", Find(Ladder + "TeamChangePanel/TeamChange/Team3").GetComponent<UISprite>().spriteName);
    }
}
