// Test helpers: each test starts from nothing (the engine's objects, clock and tables, a fresh PlayerPrefs folder),
// registers the example's scene and prefab tables, and runs frames until what it waits for holds.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base for every test: xUnit builds a fresh instance per test, so each test gets its own data
/// folder, a reset engine and freshly registered scene tables, and Dispose tears them down again.
/// </summary>
public abstract class Play : IDisposable
{
    /// <summary>
    /// A new folder name per instance, so saved PlayerPrefs never carry from one test into the
    /// next.
    /// </summary>
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        // the test's thread waits on frames; the game's web requests and the server need pool threads beside it
        System.Threading.ThreadPool.SetMinThreads(16, 16);
        // The PlayerPrefs folder is pointed here before the engine is reset.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataFolder);
        Engine.Reset();
        Scenes.Register();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        // The folder may never have been created or may still be held open; an IOException is
        // ignored so cleanup cannot fail a test that passed.
        try { Directory.Delete(dataFolder, true); } catch (IOException) { }
    }

    protected const float FrameTime = 0.02f;

    protected static void Run(float seconds)
    {
        // Game time advances in fixed 0.02 s frames, and a partial last frame is still run:
        // Run(0.11f) runs 6 frames, or 0.12 s. Float rounding of t can add one frame. Run(0) runs
        // none.
        for (float t = 0; t < seconds; t += FrameTime) Engine.Frame(FrameTime);
    }

    /// <summary>
    /// The limit is wall-clock time, not game time. If done already holds, no frame runs at all.
    /// </summary>
    protected static void RunUntil(Func<bool> done, float maxSeconds = 10f)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!done())
        {
            // Checked before each frame, so a test stuck on a condition fails within about
            // maxSeconds.
            Assert.True(clock.Elapsed.TotalSeconds < maxSeconds, "timed out");
            Engine.Frame(FrameTime);
            // Yields so the pool threads serving requests can make progress between frames.
            System.Threading.Thread.Sleep(1);
        }
    }

    protected static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }
}

// A test of the game as the example joins it: the server stand-in on a free port, the login server pointed at it,
// the game's own logout reset, then the Login scene.
public abstract class GameTest : Play
{
    protected readonly GameServer.Server server = new GameServer.Server();

    protected GameTest()
    {
        // Port 0 lets the system pick a free port, so Url is only read after Start.
        server.Start(0);
        BasicConfig.LoginDomain = server.Url;
        // These statics live for the whole test process, so the previous test's login state is
        // cleared here.
        UIClass.resetAllParams();
        UIClass.ErrorCode = 0;
        UIClass.AddVal = 0;
        SystemConfig.NewsList.Clear();
        InitSystemData.startStep = 0;
    }

    public override void Dispose()
    {
        // The engine is reset before the server stops.
        base.Dispose();
        server.Stop();
    }

    protected void LoadLogin()
    {
        Application.LoadLevel("Login");
        RunUntil(() => Application.loadedLevelName == "Login" && MusicController.Instance != null);
        // One frame more so the scene's scripts have started before the first tap.
        Engine.Frame(FrameTime);
    }

    protected static GameObject Find(string path) { return Program.Find(path); }
    /// <summary>
    /// A tap on an object that is not tappable is silently dropped, as it would be for a player.
    /// </summary>
    protected static void Click(string path) { GameObject go = Find(path); if (Program.Tappable(go)) go.SendMessage("OnClick"); }
    protected static void Type(string path, string text) { Find(path).GetComponent<UIInput>().value = text; }
    protected static string Label(string path) { return Find(path).GetComponent<UILabel>().text; }
    protected static bool Shown(string path) { return Program.Find(path) != null; }

    // Waits until the object shows, then one frame more (its scripts start, as before a player's tap).
    protected static void WaitFor(string path, float maxSeconds = 10f)
    {
        RunUntil(() => Shown(path), maxSeconds);
        Engine.Frame(FrameTime);
    }

    // The one-button alert's text, and closes it.
    protected static string TakeAlert()
    {
        string text = Label("UIRoot/AlertOneBtn(Clone)/lblInfo");
        Click("UIRoot/AlertOneBtn(Clone)/Panel/btnOK");
        Engine.Frame(FrameTime);
        return text;
    }

    protected System.Collections.Generic.List<string> Paths() { return server.Received.ConvertAll(r => r.Path); }

    // Posts to the server as the client does (test setup of an account's state).
    protected string Post(string path, string form)
    {
        using var http = new System.Net.Http.HttpClient();
        var content = new System.Net.Http.StringContent(form, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded");
        // Blocks on the reply, which relies on the pool threads raised in Play's constructor.
        return http.PostAsync(server.Url + path, content).Result.Content.ReadAsStringAsync().Result;
    }

    // Logs in as the player past the tutorial and enters the Main scene.
    protected void EnterMain(string name = "player1")
    {
        LoadLogin();
        LogIn(name, "123456");
        Click("UIRoot/UIWelcome(Clone)/btnGameStart");
        RunUntil(() => Application.loadedLevelName == "Main" && MainSceneContoller.Instance != null);
        // Lets the Main scene's scripts run for 0.2 s before the test acts.
        Run(0.2f);
    }

    protected void LogIn(string name, string password)
    {
        Type("UIRoot/UILogin/txtUserName", name);
        Type("UIRoot/UILogin/txtPassword", password);
        Click("UIRoot/UILogin/btnLogin");
        WaitFor("UIRoot/UIWelcome(Clone)");
    }
}
