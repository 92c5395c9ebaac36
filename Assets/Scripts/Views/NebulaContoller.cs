/*
 * Builds and runs the expedition stage map for the selected warship. Start takes the stage list of
 * the first world whose map_type is "6". BindStage then places one node for each entry in
 * MusicController's config list, with a line from each previous node. BindPlayerData treats
 * WarshipContoller's lastStageCount as the number of cleared stages: it marks those nodes done,
 * fills their lines and attaches the marker and click handler to the current node. Clicking the
 * current node opens a stage panel whose start button checks energy and bag space before sending
 * the entry request. The quick-play button instead requests an automatic clear and shows the win
 * screen.
 */
using UnityEngine;
using System.Collections;
using System;
using SystemStruct;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class NebulaContoller : MonoBehaviour
{
	public UILabel lblFuHuoCount;
	public GameObject Grid;
	public GameObject stagePrefab;
	public GameObject stageLinePrefab;
	public GameObject current;
	public UILabel FuHuoLbl;
	public UIEventListener Btn_Dingwei;
	public UIEventListener btnBack;
	public UIEventListener btnQuickPlay;
	
	public GameObject current_fx_UI_10;
	private string yuanzhengMapID;
	private GameObject UIAlertGo;
	
	/// <summary>
	/// Stage data indexed in the same order as the node and config lists; its Count is the total
	/// that lastStageCount is compared with.
	/// </summary>
	public List<Stage> allstage = new List<Stage> ();
	/// <summary>
	/// Line objects in creation order; entry k joins node k to node k+1, so this list is one
	/// shorter than the node list.
	/// </summary>
	private System.Collections.ArrayList allline = new System.Collections.ArrayList ();
	/// <summary>
	/// Node GameObjects that BindStage adds, one for each config entry, in order.
	/// </summary>
	private System.Collections.ArrayList allstagegameobject = new System.Collections.ArrayList ();

	private List<StageMapConfig > stagelist = new List<StageMapConfig > ();
	
	private GameObject currentstageinfoPanel;
	
	/// <summary>
	/// Warship id sent with the entry and quick-play requests; Start replaces the default with
	/// currentSelectTab + 1000, so tab 1 gives "1001".
	/// </summary>
	private string shipid = "1001";
	
	/// <summary>
	/// Set from the clicked node's name, which BindStage sets to the stage id; GameStart parses it
	/// as an int.
	/// </summary>
	public string currentSelectStageID = string.Empty;
	
	/// <summary>
	/// Drop icons created by showstageinfo, destroyed once the entry request succeeds.
	/// </summary>
	private ArrayList getItems = new ArrayList();

    private GameObject yindaoalert;

	void Start ()
	{

        // The key includes the user id, so the intro tip shows once for each user on this device;
        // the marker effect stays hidden until the tip's callback showfx10 runs.
        string prefsKey = PlayerConfig.UserBasic.user_id + "Firstxingyun";
        if (!PlayerPrefs.HasKey(prefsKey))
        {
            NGUITools.SetActive(current_fx_UI_10, false);
            yindaoalert = AlertController.Tips("XingYunDesc", showfx10);
            PlayerPrefs.SetInt(prefsKey, 1);
        }

		shipid = (WarshipContoller.Instance.currentSelectTab + 1000).ToString ();
		if (PlayerConfig.WarshipStatusTable.ContainsKey (shipid)) {
			WarshipStatus warshipstatus = (WarshipStatus)PlayerConfig.WarshipStatusTable [shipid];
			// Shows 1 minus the status' fail count: fail "0" gives 1 and fail "1" gives 0; a ship
			// with no status shows 1.
			lblFuHuoCount.text = (1 - int.Parse (warshipstatus.fail)).ToString ();
		} else {		
			lblFuHuoCount.text = "1";
		}
		FuHuoLbl.text = ChineseConfig.WarshipLbl [UIClass.LanguangType] [3];
		btnBack.onClick = Close;
		btnQuickPlay.onClick = RushPlayedStage;
		Btn_Dingwei.onClick = LocationCurrentStage;
		
		// The first world whose map_type is "6" supplies the map id whose stage list feeds this
		// screen.
		foreach (World tmp in SystemConfig.WorldTable.Values) {
			if (tmp.map_type == "6") {		
				yuanzhengMapID = tmp.map_id;
				break;
			}
		}

		
		List<Stage> stages = (List<Stage>)SystemConfig.StageTable [yuanzhengMapID];

        // Passes each of the first lastStageCount stage ids to LoadStageHistoryAddPlus with "0";
        // stages is indexed directly, so lastStageCount must not exceed its length.
        for (int i = 0; i < WarshipContoller.Instance.lastStageCount; i++ )
        {
            Stage stage = stages[i];
            LoadData.LoadStageHistoryAddPlus(stage.stage_id, "0");
        }

        allstage = (List<Stage>)SystemConfig.StageTable [yuanzhengMapID];
		
		BindStage ();
	}

    private void showfx10(GameObject go)
    {
        Destroy( yindaoalert);
        NGUITools.SetActive(current_fx_UI_10, true);
    }
	
	void Update ()
	{
	}
	
	private void LocationCurrentStage (GameObject go)
	{
		// lastStageCount equals allstage.Count when every stage is cleared; then no node carries
		// the marker, so the last node is the target.
		int index = WarshipContoller.Instance.lastStageCount;
		if (index == allstage.Count) {					
			GameObject tmpstagein = allstagegameobject [allstagegameobject.Count - 1] as GameObject;		
			
			Vector3 stageIn = tmpstagein.transform.localPosition;			
			
			
			// The scroll target is the node's y less 320, capped at 1920; a node at y 800 gives
			// 480.
			float pos = stageIn.y - 320f;
			if (pos > 1920) {
				pos = 1920;
			}
			// The tween moves the clipped panel object to -pos over 0.5 s while clipOffset is set
			// to +pos at once, the pair NGUI uses to scroll a clipped panel without moving its
			// visible window.
			TweenPosition.Begin (gameObject.transform.FindChild ("GameObject").gameObject, 0.5f, new Vector3 (0f, -pos, 0f));
			gameObject.transform.FindChild ("GameObject").gameObject.GetComponent<UIPanel> ().clipOffset = new Vector2 (0, pos);
			
			Debug.LogError (pos);
		} else {			
			// Otherwise the marker's parent is the current node set by BindPlayerData; its y less
			// 320 is clamped to 0..1920, so nodes near the bottom scroll to 0.
			Vector3 currentIn = current_fx_UI_10.transform.parent.gameObject.transform.localPosition;			
			float pos = currentIn.y - 320f;
			if (pos < 0) {
				pos = 0f;
			} else if (pos > 1920) {
				pos = 1920;	
			}
			TweenPosition.Begin (gameObject.transform.FindChild ("GameObject").gameObject, 0.5f, new Vector3 (0f, -pos, 0f));
			gameObject.transform.FindChild ("GameObject").gameObject.GetComponent<UIPanel> ().clipOffset = new Vector2 (0, pos);
			
			
		}
		
	}
	
	private void BindStage ()
	{
		allline.Clear ();
		
		stagelist = MusicController.Instance.yzconifglist;
				
		for (int i = 0; i < stagelist.Count; i++) {
			StageMapConfig mapconfig = stagelist [i];			
			// Each node sits at (x, yzstageMapHeight - y), flipping the config's y axis; a height
			// of 2000 and y 300 put the node at 1700.
			GameObject stagemap = NGUITools.AddChild (Grid, stagePrefab);						
			stagemap.GetComponent<UISprite> ().spriteName = mapconfig.useimage;
			stagemap.GetComponent<UISprite> ().MakePixelPerfect ();			
			stagemap.transform.localPosition = new Vector3 (mapconfig.x, UIClass.yzstageMapHeight - mapconfig.y);	
			// Node i is named after allstage[i], so allstage needs at least as many entries as the
			// config list.
			Stage stage = allstage [i];
			stagemap.name = stage.stage_id;	
			allstagegameobject.Add (stagemap);
			// Every node starts with the locked-stage alert; BindPlayerData later replaces this
			// handler on cleared and current nodes.
			stagemap.GetComponent<UIEventListener> ().onClick = needFinishPreStage;
			
			if (i > 0) {
				StageMapConfig preconfig = stagelist [i - 1];
				Vector3 prepos = new Vector3 (preconfig.x, UIClass.yzstageMapHeight - preconfig.y);
				Vector3 pos = new Vector3 (mapconfig.x, UIClass.yzstageMapHeight - mapconfig.y);
				// This call creates line i-1, running from the previous node to this one.
				BindLine (i, prepos, pos);
			}
			
		}
		
		BindPlayerData ();
	}
	
	private void BindPlayerData ()
	{
		int index = WarshipContoller.Instance.lastStageCount;
        Debug.LogError(index);
		if (index > 0) {
			for (int i=0; i<index; i++) {
				GameObject go = allstagegameobject [i] as GameObject;
				go.GetComponent<UISprite> ().spriteName = "016_guanka1";
				// Removing the listener leaves cleared nodes with no click handler.
				Destroy (go.GetComponent<UIEventListener> ());
				// When every stage is cleared, the last node has no outgoing line, hence the
				// bounds check.
				if (i < allline.Count) {
					GameObject line = allline [i] as GameObject;
					line.GetComponent<UISprite> ().fillAmount = 1;
				}
				
			}
			
			if (index == allstage.Count) {
				NGUITools.SetActive(current_fx_UI_10,false);			
				
			} else if (index < allstage.Count) {
				GameObject nextgo = allstagegameobject [index] as GameObject;
				// Reparenting the marker and zeroing its local position centres it on the node;
				// LocationCurrentStage later reads the position of this parent.
				current_fx_UI_10.transform.parent=nextgo.transform;
				current_fx_UI_10.transform.localPosition=Vector3.zero;
				nextgo.GetComponent<UISprite> ().spriteName = "016_guanka2";				
				nextgo.GetComponent<UIEventListener> ().onClick = showstageinfo;				
			}
		} else {			
			// With nothing cleared the first node is current, which needs at least one node to
			// exist.
			GameObject go = allstagegameobject [0] as GameObject;
			
			current_fx_UI_10.transform.parent=go.transform;
			
			go.GetComponent<UISprite> ().spriteName = "016_guanka2";								
			
			current_fx_UI_10.transform.localPosition=Vector3.zero;
			
			go.GetComponent<UIEventListener> ().onClick = showstageinfo;			
		}
	}
	
	private void BindLine (int index, Vector3 v1, Vector3 v2)
	{
		// The line starts at v1, its sprite height is the distance to v2, and its fill stays 0
		// until BindPlayerData fills cleared lines.
		GameObject linegame = NGUITools.AddChild (Grid, stageLinePrefab);		
		linegame.transform.localPosition = v1;		
		linegame.name = "Line" + (index - 1).ToString ();
		float x = Mathf.Abs (v2.x - v1.x);
		float y = Mathf.Abs (v2.y - v1.y);
		//		求两点距离  毕达哥拉斯定理 也叫勾三股四定理
		float r = Mathf.Sqrt (x * x + y * y);
		linegame.GetComponent<UISprite> ().height = (int)r;
		linegame.GetComponent<UISprite> ().fillAmount = 0;
		
		float x1 = v1.x;
		float x2 = v2.x;		
		float y1 = v1.y;
		float y2 = v2.y;		
		//		求角度		
		//		判断方位来偏移-90度
		float r_y = 0;
		//		求Z轴需要旋转的角度
		float a = Mathf.Atan2 (y, x) * Mathf.Rad2Deg;
		
		// 第一第二象限
		if (x2 > x1 && y2 > y1) {
			// Example: v1 (0,0) to v2 (30,40) gives x 30, y 40, a length of 50, a about 53.13 and
			// r_y about -36.87, turning the sprite's length clockwise toward v2. If the points
			// share an x or a y, no branch matches and r_y stays 0.
			r_y = -90 + a;
		}
		if (x2 > x1 && y2 < y1) {
			r_y = -90 - a;
		}
		// 第三和第四象限
		if (x2 < x1 && y2 > y1) {
			// The leftward cases mirror the rightward ones, using +90 as the base.
			r_y = 90 - a;
		}
		if (x2 < x1 && y2 < y1) {
			r_y = 90 + a;
		}
		
		//		赋值需要选旋转的的角度		
		linegame.transform.localRotation = Quaternion.Euler (0, 0, r_y);
		// Lines are added in node order, which keeps allline[k] paired with node k.
		allline.Add (linegame);
	}
	
	private void showstageinfo (GameObject go)
	{
        NGUITools.SetActive(current_fx_UI_10, false);
		// Node names are stage ids, so the name keys the stage and drop tables.
		currentSelectStageID = go.name;		
		// The panel is a child of this screen and is kept in currentstageinfoPanel so that
		// DeleteStageInfoPanel can destroy it.
		currentstageinfoPanel = NGUITools.AddChild (gameObject, NetworkResources.GetInstance ().UIBundle.Load ("WarGuanQiaPanel") as GameObject);		
		YZStageInfo zlsinfo = currentstageinfoPanel.GetComponent<YZStageInfo> ();

        Stage Currentmission = (Stage)SystemConfig.StageList[go.name];
		zlsinfo.lblstageName.text = Currentmission.stage_name;
		zlsinfo.lblstageDesc.text = Currentmission.stage_desc;
		zlsinfo.btnClose.onClick = DeleteStageInfoPanel;
		zlsinfo.btnGameStart.onClick = GameStart;
		
		List<string> Item = (List<string>)SystemConfig.StageDropTable [Currentmission.stage_id];
		if (Item != null) {
			//显示前6个道具
			int tmpItemCount = 0;
			// At most six icons are shown, placed at x = -173 + 70i: -173, -103, and so on up to
			// 177 for i 5.
			if (Item.Count > 6) {
				tmpItemCount = 6;
			} else {					
				tmpItemCount = Item.Count;
			}
			for (int i = 0; i < tmpItemCount; i++) {					
				GameObject giftitem = NGUITools.AddChild (zlsinfo.Grid, NetworkResources.GetInstance ().UIBundle.Load ("GetItem") as GameObject);					
				giftitem.GetComponent<TipItem> ().BindIcon (Item [i], 0);
				giftitem.GetComponent<TipItem> ().spIcon.gameObject.transform.localScale = new Vector3 (0.7f, 0.7f, 1f);
				giftitem.GetComponent<TipItem> ().SuiPianTitle.transform.localPosition = new Vector3 (10, 11, 0);
				giftitem.GetComponent<TipItem> ().SuiPianTitle.transform.localScale = new Vector3 (0.7f, 0.7f, 1);					
				giftitem.GetComponent<TipItem> ().btnShowPetTip.gameObject.transform.localScale = new Vector3 (0.52f, 0.52f, 1f);
				giftitem.transform.localPosition = new Vector3 (-173 + i * 70, -20, 0);
				giftitem.GetComponent<UIPanel> ().depth = 100;
				// Kept so that EntryStage can destroy the icons after a successful entry.
				getItems.Add (giftitem);
			}
		}
	}
	
	//删除关卡信息界面
	private void DeleteStageInfoPanel (GameObject go)
	{
        // Restores the marker that showstageinfo hid.
        NGUITools.SetActive(current_fx_UI_10, true);
		Destroy (currentstageinfoPanel);
	}
	
	private void needFinishPreStage (GameObject go)
	{
        // Handler on every node that is neither cleared nor current.
        AlertController.ErrorBtn(ChineseConfig.WarshipLbl[UIClass.LanguangType][10],null);
	}
	
	//关闭当前页面
	private void Close (GameObject go)
	{
		Destroy (gameObject);
	}
	
	private void RushPlayedStage (GameObject go)
	{
		UIClass.GameMethod = GameMethod.QuickFightET;		
		// Started by name, so the coroutine must keep the name rushyzstage, which is also the name
		// passed to WebReturnDelegate.
		StartCoroutine ("rushyzstage");
	}
	
	public IEnumerator rushyzstage ()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&wid=" + shipid;
		string[] HttpParame = HttpClass.FilterPostString (BasicConfig.ClientStageApi + "/autofetch", postString, false);
		string requsetText = string.Empty;
		// Waits for the request; the callback stores the response text before parsing begins.
		yield return StartCoroutine (WebAsync.CheckForMissingURL (HttpParame [0], (value) => {
			requsetText = value;
		}, HttpParame [1]));
		Debua.TORVEFEN (requsetText, null);
		JSONObject getBackJson = HttpClass.WebReturnDelegate (requsetText, this, "rushyzstage");
		// A null result from WebReturnDelegate ends the coroutine without changing any state here.
		if (getBackJson == null) {
			yield break;
		}
		LoadData.LoadBasic (getBackJson.GetArray ("basic"));
		if (getBackJson.ContainsKey ("pet") && getBackJson.GetArray ("pet") != null) {
			LoadData.ReLoadPetList (getBackJson.GetArray ("pet"));
		}
		
		if (getBackJson.ContainsKey ("item") && getBackJson.GetArray ("item") != null) {
			LoadData.ReLoadItemList (getBackJson.GetArray ("item"));
		}
		
		// Each get_items entry is itself an array; its first two elements are appended as strings
		// to CurrentStageDropItem.
		if (getBackJson.ContainsKey ("get_items") && getBackJson.GetArray ("get_items") != null) {
			JSONArray jsonarr = getBackJson.GetArray ("get_items");
			foreach (JSONValue val in jsonarr) {
				string[] drop_item = new string[2];
				JSONArray jsonarr1 = JSONArray.Parse (val.ToString ());
				drop_item [0] = jsonarr1 [0].Str;
				drop_item [1] = jsonarr1 [1].Str;
				UIClass.CurrentStageDropItem.Add (drop_item);
			}
		}
		
		GameObject targert = GameObject.FindGameObjectWithTag ("UIParent");
		GameObject win = NGUITools.AddChild (targert, NetworkResources.GetInstance ().UIBundle.Load ("UIFightWin", typeof(GameObject)) as GameObject);
		win.GetComponent<UIFightWin> ().ShowWin (0, 0, 0);
		// The screen destroys itself through Delete three seconds after the win screen appears.
		Invoke ("Delete", 3f);
	}
	
	private void Delete ()
	{
		Destroy (gameObject);
	}
	
	private void GameStart (GameObject go)
	{
		MusicCtrl.PlayEffect ("button");
		
		UserLevelProperty userLevelpro = (UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level];
		int userMaxTeamCount = int.Parse (userLevelpro.MaxLeadership);

		UIClass.CurrentStageID = int.Parse (currentSelectStageID);
		
		//当前关卡体力值
		Stage stageInfo = (Stage)SystemConfig.StageList [currentSelectStageID];
		// Current energy plus UIClass.AddVal must reach the stage's energy; energy 5 plus 0
		// against a cost of 6 shows the alert and stops here.
		if (int.Parse (PlayerConfig.UserBasic.energy) + UIClass.AddVal < int.Parse (stageInfo.energy)) {
			// The alert is kept so that ShowBuyEnergy can close it.
			UIAlertGo = AlertController.ErrorTwoBtn (ChineseConfig.AlertInfo [UIClass.LanguangType] [0], ShowBuyEnergy);
			return;
		}
		
		if (!PlayerConfig.CheckBagSpace ()) {
			string CurrentSuoziPrice = string.Format (ChineseConfig.AlertInfo [UIClass.LanguangType] [4], SystemConfig.ChargesInfo.BagExpansion);
			AlertController.ErrorTwoBtn (CurrentSuoziPrice, MainSceneContoller.Instance.BuyBag);
			return;
		}		

		UIClass.CurrentStageID = int.Parse (currentSelectStageID);
		
		// Coins, experience, level and NewBonus are copied into UIClass before the entry request
		// is sent.
		UIClass.CurrentMoney = int.Parse (PlayerConfig.UserBasic.user_coins);
		UIClass.CurrentEXP = int.Parse (PlayerConfig.UserBasic.current_exp);
		UIClass.CurrentUserLV = int.Parse (PlayerConfig.UserBasic.user_level);
		UIClass.NowAwardAmount = PlayerConfig.UserBasic.NewBonus;
		StartCoroutine ("EntryStage");
	}
	
	public IEnumerator EntryStage ()
	{
		UIClass.GameMethod = GameMethod.FightET;
		#region using Json
		string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID + "&shipid=" + shipid;	
		string[] HttpParame = HttpClass.FilterPostString (BasicConfig.ClientStageApi + "/entry", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL (HttpParame [0], (value) => {
			requsetText = value;
			
		}, HttpParame [1]));
		Debua.TORVEFEN(requsetText, null);
		JSONObject getBackJson = HttpClass.WebReturnDelegate (requsetText, this, "EntryStage");
		if (getBackJson == null) {
			yield break;
		}
		LoadData.LoadStageEntry (getBackJson, false);
		// The ship and the last selected team number become the fight's warship and team indices
		// before the team properties are built.
		UIClass.LastWarShip = int.Parse (shipid);
        Debug.LogError(WarshipContoller.Instance.userLastSelectTeamNo);
		
		UIClass.currentTeamIndex = WarshipContoller.Instance.userLastSelectTeamNo;
		UIClass.currentYuanZhengTeamIndex = WarshipContoller.Instance.userLastSelectTeamNo;
		LoadData.InitFightTeamPropertyList (WarshipContoller.Instance.userLastSelectTeamNo);
		#endregion		
		
		foreach (GameObject go in getItems) {
			
			Destroy (go);
		}

		// The loading object is added to this screen's parent, with ScenesID 2.
		GameObject loadingclose = NGUITools.AddChild (gameObject.transform.parent.gameObject, NetworkResources.GetInstance ().UIBundle.Load ("UILoadingClose") as GameObject);
		loadingclose.GetComponent<UILoading>().ScenesID = 2;
	}
	
	private void ShowBuyEnergy (GameObject go)
	{
		Debug.Log ("ShowBuyEnergy");
		// Unity's overloaded bool test also skips an alert object that is already destroyed.
		if (UIAlertGo) {
			NGUITools.Destroy (UIAlertGo);
		}
	}
}
