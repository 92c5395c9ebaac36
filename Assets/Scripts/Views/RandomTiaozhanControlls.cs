/*
 * Fills one random-challenge card from its RandomGuanqia data and enters that stage when the
 * card's button is pressed. Bind shows the background, a level suffix for star values 1 to 3, the
 * stage's name and description, and up to three drop icons. PandunCanFight checks the daily count
 * before JoinFight sends the entry request and sets up the fight state.
 */
using UnityEngine;
using System.Collections;
using System;
using SystemStruct;
using PlayerStruct;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class RandomTiaozhanControlls : MonoBehaviour
{
	public UILabel Random3_Name;
	public UILabel Random3_des;
	public UILabel Random3_Level;
	public UISprite Random3_Bg;
	public UIEventListener Random3_Tiaozhan;
	public RandomGuanqia Guanqia;
	
	private GameObject loadingclose;
	
	void Start ()
	{
		Random3_Tiaozhan.onClick = PandunCanFight;
	}
	
	public void Bind ()
	{		
		Random3_Bg.spriteName = Guanqia.randIcon;
		// Star "1", "2" or "3" appends I, II or III to the level label; any other value leaves the
		// label unchanged.
		if (Guanqia.StageStar == "1") {
			Random3_Level.text = ChineseConfig.NewActStage [UIClass.LanguangType] [5] + "I";
		} else if (Guanqia.StageStar == "2") {			
			Random3_Level.text = ChineseConfig.NewActStage [UIClass.LanguangType] [5] + "II";
		} else if (Guanqia.StageStar == "3") {			
			Random3_Level.text = ChineseConfig.NewActStage [UIClass.LanguangType] [5] + "III";
		}
		// An unknown stage id is logged and stops the bind before the name, description and drops
		// are set.
		if (!SystemConfig.StageList.ContainsKey (Guanqia.Stage_id)) {
			Debug.Log (Guanqia.Stage_id);
			return;
		}
		Stage stage = (Stage)SystemConfig.StageList [Guanqia.Stage_id];		
		Random3_Name.text = stage.stage_name;
		Random3_des.text = stage.stage_desc;
		
		List<string> Item = (List<string>)SystemConfig.StageDropTable [Guanqia.Stage_id];
		Debug.Log ("Droplist=" + Item.Count);
		// At most three drop icons are shown, at x -90, 0 and 90.
		for (int i=0; i<3 && i<Item.Count; i++) {			
			GameObject giftitem = NGUITools.AddChild (gameObject, NetworkResources.GetInstance ().UIBundle.Load ("GetItem") as GameObject);
			
			giftitem.GetComponent<TipItem> ().BindIcon (Item [i], 0);
			giftitem.transform.localPosition = new Vector3 (-90 + 90 * i, -80, 0);			
			giftitem.GetComponent<UIPanel> ().depth = 12;			
			giftitem.GetComponent<TipItem> ().spIcon.gameObject.transform.localScale = new Vector3 (0.8f, 0.8f, 1f);				
			giftitem.GetComponent<TipItem> ().btnShowPetTip.gameObject.transform.localScale = new Vector3 (0.46f, 0.46f, 1f);
		}
	}
	private void PandunCanFight (GameObject go)
	{		
		// Entry is allowed only while RestTimes is below the configured daily limit; a limit of 5
		// allows RestTimes 0 to 4.
		if (int.Parse (UIClass.RestTimes) < SystemConfig.ConfigInfo.daily_rand_task_times) {
			StartCoroutine ("JoinFight");
		} else {
			AlertController.ErrorBtn (ChineseConfig.NewActStage [UIClass.LanguangType] [1], null);
		}
	}
	
	IEnumerator JoinFight ()
	{		
		// Sends the stage id with battle_type rand_task and this card's rand_id as battle_id.
		string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + Guanqia.Stage_id + "&battle_type=rand_task" + "&battle_id=" + Guanqia.rand_id;
		string[] HttpParame = HttpClass.FilterPostString (BasicConfig.ClientStageApi + "/entry", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL (HttpParame [0], (value) => {
			requsetText = value;
		}, HttpParame [1]));
		Debug.Log ("ladder data>>>>>>>>" + requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate (requsetText, this, "JoinFight");
		
		if (getBackJson == null) {
			yield break;
		}
		// On a successful response the flag is set, the entry data is loaded, team 1 is prepared,
		// and coins, experience and level are copied into UIClass before GameMethod switches to
		// BossAndRandom.
		UIClass.NewActFresh = true;
		LoadData.LoadStageEntry (getBackJson, false);
		UIClass.CurrentUserLV = int.Parse (PlayerConfig.UserBasic.user_level);
		
		LoadData.InitFightTeamPropertyList (1);
		
		UIClass.CurrentMoney = int.Parse (PlayerConfig.UserBasic.user_coins);
		UIClass.CurrentEXP = int.Parse (PlayerConfig.UserBasic.current_exp);
		UIClass.CurrentUserLV = int.Parse (PlayerConfig.UserBasic.user_level);
		UIClass.GameMethod = GameMethod.BossAndRandom;
		// Only one loading object is created per card, even if JoinFight completes more than once.
		if (loadingclose == null) {
			loadingclose = NGUITools.AddChild (gameObject.transform.parent.gameObject, NetworkResources.GetInstance ().UIBundle.Load ("UILoadingClose") as GameObject);
			loadingclose.GetComponent<UILoading> ().ScenesID = 2;
		}
	}
}
