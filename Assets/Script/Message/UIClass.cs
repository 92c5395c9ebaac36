/*
 * Keeps the game's shared client state in static fields that every scene reads and writes: login
 * and session values, activity, warship, PVE and ladder data, stage results, page lists, UI layout
 * numbers and model animation tables. Static helpers load and parent UI prefabs, map a rank or
 * spend amount to a tier from SystemConfig tables, choose an animator name for a model, count
 * stage stars and total refit-part bonuses. resetAllParams returns these fields and many
 * PlayerConfig collections to their starting values, and ResetLocalInfoWithNextDay clears the
 * daily counters. The Android helpers call methods on the current Unity activity and do nothing on
 * other platforms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using SystemStruct;
using PlayerStruct;

public class UIClass : MonoBehaviour
{



    public const string NewbieStagePlayer1PetLevel = "1";
    public static int LanguangType = 0;
    public static int NowAwardAmount = 0; //月签到多倍奖励使用
    public static string LoginScene = "login";
    public static Hashtable AllNotification = new Hashtable();
    public static Hashtable AllAid = new Hashtable();
    public static System.DateTime Freshtime;
    public static GameObject Obj_Tk;
    public static bool NeedFresh = false;
    public static int ErrorCode = 0;
    public static string ItemGetId;
    public static bool IsInitSystemData = false;


    public static float stageMapWith = 1140;
    public static float stageMapHeight = 640;

    /// <summary>
    /// The yz map keeps the stage map width but is four times its height (2560 against 640).
    /// </summary>
    public static float yzstageMapWith = 1140;
    public static float yzstageMapHeight = 2560;

    public static string SevenDaysQianDaoTime = "";
    public static string EveryMontQianDaoTime = "";
    public static string OnlineAwardTime = "";
    public static bool CanOpenMail = false;

    public static string LoginType = String.Empty;

    /// <summary>
    /// Backing value for TimeScale; writes should go through the property so that TimeScaleState is
    /// told about the change.
    /// </summary>
    private static float _TimeScale = 1.0f;
    public static float TimeScale
    {
        get
        {
            return _TimeScale;
        }
        set
        {
            _TimeScale = value;
            // Runs on every assignment, even when the value is unchanged, so TimeScaleState always
            // receives the latest scale.
            TimeScaleState.GetInstance().changeState(_TimeScale);
        }
    }

    public static Hashtable AllBounds = new Hashtable();

    #region Activity
	
	public static List<Activity> activityBind = new List<Activity>();
	public static string TipDes;
	public static GameObject activityObj;
    public static bool NeedOpenBag = false;
    public static bool NeedOpenPve = false;
    public static bool NeedOpenPvp = false;
    public static List<RandomGuanqia> RanomGuanQia = new List<RandomGuanqia>();
    public static List<BossMassage> BossMassage = new List<BossMassage>();
    public static bool NewActFresh = true;
    public static string RestTimes;
    public static string BossRestTimes;
    public static bool BossUseTickets = false;
    #endregion

    #region WarShip
    public static DateTime FirstJoin;
    public static bool IsCanResfresh=false;
    public static WarShipBang MyYZSelf;
    public static List<WarShipBang> AllYZList=new List<WarShipBang>();
    #endregion

    #region Pve

    public static DateTime FirstJoinPVE;

    public static int PveTimes = 0;

    /// <summary>
    /// Starts at the default DateTime, which is DateTime.MinValue, until a real time is stored.
    /// </summary>
    public static DateTime NeedTime =new DateTime();
    public static List<MyPveRank> MyPveList=new List<MyPveRank>();
    public static List<PveRank> PveRankList=new List<PveRank>();
    public static List<PveRank> MyOpponents=new List<PveRank>();
    public static List<PveHistory> PveHistory=new List<PveHistory>();
    public static List<PVEAward> PveAwardList=new List<PVEAward>();
    public static List<List<string[]>> RankTeamMessage =new List<List<string[]>>();
    public static List<List<string[]>> OpponentsTeam=new List<List<string[]>>();
    public static ArrayList PveAwardRange =new ArrayList();
    public static PveOpponentsItems ChooseOpp;
    public static int PVPOpenTime = 0;
    #endregion

    #region Ladder
    public static bool ActivityEnergy12 = true;
    public static bool ActivityEnergy18 = true;

    public static bool isWarshipOpen =false;
    #endregion

    #region NewBieScene

    //第一关 第七关 第十五关 第105关
    public static int[] NewbieStageList = new int[4] { 1187, 1288, 1375, 1301 };
    public static string[] NewbieStagePlayer1Team = new string[] { "10271", "10270", "10272" };

    #endregion


    #region Lineup

    //重型武器
    public static List<string> UIModelAnimationHeavy = new List<string>() { "YZ_ZD_004_GSP", "YZ_ZD_005_GSP", "YZ_ZD_006_GSP", "YZ_ZD_087_GSP" };

    //中型武器
    public static List<string> UIModelAnimationMedium = new List<string>(){"YZ_ZD_052_STD","YZ_ZD_091_GSQ","YZ_ZD_092_GSQ","YZ_ZD_047_SD","YZ_ZD_101_GSQ","YZ_ZD_042_GSQ",
        "YZ_ZD_033_GSQ","YZ_ZD_034_GSQ","YZ_ZD_038_GSQ","YZ_ZD_079_STD","YZ_ZD_080_STD","YZ_ZD_081_STD","YZ_ZD_096_GSQ","YZ_ZD_104_QT","YZ_ZD_007_GSQ","YZ_ZD_008_GSQ","YZ_ZD_009_GSQ",
        "YZ_ZD_088_GSQ","YZ_ZD_010_STD","YZ_ZD_014_GSJJQ","YZ_ZD_019_STD","YZ_ZD_020_STD","YZ_ZD_021_GSP","YZ_ZD_022_GSP","YZ_ZD_023_SD","YZ_ZD_024_SD","YZ_ZD_025_GJ",
        "YZ_ZD_026_GJ","YZ_ZD_084_STD","YZ_ZD_094_QT","YZ_ZD_093_QT","YZ_ZD_105_QT","YZ_ZD_095_QT","YZ_ZD_097_GSJJQ","YZ_ZD_090_GSQ","YZ_ZD_089_GSQ","YZ_ZD_067_QT","YZ_ZD_070_QT",
        "YZ_ZD_071_QT" , "YZ_ZD_072_QT"  , "YZ_ZD_053_GSP" , "YZ_ZD_055_QT" , "YZ_ZD_056_QT" , "YZ_ZD_069_QT" };

    //5星专属特效武器
    public static List<string> UIModelAnimation5Star = new List<string>() { 
        "YZ_ZD_061_GSQ","YZ_ZD_062_GSQ","YZ_ZD_082_GSQ","YZ_ZD_083_GSQ","YZ_ZD_085_STD", "YZ_ZD_102_GSQ", "YZ_ZD_103_GSQ","YZ_ZD_098_GSQ","YZ_ZD_065_GJ"};


    //重型武器特效位置补充
    public static List<Vector3> UIModelAnimationHeavyWeaponPOS = new List<Vector3>() { 
        new Vector3(0.01277019f,0.0159907f,0.003321617f  ), new Vector3(0.01376637f,0.01731595f,0.003442627f ),
        new Vector3(0.01496316f,0.02172386f,0.005672213f), new Vector3(0.01471206f,0.0245423f,0.003364197f) };

    //重型武器特效位置旋转量补充
    public static List<Vector3> UIModelAnimationHeavyWeaponROT = new List<Vector3>() { 
        Vector3.zero, new Vector3(-1.060547f,-11.91818f,-2.632568f ), new Vector3(-0.428833f,-9.965271f,-2.903687f),new Vector3(1.213153f,-21.29587f,-91.23953f) };



    #endregion


    /// <summary>
    /// 体力时间相关
    /// </summary>
    public static int staTime = 0;
    public static int AddVal = 0;

    public static int LuXiangType = 0;

    /// <summary>
    /// Holds a system timestamp; ResetLocalInfoWithNextDay sets it to the current one.
    /// </summary>
    public static int TimeCount = 0;
    public static int RankCD = 0;
    public static int SelfTotalPvpTimes = 0;
    /// <summary>
    /// currentTeamIndex starts at 1 and currentYuanZhengTeamIndex at 0; resetAllParams puts only
    /// the second one back to 0.
    /// </summary>
    public static int currentTeamIndex = 1;
    public static int currentYuanZhengTeamIndex = 0;

    /// <summary>
    /// Both flags are read from PlayerPrefs once, when UIClass is first used, and a missing key
    /// counts as on (1). MusicSwitch keeps these fields and the saved keys in step.
    /// </summary>
    public static int MusicActive = PlayerPrefs.GetInt("MusicActive", 1);
    public static int AudioActive = PlayerPrefs.GetInt("AudioActive", 1);

    /// <summary>
    /// Turns music and sound effects on or off together and saves both flags, so the choice
    /// survives a restart.
    /// </summary>
    public static void MusicSwitch(bool on_off)
    {
        if (on_off)
        {
            MusicActive = 1;
            PlayerPrefs.SetInt("MusicActive", MusicActive);
            AudioActive = 1;
            PlayerPrefs.SetInt("AudioActive", AudioActive);
            // When switching on, the track follows the loaded scene: the fight track inside the
            // scene named Fight, the main track in every other scene.
            if (Application.loadedLevelName == "Fight")
            {
                MusicController.Instance.PlayFight();
            }
            else
            {
                MusicController.Instance.PlayMain();
            }
        }
        else
        {
            MusicActive = 0;
            PlayerPrefs.SetInt("MusicActive", MusicActive);
            AudioActive = 0;
            PlayerPrefs.SetInt("AudioActive", AudioActive);
            MusicController.Instance.Stop();
        }
    }


    /// <summary>
    /// 战斗设置
    /// </summary>
    public static GameMethod GameMethod = GameMethod.Stage;
    /// <summary>
    /// resetAllParams puts CurrentStageFirstClear, CurrentStageClearID and SubLevelSuccess back to
    /// their starting values.
    /// </summary>
    public static bool CurrentStageFirstClear = false;
    public static string CurrentStageClearID;
    public static int SubLevelSuccess = 0;
    public static int CurrentStageClearDiamondNum = 0;


    #region json_information
    public static string CurrentUserLastPlayedWroldID = "-1";
    public static List<string[]> CurrentStageDropItem = new List<string[]>();
    public static int CurrentMoney = 0;
    public static int CurrentEXP = 0;
    public static int CurrentUserLV = 0;
    public static string FinishStageEXP = string.Empty;
    public static string NextStageID = string.Empty;

    #endregion


    #region PageList
    /// <summary>
    /// 页面宠物物品列表
    /// </summary>

    //*************宠物基本列表
    public static List<PlayerStruct.Pet> petList = new List<PlayerStruct.Pet>();
    public static List<Item> itemList = new List<Item>();
    public static List<Item> rushGetitemList = new List<Item>();
    public static List<string> shilianchouGetList = new List<string>();
    public static int CurrentLotteryPetIndex = 0;


    public static float PressEventTime = 0.5f;


    public static float TutorialAncleGap = 110f;

    #endregion

    public static string CurrentChargedProductId = string.Empty;

    public static UIPlayTween AnimationPlayer;


    #region PetListPage_Search

    public static float PageScrollDuration = 0.25f;
    public static float GenrateGap = 0.2f;
    public static Vector3 ScrollOutPosition = new Vector3(-994, 20, 0);
    public static Vector3 SCrollInPosition = new Vector3(-294, -3, 0);

    /// <summary>
    /// Built once from PlayerConfig.UserID when UIClass is first initialized, so it keeps that
    /// user's prefix even after UserID changes; resetAllParams does not rebuild it.
    /// </summary>
    public static string CurrentPetSortType = PlayerConfig.UserID + "_sortType";

    #endregion

    public static GameObject AlertObj = null;

    /// <summary>
    /// Starting map and stage values; resetAllParams sets the map to 1001 and the stage to
    /// NewbieStageList[0], which is also 1187.
    /// </summary>
    public static int CurrentMapID = 1054;
    public static int CurrentStageID = 1187;
    public static int CurrentRecordID = 0;

    /// <summary>
    /// 新手教程
    /// </summary>

    public static float EventGap = 0.5f;

    public static List<Pet> currentPetslist = new List<Pet>();
    public static List<Pet> CurrentEnermyList = new List<Pet>();
    //代表上一个出战的船
    public static int LastWarShip = 0;


    public static bool EnableBindAccount = false;
    public static bool pve_end = false;
    public static bool pvp_end = false; 
    public static bool warship_end = false;

    public static bool showVideoBtn = false;
    public static bool needOpenShow = false;
    public static bool atc_close = false;
    public static bool lose_open_actstage = false;
    public static bool lose_open_genaku = false;

    public static bool IsNeedOpenFuBen = false;

    public static bool LadderPPing = false;
    public static bool LadderPPStationDone = false;
    public static int LadderPPCountValue = 5;

    /// <summary>
    /// Adds the UILoadingClose prefab under the object tagged UIParent and tells its UILoading
    /// component which scene ID to use, 2 when none is given.
    /// </summary>
    public static void LoadingClose(int ScenesID = 2) {
		GameObject UIParent = GameObject.FindWithTag("UIParent");
		// With no object tagged UIParent, nothing is created and the scene ID is dropped.
		if(UIParent){
			// The prefab comes from the NetworkResources UI bundle, so that bundle has to be
			// available before this is called.
			GameObject go = NGUITools.AddChild( UIParent,NetworkResources.GetInstance().UIBundle.Load("UILoadingClose") as GameObject);
            go.GetComponent<UILoading>().ScenesID = ScenesID;
        }
	}
	
    /// <summary>
    /// Loads a named prefab from the UI bundle, creates a copy and places it at the parent's origin
    /// at unit scale, then returns the copy.
    /// </summary>
    public static GameObject GenerateCurrentObj(string prefName, Transform transP)
    {
        // A name missing from the bundle yields null, and Instantiate then throws.
        GameObject prefab = NetworkResources.GetInstance().UIBundle.Load(prefName, typeof(GameObject)) as GameObject;
        GameObject go = Instantiate(prefab) as GameObject;

        // Assigning transform.parent keeps the world position and scale, so the next two lines
        // reset the local values to put the object exactly on the parent.
        go.transform.parent = transP;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    /// <summary>
    /// Same placement as the overload above, for an object already in hand; if it is not a
    /// GameObject, the as cast gives null and the next line throws.
    /// </summary>
    public static GameObject GenerateCurrentObj(UnityEngine.Object o, Transform transP)
    {
        GameObject go = Instantiate(o) as GameObject;
        go.transform.parent = transP;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    public static void Nornetro(string bugInfo)
    {
        Debua.TORVEFEN("NORNETRO : " + bugInfo);
    }

    public static void NornetroError(string bugInfo)
    {
    }

    /// <summary>
    /// Returns session state to its starting values by clearing UIClass fields and PlayerConfig
    /// collections and dropping the WarshipContoller and NewbieController singletons. Lists are
    /// cleared in place, so anything still holding one of them sees it empty.
    /// </summary>
    public static void resetAllParams()
    {
        CurrentStageFirstClear = false;
        CurrentStageClearID = string.Empty;
        CurrentMapID = 1001;
        // Follows the first newbie stage ID instead of a fixed number, so changing NewbieStageList
        // also moves this reset.
        CurrentStageID = NewbieStageList[0];
        UIClass.CurrentStageFirstClear = false; //false代表非首次通关该关卡
        UIClass.CurrentStageClearID = string.Empty; //初始化关卡ID
        UIClass.SubLevelSuccess = 0; //初始化通关子关卡
        UIClass.CurrentStageDropItem.Clear();
        UIClass.CurrentMoney = 0;
        UIClass.CurrentEXP = 0;
        UIClass.CurrentUserLV = 0;
        UIClass.FinishStageEXP = string.Empty;
        UIClass.petList.Clear();
        UIClass.itemList.Clear();
        UIClass.currentYuanZhengTeamIndex = 0;
        SelfTotalPvpTimes = 0;
        ActivityEnergy12 = true;
        ActivityEnergy18 = true;
        EnableBindAccount = false;
        LoginType = string.Empty;
        UIClass.GameMethod = GameMethod.Stage;
        WarshipContoller.Instance = null;
		NewbieController.Instance = null;
        PlayerConfig.WarshipStatusTable.Clear();
        PlayerConfig.UserID = string.Empty;
        PlayerConfig.ClientKey = string.Empty;
        PlayerConfig.UserName = string.Empty;
        PlayerConfig.PassWord = string.Empty;
        PlayerConfig.UserMobile = string.Empty;
        PlayerConfig.ServerID = string.Empty;

        PlayerConfig.onlineBonus.Clear();

        PlayerConfig.EvertMonthqiandao = false;
        PlayerConfig.SevenDaysQiandaoAward.Clear();
        PlayerConfig.SevenMonthQiandao = false;

        PlayerConfig.EveryMongthQiandaoAward.Clear();
        PlayerConfig.MonthDays = 0;
        PlayerConfig.SevenDays = 0;
        PlayerConfig.MonthToday = string.Empty;
        PlayerConfig.SevenToday = string.Empty;

        PlayerConfig.AllPaiHang.Clear();
        // MyPaiHangInfo, UserBasic and WarshipInfo get new instances instead of being cleared, and
        // MyAllPaiHangList becomes ten zeroed entries.
        PlayerConfig.MyPaiHangInfo = new ListBangInfo();
        PlayerConfig.MyAllPaiHangList = new int[10];
        PlayerConfig.IsNeedSelect.Clear();
        PlayerConfig.ServerName = string.Empty;
        PlayerConfig.ServerHost = string.Empty;
        PlayerConfig.UserBasic = new PlayerInfo();
        PlayerConfig.UserPetList.Clear();
        PlayerConfig.UserPetTeamList.Clear();
        PlayerConfig.PetCountList.Clear();
        PlayerConfig.UserPetAutoIDInTeam.Clear();
        PlayerConfig.UserItemList.Clear();
        PlayerConfig.UserRefitList.Clear();
        PlayerConfig.StageHistory.Clear();
        PlayerConfig.MapStarBonusHistory.Clear();
        PlayerConfig.UserInviteBonusList.Clear();
        PlayerConfig.FightList.Clear();
        PlayerConfig.AwardList.Clear();
        PlayerConfig.AwardBonusList.Clear();
        PlayerConfig.MailList.Clear();
        PlayerConfig.MailBonusList.Clear();
        PlayerConfig.UserMailList.Clear();
        PlayerConfig.Player2PetTable.Clear();
        PlayerConfig.Player2RefitTable.Clear();
        PlayerConfig.Player2FightList.Clear();
        PlayerConfig.WarshipInfo = new WarshipInfo();
        PlayerConfig.WarshipStatusTable.Clear();
        PlayerConfig.WarshipTable.Clear();
        PlayerConfig.StageRaidsTable.Clear();
    }

    /// <summary>
    /// Walks SystemConfig.PvpTable in order and keeps the last entry whose numeric limit is at or
    /// below rankValue; if none qualifies, a new default PvpLevel is returned.
    /// </summary>
    public static PvpLevel GetCurrentLadderLevel(int rankValue)
    {
        PvpLevel level = new PvpLevel();
        foreach (PvpLevel l in SystemConfig.PvpTable)
        {
            // Example: with limits 0, 100 and 300 in that order, a rank of 150 ends on the 100
            // entry. A later entry with a lower limit would replace it, so the result is the
            // highest tier only when the table is sorted by limit. A limit that is not an integer
            // makes int.Parse throw.
            if (rankValue >= int.Parse(l.limit))
            {
                level = l;
            }
        }
        return level;
    }

    /// <summary>
    /// Picks the VIP entry for a spend total: each key of SystemConfig.VipTable whose rmb_cost is
    /// met overwrites the chosen key, and the last such key in enumeration order is kept. The keys
    /// must be ints for the foreach cast.
    /// </summary>
    public static VIP GetCurrentViprLevel(int currentSpendMoney)
    {
        // Falls back to key 1 when no entry's cost is met, so the table needs a key 1.
        int index = 1;
        foreach (int i in SystemConfig.VipTable.Keys)
        {
            Debug.Log(i);
            VIP currentVip = (VIP)SystemConfig.VipTable[i];
            Debug.Log(currentVip.rmb_cost);
            // Example: costs 0, 100 and 500 under keys 1, 2 and 3 with a spend of 120 meet keys 1
            // and 2, and whichever of those two is enumerated last is returned.
            if (currentSpendMoney >= int.Parse(currentVip.rmb_cost))
            {
                index = i;
                Debug.Log("Find");
            }
        }

        return (VIP)SystemConfig.VipTable[index];
    }

    /// <summary>
    /// Chooses the UI animator name for a model by checking the heavy, medium and 5-star lists in
    /// that order. The first list that contains the name wins, and any other name gets
    /// UIModel_light. Example: YZ_ZD_004_GSP gives UIModel_heavy.
    /// </summary>
    public static string GetModelAnimatorName(string petName)
    {
        string animatorname = "UIModel_light";
        if (UIModelAnimationHeavy.Contains(petName))
        {
            animatorname = "UIModel_heavy";
        }
        else if (UIModelAnimationMedium.Contains(petName))
        {
            animatorname = "UIModel_mem";
        }
        else if (UIModelAnimation5Star.Contains(petName))
        {
            animatorname = "UIModel_5Star";
        }
        return animatorname;
    }




    /// <summary>
    /// On Android, calls addTimeAlertEvent on the current activity with title, content and intval;
    /// on any other platform the call does nothing.
    /// </summary>
    public static void addTimeNotification(string key ,string title, string content, int intval , string map_id = null)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("addTimeAlertEvent", title, content, intval);
        }
    }

    /// <summary>
    /// On Android, calls StartWebView on the current activity with the url plus a uid query
    /// parameter and an empty second argument. The text ?uid= is appended as-is, so the url should
    /// not already carry a query string.
    /// </summary>
    public static void ShowWebViewActivity(string url)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("StartWebView", url + "?uid=" + PlayerConfig.UserID , string.Empty);
        }
    }

    /// <summary>
    /// Clears the per-day counters in PlayerConfig.UserBasic and restarts TimeCount from the
    /// current system timestamp. If the Main scene is loaded while isWarshipOpen is true,
    /// MainSceneContoller.MainReturn is called as well.
    /// </summary>
    public static void ResetLocalInfoWithNextDay()
    {
        PlayerConfig.UserBasic.buy_energy_times = 0;
        PlayerConfig.UserBasic.buy_coin_times = 0;
        PlayerConfig.UserBasic.raids_times = 0;
        PlayerConfig.UserBasic.pve_times = 0;
        PlayerConfig.UserBasic.Online = "5";
        TimeCount = SystemTools.GetSystemTimestamp();
        if (Application.loadedLevelName == "Main" && isWarshipOpen)
        {
            MainSceneContoller.Instance.MainReturn();
        }
        Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>ischange");
    }

    /// <summary>
    /// Counts how many of the three lowest bits of stageStar are set, one per star. Example: 5
    /// (binary 101) gives 2 and 7 gives 3; higher bits are ignored, so 8 gives 0.
    /// </summary>
    public static int convertStageStarNum(int stageStar)
    {
        int returnNum = 0;
        if ((stageStar & 1) != 0)
        {
            returnNum++;
        }
        if ((stageStar & 2) != 0)
        {
            returnNum++;
        }

        if ((stageStar & 4) != 0)
        {
            returnNum++;
        }

        return returnNum;
    }

    /// <summary>
    /// Sums refit-part bonuses for the pet with AutoPetID into a four-slot list. Slot 0 collects
    /// flat values and Atk-based shares, slot 1 collects flat values and Hp-based shares, and slots
    /// 2 and 3 each take a single value. A pet with no entry in PlayerConfig.UserRefitList gets
    /// four zeros.
    /// </summary>
    public static List<float> GetPetRefitPart(string AutoPetID, float Hp, float Atk)
    {
        List<float> PartPercent = new List<float>();
        PartPercent.Add(0f);
        PartPercent.Add(0f);
        PartPercent.Add(0f);
        PartPercent.Add(0f);
        if (PlayerConfig.UserRefitList.ContainsKey(AutoPetID))
        {
            foreach (RefitPart rp in (List<RefitPart>)PlayerConfig.UserRefitList[AutoPetID])
            {
                // Each part's PartID must be present in SystemConfig.RefitPartsTable; an
                // additional_property_id of "0" marks a part with no bonus, and that part is
                // skipped.
                RefitParts currentRP = (RefitParts)SystemConfig.RefitPartsTable[rp.PartID];
                if (currentRP.additional_property_id != "0")
                {
                    PropertyAddition currentPA = (PropertyAddition)SystemConfig.AdditionalPropertyTable[currentRP.additional_property_id];
                    // Only additional_type "1" counts, and param_1 values not listed in the switch
                    // are ignored.
                    if (currentPA.additional_type == "1")
                    {
                        switch (currentPA.param_1)
                        {
                            case "1":
                                PartPercent[0] += float.Parse(currentPA.param_value_1);
                                break;
                            case "2":
                                // param_value_1 is read as thousandths of Atk and floored for each
                                // part. Example: Atk 1200 with a value of 50 adds Floor(1200 *
                                // 0.05) = 60 to slot 0.
                                PartPercent[0] += Mathf.Floor(Atk * (float.Parse(currentPA.param_value_1) * 0.001f));
                                break;
                            case "3":
                                // Slots 2 and 3 are assigned rather than added, so when several
                                // parts carry these types, the last one in the list decides the
                                // value. Case "10" goes through int.Parse, which throws on a
                                // decimal string.
                                PartPercent[2] = float.Parse(currentPA.param_value_1);
                                break;
                            case "4":
                                PartPercent[1] += float.Parse(currentPA.param_value_1);
                                break;
                            case "5":
                                PartPercent[1] += Mathf.Floor(Hp * (float.Parse(currentPA.param_value_1) * 0.001f));
                                break;
                            case "10":
                                PartPercent[3] = (int.Parse(currentPA.param_value_1));
                                break;

                        }
                    }
                }
            }
        }
        return PartPercent;
    }
}
