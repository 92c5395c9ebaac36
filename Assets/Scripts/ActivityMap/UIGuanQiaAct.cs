/*
 * Builds the list of activity maps. Start stores the instance and starts GetActivityMapInfo, which
 * posts the user id to the activitymap endpoint and parses each row into a World keyed by map_id.
 * It also copies per-map daily counts, schedules PVP and energy notifications, and then calls
 * InitMapInfo. InitMapInfo keeps map types 3 and 5, flags the active ones as highlighted and fills
 * SystemConfig.AcitvityNormalList. InitMapList sorts that list, lays the entries out as "act"
 * items in a two-column grid and configures each item's UIActTimeShow. OpenGuanQia opens the stage
 * panel for a clicked item and destroys this object.
 */
using System;
using Boomlagoon.JSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIGuanQiaAct : MonoBehaviour {
	
	#region 全局变量
	/// <summary>
	/// Set in Start; UIActTimeShow reads it when it attaches its click listener, so it must exist
	/// before any item ticks.
	/// </summary>
	public static UIGuanQiaAct Instance;
	public GameObject MapListRoot;
	/// <summary>
	/// Grid layout: _initPos is the left column's first slot, and subtracting _offsetX puts the
	/// right column at x 234; _offsetY is the row spacing.
	/// </summary>
	private Vector2 _initPos = new Vector2(-210,144);
	private int _offsetX = -444;
	private int _offsetY = 166;
	public ActivityType _ActivityType; 
	/// <summary>
	/// Maps map_id to its World from the latest response; the whole table is handed to the stage
	/// panel in OpenGuanQia.
	/// </summary>
	private Hashtable _acitivtyWorldTable = new Hashtable();
	
	//每日参加活动的次数
	private Hashtable _acitivtyWorldTableDaily = new Hashtable();
	#endregion
	
	
	#region 下一个阶段
	
	/// <summary>
	/// Every built item in list order; searched by name for the 1069 entry.
	/// </summary>
	System.Collections.ArrayList allstage = new System.Collections.ArrayList();
	
	// Use this for initialization
	void Start ()
	{
		Instance = this;
		StartCoroutine("GetActivityMapInfo");
	}
	
	private void InitMapInfo()
	{
		// Cleared before the early return, so an empty response leaves an empty list.
		SystemConfig.AcitvityNormalList.Clear();
		
		if(_acitivtyWorldTable.Count <= 0)
			return;
		
		List<string> indexKeys = new List<string>();
		foreach(string key in _acitivtyWorldTable.Keys)
		{
			indexKeys.Add(key);
		}
		
		for(int i=0;i<indexKeys.Count;i++)
		{
			string key = indexKeys[i];
			SystemStruct.World v = (SystemStruct.World)_acitivtyWorldTable[key];
			// Only map types "3" and "5" are processed; the rest are never listed.
			if(v.map_type != "3" && v.map_type != "5")
				continue;
			
			// A "0000-00-00" date takes the recurring branch: open_daily "0" is handled as daily,
			// and any other value is a weekday 1-7 with Sunday as 7.
			if(v.open_date == "0000-00-00"){
				if(v.open_daily == "0"){
					int current_time = SystemTools.GetSystemTime();
					int map_time = SystemTools.GetConfigHourMinute(v.open_time);
					if(current_time >= map_time && current_time <= map_time + int.Parse(v.time_duration))
					{
						v.isHightlight = true;
					}else{
						v.isHightlight = true;
					}
				}else{
					int map_week = int.Parse(v.open_daily);
					int current_week = SystemTools.GetSystemWeek() == 0 ? 7 : SystemTools.GetSystemWeek();
					
					if(map_week == current_week)
					{
						v.isHightlight = true;
					}else{
						if(int.Parse(v.time_duration)>86400){
							// timesWeek is the last weekday the window reaches; e.g. map_week 6
							// with duration 259200 gives 6 + 259199/86400 = 8, which wraps past 7,
							// so 7 is added to current_week before comparing.
							int timesWeek = map_week + (int.Parse(v.time_duration)-1)/86400;
							if(timesWeek > 7)
							{
								// Example: map_week 6, timesWeek 8 and current_week 1 give 8 >= 8
								// and 8 >= 6, so Monday counts as inside the window.
								if(timesWeek >= current_week + 7 && current_week + 7>= map_week)
								{
									v.isHightlight = true;
								}
							}else{
								if(timesWeek >= current_week && current_week>= map_week)
								{
									v.isHightlight = true;
								}
							}
						}
					}
				}
				
			}else
			{
				//计算正常日期
				string open_time = v.open_date + " " + v.open_time;
				// Fixed-date maps are highlighted on the open date itself, or on later days when
				// the duration exceeds one day and now lies between open and open plus duration.
				int open_time_timestamp = SystemTools.GetTime(open_time);
				int end_time = open_time_timestamp+int.Parse(v.time_duration);
				int cur_date_timestamp = SystemTools.GetTime(System.DateTime.Now.ToLocalTime().ToString());
				
				if(v.open_date == SystemTools.GetSystemYMD())
				{
					v.isHightlight = true;
				}else{
					if(int.Parse(v.time_duration) > 86400)
					{
						if(cur_date_timestamp >= open_time_timestamp && cur_date_timestamp <=end_time)
						{
							v.isHightlight = true;
						}
					}
				}
			}
			//把正常的世界的抛出来
			if(v.isNeedShow == "1" || v.isHightlight){
				SystemConfig.AcitvityNormalList.Add(v);
			}
		}
		StartCoroutine("InitMapList");
	}
	
	private IEnumerator InitMapList()
	{
		// Descending on 1/0 puts highlighted worlds first; List.Sort is not stable, so order
		// inside each group is not preserved.
		SystemConfig.AcitvityNormalList.Sort(delegate(SystemStruct.World x, SystemStruct.World y) {
			int a = x.isHightlight ? 1 : 0;
			int b = y.isHightlight ? 1 : 0;
			return b.CompareTo(a); 
		});		
		// The 1069 entry is removed from wherever it sorted to and put back at index 0 only when
		// NewbieController.Instance exists; otherwise it is dropped. If the list has no 1069 entry
		// and the instance exists, a default World is inserted.
		SystemStruct.World newbie = new SystemStruct.World();
		for(int i=0;i<SystemConfig.AcitvityNormalList.Count; i++){
			SystemStruct.World world = SystemConfig.AcitvityNormalList[i];
			if(world.map_id == "1069"){
				newbie = SystemConfig.AcitvityNormalList[i];
				SystemConfig.AcitvityNormalList.RemoveAt(i);
				break;
			}
		}
		
		if(NewbieController.Instance != null){
			SystemConfig.AcitvityNormalList.Insert(0, newbie);	
		}
		
		// Items are only instantiated for ActivityType.normal.
		if(_ActivityType == ActivityType.normal)
		{
			for(int i =0;i<SystemConfig.AcitvityNormalList.Count;i++)
			{
				GameObject rs = NetworkResources.GetInstance().UIBundle.Load("act") as GameObject;
				GameObject item = NGUITools.AddChild(MapListRoot, rs);
				
				SystemStruct.World world = SystemConfig.AcitvityNormalList[i];
				if(world.isHightlight)
				{
					item.GetComponent<ChangeLanguageTypeSp01>().UispName = SystemConfig.AcitvityNormalList[i].world_name;
				}else{
					// Non-highlighted entries use the sprite name with a "_1" suffix.
					item.GetComponent<ChangeLanguageTypeSp01>().UispName = SystemConfig.AcitvityNormalList[i].world_name + "_1";
				}
				
				item.name = SystemConfig.AcitvityNormalList[i].map_id;
				int current_time = SystemTools.GetSystemTime();
				int map_time = SystemTools.GetConfigHourMinute(SystemConfig.AcitvityNormalList[i].open_time);
				int limit = int.Parse(SystemConfig.AcitvityNormalList[i].time_duration);
				
				
				if(world.open_date == "0000-00-00")
				{
					//计算本周占多少天
					if(world.open_daily != "0"){
						int map_week = int.Parse(world.open_daily);
						int current_week = SystemTools.GetSystemWeek() == 0 ? 7 : SystemTools.GetSystemWeek();
						
						if(map_week != current_week){
							if(int.Parse(world.time_duration)>86400){
								int timesWeek = map_week + (int.Parse(world.time_duration)-1)/86400;
								if(timesWeek > 7)
								{
									timesWeek -= 7;
								}
								
								if(timesWeek >= current_week){
									if(current_week < map_week)
									{
										current_week += 7;
									}
									map_time -= (current_week - map_week) *86400;
								}
							}
						}
					}
				}else
				{
					//计算正常日期
					string open_time = world.open_date + " " + world.open_time;
					int open_time_timestamp = SystemTools.GetTime(open_time);
					int end_time = open_time_timestamp+int.Parse(world.time_duration);
					int cur_date_timestamp = SystemTools.GetTime(System.DateTime.Now.ToLocalTime().ToString());
					
					if(world.open_date != SystemTools.GetSystemYMD())
					{
						//跨天
						if(int.Parse(world.time_duration) > 86400)
						{
							if(cur_date_timestamp >= open_time_timestamp && cur_date_timestamp <=end_time)
							{
								//计算时间
								string Limttime = System.DateTime.Now.ToShortDateString() + " 00:00:00";
								int Dele_time = SystemTools.GetTime(Limttime);
								limit -= Dele_time - open_time_timestamp;
							}
						}
					}
				}
				
				// Remaining attempts: times_limit "0" shows a fixed StageInfo text. Otherwise the
				// count is times_limit minus today's count, where a missing count is "0", floored
				// at 0; e.g. 3 allowed with 5 used shows 0.
				string _nums = "0";
				UIActTimeShow uiats = item.GetComponent<UIActTimeShow>();
				
				if(_acitivtyWorldTableDaily.ContainsKey(SystemConfig.AcitvityNormalList[i].map_id)){
					_nums = (string)_acitivtyWorldTableDaily[SystemConfig.AcitvityNormalList[i].map_id];
				}
				
				if(SystemConfig.AcitvityNormalList[i].times_limit == "0")
				{
					uiats.lblNums.text = ChineseConfig.StageInfo[UIClass.LanguangType][1]; 
				}else{
					int nums = int.Parse(SystemConfig.AcitvityNormalList[i].times_limit) - int.Parse(_nums);
					if(nums < 0){
						nums = 0;
					}
					
					uiats.lblNums.text = nums.ToString();
					
				}
				uiats.WorldType = SystemConfig.AcitvityNormalList[i].map_type;
				
				// Not yet open: Duration is seconds until opening and Limit is the window length.
				// A local notification is scheduled that many seconds ahead, tagged "BOSS" for
				// type 5 and "HALUO" with the map id otherwise.
				if(map_time > current_time)
				{
					uiats.Duration = map_time - current_time;
					uiats.Limit = limit;
					if(uiats.WorldType == "5")
					{
						UIClass.addTimeNotification("BOSS",ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][6],ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][7],uiats.Duration,null);
					}else{
						UIClass.addTimeNotification("HALUO",SystemConfig.AcitvityNormalList[i].map_name,ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][9],uiats.Duration,SystemConfig.AcitvityNormalList[i].map_id);
					}
				}else{
					// Already started: _time is the seconds left; e.g. map_time 600 s ago with
					// limit 3600 gives 3000. A positive value marks the item open and clickable,
					// and while NewbieController.Instance exists only the 1069 item gets a
					// listener.
					int _time = map_time + limit - current_time;
					if(_time>0)
					{
						uiats.IsOpen = true;
						uiats.Duration = _time;
						if(NewbieController.Instance != null && world.map_id == "1069")
						{
							item.AddComponent<UIEventListener>().onClick = OpenGuanQia;
						}else if(NewbieController.Instance == null){
							item.AddComponent<UIEventListener>().onClick = OpenGuanQia;
						}
						
					}else{
						uiats.IsClose = true;
					}
					
				}
				// Highlighted items run the countdown; others show static text with open_time's
				// last three characters dropped ("20:00:00" becomes "20:00"), prefixed by the
				// weekday or the date.
				if(world.isHightlight)
				{
					uiats.IsNeedShowTime = true;
				}else{
					string timestr = string.Empty;
					if(world.open_date == "0000-00-00")
					{
						if(world.open_daily == "0")
						{
							timestr = world.open_time.Substring(0,world.open_time.Length-3);
						}else{
							timestr = GetWeekChinese(int.Parse(world.open_daily)) + world.open_time.Substring(0,world.open_time.Length-3);
						}
						
					}else{
						timestr = world.open_date + " " + world.open_time.Substring(0,world.open_time.Length-3);
					}
					uiats.lblTime.text = timestr;
				}
				// Yielding builds one item per frame; its position is set when the coroutine
				// resumes.
				yield return item;
				
				// Even indices fill the left column and odd ones the right, row i/2; e.g. i=3
				// lands at x 234, y 144-166 = -22.
				if(i % 2 == 0)
				{
					item.transform.localPosition = _initPos - new Vector2(0,_offsetY * i/2);
					
				}else{
					item.transform.localPosition = _initPos - new Vector2(_offsetX,_offsetY* Mathf.FloorToInt(i/2));
				}
				allstage.Add(item);
			}
		}
		// Runs after every item exists, so the 1069 item's world position is final when it goes to
		// NewbieHand with openxsydstage as the callback.
		if(NewbieController.Instance != null)
		{
			foreach(GameObject itemStage in allstage)
			{
				if(itemStage.name == "1069")
				{
					AlertController.NewbieHand(itemStage.transform.position,false,false,null,openxsydstage);
					break;
				}
			}
		}
	}
	
	private void openxsydstage()
	{
		foreach(GameObject itemStage in allstage)
		{
			if(itemStage.name == "1069")
			{
				OpenGuanQia(itemStage);
				break;
			}
		}
	}
	
	/// <summary>
	/// day 1-7 selects ActivityTips entries 5-11 and inserts the chosen entry into template 4.
	/// </summary>
	private string GetWeekChinese(int day)
	{
		
		return string.Format(ChineseConfig.ActivityTips[UIClass.LanguangType][4],ChineseConfig.ActivityTips[UIClass.LanguangType][day+4]);
	}
	
	/// <summary>
	/// Passes the clicked item's name as the map id, plus the world table, the remaining-attempts
	/// label text and the map type, to a new ActStagePanel, then destroys this map object.
	/// </summary>
	public void OpenGuanQia(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		
		UIClass.showVideoBtn = false;
		string mapID = go.name;
		
		GameObject actStageObj = NGUITools.AddChild(MainSceneContoller.Instance.gameObject,NetworkResources.GetInstance().UIBundle.Load("ActStagePanel") as GameObject);
		MainSceneContoller.Instance.currentPanel = actStageObj;
		actStageObj.GetComponent<ActStageContoller>().actmapID = mapID;
		actStageObj.GetComponent<ActStageContoller>().acitivtyWorldTable = _acitivtyWorldTable;
		actStageObj.GetComponent<ActStageContoller>().RestTime = go.GetComponent<UIActTimeShow>().lblNums.text;
		actStageObj.GetComponent<ActStageContoller>().ActivityWorldType = go.GetComponent<UIActTimeShow>().WorldType;
		MainSceneContoller.Instance.currentPanel = actStageObj;
		
		Destroy(this.gameObject);
	}
	
	public IEnumerator GetActivityMapInfo()
	{
		string postString = "userid=" + PlayerConfig.UserID;
		
		string[] HttpParame = HttpClass.FilterPostString (BasicConfig.ClientUserApi+"/activitymap",postString,false);
		string requsetText = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],delegate(string value)
		                           {
			requsetText = value; 
		}
		                           ,HttpParame[1]));
		Debua.TORVEFEN("map >>>>>>>>> " + requsetText);
		//判断该值
		JSONObject request = HttpClass.WebReturnDelegate(requsetText,this,"GetActivityMapInfo");
		if(request == null)
			yield break;
		
		// Cleared only after a usable response, so a failed request keeps the previous data.
		_acitivtyWorldTable.Clear();
		_acitivtyWorldTableDaily.Clear();
		
		if(request.ContainsKey("list"))
		{
			JSONArray json = request.GetArray("list");
			foreach(JSONValue val in json)
			{
				// Each row is a positional array of 14 values, and the index order below must
				// match what the server sends.
				JSONArray j = JSONArray.Parse(val.ToString());
				SystemStruct.World world = new SystemStruct.World();
				world.map_id = j[0].Str;
				world.map_type = j[1].Str;
				world.map_name = j[2].Str;
				world.pre_map = j[3].Str;
				world.bonus_amount = j[4].Str;
				world.times_limit = j[5].Str;
				world.open_date = j[6].Str;
				world.open_time = j[7].Str;
				world.time_duration = j[8].Str;
				world.open_daily = j[9].Str;
				world.is_loop = j[10].Str;
				world.world_id = j[11].Str;
				world.world_name = j[12].Str;
				world.isNeedShow = j[13].Str;
				
				// Hashtable.Add throws on a duplicate map_id, which ends the coroutine before
				// InitMapInfo.
				_acitivtyWorldTable.Add(world.map_id,world);
				
				j = null;
			}
			
		}
		
		if(request.ContainsKey("daily"))
		{
			JSONObject daily = request.GetObject("daily");
			
			if(daily != null){
				
				// Only counts for maps already in the world table are copied, so "list" has to be
				// parsed first.
				foreach(string skey in _acitivtyWorldTable.Keys)
				{
					if(daily.ContainsKey(skey)){
						_acitivtyWorldTableDaily.Add(skey,daily[skey].Str);
					}					
				}
			}
		}
		
		if(request.ContainsKey("pvp_time")){
			UIClass.PVPOpenTime = int.Parse(request["pvp_time"].Str);
			
			if(UIClass.PVPOpenTime >0 )
			{
				UIClass.addTimeNotification("PVP",ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][0],ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][1],UIClass.PVPOpenTime,null);
			}
		}
		
		if(request.ContainsKey("energy_time")){
			JSONArray j = request.GetArray("energy_time");
			//推送
			int _time = int.Parse(j[0].Str) - int.Parse(System.DateTime.Now.ToString("HH"));
			int _time2 = int.Parse(j[1].Str) - int.Parse(System.DateTime.Now.ToString("HH"));
			
			if(_time>0 && UIClass.ActivityEnergy12){
				UIClass.addTimeNotification("ENERGY12",ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][2],ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][3],SystemTools.GetConfigHourMinute(j[0].Str + ":00") - SystemTools.GetSystemTime(),null);
			}
			
			if(_time2 > 0 && UIClass.ActivityEnergy18)
			{
				UIClass.addTimeNotification("ENERGY18",ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][4],ChineseConfig.LocalNotificationInfo[UIClass.LanguangType][5],SystemTools.GetConfigHourMinute(j[1].Str + ":00") - SystemTools.GetSystemTime(),null);
			}
		}
		
		Debua.TORVEFEN(_acitivtyWorldTable.Count);
		
		request = null;
		
		// The map is only built after a successful fetch.
		InitMapInfo();
		
	}
	#endregion
	public enum ActivityType:int
	{
		normal =0 ,
		boss
	}
}
