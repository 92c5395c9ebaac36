// The Login scene's jobs, run as a player would through the scene the example builds and the server stand-in.
using System.Linq;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    /// <summary>
    /// Alerts are compared by their index in the Login text table.
    /// </summary>
    static string Login(int i) { return ChineseConfig.Login[0][i]; }

    [Fact]
    public void StartPlaysMusicShowsTextsAndFillsTheSavedAccount()
    {
        // Saved credentials only fill in the fields; without the remember flag nothing is sent.
        PlayerPrefs.SetString("UserName", "player1");
        PlayerPrefs.SetString("UserPassWord", "123456");
        LoadLogin();

        Assert.True(MusicController.Instance.audioMgr.isPlaying);
        Assert.Equal(ChineseConfig.LoginLbl[0][0], Label("UIRoot/UILogin/CHange"));
        Assert.Equal(ChineseConfig.LoginLbl[0][2], Label("UIRoot/UILogin/Zhanhao"));
        Assert.Equal("player1", Find("UIRoot/UILogin/txtUserName").GetComponent<UIInput>().value);
        Assert.Equal("123456", Find("UIRoot/UILogin/txtPassword").GetComponent<UIInput>().value);
        Assert.Empty(server.Received);
    }

    [Fact]
    public void RememberedLoginSignsInByItself()
    {
        PlayerPrefs.SetString("UserName", "player1");
        PlayerPrefs.SetString("UserPassWord", "123456");
        // RememberLoginState 1 makes the scene sign in by itself. The login panel is hidden and
        // the player's last server, Aurora, is shown.
        PlayerPrefs.SetInt("RememberLoginState", 1);
        LoadLogin();

        WaitFor("UIRoot/UIWelcome(Clone)");
        Assert.False(Shown("UIRoot/UILogin"));
        Assert.Equal("player1", Label("UIRoot/UIWelcome(Clone)/lblusername"));
        Assert.Equal("Aurora", Label("UIRoot/UIWelcome(Clone)/serverName"));
    }

    [Fact]
    public void AccountLoginChecksItsFieldsThenShowsTheWelcomeScreen()
    {
        LoadLogin();
        // An empty name gives Login(1) and a name with no password gives Login(2). Neither check
        // sends a request.
        Click("UIRoot/UILogin/btnLogin");
        Assert.Equal(Login(1), TakeAlert());
        Type("UIRoot/UILogin/txtUserName", "player1");
        Click("UIRoot/UILogin/btnLogin");
        Assert.Equal(Login(2), TakeAlert());
        Assert.Empty(server.Received);

        // With saving unticked, the remember flag becomes 0 and the stored password is cleared
        // after login. The client user API is built from the server's URL.
        Find("UIRoot/UILogin/isSaveLoginInfo").GetComponent<UIToggle>().value = false;
        LogIn("player1", "123456");

        Assert.Equal("player1", Label("UIRoot/UIWelcome(Clone)/lblusername"));
        Assert.Equal("1", Label("UIRoot/UIWelcome(Clone)/serverNo"));
        Assert.Equal("123456", server.Received.Single(r => r.Path == "/user/login")["pwd"]);
        Assert.Equal(0, PlayerPrefs.GetInt("RememberLoginState", -1));
        Assert.Equal("", PlayerPrefs.GetString("UserPassWord"));
        Assert.Equal(server.Url + "/client/user", BasicConfig.ClientUserApi);
    }

    [Fact]
    public void WrongPasswordIsRefused()
    {
        LoadLogin();
        Type("UIRoot/UILogin/txtUserName", "player1");
        Type("UIRoot/UILogin/txtPassword", "654321");
        Click("UIRoot/UILogin/btnLogin");
        // A refused password leaves the welcome screen closed and stores no UserID. The second try
        // waits a second after the first.
        RunUntil(() => server.Received.Count == 1);
        Run(0.5f);
        Assert.False(Shown("UIRoot/UIWelcome(Clone)"));
        Assert.False(PlayerPrefs.HasKey("UserID"));

        // a separator in the password goes to the server as part of it
        Run(1f);
        // The "&" must be encoded in the form body, or the server would read the password as
        // "123456".
        Type("UIRoot/UILogin/txtPassword", "123456&x");
        Click("UIRoot/UILogin/btnLogin");
        RunUntil(() => server.Received.Count == 2);
        Run(0.5f);
        Assert.False(Shown("UIRoot/UIWelcome(Clone)"));
        Assert.Equal("123456&x", server.Received.Last()["pwd"]);
    }

    [Theory]
    [InlineData("", "123456", "", 1)]
    [InlineData("abcd", "", "", 2)]
    [InlineData("abc", "123456", "123456", 5)]
    [InlineData("abc_d", "123456", "123456", 5)]
    [InlineData("abcd", "12345", "12345", 6)]
    [InlineData("abcd", "1234567890123", "1234567890123", 6)]
    [InlineData("abcd", "123456", "123457", 12)]
    public void RegisterRefusesEachBadField(string name, string password, string confirm, int alert)
    {
        // Rows: an empty name gives 1 and an empty password gives 2. "abc" and "abc_d" give 5.
        // Passwords of 5 and 13 characters give 6, while 6 characters pass. A confirmation that
        // differs gives 12. The confirmation is typed into the txtUserMobile field.
        LoadLogin();
        Click("UIRoot/UILogin/btnRegister");
        Type("UIRoot/UIRegister(Clone)/txtUserName", name);
        Type("UIRoot/UIRegister(Clone)/txtUserPassWord", password);
        Type("UIRoot/UIRegister(Clone)/txtUserMobile", confirm);
        Click("UIRoot/UIRegister(Clone)/btnRegister");
        Assert.Equal(Login(alert), TakeAlert());
        Assert.Empty(server.Received);
    }

    [Fact]
    public void RegisterShowsTheWelcomeScreenAndCancelGoesBack()
    {
        LoadLogin();
        Click("UIRoot/UILogin/btnRegister");
        // Register hides the login panel and Cancel brings it back. A successful registration puts
        // the new account on Eridanus and saves its name.
        Assert.False(Shown("UIRoot/UILogin"));
        Click("UIRoot/UIRegister(Clone)/btnCancel");
        Engine.Frame(FrameTime);
        Assert.True(Shown("UIRoot/UILogin"));

        Click("UIRoot/UILogin/btnRegister");
        Type("UIRoot/UIRegister(Clone)/txtUserName", "maiden7");
        Type("UIRoot/UIRegister(Clone)/txtUserPassWord", "secret&7");
        Type("UIRoot/UIRegister(Clone)/txtUserMobile", "secret&7");
        Click("UIRoot/UIRegister(Clone)/btnRegister");
        WaitFor("UIRoot/UIWelcome(Clone)");
        Assert.Equal("secret&7", server.Received.Single(r => r.Path == "/user/register")["pwd"]);

        Assert.Equal("maiden7", Label("UIRoot/UIWelcome(Clone)/lblusername"));
        Assert.Equal("Eridanus", Label("UIRoot/UIWelcome(Clone)/serverName"));
        Assert.False(Shown("UIRoot/UIRegister(Clone)"));
        Assert.Equal("maiden7", PlayerPrefs.GetString("UserName"));
    }

    [Fact]
    public void ATakenNameIsRefused()
    {
        LoadLogin();
        Click("UIRoot/UILogin/btnRegister");
        Type("UIRoot/UIRegister(Clone)/txtUserName", "player1");
        Type("UIRoot/UIRegister(Clone)/txtUserPassWord", "secret7");
        Type("UIRoot/UIRegister(Clone)/txtUserMobile", "secret7");
        Click("UIRoot/UIRegister(Clone)/btnRegister");
        // The server refuses the name, so the register panel stays open and no welcome appears.
        RunUntil(() => server.Received.Count == 1);
        Run(0.5f);
        Assert.True(Shown("UIRoot/UIRegister(Clone)"));
        Assert.False(Shown("UIRoot/UIWelcome(Clone)"));
    }

    [Fact]
    public void GuestLoginRegistersAndRemembersTheGuest()
    {
        LoadLogin();
        // The guest login sends an empty uname. The server's "guest…" name is saved and
        // remembered, so the next start signs in by itself.
        Click("UIRoot/UILogin/btnRushLogin");
        WaitFor("UIRoot/UIWelcome(Clone)");

        string guest = Label("UIRoot/UIWelcome(Clone)/lblusername");
        Assert.StartsWith("guest", guest);
        Assert.Equal(guest, PlayerPrefs.GetString("UserName"));
        Assert.Equal(1, PlayerPrefs.GetInt("RememberLoginState"));
        Assert.Equal("", server.Received.Single()["uname"]);
    }

    [Fact]
    public void ForgotAndResetPasswordScreensMoveAndGetCodeCountsDown()
    {
        LoadLogin();
        Click("UIRoot/UILogin/forgotPassword");
        Engine.Frame(FrameTime);
        Assert.False(Shown("UIRoot/UILogin"));
        Assert.False(Shown("UIRoot/UIForgotPassword(Clone)/lblTime"));

        // The label is read 3.05 s after the second tap and 4.55 s after the first, and it shows
        // 57 s left.
        Click("UIRoot/UIForgotPassword(Clone)/btnGetCode");
        Run(1.5f);
        Click("UIRoot/UIForgotPassword(Clone)/btnGetCode");
        Run(3.05f);
        Assert.Equal(Login(8) + "57s)", Label("UIRoot/UIForgotPassword(Clone)/lblTime"));

        // The reset screen's Cancel goes back to the forgot screen, and Reset goes back to login.
        // None of these screens sends a request.
        Click("UIRoot/UIForgotPassword(Clone)/btnOK");
        Engine.Frame(FrameTime);
        Assert.False(Shown("UIRoot/UIForgotPassword(Clone)"));
        Click("UIRoot/UIResetPassWord(Clone)/btnCancel");
        Engine.Frame(FrameTime);
        Assert.True(Shown("UIRoot/UIForgotPassword(Clone)"));
        Click("UIRoot/UIForgotPassword(Clone)/btnOK");
        Click("UIRoot/UIResetPassWord(Clone)/btnResetPWD");
        Engine.Frame(FrameTime);
        Assert.True(Shown("UIRoot/UILogin"));
        Assert.False(Shown("UIRoot/UIForgotPassword(Clone)"));

        Click("UIRoot/UILogin/forgotPassword");
        Click("UIRoot/UIForgotPassword(Clone)/btnCancel");
        Engine.Frame(FrameTime);
        Assert.True(Shown("UIRoot/UILogin"));
        Assert.Empty(server.Received);
    }

    [Fact]
    public void WelcomeScreenChangesAccountAndServer()
    {
        LoadLogin();
        LogIn("player1", "123456");
        Click("UIRoot/UIWelcome(Clone)/btnChangeServer");
        Engine.Frame(FrameTime);

        string list = "UIRoot/UIChangeSelectServer(Clone)/listPanel/serverListPrefab(Clone)";
        Assert.Equal(ChineseConfig.ServerState[0][1], Label(list + "[1]/lvlServerState"));
        // Row [3] is Draco. Picking row [4] selects Eridanus with ServerID "5", so a row's
        // position and a server's id are not the same number.
        Assert.Equal("Draco", Label(list + "[3]/lblServerName"));
        Assert.Equal("Aurora", Label("UIRoot/UIChangeSelectServer(Clone)/lastSelectedServer/lblServerName"));
        Click(list + "[4]");
        Engine.Frame(FrameTime);
        Assert.Equal("Eridanus", Label("UIRoot/UIWelcome(Clone)/serverName"));
        Assert.Equal("5", PlayerConfig.ServerID);

        Click("UIRoot/UIWelcome(Clone)/btnChangeUser");
        Engine.Frame(FrameTime);
        Assert.True(Shown("UIRoot/UILogin"));
        Assert.False(Shown("UIRoot/UIWelcome(Clone)"));
    }

    [Theory]
    [InlineData(1, 6)]
    [InlineData(2, 7)]
    [InlineData(3, 8)]
    public void StartGameRefusesAServerThatIsFullNotOpenOrClosed(int server, int alert)
    {
        // Rows 1, 2 and 3 give ServerState alerts 6, 7 and 8. startStep stays at 0, so loading
        // never begins.
        LoadLogin();
        LogIn("player1", "123456");
        Click("UIRoot/UIWelcome(Clone)/btnChangeServer");
        Click("UIRoot/UIChangeSelectServer(Clone)/listPanel/serverListPrefab(Clone)[" + server + "]");
        Click("UIRoot/UIWelcome(Clone)/btnGameStart");

        Assert.Equal(ChineseConfig.ServerState[0][alert], TakeAlert());
        Assert.True(Shown("UIRoot/UIWelcome(Clone)"));
        Assert.Equal(0, InitSystemData.startStep);
    }

    [Fact]
    public void StartGameDownloadsTheDataLoadsThePlayerAndEntersMain()
    {
        LoadLogin();
        LogIn("player1", "123456");
        Click("UIRoot/UIWelcome(Clone)/btnGameStart");
        // A negative startStep marks the end of loading, with the tip at 100.00%. The request
        // order is asserted exactly, and /system/config is fetched twice: first its count, then
        // its list.
        RunUntil(() => InitSystemData.startStep < 0);
        Assert.Equal(string.Format(ChineseConfig.LoadingStr[0][1], "100.00%"), Label("UIRoot/TipsLabel"));
        Assert.NotNull(NetworkResources.GetInstance().UIBundle);
        Assert.Contains("/res2/UI.assetbundle", Paths());

        RunUntil(() => Application.loadedLevelName == "Main");
        Assert.Equal(new[] { "/user/login", "/system/config", "/system/config", "/client/user/serversel", "/client/user/pet", "/client/user/item",
            "/client/user/petrefit", "/client/user/stage", "/client/user/tujian", "/client/activity/signinfo", "/client/user/mail" },
            Paths().Where(p => !p.StartsWith("/res")));
        Assert.Equal("1", server.Received.Single(r => r.Path == "/client/user/serversel")["sid"]);
        Assert.Equal(10, PlayerConfig.UserPetList.Count);
        Assert.Equal("Kirika", PlayerConfig.UserBasic.nickname);
        Assert.True(SystemConfig.PetTable.Count > 0);
    }

    [Fact]
    public void NewPlayerCreatesARoleChoosesACaptainAndEntersTheFirstFight()
    {
        LoadLogin();
        Click("UIRoot/UILogin/btnRushLogin");
        WaitFor("UIRoot/UIWelcome(Clone)");
        Click("UIRoot/UIWelcome(Clone)/btnGameStart");
        WaitFor("UIRoot/UISetSex(Clone)");
        Assert.False(Shown("UIRoot/UILogin"));

        // Submitting without a sex gives Login(9). Choosing man stores sex "1". The random name
        // arrives after a request, hence the wait.
        Click("UIRoot/UISetSex(Clone)/btnSumbit");
        Assert.Equal(Login(9), TakeAlert());
        Click("UIRoot/UISetSex(Clone)/man");
        Click("UIRoot/UISetSex(Clone)/btnRandomName");
        RunUntil(() => Find("UIRoot/UISetSex(Clone)/inputNickName").GetComponent<UIInput>().value != "");
        string nickname = Find("UIRoot/UISetSex(Clone)/inputNickName").GetComponent<UIInput>().value;
        Click("UIRoot/UISetSex(Clone)/btnSumbit");
        WaitFor("UIRoot/UISelectGirl(Clone)/0");
        Assert.Equal(nickname, server.Received.Last(r => r.Path == "/client/user/nickname")["nname"]);
        Assert.Equal("1", PlayerConfig.UserBasic.sex);

        // The select button stays hidden until a captain is tapped. Captain 0 is sent as select
        // "1", and the first fight uses NewbieStageList[2] without fetching mail.
        Assert.False(Shown("UIRoot/UISelectGirl(Clone)/btnSelect"));
        Click("UIRoot/UISelectGirl(Clone)/0");
        Run(3f);
        Assert.Equal("004_dengji_3", Find("UIRoot/UISelectGirl(Clone)/spPinzhi").GetComponent<UISprite>().spriteName);
        Click("UIRoot/UISelectGirl(Clone)/btnSelect");
        RunUntil(() => Application.loadedLevelName == "Fight", 20f);

        Assert.Equal("1", server.Received.Single(r => r.Path == "/client/user/choose")["select"]);
        Assert.Equal(UIClass.NewbieStageList[2].ToString(), server.Received.Single(r => r.Path == "/client/stage/entry")["stageid"]);
        Assert.DoesNotContain("/client/user/mail", Paths());
    }

    // The chain after /pet: a player who has a sex but no team yet at newbie state 3 enters the second newbie
    // stage; one with a team at state 5 enters the third; one without a sex creates a role.
    [Theory]
    [InlineData(false, true, 3, "1288")]
    [InlineData(true, true, 5, "1375")]
    [InlineData(false, false, 3, null)]
    public void PlayerDataChainBranchesOnNewbieStateAndSex(bool captain, bool sex, int state, string stage)
    {
        // The account is built through direct posts before the scene loads. Row one, with a sex
        // and no captain at state 3, enters stage 1288. Row two, with both at state 5, enters
        // 1375. Row three, with no sex, creates a role. The item list is never fetched on the way
        // to a fight.
        string userid = Boomlagoon.JSON.JSONObject.Parse(Post("/user/register", "uname=maiden8&pwd=secret8&mobile=secret8&pt=test"))["userid"].Str;
        if (sex) Post("/client/user/gender", "userid=" + userid + "&gender=2");
        if (captain) Post("/client/user/choose", "userid=" + userid + "&select=1");
        Post("/client/user/newbie", "userid=" + userid + "&step=" + state);
        LoadLogin();
        LogIn("maiden8", "secret8");
        Click("UIRoot/UIWelcome(Clone)/btnGameStart");

        if (stage == null)
        {
            WaitFor("UIRoot/UISetSex(Clone)");
            Assert.DoesNotContain("/client/stage/entry", Paths());
            return;
        }
        RunUntil(() => Paths().Contains("/client/stage/entry"));
        Assert.Equal(stage, server.Received.Last()["stageid"]);
        Assert.DoesNotContain("/client/user/item", Paths());
    }

    [Fact]
    public void AFailedRequestShowsTheRetryAlertAndRetryRunsItAgain()
    {
        LoadLogin();
        // The "/down" prefix makes the login request fail. After the domain is restored, the retry
        // sends the same login to the real path, and Paths records both in order.
        BasicConfig.LoginDomain = server.Url + "/down";
        Type("UIRoot/UILogin/txtUserName", "player1");
        Type("UIRoot/UILogin/txtPassword", "123456");
        Click("UIRoot/UILogin/btnLogin");
        WaitFor("UIRoot/NetError(Clone)");
        Assert.True(Shown("UIRoot/UILogin"));

        BasicConfig.LoginDomain = server.Url;
        Click("UIRoot/NetError(Clone)/clickEvent");
        WaitFor("UIRoot/UIWelcome(Clone)");
        Assert.False(Shown("UIRoot/NetError(Clone)"));
        Assert.Equal(new[] { "/down/user/login", "/user/login" }, Paths());
    }

    // The system data read to the end of the reply with no empty line after it.
    [Fact]
    public void SystemDataEndingWithTheReplyIsLoaded()
    {
        // The recorded replies are served again with their trailing newlines trimmed, so the
        // list's last record ends exactly at the end of the reply.
        string count = Post("/system/config", "act=count"), list = Post("/system/config", "act=list").TrimEnd('\n');
        server.Route("/system/config", r => r["act"] == "count" ? count : list);
        LoadLogin();
        LogIn("player1", "123456");
        Click("UIRoot/UIWelcome(Clone)/btnGameStart");
        RunUntil(() => InitSystemData.startStep < 0);
        Assert.True(SystemConfig.PetTable.Count > 0);
    }

    [Fact]
    public void AReplyCutOffMidwayShowsTheRetryAlert()
    {
        var cut = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        cut.Start();
        // The listener promises 100 bytes, sends only the start of the JSON, then closes as using
        // disposes the client. The login sees a cut-off reply.
        System.Threading.Tasks.Task.Run(() =>
        {
            using var client = cut.AcceptTcpClient();
            var stream = client.GetStream();
            stream.Read(new byte[4096], 0, 4096);
            byte[] reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 100\r\n\r\n{\"error\":0,");
            stream.Write(reply, 0, reply.Length);
        });
        LoadLogin();
        BasicConfig.LoginDomain = "http://127.0.0.1:" + ((System.Net.IPEndPoint)cut.LocalEndpoint).Port;
        Type("UIRoot/UILogin/txtUserName", "player1");
        Type("UIRoot/UILogin/txtPassword", "123456");
        Click("UIRoot/UILogin/btnLogin");
        WaitFor("UIRoot/NetError(Clone)");
        cut.Stop();
    }

    // A bundle that fails to download asks to retry, and the loading goes on only once it has come.
    [Fact]
    public void AFailedBundleDownloadShowsTheRetryAlert()
    {
        // The failed download leaves startDownStep at 2 and ModelBundle unset. Once the route
        // returns an empty body, retry goes on to Main.
        server.Route("/res1/Model.assetbundle", r => throw new System.IO.IOException("down"));
        LoadLogin();
        LogIn("player1", "123456");
        Click("UIRoot/UIWelcome(Clone)/btnGameStart");
        WaitFor("UIRoot/NetError(Clone)");
        Run(0.5f);
        Assert.Equal(2, InitSystemData.startDownStep);
        Assert.Null(NetworkResources.GetInstance().ModelBundle);

        server.Route("/res1/Model.assetbundle", r => "");
        Click("UIRoot/NetError(Clone)/clickEvent");
        RunUntil(() => Application.loadedLevelName == "Main");
        Assert.NotNull(NetworkResources.GetInstance().ModelBundle);
    }

    [Fact]
    public void AServerErrorOutsideLoginGoesBackToTheLoginScene()
    {
        LoadLogin();
        LogIn("player1", "123456");
        Click("UIRoot/UIWelcome(Clone)/btnGameStart");
        RunUntil(() => Application.loadedLevelName == "Main");

        // UserID "0" makes updateBasic get an error reply. The ServerError alert's OK goes back to
        // the Login scene.
        PlayerConfig.UserID = "0";
        MusicController.Instance.StartCoroutine("updateBasic");
        WaitFor("UIRoot/ServerError(Clone)");
        Assert.Equal(ChineseConfig.ServerReturnErrorInfo[0][0], Label("UIRoot/ServerError(Clone)/lblInfo"));
        Click("UIRoot/ServerError(Clone)/btnOK");
        RunUntil(() => Application.loadedLevelName == "Login");
    }
}
