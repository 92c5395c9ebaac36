/*
 * Plays looping background music and, as a persistent singleton, also hosts global services: the
 * on-screen and on-disk debug log, the Android back key, pause and resume handling, and
 * coroutine-based server calls for data refresh, PvP matchmaking, SDK login and binding, charge
 * polling, newbie steps and shop purchases. Nearly every server call follows one pattern. It
 * builds a post string, passes it through HttpClass.FilterPostString, and waits on
 * WebAsync.CheckForMissingURL, whose callback captures the response. HttpClass.WebReturnDelegate
 * then parses the response, and the result updates static config classes. Native SDK code reaches
 * the controller through string-argument callbacks, which store their payload in public_string and
 * then start a coroutine by name; that coroutine reads whatever payload was stored last. Timers
 * and coroutines are driven by Invoke, InvokeRepeating and StartCoroutine using method-name
 * strings, so renaming those methods breaks the scheduling without a compile error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Boomlagoon.JSON;
using UnityEngine;

public class MusicController : MonoBehaviour
{
    /// <summary>
    /// The AudioSource that every Play and Stop call goes through; it must be assigned before
    /// Start, because Start immediately plays the main track.
    /// </summary>
    public AudioSource audioMgr;

    private AudioClip ac;

    /// <summary>
    /// Set in Awake by the first copy to wake; any later copy destroys its own GameObject, so
    /// Instance keeps pointing at the original.
    /// </summary>
    private static MusicController instance = null;

    /// <summary>
    /// Name of the track last started. Play(string) skips reloading when asked for this same name
    /// again, and Stop empties it so the next request always reloads.
    /// </summary>
    private string curMusicName = string.Empty;

    /// <summary>
    /// Flipped on every OnApplicationPause call instead of being read from an argument, so it stays
    /// correct only if pause and resume calls alternate.
    /// </summary>
    private bool pauseStatus;

    /// <summary>
    /// System time captured when pausing; on resume it decides whether more than 60 seconds passed.
    /// </summary>
    private int pauseEventTime;

    /// <summary>
    /// Newest-first list of at most 15 non-error log lines, drawn by OnGUI.
    /// </summary>
    private ArrayList process_log_message;

    /// <summary>
    /// Error and exception text with stack traces, newest prepended; it is never trimmed.
    /// </summary>
    private string process_error_log = string.Empty;

    /// <summary>
    /// True while an exit prompt is pending, so repeated Escape presses call sdkExit only once. It
    /// is cleared by androidExitCancel, sdkExitCancelCallback and on resume.
    /// </summary>
    private bool escapeConfirmState;

    private GameObject AlertTips;

    /// <summary>
    /// Request flag handled in the next Update: 1 shows the waiting alert, 2 cancels it, and either
    /// value is reset to 0 so the alert call runs only once.
    /// </summary>
    public int showWebAsyncLoadingAlertState;

    public StageConfigXML stageconfig;

    public List<SystemStruct.StageMapConfig> stageconfiglist = new List<SystemStruct.StageMapConfig>();
    public List<SystemStruct.StageMapConfig> yzconifglist = new List<SystemStruct.StageMapConfig>();

    /// <summary>
    /// Date string taken at pause; on resume a different date triggers the next-day reset.
    /// </summary>
    private string currentDay = string.Empty;

    /// <summary>
    /// Hand-off buffer between SDK callbacks and the coroutines they start by name without an
    /// argument. A second callback arriving before a coroutine reads it replaces the first payload.
    /// </summary>
    private string public_string = string.Empty;

    /// <summary>
    /// Guards the tap animation so only one plays at a time; the End handler set in Update clears
    /// it.
    /// </summary>
    public bool isPlay;

    //spine测试
    public SkeletonAnimation skeletonAnimation;
    //spine测试
    public Camera animationCamera;

    /// <summary>
    /// Empty Spine event handler; Update attaches it and the End handler detaches it, so it stays
    /// subscribed only while the tap animation runs.
    /// </summary>
    void Event(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
    }

    public static MusicController Instance
    {
        get
        {
            return MusicController.instance;
        }
    }
    /// <summary>
    /// Keeps HandleLog from being registered twice within one instance, whether registration comes
    /// from Awake or later from AddPresstime.
    /// </summary>
    private bool FirstShowBool = true;
    /// <summary>
    /// Registers the log callback at startup only if Debua.show is already on; otherwise
    /// AddPresstime can register it later.
    /// </summary>
    private void Awake()
    {
        FirstShowBool = true;
        this.process_log_message = new ArrayList();
        if (Debua.show)
        {
            FirstShowBool = false;
            Application.RegisterLogCallback(new Application.LogCallback(this.HandleLog));
        }

        // Another live instance means this one is a duplicate, typically from reloading a scene
        // that contains the controller.
        if (MusicController.instance != null && MusicController.instance != this)
        {
            Debug.Log("<><><><><><><><><><><><><><><><><><><>");
            UnityEngine.Object.Destroy(base.gameObject);
        }
        else
        {
            MusicController.instance = this;
        }
        // Keeps the controller, its music and any running coroutines alive across scene loads.
        DontDestroyOnLoad(base.gameObject);
    }

    private void Update()
    {
        //spine测试
        if (Input.GetMouseButton(0) && !isPlay)
        {
            NGUITools.SetActive(skeletonAnimation.gameObject, true);
            isPlay = true;
            // Converts the pointer position through animationCamera, so the effect appears under
            // the tap.
            skeletonAnimation.gameObject.transform.position = animationCamera.ScreenToWorldPoint(Input.mousePosition);
            skeletonAnimation.state.SetAnimation(0, "animation", false);

            skeletonAnimation.state.Event += Event;
            Spine.AnimationState.StartEndDelegate end = null;
            skeletonAnimation.state.End += end = delegate (Spine.AnimationState state, int trackIndex) {
                isPlay = false;
                state.Event -= Event;
                state.End -= end;
            };
        }

        // Only values 1 and 2 act; any other value is left as it is.
        if (this.showWebAsyncLoadingAlertState == 1)
        {
            this.showWebAsyncLoadingAlertState = 0;
            AlertController.Waiting();
        }
        else if (this.showWebAsyncLoadingAlertState == 2)
        {
            this.showWebAsyncLoadingAlertState = 0;
            AlertController.CancelWaiting();
        }

        // The Android back key hands exit handling to the native activity's sdkExit; the "test"
        // platform skips it. escapeConfirmState blocks a second call until the prompt is cancelled
        // or the app resumes.
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape) && BasicConfig.Platform != "test" && !this.escapeConfirmState)
        {
            this.escapeConfirmState = true;
            AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
            androidJavaObject.Call("sdkExit", new object[0]);
        }
    }
    /// <summary>
    /// Starts a once-per-second counter. Ticks fire at 0, 1, 2, 3 and 4 seconds, so the fifth tick,
    /// about four seconds after the call, toggles debug output.
    /// </summary>
    private void ShowDebug()
    {
        InvokeRepeating("AddPresstime", 0, 1f);
    }

    private int PressTimes = 0;

    private void AddPresstime()
    {
        PressTimes++;
        if (PressTimes >= 5)
        {
            if (Debua.show)
            {
                Debua.show = false;
                Debug.Log("Now CanNot Debug.Log");
            }
            else
            {
                Debua.show = true;
                // Registers HandleLog the first time debug output is switched on, if Awake did not
                // already do so.
                if (FirstShowBool)
                {
                    FirstShowBool = false;
                    Application.RegisterLogCallback(new Application.LogCallback(this.HandleLog));
                }
                Debug.Log("Now Can Debug.Log");
            }
            // Stops the repeating tick and resets the count, so the next ShowDebug call starts
            // again from zero.
            CancelInvoke("AddPresstime");
            PressTimes = 0;
        }
    }

    private void Start()
    {
        this.pauseStatus = false;
        this.showWebAsyncLoadingAlertState = 0;
        // Starts the bundled main track, which needs no network bundle.
        this.Play("main");
    }

    /// <summary>
    /// The list is trimmed before insertion, so it never holds more than 15 entries. Errors and
    /// exceptions go to process_error_log with their stack trace, and both kinds are appended to
    /// the debug file.
    /// </summary>
    private void HandleLog(string logString, string stackTrace, LogType logType)
    {
        if (this.process_log_message.Count >= 15)
        {
            this.process_log_message.RemoveAt(this.process_log_message.Count - 1);
        }
        if (logType == LogType.Error || logType == LogType.Exception)
        {
            this.process_error_log = logString + "\n" + stackTrace + "\n" + this.process_error_log + "\n";
            WriteDebugLog(logString + "\n" + stackTrace);
        }
        else
        {
            this.process_log_message.Insert(0, logString);
            WriteDebugLog(logString + "\n");
        }
    }

    /// <summary>
    /// A null or empty name falls back to "main". "main" loads from Resources under MainMusic, and
    /// any other name loads from the downloaded music bundle. When MusicActive is not 1, the clip
    /// is assigned but not played, and curMusicName is not updated. For example, Play("stage") with
    /// music off leaves the name unchanged, so a later Play("stage") after music is switched on
    /// reloads the clip and plays it.
    /// </summary>
    public void Play(string fileName)
    {
        Debug.Log("play music   " + fileName);
        if (fileName == null || fileName == string.Empty)
        {
            fileName = "main";
        }
        if (!fileName.Equals(this.curMusicName))
        {
            if (fileName == "main")
            {
                this.ac = (Resources.Load("MainMusic/" + fileName) as AudioClip);
            }
            else
            {
                this.ac = (NetworkResources.GetInstance().MusicBundle.Load(fileName) as AudioClip);
            }
            this.audioMgr.clip = this.ac;
            this.audioMgr.loop = true;
            Debug.Log("UIClass.MusicActive   " + UIClass.MusicActive + "  name :  " + fileName);
            if (UIClass.MusicActive == 1)
            {
                this.audioMgr.Play();
                this.curMusicName = fileName;
            }
        }
    }

    /// <summary>
    /// Has no same-name check. The name it records is the clip's ToString text, which will not
    /// equal a plain resource name, so the next Play(string) call always reloads.
    /// </summary>
    public void Play(AudioClip clip)
    {
        this.audioMgr.clip = clip;
        this.audioMgr.loop = true;
        if (UIClass.MusicActive == 1)
        {
            this.audioMgr.Play();
            this.curMusicName = clip.ToString();
        }
    }

    /// <summary>
    /// Clears the name so that asking again for the same track restarts it.
    /// </summary>
    public void Stop()
    {
        this.audioMgr.Stop();
        this.curMusicName = string.Empty;
    }

    public void PlayFight(string stageID = null)
    {
        // The fight track is always "stage"; the track name does not depend on stageID.
        this.Play("stage");
    }

    public void PlayBoss(string stageID = "1")
    {
        this.Play("boss");
    }

    public void PlayLogin()
    {
        this.Play("main");
    }

    public void PlayMain()
    {
        this.Play("main");
    }

    /// <summary>
    /// Each call is treated as the opposite of the previous one. On pause, the time and day are
    /// recorded, online time is saved, and an energy notification is scheduled. On resume, the exit
    /// flag is reset, notifications and PvP are refreshed, and basic data is reloaded after a long
    /// absence.
    /// </summary>
    public void OnApplicationPause()
    {
        this.pauseStatus = !this.pauseStatus;
        int systemTime = SystemTools.GetSystemTime();
        if (this.pauseStatus)
        {
            this.pauseEventTime = systemTime;
            this.currentDay = SystemTools.GetSystemYMD();

            if (!string.IsNullOrEmpty(PlayerConfig.UserBasic.Online) && int.Parse(PlayerConfig.UserBasic.Online) > 0)
            {
                // Stores the current timestamp minus UIClass.TimeCount under a key made of the
                // user id, today's date and "OTA", written only when Online parses to a value
                // above zero.
                PlayerPrefs.SetInt(PlayerConfig.UserID + System.DateTime.Now.ToString("yyyyMMdd") + "OTA", SystemTools.GetSystemTimestamp() - UIClass.TimeCount);
                PlayerPrefs.Save();
            }

            if (!string.IsNullOrEmpty(PlayerConfig.UserID))
            {
                if (!string.IsNullOrEmpty(PlayerConfig.UserBasic.user_level))
                {
                    // Looks up the player's level row by the level string, to read MaxEnergy.
                    SystemStruct.UserLevelProperty userLevelProperty = (SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level];

                    // Missing energy times the per-point auto-add factor. For example, MaxEnergy
                    // 100, energy 70, AddVal 0 and factor 360 give 30 × 360 = 10800. A full or
                    // overfull bar gives zero or less, and then no notification is scheduled.
                    int energyVal = (int.Parse(userLevelProperty.MaxEnergy) - int.Parse(PlayerConfig.UserBasic.energy) - UIClass.AddVal) * SystemConfig.ConfigInfo.energy_auto_add_times;

                    if (energyVal > 0)
                    {
                        UIClass.addTimeNotification("MaxTiLi", ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][10], ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][11], energyVal);
                    }
                }
            }
        }
        else
        {
            this.escapeConfirmState = false;
            if (!string.IsNullOrEmpty(PlayerConfig.UserID))
            {
                // Replaces the pause-time notification, passing 86400 in the slot that pause fills
                // with energyVal.
                UIClass.addTimeNotification("MaxTiLi", ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][10], ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][11], 86400);
            }
            // Asks for the current round data only when a PvP connection exists and its game is
            // not over.
            if (GameController.instance != null && GameController.instance.pvpConnect != null && GameController.instance.GameState != EGameState.GameOver)
            {
                GameController.instance.pvpConnect.waitRoundData();
            }

            // Refreshes when the app was away more than 60 seconds, or when the clock moved
            // backwards. For example, a pause at 1000 and a resume at 1075 gives 75, which
            // triggers the refresh; a resume at 1030 does not.
            if (systemTime - this.pauseEventTime > 60 || systemTime < this.pauseEventTime)
            {
                if (Application.loadedLevelName == "Main")
                {
                    Debug.Log("updateBasic");
                    StartCoroutine("updateBasic");

                    if (this.currentDay != SystemTools.GetSystemYMD())
                    {
                        UIClass.ResetLocalInfoWithNextDay();
                    }
                }
            }
        }
    }

    public void OpenUmeng()
    {
        // Analytics start only when a channel id is configured, and they use the platform string
        // as the channel.
        if (!string.IsNullOrEmpty(BasicConfig.UmengChannelId))
        {
            Umeng.Analytics.StartWithAppKeyAndChannelId(BasicConfig.UmengChannelId, BasicConfig.Platform);
        }
    }

    /// <summary>
    /// Clears the pending-exit flag. The given button is assumed to sit two levels below the alert
    /// root, which is the object destroyed.
    /// </summary>
    public void androidExitCancel(GameObject go = null)
    {
        this.escapeConfirmState = false;
        if (go != null)
        {
            NGUITools.Destroy(go.transform.parent.parent.gameObject);
        }
    }

    public void androidSdkExit(GameObject go = null)
    {
        Application.Quit();
    }

    /// <summary>
    /// Posts the user id with back=1 to the basic endpoint and reloads basic player data.
    /// WebReturnDelegate receives this controller and the coroutine name, and a null result skips
    /// the load.
    /// </summary>
    public IEnumerator updateBasic()
    {
        string postString = "userid=" + PlayerConfig.UserID + "&back=1";
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/basic", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
            value =>
            {
                requestString = value;
            },
            httpString[1], true));
        Debua.TORVEFEN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "updateBasic");
        if (json != null)
        {
            LoadData.LoadBasic(json["basic"].Array);
            json = null;
        }
    }

    private void OnGUI()
    {
        // The log overlay draws only while debugging is on, and never in the macOS editor. It
        // shows recent logs at the bottom left, errors in red at the top left, and a version label
        // at the top right.
        if (Debua.show && Application.platform != RuntimePlatform.OSXEditor)
        {
            string text = string.Empty;
            foreach (string str in process_log_message)
            {
                text += str;
                text += "\n";
            }
            // The text is rebuilt from the list on every OnGUI call, so it always reflects the
            // latest 15 lines.
            GUI.Label(new Rect(0, Screen.height - 250, 500, 250), text);

            GUIStyle guiStyle = new GUIStyle();
            guiStyle.normal.textColor = new Color(1f, 0f, 0f);
            GUI.Label(new Rect(0, 0, 500, 500), process_error_log, guiStyle);

            //打印版本号
            GUIStyle guiStyle2 = new GUIStyle();
            guiStyle2.alignment = TextAnchor.UpperLeft;
            guiStyle2.fontSize = 22;
            guiStyle2.normal.textColor = Color.white;
            GUI.Label(new Rect(Screen.width - 200, 0, 100, 50), "V: a0.5.0", guiStyle2);
        }
    }
    /// <summary>
    /// Nothing is written until ClientKey is known, which sdkLogin sets. Each client key gets its
    /// own file in persistentDataPath, and each call appends one timestamped line. Only IOException
    /// is caught; its stack trace goes to Debug.Log.
    /// </summary>
    private void WriteDebugLog(string txt)
    {
        if (string.IsNullOrEmpty(PlayerConfig.ClientKey))
        {
            return;
        }
        try
        {
            txt = DateTime.Now.ToString() + " " + txt;
            string path = Application.persistentDataPath + "/debuglog_" + PlayerConfig.ClientKey + ".dlv";
            // Creates the file first, then closes it, before opening it for appending.
            if (!File.Exists(path))
            {
                FileStream stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);
                stream.Close();
            }
            StreamWriter writer = new StreamWriter(path, true);
            writer.WriteLine(txt);
            writer.Close();
        }
        catch (IOException iOException)
        {
            Debug.Log(iOException.StackTrace);
            return;
        }
    }

    /// <summary>
    /// The ladder team is stored zero-based in PlayerPrefs and used one-based, so a stored 0 loads
    /// team 1.
    /// </summary>
    public void PvpReadyOk()
    {
        LoadData.InitFightTeamPropertyList(PlayerPrefs.GetInt(PlayerConfig.UserID + "LadderTeamID", 0) + 1);
        //系统加载节点设置为天梯模式
        UIClass.GameMethod = SystemStruct.GameMethod.Pvp;
        UIClass.LoadingClose(2);
    }

    /// <summary>
    /// Entry point for matchmaking and the target of the five-second retry Invoke; clearing
    /// LadderPPStationDone marks the match as not yet found.
    /// </summary>
    public void JoinPvpGame()
    {
        UIClass.LadderPPStationDone = false;
        StartCoroutine("JoinConnect");
    }


    /// <summary>
    /// Posts the one-based team to the match endpoint. "join" fills PvpConfig with the match id,
    /// role, turn order, opponent, win rate and shared random numbers, then loads the opponent team
    /// and sets the UI flags. "wait" schedules another attempt. A failed response clears
    /// LadderPPing.
    /// </summary>
    public IEnumerator JoinConnect()
    {
        int team_select = PlayerPrefs.GetInt(PlayerConfig.UserID + "LadderTeamID") + 1;
        string postString = "userid=" + PlayerConfig.UserID + "&team=" + team_select;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.PvpApi + "/match", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
            value =>
            {
                requestString = value;
            },
            httpString[1], true));
        Debua.TORVEFEN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "JoinConnect");
        if (json != null)
        {
            //check the return state is join or wait
            if (json["state"].Str == "join")
            {
                PvpConfig.actIndex = 0;     //重置行动值
                //保存PVP的值
                PvpConfig.PvpId = int.Parse(json["pvpid"].Str);
                PvpConfig.Role = int.Parse(json["role"].Str);
                PvpConfig.Ahead = int.Parse(json["ahead"].Str);
                PvpConfig.LoadOpponentData(json["opponent"].Array);
                PvpConfig.WinRate = json["rate"].Str;

                PvpConfig.RandNumber = new List<int>();
                JSONArray jsarr = json["rand"].Array;
                // Keeps the server's order of random numbers; each entry arrives as a string and
                // is parsed to int.
                foreach (JSONValue j in jsarr)
                {
                    PvpConfig.RandNumber.Add(int.Parse(j.Str));
                }

                UIClass.pvp_end = true;
                LoadData.LoadPlayer2Info(json["pet_team"].Array, json["refit_part"].Obj);
                UIClass.LadderPPCountValue = 5;
                UIClass.LadderPPStationDone = true;
                UIClass.LadderPPing = false;
            }
            else if (json["state"].Str == "wait")
            {
                //显示第一次PP提示
                if (json.ContainsKey("first_connect"))
                {
                    UIClass.GenerateCurrentObj("LadderFitPanel", MainSceneContoller.Instance.transform);
                }

                //休息五秒重新请求，直到成功或者起手超时才停止
                Invoke("JoinPvpGame", 5);
            }
        }
        else
        {
            UIClass.LadderPPing = false;
        }
    }

    public void cancelWaitPvp()
    {
        StartCoroutine("cancelWait");
    }

    /// <summary>
    /// Posts the user id to the PvP out endpoint to leave the match queue.
    /// </summary>
    public IEnumerator cancelWait()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.PvpApi + "/out", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
            value =>
            {
                requestString = value;
            },
            httpString[1], true));
        Debua.TORVEFEN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "cancelWait");
        if (json != null && json["error"].Str == "0")
        {
        }
    }

    /// <summary>
    /// Removes any scheduled retry first, then tells the server to drop the wait.
    /// </summary>
    public void CancleCurrentConnectionAction()
    {
        CancelInvoke("JoinPvpGame");
        cancelWaitPvp();
    }

    public void ActiveCurrentPvpConnection()
    {
        // Resumes matchmaking after the same five-second delay the retry loop uses.
        Invoke("JoinPvpGame", 5);
    }

    public void captureWindowPicture()
    {
        // The capture is written asynchronously, so sharing waits one second and then passes
        // persistentDataPath to the native SharePhoto method.
        Application.CaptureScreenshot("Screenshot.png", 0);
        Invoke("facebookSharePicture", 1);
    }

    public void facebookSharePicture()
    {
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        androidJavaObject.Call("SharePhoto", Application.persistentDataPath);
    }

    public void showFacebookLoginError()
    {
        // Schedules the error two seconds out, unless one is already scheduled or an SDK relogin
        // is in progress. sdkFacebookLoginCallback cancels it, so a success within two seconds
        // suppresses the alert.
        if (!this.IsInvoking("facebookLoginError") && !LoginController.instance.CheckForSdkRelogin)
        {
            this.Invoke("facebookLoginError", 2f);
        }
    }

    private void facebookLoginError()
    {
        AlertController.ErrorBtn(ChineseConfig.SdkInterface[UIClass.LanguangType][4], null);
    }

    public void fbLoginErrorCancel(GameObject go)
    {
        NGUITools.Destroy(go.transform.parent.parent.gameObject);
    }

    /// <summary>
    /// logininfo is split on '|' and needs at least two fields; a second field of "guest" enables
    /// account binding. The relogin flag is set before sdkLogin starts, which blocks later Facebook
    /// login callbacks.
    /// </summary>
    public void sdkLoginCallback(string logininfo)
    {
        if (!LoginController.instance.CheckForSdkRelogin)
        {
            LoginController.instance.CheckForSdkRelogin = true;
        }
        this.public_string = logininfo;
        string[] array = this.public_string.Split(new char[]
        {
            '|'
        });
        if (array[1] == "guest")
        {
            UIClass.EnableBindAccount = true;
        }
        this.StartCoroutine("sdkLogin");
    }

    /// <summary>
    /// Cancels the pending login-error alert first. It returns if a relogin is already in progress,
    /// and otherwise tags the payload with "|facebook". In the Login scene the payload is used to
    /// log in; in any other scene it binds the existing account.
    /// </summary>
    public void sdkFacebookLoginCallback(string logininfo)
    {
        base.CancelInvoke("facebookLoginError");
        if (LoginController.instance.CheckForSdkRelogin)
        {
            return;
        }
        LoginController.instance.CheckForSdkRelogin = true;
        UIClass.EnableBindAccount = false;
        this.public_string = logininfo + "|facebook";
        if (Application.loadedLevelName == "Login")
        {
            UIClass.LoginType = "facebook";
            this.StartCoroutine("sdkLogin");
        }
        else
        {
            this.StartCoroutine("sdkBind");
        }
    }

    public void sdkInviteCallback(string friends)
    {
        // An empty friends list sends nothing.
        if (string.IsNullOrEmpty(friends))
        {
            return;
        }
        this.public_string = friends;
        this.StartCoroutine("sdkFacebookInvite");
    }

    public void sdkSendMsgCallback(string backstr)
    {
    }

    public void sdkShareCallback(string is_suc)
    {
    }

    public void sdkExitCancelCallback(string param)
    {
        this.escapeConfirmState = false;
    }

    public void sdkVerifyAccountCallback(string verify_info)
    {
        UIClass.EnableBindAccount = false;
    }

    /// <summary>
    /// Resets all state and stops a login still in flight, then returns to the Login scene with
    /// ErrorCode 2.
    /// </summary>
    public void sdkLogoutCallback(string info)
    {
        UIClass.resetAllParams();
        if (Application.loadedLevelName == "Login")
        {
            base.StopCoroutine("sdkLogin");
        }
        UIClass.ErrorCode = 2;
        Application.LoadLevel("Login");
    }

    public void sdkChargeCallback(string stream_id)
    {
        // Polls sdkCharge three seconds after the callback, then every two seconds, and the
        // 15-second Invoke stops the polling. That gives about six or seven requests, unless
        // sdkCharge stops earlier once the total changes.
        base.InvokeRepeating("getChargeCallback", 3f, 2f);
        base.Invoke("CancelChargeCallback", 15f);
    }

    private void getChargeCallback()
    {
        this.StartCoroutine("sdkCharge");
    }

    private void CancelChargeCallback()
    {
        if (base.IsInvoking("getChargeCallback"))
        {
            base.CancelInvoke("getChargeCallback");
        }
    }

    public void ShowHideChargeLoading(string rlt)
    {
        NGUITools.Destroy(GameObject.Find("IapWaittingPanel"));
    }

    public void sdkCancelLogin(string str)
    {
        // Confirm asks the native SDK to log in again; cancel quits the app.
        AlertController.ErrorTwoBtn(ChineseConfig.SdkInterface[UIClass.LanguangType][1], cancelLoginAlertConfirm, cancelLoginAlertCancel, ChineseConfig.ErrorBtnName[UIClass.LanguangType][1], ChineseConfig.ErrorBtnName[UIClass.LanguangType][8]);
    }

    public void cancelLoginAlertConfirm(GameObject go)
    {
        Debug.Log(go.name);
        Debug.Log(go.transform.parent.parent.gameObject.name);
        // The editor has no Android activity, so the native login call is skipped there.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            return;
        }
        AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
        androidJavaObject.Call("sdkLogin");
    }

    public void cancelLoginAlertCancel(GameObject go)
    {
        Application.Quit();
    }

    /// <summary>
    /// public_string holds uid then uname, split on '|'. On error "0", the returned user id is
    /// saved to PlayerPrefs and PlayerConfig, and the uid becomes UserName. The password is
    /// cleared, and the returned key enables WriteDebugLog. Then the server list loads and the
    /// welcome screen is shown.
    /// </summary>
    public IEnumerator sdkLogin()
    {
        Debug.LogError(this.public_string);
        string[] info = this.public_string.Split(new char[]
        {
            '|'
        });
        string postString = string.Concat(new string[]
        {
            "uid=",
            info[0],
            "&uname=",
            info[1],
            "&pt=",
            BasicConfig.Platform
        });
        string[] httpString = HttpClass.FilterPostString(BasicConfig.LoginDomain + "/user/sdklogin", postString, false);
        string requestString = string.Empty;
        yield return this.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
            value =>
            {
                requestString = value;
            }, httpString[1], true));
        Debug.LogError(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "sdkLogin");
        if (json != null)
        {
            if (json["error"].Str == "0")
            {
                PlayerPrefs.SetString("UserID", json["userid"].Str);
                PlayerConfig.UserID = json["userid"].Str;
                PlayerConfig.UserName = info[0];
                PlayerConfig.PassWord = string.Empty;
                PlayerConfig.ClientKey = json["key"].Str;
                LoadData.LoadServerList(json["server_list"].Array);
                LoginController.instance.ShowWelCome();
            }
        }
    }

    /// <summary>
    /// Sends the logged-in user id, the first payload field, the server id and the platform to the
    /// login domain's bindfacebook endpoint.
    /// </summary>
    public IEnumerator sdkBind()
    {
        string[] info = this.public_string.Split(new char[]
        {
            '|'
        });
        string postString = string.Concat(new string[]
        {
            "userid=",
            PlayerConfig.UserID,
            "&uname=",
            info[0],
            "&sid=",
            PlayerConfig.ServerID,
            "&pt=",
            BasicConfig.Platform
        });
        string[] httpString = HttpClass.FilterPostString(BasicConfig.LoginDomain + "/user/bindfacebook", postString, false);
        string requestString = string.Empty;
        yield return this.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
            value =>
            {
                requestString = value;
            }, httpString[1], true));
        Debug.LogError(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "sdkBind");
        if (json != null && json["error"].Str == "0")
        {
        }
    }

    /// <summary>
    /// Like sdkBind, but posts to the game domain without a server id.
    /// </summary>
    public IEnumerator sdkBindGameUser()
    {
        string[] info = this.public_string.Split(new char[]
        {
            '|'
        });
        string postString = string.Concat(new string[]
        {
            "userid=",
            PlayerConfig.UserID,
            "&uname=",
            info[0],
            "&pt=",
            BasicConfig.Platform
        });
        string[] httpString = HttpClass.FilterPostString(BasicConfig.GameDomain + "/facebook/bindfacebook", postString, false);
        string requestString = string.Empty;
        yield return this.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
            value =>
            {
                requestString = value;
            }, httpString[1], true));
        Debug.LogError(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "sdkBindGameUser");
        if (json != null && json["error"].Str == "0")
        {
        }
    }

    public IEnumerator sdkFacebookInvite()
    {
        // The friends string from the SDK is appended to the post data as received.
        string postString = "userid=" + PlayerConfig.UserID + "&friends=" + this.public_string;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.GameDomain + "/facebook/invite", postString, false);
        string requestString = string.Empty;
        yield return this.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
            value =>
            {
                requestString = value;
            }, httpString[1], true));
        Debug.LogError(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "sdkFacebookInvite");
        if (json != null && json["error"].Str == "0")
        {
        }
    }

    /// <summary>
    /// Reloads basic data if the response contains it. Polling stops only when total_charge differs
    /// numerically from the stored TotleRMB. For example, stored "30" against returned "30.0"
    /// parses as equal, so polling continues. When the total changes, the new value is stored and
    /// the open shop's VIP display is refreshed.
    /// </summary>
    public IEnumerator sdkCharge()
    {
        string postString = string.Concat(new string[]
        {
            "userid=",
            PlayerConfig.UserID,
            "&pt=",
            BasicConfig.Platform
        });
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientChargeApi + "/chargeback", postString, false);
        string requestString = string.Empty;
        yield return this.StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
            value =>
            {
                requestString = value;
            }, httpString[1], true));
        Debua.TORVEFEN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "sdkCharge");
        if (json != null && json["error"].Str == "0")
        {
            if (json.ContainsKey("basic"))
            {
                LoadData.LoadBasic(json["basic"].Array);
            }
            if (json.ContainsKey("total_charge") && float.Parse(PlayerConfig.UserBasic.TotleRMB) != float.Parse(json["total_charge"].Str))
            {
                base.CancelInvoke("getChargeCallback");
                PlayerConfig.UserBasic.TotleRMB = json["total_charge"].Str;
                GameObject shop = GameObject.Find("Shop(Clone)");
                if (shop != null)
                {
                    shop.GetComponent<Shop>().InitVip();
                }
            }
        }
    }

    public void ServerError(GameObject o)
    {
        if (o != null)
        {
            // Destroys the parent of the given object, which is the alert containing it.
            UnityEngine.Object.Destroy(o.transform.parent.gameObject);
        }
        // Outside the Login scene it returns to Login; inside it, LoginController handles the
        // relogin.
        if (Application.loadedLevelName != "Login")
        {
            Application.LoadLevel("Login");
        }
        else
        {
            LoginController.instance.ReLoginByServerError();
        }
    }

    /// <summary>
    /// 	遇到存盘点通知服务器调用该方法
    /// </summary>
    /// <param name="step">Step.</param>
    public void CallNewbieStepBack(string step)
    {
        StartCoroutine(this.callNewbieToServer(step));
    }

    private IEnumerator callNewbieToServer(string step)
    {

        // A null step or "0" keeps the current FightStep and resends it; any other value is parsed
        // and stored first.
        if (step != null && step != "0")
        {
            NewbieController.Instance.FightStep = int.Parse(step);
        }

        string postString = "userid=" + PlayerConfig.UserID + "&step=" + NewbieController.Instance.FightStep;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/newbie", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
            value =>
            {
                requestString = value;
            },
            httpString[1], false));
        Debua.TORVEFEN(requestString);
    }

    public void BuyCoin(GameObject go)
    {
        StartCoroutine("BuyBuyCoinServer");
    }

    /// <summary>
    /// On a parsed response, this reloads basic data and the purchase count, closes the current
    /// alert, and then shows the success message.
    /// </summary>
    private IEnumerator BuyBuyCoinServer()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientShopApi + "/coin", postString, false);

        string requsetText = string.Empty;

        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],
            value =>
        {
            requsetText = value;
        }, HttpParame[1], true));

        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "BuyBuyCoinServer");
        Debug.Log("BuyBuyCoinServer >>>>>> " + requsetText);
        if (getBackJson != null)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            PlayerConfig.UserBasic.buy_coin_times = int.Parse(getBackJson["buy_coin_times"].Str);
            //购买铜钱成功
            UnityEngine.Object.Destroy(UIClass.AlertObj);
            AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][8], null);
        }
    }

    public void BuyEnergy(GameObject go)
    {
        // Unlike BuyCoin, this closes the alert before the request, so it closes even when the
        // purchase fails.
        UnityEngine.Object.Destroy(UIClass.AlertObj);
        StartCoroutine("buyEnergy");
    }

    private IEnumerator buyEnergy()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientShopApi + "/energy", postString, false);
        string requestString = string.Empty;

        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],
            value =>
        {
            requestString = value;
        },
            httpString[1], true));

        Debua.TORVEFEN(requestString);

        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "buyEnergy");
        if (json != null)
        {
            LoadData.LoadBasic(json["basic"].Array);
            PlayerConfig.UserBasic.buy_energy_times = int.Parse(json["buy_energy_times"].Str);

            // Notifies the newbie flow only when that controller exists.
            if (NewbieController.Instance != null)
            {
                NewbieController.Instance.Callback();
            }
        }
    }

    /// <summary>
    /// Returns "0" once the target time has passed; otherwise it returns total hours, minutes and
    /// seconds, each padded to at least two digits. For example, 1 day 2 h 5 m 9 s ahead gives
    /// TotalHours 26 and "26:05:09", and 3 m 7 s gives "00:03:07". Hours are not capped at 24.
    /// </summary>
    public string DaoJiTime(DateTime NeedTime)
    {
        if (NeedTime <= System.DateTime.Now)
        {
            return "0";
        }
        else
        {
            System.TimeSpan TS = NeedTime - System.DateTime.Now;
            string time = ((int)TS.TotalHours).ToString();
            string Fen = TS.Minutes.ToString();
            string Miao = TS.Seconds.ToString();
            if (int.Parse(Fen) < 10)
            {
                Fen = "0" + Fen;
            }

            if (int.Parse(Miao) < 10)
            {
                Miao = "0" + Miao;
            }

            if (int.Parse(time) < 10)
            {
                time = "0" + time;
            }

            return time + ":" + Fen + ":" + Miao;
        }
    }

    public void GetStageConfig()
    {
        this.stageconfig = new StageConfigXML();
        // Clearing first empties the previous list objects for any code still holding them. The
        // fields then reference the new config's own lists, not copies.
        stageconfiglist.Clear();
        yzconifglist.Clear();
        stageconfiglist = this.stageconfig.list;
        yzconifglist = stageconfig.yzlist;
    }
}
