/*
 * Builds the activity-stage screen for the one activity world whose key is in actmapID, looked up
 * in acitivtyWorldTable. Start takes over the shared return button and calls BindStage, which
 * picks a layout from world_id: one coloured stage (1–4), up to four material or gold stages (5,
 * 6), one boss stage (7), random challenges (8) or boss challenges (9). Cases 8 and 9 load data
 * from the web API in coroutines, keep it in static UIClass fields and then fill the UI. Clicking
 * a stage opens a UIActStagePanel whose stage id is the clicked object's name, so each binder
 * renames its buttons to stage ids before wiring clicks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Boomlagoon.JSON;

public class ActStageContoller : MonoBehaviour
{
	/// <summary>
	/// Key into both acitivtyWorldTable and SystemConfig.StageTable; it must be set before Start
	/// runs, since BindStage reads it only once.
	/// </summary>
	public string actmapID = string.Empty;
	public string ActivityWorldType = string.Empty;
	/// <summary>
	/// Values are cast to SystemStruct.World; if actmapID is not a key, BindStage returns and every
	/// layout stays hidden.
	/// </summary>
	public Hashtable acitivtyWorldTable = new Hashtable();

	public GameObject[] allactstageitem;
	public GameObject hallo;//哈莱乌克	
	public GameObject nohallo;
	public GameObject boss;

	public UIEventListener btnBoss;
	public UIEventListener btnHallo;

	public UISprite hallomove;
	public UILabel[] lbldiffi;
	public UILabel[] lblStageName;

	public UILabel lblBossTitle;
	public UILabel lblBossStagename;

	/// <summary>
	/// Passed unchanged to each opened UIActStagePanel as its ResetTimes.
	/// </summary>
	public string RestTime;//剩余时间
	public GameObject lastcailiaojudian;
	public GameObject jinbijudian3;
	public GameObject jinbijudian4;
	public GameObject BOSSINFOGAMEOBJECT;
	
	public UILabel lblHalloDiff;//哈罗道具的关卡难度
	public UILabel lblHalloName;//哈罗道具的关卡名称

	/// <summary>
	/// 随机挑战活动
	/// </summary>
	public GameObject RandomTiaozhanObj;
	public UILabel Random_Times;
	public RandomTiaozhanControlls[] RandomGaunqias;
	public UILabel RandomTips;

	/// <summary>
	/// BOSS挑战活动
	/// </summary>
	public GameObject BossTiaozhanObj;//BOSS挑战父物体
	public UILabel FightTimes;
	public UIEventListener Btn_BossShow;
	public GameObject[] BossPlace;//BOSS挑战模型放置地点
	public GameObject[] BossDi;//BOSS挑战每一个装备的底座
	public GameObject[] BossBg;//BOSS挑战的BOSS背景

	/// <summary>
	/// Both arrays are indexed by world_id minus one, so world "1" uses element 0; their order must
	/// follow world ids 1 to 4.
	/// </summary>
	private string[] movename=new string[]{"003_honghaluojudian2","003_huanghaluojudian2","003_lanhaluojudian2","003_lvhaluojudian2"};
	private string[] dizuoname=new string[]{"003_honghaluojudian1","003_huanghaluojudian1","003_lanhaluojudian1","003_lvhaluojudian1"};
	/// <summary>
	/// Boss models spawned by BindBossTiaozhan, kept so the next bind can destroy them before
	/// spawning new ones.
	/// </summary>
	private List<GameObject> AllBoss = new List<GameObject>();

	private static Dictionary<string, int> ln;
	// Use this for initialization
	void Start ()
	{
        if (NewbieController.Instance == null )
        { 
            // Set here only when there is no NewbieController instance; QuitActStage sets it back
            // to false.
            UIClass.atc_close = true;
        }
        RandomTips.text = ChineseConfig.NewActStage[UIClass.LanguangType][3];

		BindStage ();
		// The return button first leaves this screen; QuitActStage then restores BtnBack so the
		// next press goes back to the main scene.
		MainSceneContoller.Instance.btnReturn.onClick=QuitActStage;
	}
	void QuitActStage (GameObject go)
	{
        UIClass.atc_close = false;
        MainSceneContoller.Instance.btnReturn.onClick = BtnBack;
        MainSceneContoller.Instance.showActFuben();
		if (this.gameObject) {
			UnityEngine.Object.Destroy (this.gameObject);
		}
	}
	void BtnBack (GameObject go)
	{
		MainSceneContoller.Instance.MainReturn ();
	}
	//绑定活动副本关卡信息，隐藏或显示
	void BindStage ()
	{
        UnityEngine.Debug.LogError(actmapID);
		//没有这个副本就没有活动副本的关卡
		if (!acitivtyWorldTable.ContainsKey (actmapID))
			return;
		var wd = (SystemStruct.World)(this.acitivtyWorldTable [actmapID]);
		//绑定关卡信息，根据不同类型的副本类型决定
		switch (wd.world_id) {
		case "1":
		case "2":
		case "3":
		case "4":
			// world_id "1" to "4" becomes the colour index that BindHallo uses to pick sprites.
			BindHallo (int.Parse (wd.world_id));
			break;
		case "5":
		case "6":
			// "5" gives the gold layout and "6" the material layout in BindItemOrGold.
			BindItemOrGold (int.Parse (wd.world_id));
			break;
		case "7" :
			BindBoss();
			break;
        case "8":
            GetRandomGuanqiaMassage();
            break;
        case "9":
            GetBossMassage();
            break;
		default:
			break;
		}
	}
	/// <summary>
	/// 远程获取数据来绑定随机挑战
	/// </summary>
	void GetRandomGuanqiaMassage()
	{
        RandomTiaozhanObj.SetActive(true);
        // When NewActFresh is true the list is fetched from the server; otherwise the cached
        // RestTimes and RanomGuanQia are reused.
        if (UIClass.NewActFresh)
        {
            StartCoroutine("BindRandomMassage");
        }
        else
        {
            // The shown count is capped at the daily limit: with limit 5, RestTimes "7" shows
            // "5/5" and "3" shows "3/5".
            if (int.Parse(UIClass.RestTimes) >= SystemConfig.ConfigInfo.daily_rand_task_times)
            {
                Random_Times.text = ChineseConfig.NewActStage[UIClass.LanguangType][0] + SystemConfig.ConfigInfo.daily_rand_task_times + "/" + SystemConfig.ConfigInfo.daily_rand_task_times;
            }
            else
            {
                Random_Times.text = ChineseConfig.NewActStage[UIClass.LanguangType][0] + UIClass.RestTimes + "/" + SystemConfig.ConfigInfo.daily_rand_task_times;
            }
            BindRandomGuaqi();
        }
	}
	/// <summary>
	/// 绑定随机挑战挑战的信息
	/// </summary>
	void BindRandomGuaqi()
	{
        Debug.Log(UIClass.RanomGuanQia.Count + "sds" + RandomGaunqias.Length);
		// Slot i takes RanomGuanQia[i], so the list needs at least as many entries as there are
		// slots, or indexing throws.
		for(int i=0;i<RandomGaunqias.Length;i++)
		{
            RandomGaunqias[i].gameObject.GetComponent<RandomTiaozhanControlls>().Guanqia = UIClass.RanomGuanQia[i];
            RandomGaunqias[i].gameObject.GetComponent<RandomTiaozhanControlls>().Bind();
		}
	}
    /// <summary>
    /// 活动BOSS挑战
    /// </summary>
    void BindBoss()
    {
        NGUITools.SetActive(boss, true);
        // Only the first stage of this world is bound to the boss button.
        var lists = (List<SystemStruct.Stage>)(SystemConfig.StageTable[actmapID]);
        var item = lists [0];
        btnBoss.gameObject.name = item.stage_id;
        btnBoss.onClick = showactstageinfo;

        // stage_name is split on '-': the part before the first hyphen is the stage name and the
        // part after it is the title; a name with no hyphen throws here.
        var nameParts = item.stage_name.Split('-');
        lblBossTitle.text = nameParts [1];
        lblBossStagename.text = nameParts [0];
    }
    void GetBossMassage()
    {
        BossTiaozhanObj.SetActive(true);
        StartCoroutine("BindBossTiaoZhanMassage");
    }
    /// <summary>
    /// 绑定BOSS的模型
    /// </summary>
    void BindBossTiaozhan()
    {
        // Models from an earlier bind are destroyed first so repeated loads do not stack up.
        foreach (GameObject ig in AllBoss)
        {
            Destroy(ig);
        }
        AllBoss.Clear();
        // The same index i reaches BossPlace, BossDi and BossBg, so each needs at least as many
        // entries as BossTianzhan.
        for (int i = 0; i < SystemConfig.BossTianzhan.Count;i++ )
        {
            var boss = SystemConfig.BossTianzhan[i];
            string id = boss.BossModelId;
            GameObject model = NetworkResources.GetInstance().getPetModelPrefab(id);
            if (model == null)
            {
                // A missing model falls back to a fixed default prefab.
                model = NetworkResources.GetInstance().getPetModelPrefab("YZ_ZD_000");
            }
            GameObject temp_model = NGUITools.AddChild(BossPlace[i], model);
            temp_model.transform.localPosition = new Vector3(0f, 0f, -500f);
            temp_model.transform.eulerAngles = new Vector3(25f, -180, 0f);
            temp_model.transform.localScale = new Vector3(2300f, 2300f, 2300f);
            temp_model.gameObject.name = id;
            // Layer 5 is Unity's built-in UI layer; every child is moved to it as well, so the UI
            // camera draws the whole model.
            temp_model.layer = 5;
            foreach (Transform ttm in temp_model.GetComponentsInChildren <Transform>() ){
                ttm.gameObject.layer = 5; 
                //判段是否有FX特效
                if (ttm.name.Contains("fx_") || ttm.name.Contains("FX"))
                {
                    NGUITools.SetActive(ttm.gameObject,false);
                }
            }
           
            string ment_name = UIClass.GetModelAnimatorName(id);
            RuntimeAnimatorController MyController = Resources.Load("animator/" + ment_name) as RuntimeAnimatorController;
            temp_model.GetComponent<Animator>().runtimeAnimatorController = MyController;
            temp_model.GetComponent<Animator>().SetInteger("state", 0);
            // The collider is in the model's local units; at scale 2300, a size of 0.04 spans
            // about 92 UI units.
            BoxCollider box = temp_model.AddComponent<BoxCollider>();
            box.center = new Vector3(0f, 0.02f, 0f);
            box.size = new Vector3(0.04f, 0.04f, 0.04f);

            BossDi[i].SetActive(true);
            // The base is renamed to the boss Id, which ShowBossMassage matches against
            // BossTianzhan.
            BossDi[i].name = boss.Id;
            UIEventListener.Get(BossDi[i]).onClick = ShowBossMassage;
            bool isActivit = false;//绑定BOSS背景
            // Unlock type "2" counts as met when the player's stage history has the stage in
            // Unlick_param.
            if (PlayerConfig.StageHistory.ContainsKey(boss.Unlick_param) && boss.Unlock_Type == "2")
            {
                isActivit = true;
            }
            // Type "1" hides the background while Unlick_param is above the user level, e.g. param
            // 20 at level 15; other unlock types show it.
            if ((boss.Unlock_Type == "1") && int.Parse(boss.Unlick_param) > int.Parse(PlayerConfig.UserBasic.user_level) || (boss.Unlock_Type == "2" && !isActivit))
            {
                BossBg[i].SetActive(false);
            }else
            {
                BossBg[i].SetActive(true);
            }
            AllBoss.Add(temp_model);
        }
    }
    void ShowBossMassage(GameObject go)
    {
        // The panel is parented to the object tagged UIParent; if no boss Id matches the clicked
        // name, Bossmassage is left unset.
        GameObject bossmassage = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), NetworkResources.GetInstance().UIBundle.Load("BossTiaozhanPanel", typeof(GameObject)) as GameObject);
        for (int i = 0; i < SystemConfig.BossTianzhan.Count; i++)
        {
            if (SystemConfig.BossTianzhan[i].Id == go.name)
            {
                bossmassage.GetComponent<BossTiaoZhanControlls>().Bossmassage = SystemConfig.BossTianzhan[i];
            }

        }
        bossmassage.transform.localPosition = new Vector3(0, 0f, -1500);
    }

	/// <summary>
	/// 哈莱乌克活动
	/// </summary>
	/// <param name="color">Color.</param>
	private void BindHallo (int color)
	{
		NGUITools.SetActive(hallo,true);
		var lists = (List<SystemStruct.Stage>)(SystemConfig.StageTable [actmapID]);
		var item = lists [0];
		btnHallo.gameObject.name = item.stage_id;
		btnHallo.onClick = showactstageinfo;

		hallomove.spriteName = movename[color-1];
		btnHallo.GetComponent<UISprite>().spriteName = dizuoname[color-1];

        string sa = item.stage_name;
        // The last three characters hold a two-character difficulty plus one closing character,
        // and one more character before them is dropped: "Forest(01)" gives "01" and "Forest".
        // Names shorter than four characters throw.
        string chapter = sa.Substring(sa.Length - 3, 2);
        string maps = sa.Substring(0, sa.Length - 4);

        lblHalloDiff.text = chapter;
        lblHalloName.text = maps;

        // The stage panel opens at once, without waiting for a click.
        showactstageinfo(btnHallo.gameObject);
	}
	/// <summary>
	/// 材料和金币底下的活动
	/// </summary>
	private void BindItemOrGold (int type)
	{
		NGUITools.SetActive(nohallo,true);
		// All markers and slots are hidden first, so only those for this world's stages come back
		// on.
		NGUITools.SetActive(jinbijudian3,false);
		NGUITools.SetActive(jinbijudian4,false);
		NGUITools.SetActive(lastcailiaojudian,false);
		foreach (var item in allactstageitem) {
			NGUITools.SetActive(item,false);
		}
		var lists = (List<SystemStruct.Stage>)(SystemConfig.StageTable [actmapID]);
		string[] sprites = new string[] {
			"003_cailiaoben",
			"003_jinbiben",
		};
		string sprite = "003_cailiaoben";
		// Type 5 uses the gold sprites and any other type the material ones, with suffix 1 to 4
		// for each slot.
		if (type == 5) {
			sprite = sprites [1];
		}else{
			sprite = sprites [0];
		}
		for (int i = 0; i < lists.Count; i++) {
			// At most four stages are shown, matching the four slots and label arrays.
			if (i > 3){
				break;
			}
			var item = allactstageitem [i];
			var stage = lists [i];
			item.name = stage.stage_id;
			NGUITools.SetActive(item,true);
			item.gameObject.GetComponent<UIEventListener>().onClick = showactstageinfo;
            string sa = stage.stage_name;
            string chapter = sa.Substring(sa.Length - 3, 2);
            string maps = sa.Substring(0, sa.Length - 4);
            lbldiffi[i].text = chapter;
            lblStageName[i].text = maps;
			item.GetComponent<UISprite>().spriteName = sprite + (i+1).ToString();
			//额外处理的部分
			if (type == 6) {
				// For materials, the extra marker is shown only on the fourth slot.
				if (i == 3) {
					NGUITools.SetActive(lastcailiaojudian,true);
				}else{
					NGUITools.SetActive(lastcailiaojudian,false);
				}
			}
			if (type == 5) {
				// For gold, the third and fourth slots each turn on their own marker.
				if (i == 2) {
					NGUITools.SetActive(jinbijudian3,true);
				}else if(i == 3)
                {
					NGUITools.SetActive(jinbijudian4,true);
				}else{
					
				}
			}
		}
	}
	//点击进入该关卡
	void showactstageinfo (GameObject go)
	{
		// The panel is a child of this object, so QuitActStage removes it along with this object.
		var actstageinfo = NGUITools.AddChild(base.gameObject,NetworkResources.GetInstance().UIBundle.Load("UIActStagePanel",typeof(GameObject)) as GameObject);
		actstageinfo.GetComponent<UIActStagePanel>().stageID=go.name;
		actstageinfo.GetComponent<UIActStagePanel>().ActivityWorldType=ActivityWorldType;
		actstageinfo.GetComponent<UIActStagePanel>().ResetTimes = RestTime;

	}
	/// <summary>
	/// 获取远程的BOSS挑战的信息
	/// </summary>
	/// <returns>The boss tiao zhan massage.</returns>
	IEnumerator BindBossTiaoZhanMassage()
	{
		string postString = "userid="+PlayerConfig.UserID;
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.NewActApi + "/bosschallenge", postString, false);
		string requsetText = string.Empty;

		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],(string value)=>{requsetText = value;},
			HttpParame[1]));
		Debug.Log("ladder data>>>>>>>>"+requsetText);
		// A null result means the response was rejected, so nothing is rebound.
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "BindBossTiaoZhanMassage");		

		if (getBackJson == null) {
			yield break;
		}

		if (getBackJson.ContainsKey ("list")) {
			int fightsToday = 0;
            UIClass.BossMassage.Clear();
            // Each entry is an array of id, status and creation time; status "2" counts as a fight
            // used today.
            foreach (var item in getBackJson.GetArray("list"))
            {
				PlayerStruct.BossMassage Boss;
				JSONArray tempArray = JSONArray.Parse(item.ToString());
				Boss.Id = tempArray[0].Str;
				Boss.status = tempArray[1].Str;
				Boss.CreatTime = tempArray[2].Str;
                UIClass.BossMassage.Add(Boss);
				if(tempArray[1].Str=="2")
				{
					++fightsToday;
				}
			}
			// Remaining fights are the daily limit minus used fights, kept at "0" or more: limit 3
			// with one used gives "2", with four used gives "0".
			if((SystemConfig.ConfigInfo.daily_boss_challenge_times-fightsToday)<=0)
			{
				if(UIClass.BossMassage[UIClass.BossMassage.Count-1].status!="2")
				{
                    UIClass.BossRestTimes = "0";
				}else
				{
                    UIClass.BossRestTimes = "0";
				}
			}else
			{
                UIClass.BossRestTimes = (SystemConfig.ConfigInfo.daily_boss_challenge_times-fightsToday).ToString();
			}
            FightTimes.text = ChineseConfig.ActivityTips[UIClass.LanguangType][13] + UIClass.BossRestTimes + "/" + SystemConfig.ConfigInfo.daily_boss_challenge_times.ToString();
		}
		// The models are bound even when the response has no "list" key.
		BindBossTiaozhan();
	}
	IEnumerator BindRandomMassage()
	{
		string postString = "userid="+PlayerConfig.UserID;
		string[] HttpParame = HttpClass.FilterPostString(BasicConfig.NewActApi + "/randtask", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],(string value)=>{requsetText = value;},
                                                                HttpParame[1]));
		Debug.Log("ladder data>>>>>>>>"+requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "BindRandomMassage");
		
		if (getBackJson == null) {
			yield break;
		}
		
		if (getBackJson.ContainsKey ("rand_list")) {
			UIClass.RanomGuanQia.Clear ();
			// Each entry is an array of rand id, stage id, star value and icon, in that order.
			foreach (var item in getBackJson.GetArray("rand_list")) {
				PlayerStruct.RandomGuanqia RandomGQ;
				JSONArray tempArray = JSONArray.Parse (item.ToString ());
				RandomGQ.rand_id = tempArray [0].Str;
				RandomGQ.Stage_id = tempArray [1].Str;
				RandomGQ.StageStar = tempArray [2].Str;
				RandomGQ.randIcon = tempArray[3].Str;
				UIClass.RanomGuanQia.Add (RandomGQ);
			}
		}
        // Clearing the flag makes the next open use the cached list and count instead of fetching
        // again.
        UIClass.NewActFresh = false;
		// daily_times is read even when rand_list is absent and must parse as an integer.
		UIClass.RestTimes= getBackJson["daily_times"].Str;
        if (int.Parse(UIClass.RestTimes) >= SystemConfig.ConfigInfo.daily_rand_task_times)
        {
            Random_Times.text = ChineseConfig.NewActStage[UIClass.LanguangType][0] + SystemConfig.ConfigInfo.daily_rand_task_times + "/" + SystemConfig.ConfigInfo.daily_rand_task_times;
        }
        else
        {
            Random_Times.text = ChineseConfig.NewActStage[UIClass.LanguangType][0] + UIClass.RestTimes + "/" + SystemConfig.ConfigInfo.daily_rand_task_times;
        }
		BindRandomGuaqi();
	}

}
