// What the device (its SDK stand-in) sends to the game's Music object, as `message Music METHOD ARG` does.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class DeviceMessageTests : GameTest
{
    /// <summary>
    /// RequireReceiver makes Unity report a method name that no component on Music handles, instead
    /// of dropping it silently.
    /// </summary>
    static void Message(string method, string arg = null)
    {
        Find("Music").SendMessage(method, arg, SendMessageOptions.RequireReceiver);
    }

    [Fact]
    public void SdkLoginSignsInThroughTheServerAndShowsTheWelcomeScreen()
    {
        LoadLogin();
        // The argument is split at "|". "dev42" becomes the shown user name and "guest" is sent as
        // uname to /user/sdklogin.
        Message("sdkLoginCallback", "dev42|guest");
        WaitFor("UIRoot/UIWelcome(Clone)");

        Assert.Equal("dev42", Label("UIRoot/UIWelcome(Clone)/lblusername"));
        Assert.Equal("guest", server.Received.Single(r => r.Path == "/user/sdklogin")["uname"]);
        Assert.True(UIClass.EnableBindAccount);
        Assert.True(LoginController.instance.CheckForSdkRelogin);
    }

    [Fact]
    public void CancelledSdkLoginAsksToTryAgain()
    {
        LoadLogin();
        // A cancelled login shows the two-button alert, and its cancel button carries the
        // ErrorBtnName sprite.
        Message("sdkCancelLogin", "");
        Assert.Equal(ChineseConfig.SdkInterface[0][1], Label("UIRoot/AlertTwoBtn(Clone)/lblInfo"));
        Assert.Equal(ChineseConfig.ErrorBtnName[0][8], Find("UIRoot/AlertTwoBtn(Clone)/Panel/btnCancel").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void LogoutGoesBackToLoginWithTheSessionReset()
    {
        EnterMain();
        // Logging out empties UserID, leaves ErrorCode at 2, and loads the Login scene.
        Message("sdkLogoutCallback", "");
        RunUntil(() => Application.loadedLevelName == "Login");
        Assert.Equal("", PlayerConfig.UserID);
        Assert.Equal(2, UIClass.ErrorCode);
    }

    [Fact]
    public void FacebookBindAndInvitePostTheDevicesAnswers()
    {
        EnterMain();
        Message("sdkFacebookLoginCallback", "kirika.fb");
        RunUntil(() => Paths().Contains("/user/bindfacebook"));
        Assert.Equal("kirika.fb", server.Received.Last()["uname"]);
        // The bind is sent with the selected server as sid "1".
        Assert.Equal("1", server.Received.Last()["sid"]);

        // An empty invite list posts nothing; only "ann,bob" produces a request, which Single
        // checks.
        Message("sdkInviteCallback", "");
        Message("sdkInviteCallback", "ann,bob");
        RunUntil(() => Paths().Contains("/facebook/invite"));
        Assert.Equal("ann,bob", server.Received.Last()["friends"]);
        Assert.Single(server.Received, r => r.Path == "/facebook/invite");
    }

    [Fact]
    public void ChargeConfirmationPollsAndStaysUnpaid()
    {
        EnterMain();
        string total = PlayerConfig.UserBasic.TotleRMB;
        Message("sdkChargeCallback", "stream1");
        // No poll goes out in the first 2.9 s. Ten rounds of 2 s follow, and the range of 6 to 7
        // polls allows for frame timing. The total charged never changes because the server never
        // confirms.
        Run(2.9f);
        Assert.DoesNotContain("/client/charge/chargeback", Paths());
        for (int i = 0; i < 10; i++) { Run(2f); Settle(); }
        Assert.InRange(server.Received.Count(r => r.Path == "/client/charge/chargeback"), 6, 7);
        Assert.Equal(total, PlayerConfig.UserBasic.TotleRMB);
    }

    // lets the requests of the frames just run come back
    static void Settle() { System.Threading.Thread.Sleep(100); Engine.Frame(FrameTime); }

    [Fact]
    public void PauseSavesTheOnlineTimeAndAQuickResumeDoesNotRefresh()
    {
        EnterMain();
        // TimeCount is set 30 s back, so the pause saves about 30 s of online time under UserID +
        // date + "OTA". The range up to 32 allows for seconds that pass during the test.
        UIClass.TimeCount = SystemTools.GetSystemTimestamp() - 30;
        Message("OnApplicationPause");
        string key = PlayerConfig.UserID + DateTime.Now.ToString("yyyyMMdd") + "OTA";
        Assert.InRange(PlayerPrefs.GetInt(key), 30, 32);

        // A second pause message right away acts as a quick resume and must not re-fetch the basic
        // data.
        Message("OnApplicationPause");
        Run(1f);
        Assert.DoesNotContain("/client/user/basic", Paths());
    }

    [Fact]
    public void NewbieCheckpointIsSavedOnTheServer()
    {
        LoadLogin();
        Click("UIRoot/UILogin/btnRushLogin");
        WaitFor("UIRoot/UIWelcome(Clone)");
        Click("UIRoot/UIWelcome(Clone)/btnGameStart");
        WaitFor("UIRoot/UISetSex(Clone)");

        // The checkpoint is posted as step 3 and also kept locally in FightStep.
        Message("CallNewbieStepBack", "3");
        RunUntil(() => Paths().Contains("/client/user/newbie"));
        Assert.Equal("3", server.Received.Last()["step"]);
        Assert.Equal(3, NewbieController.Instance.FightStep);
    }
}
