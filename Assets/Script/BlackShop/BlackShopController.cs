/*
 * Runs a tabbed shop panel. On Start it highlights the first tab, wires the tab and refresh click
 * handlers, and starts a coroutine that posts the user id to the "/black" endpoint. Each entry of
 * the JSON reply becomes a BlackItemInfo, filled in from SystemConfig.ResTable and routed by
 * Black_type into marketList, shangrenList or dalaoList, while an optional "products" array fills
 * shopList. currentShowType (0–3) selects which list _showSalePetList lays out, and item
 * GameObjects are reused through itemPool and currentItemList. A refresh posts to "/blackrefresh"
 * and rebuilds only the three typed lists; purchases report back through refreshSingleItem or
 * refreshShopItem.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;


public class BlackShopController : MonoBehaviour
{
	//define	
	private const float moveTime = 0.5f;
	/// <summary>
	/// Grid origin and cell spacing used by _showSalePetList. For example, on the shop tab the item
	/// at index 3 lands at x = -324 + 284*0 = -324 and y = 42 - 187*1 = -145.
	/// </summary>
	private const int initX = -324;
	private const int initY = 42;
	private const int hGap = 284;
	private const int vGap = 187;
	#region public properties
	/// <summary>
	/// Assigned in Start, so it holds the most recently started instance.
	/// </summary>
	public static BlackShopController Instance;
	public GameObject title;
	public UILabel lbl_suipian;
	public UILabel leftTimeLabel;
	/// <summary>
	/// Expected to hold the four tab buttons in currentShowType order; index 3 is accessed
	/// directly, and the BtnsPos loop reads one position per entry, of which BtnsPos has four.
	/// </summary>
	public List<UIEventListener> EventListeners;
	public UIEventListener refreshBtn;
	#endregion
	
	#region private properties
	private GameObject popWindow;
	/// <summary>
	/// 0 = market tab, 1 = shangren, 2 = dalao, 3 = shop; it selects both the displayed list and
	/// the title sprite.
	/// </summary>
	private int currentShowType;
	/// <summary>
	/// Compared with the clicked GameObject's name in eventHandler, so clicking the tab that is
	/// already shown does nothing; it starts as "market_btn" to match type 0.
	/// </summary>
	private string currentShowButtonName = string.Empty;
	/// <summary>
	/// Set from the server's "times" field and incremented after each successful refresh.
	/// </summary>
	private int refreshTimes = 0;
	/// <summary>
	/// Server-supplied level. initTabBtns uses it to decide how many of the first three tabs are
	/// visible, and onRefreshHdl indexes BlackShopRefresh with showLevel - 1, so level 2 reads
	/// element 1.
	/// </summary>
	private int showLevel = 1;
	/// <summary>
	/// Cleared at the start of _refreshBlackItemList and set again at its end, so onRefreshHdl
	/// ignores clicks while a refresh request is running.
	/// </summary>
	private bool canRefresh = true;
	public UILabel ShowShuaLbl;
	public UILabel SHowSHuaXinLbl;
	// 列表数据结构
	#region list modele
	public List<PlayerStruct.BlackItemInfo> shopList = new List<PlayerStruct.BlackItemInfo>();
	/// <summary>
	/// Filled by Black_type "1", "2" and "3" respectively; an entry with any other Black_type is
	/// built but stored in none of them.
	/// </summary>
	private List<PlayerStruct.BlackItemInfo> marketList = new List<PlayerStruct.BlackItemInfo>();
	private List<PlayerStruct.BlackItemInfo> shangrenList = new List<PlayerStruct.BlackItemInfo>();
	private List<PlayerStruct.BlackItemInfo> dalaoList = new List<PlayerStruct.BlackItemInfo>();
	/// <summary>
	/// 对象池
	/// </summary>
	private List<GameObject> itemPool = new List<GameObject> ();
	/// <summary>
	/// 当前结构下的存在list
	/// </summary>
	private List<GameObject> currentItemList = new List<GameObject> ();
	#endregion
	#endregion
	
	#region 控制功能
	/// <summary>
	/// Tab positions applied when the reply has no "products" key, restacking the tabs after the
	/// fourth one is hidden.
	/// </summary>
	private Vector3[] BtnsPos = new Vector3[] {
		new Vector3(437f, 156f,0f),
		new Vector3(437f, 45f,0f),
		new Vector3(437f, -64f,0f),
		new Vector3(437f, -178f,0f)
	};
	#endregion
	// Use this for initialization
	void Start()
	{
		ShowShuaLbl.text = ChineseConfig.BlackShop [UIClass.LanguangType] [0];
		SHowSHuaXinLbl.text = ChineseConfig.BlackShop [UIClass.LanguangType] [1];
		Instance = this;
		lbl_suipian.text = PlayerConfig.UserBasic.user_diamond_debris;
		//获取黑市物品列表		
		//登录刷新
		currentShowButtonName = "market_btn" ;
		currentShowType = 0;
		// Only tab 0 is highlighted at startup; unlike setCurrentButtonStation, this loop leaves
		// the title sprite unchanged.
		for (int i = 0; i < EventListeners.Count; i++) {
			if (currentShowType == i) {
				setCurrentButton (i,true);
			} else {
				setCurrentButton (i,false);
			}
		}
		// showLevel is still 1 here, so only the first tab is shown until the server's level
		// arrives and initTabBtns runs again.
		initTabBtns();
		
		releaseToPool ();
		
		for (int i = 0; i < EventListeners.Count;i++) {
			EventListeners[i].onClick = eventHandler;
		}
		refreshBtn.onClick = onRefreshHdl;
		StartCoroutine ("getBlackItemList");
		}
	#region HTTP
	private IEnumerator getBlackItemList()
	{
		string postString = "userid=" + PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/black", postString ,false);
		string requestString = string.Empty;
		// The nested request coroutine is awaited, and its callback passes the response text into
		// requestString.
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],(value) => {
			requestString = value;
		},httpString[1], true));
		
		Debua.TORVEFEN(requestString);
		// When this returns null the whole update is skipped and the panel keeps whatever lists it
		// already had.
		JSONObject json = HttpClass.WebReturnDelegate (requestString, this, "getBlackItemList");
		if (json != null) {
			// int.Parse throws on a non-numeric value, which ends the coroutine before any list is
			// cleared.
			refreshTimes = int.Parse (json ["times"].Str);
			clearList();
			showLevel = int.Parse (json ["level"].Str) ;
			// Re-applies tab visibility now that the server level is known.
			initTabBtns();
			JSONArray itemArray = json["list"].Array;
			foreach (JSONValue val in itemArray)
			{
				// Positional layout of each entry: [0] Black_id, [1] Black_type, [2] Buy_type, [3]
				// Item_id, [4] amount, [5] price, [6] Buy_status.
				JSONArray info = val.Array;
				PlayerStruct.BlackItemInfo blackItem = new PlayerStruct.BlackItemInfo ();
				blackItem.Black_id = info[0].Str;
				blackItem.Black_type = info[1].Str;
				blackItem.Buy_type = info[2].Str;
				blackItem.Item_id = info[3].Str;
				blackItem.Item_amount = info[4].Str;
				// Keeps only the part before the first '.', so "120.00" becomes "120" and "5"
				// stays "5".
				blackItem.Item_price = info[5].Str.Split('.')[0];
				blackItem.Buy_status = info[6].Str;
				// Name, icon, description and type all come from the resource table entry keyed by
				// Item_id.
				SystemStruct.ResourceType resType = (SystemStruct.ResourceType)SystemConfig.ResTable[blackItem.Item_id];
				blackItem.Item_name = resType.Name;//Item Name
				blackItem.Item_icon = resType.Icon;
				blackItem.Item_desc = resType.Desc;
				blackItem.resType = resType.Type;
				// Resource type "1" marks a pet. It gets ItemType -1 and a placeholder Pet with
				// AutoPetID "0" and zero level, exp and fight.
				blackItem.isPet = (resType.Type == "1")? true : false;
				if (blackItem.isPet) {
					blackItem.ItemType = -1;
					PlayerStruct.Pet pet = new PlayerStruct.Pet();
					pet.AutoPetID = "0";
					pet.PetID = blackItem.Item_id;
					pet.Level = "0";
					pet.Exp = "0";
					pet.Fight = "0";
					blackItem.pet = pet;
				}
				// Types "2" and "6" get ItemType 0 plus item details, while type "3" takes
				// ItemType from the refit part's Type field, parsed as an int.
				if(resType.Type == "2" || resType.Type == "6")
				{
					blackItem.ItemType = 0;
					PlayerStruct.WagnerItem Item=new PlayerStruct.WagnerItem();
					Item=GlobalPetsController.GetCurrentItemDetail(blackItem.Item_id);
					blackItem.Item = Item;
				}
				else if(resType.Type == "3")
				{
					PlayerStruct.WagnerRefitParts RefitItem=new PlayerStruct.WagnerRefitParts();				
					RefitItem=GlobalPetsController.GetCurrentReftPartDetail(blackItem.Item_id);
					blackItem.ItemType = int.Parse(RefitItem.Type);
					blackItem.RefitItem = RefitItem;	
				}
				switch (blackItem.Black_type) {
				case "1":
					marketList.Add(blackItem);
					break;
				case "2":
					shangrenList.Add(blackItem);
					break;
				case "3":
					dalaoList.Add(blackItem);
					break;
				}
				
			}
			// With a "products" key, its entries fill shopList. Without it, the tabs are
			// repositioned and the fourth tab is hidden.
			if(json.ContainsKey("products")) {
				JSONArray shopItemArray = json["products"].Array;
				if(shopItemArray.Length > 0) {
					Debug.Log(shopItemArray.Length);
					foreach (JSONValue val in shopItemArray)
					{
						// Products use a different layout: [0] Black_id, [1] Item_id, [2] amount,
						// [3] Buy_type, [4] price. Buy_status is forced to "0", so onItemClick
						// always opens their detail popup, and Black_type "0" keeps them apart
						// from the typed lists.
						JSONArray info = val.Array;
						PlayerStruct.BlackItemInfo blackItem = new PlayerStruct.BlackItemInfo();
						blackItem.Black_id = info[0].Str;
						blackItem.Item_id = info[1].Str;
						blackItem.Item_amount = info[2].Str;
						blackItem.Buy_type = info[3].Str;
						blackItem.Item_price = info[4].Str.Split('.')[0];
						blackItem.Buy_status = "0";
						blackItem.Black_type = "0";
						SystemStruct.ResourceType resType = (SystemStruct.ResourceType)SystemConfig.ResTable[blackItem.Item_id];
						blackItem.Item_name = resType.Name;//Item Name
						blackItem.Item_icon = resType.Icon;
						blackItem.Item_desc = resType.Desc;
						blackItem.resType = resType.Type;
						blackItem.isPet = (resType.Type == "1")? true : false;
						if (blackItem.isPet) {
							blackItem.ItemType = -1;
							PlayerStruct.Pet pet = new PlayerStruct.Pet();
							pet.AutoPetID = "0";
							pet.PetID = blackItem.Item_id;
							pet.Level = "0";
							pet.Exp = "0";
							pet.Fight = "0";
							blackItem.pet = pet;
						}
						if(resType.Type == "2" || resType.Type == "6")
						{
							blackItem.ItemType = 0;
							PlayerStruct.WagnerItem Item=new PlayerStruct.WagnerItem();
							Item=GlobalPetsController.GetCurrentItemDetail(blackItem.Item_id);
							blackItem.Item = Item;
						}
						else if(resType.Type == "3")
						{
							PlayerStruct.WagnerRefitParts RefitItem=new PlayerStruct.WagnerRefitParts();				
							RefitItem=GlobalPetsController.GetCurrentReftPartDetail(blackItem.Item_id);
							blackItem.ItemType = int.Parse(RefitItem.Type);
							blackItem.RefitItem = RefitItem;	
						}
						shopList.Add(blackItem);
					}
				}
			}else {
				for (int i = 0; i<EventListeners.Count; i++) {
					EventListeners[i].transform.localPosition = BtnsPos[i];
				}
				EventListeners[3].gameObject.SetActive(false);
			}
			// Lays out whichever list currentShowType selects, using the freshly built data.
			showCurrentSaleList();
		}
		
	}
	#endregion
	
	/// <summary>
	/// Re-reads the value from PlayerConfig.UserBasic, so it reflects whatever was stored there
	/// last.
	/// </summary>
	public void UpdateSuipian() {
		lbl_suipian.text = PlayerConfig.UserBasic.user_diamond_debris;
	}
	
	
	/// <summary>
	/// First hides the first three tabs, then shows one, two or all three for levels 1, 2 and 3.
	/// Any other level leaves all three hidden, and the fourth tab is never touched here.
	/// </summary>
	private void initTabBtns() {
		Transform Btn = EventListeners[0].gameObject.transform;
		Transform Btn1 = EventListeners[1].gameObject.transform;
		Transform Btn2 = EventListeners[2].gameObject.transform;
		Btn.gameObject.SetActive (false);
		Btn1.gameObject.SetActive (false);
		Btn2.gameObject.SetActive (false);
				
		switch (showLevel) {
		case 1:
			Btn.gameObject.SetActive (true);
			break;
		case 2:
			Btn.gameObject.SetActive (true);
			Btn1.gameObject.SetActive (true);
			Btn2.gameObject.SetActive (false);
			break;
		case 3:
			Btn.gameObject.SetActive (true);
			Btn1.gameObject.SetActive (true);
			Btn2.gameObject.SetActive (true);
			break;
		}
	}
	
	/// <summary>
	/// Stops any layout already in progress before starting a new one. _showSalePetList yields
	/// after each item, so two runs would otherwise add items to the same grid at the same time.
	/// </summary>
	private void showCurrentSaleList()
	{
		StopCoroutine ("_showSalePetList");
		StartCoroutine ("_showSalePetList");
	}		
	
	// 刷新宠物列表
	private IEnumerator _showSalePetList()
	{
		//清理上次刷出物品
		releaseToPool ();
		//重置列表uiscrollview的position
		resetPosition ();
		// If no active child named "grid" exists, the coroutine ends with nothing laid out.
		Transform grid = getTsByName ("grid");
		if (grid == null) {
			yield break ;
		}
		// If currentShowType matches no case, this empty list stays selected and nothing is shown.
		List<PlayerStruct.BlackItemInfo> currentList = new List<PlayerStruct.BlackItemInfo> ();
		switch (currentShowType) {
		case 0:
			currentList = marketList;
			break;
		case 1:
			currentList = shangrenList;
			break;
		case 2:
			currentList = dalaoList ;
			break;
		case 3:
			currentList = shopList;
			// An empty shop tab shows an alert, but the layout still runs and simply places
			// nothing.
			if(shopList.Count == 0) {
				AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][12]);
			}
			break;
		}
		currentItemList.Clear ();
		if(currentShowType == 3) {
			int index = 0;
			foreach (PlayerStruct.BlackItemInfo info in currentList) {
				//从对象池中创建对象
				GameObject item = getItemFromPool ();
				//放置列表中挂上去
				item.transform.parent = grid ;
				item.transform.localScale = new Vector3 (1f,1f,1f);
				// Shop tab layout: rows of three, filled left to right. Index 4 gives column 1,
				// row 1, at (-324 + 284, 42 - 187) = (-40, -145).
				item.transform.localPosition = new Vector3 (initX + hGap * (index % 3),initY - vGap * (index / 3),0f);
				item.SetActive(true);
				item.GetComponent<BlackItem>().Data = info ;
				item.GetComponent<UIEventListener>().onClick = onItemClick;
				currentItemList.Add (item);
				index++;
				// Yielding a non-null object makes Unity resume on the next frame, so one item
				// appears per frame.
				yield return item;
			}
		}else {
			int index = 0;
			foreach (PlayerStruct.BlackItemInfo info in currentList) {
				//从对象池中创建对象
				GameObject item = getItemFromPool ();
				//放置列表中挂上去
				item.transform.parent = grid ;
				item.transform.localScale = new Vector3 (1f,1f,1f);
				// Other tabs are filled column by column, two rows per column. Index 3 goes to
				// (-40, -145) and index 4 to (-324 + 568, 42) = (244, 42).
				item.transform.localPosition = new Vector3 (initX + hGap * (index / 2),initY - vGap * (index % 2),0f);
				item.SetActive(true);
				item.GetComponent<BlackItem>().Data = info ;
				item.GetComponent<UIEventListener>().onClick = onItemClick;
				currentItemList.Add (item);
				index++;
				yield return item;
			}	
		}
		
	}
	
	/// <summary>
	/// Only Buy_status "0" opens the detail popup; any other numeric status shows the alert
	/// instead, and a non-numeric status makes int.Parse throw.
	/// </summary>
	private void onItemClick(GameObject o) {
		PlayerStruct.BlackItemInfo info = o.GetComponent<BlackItem>().Data;
		if(int.Parse(info.Buy_status) == 0) {
			MoveEnter(info);
		}else {
			AlertController.ErrorBtn (ChineseConfig.AlertOneBtn [UIClass.LanguangType] [12]);
		}
	}
	#region 对象池
	/// <summary>
	/// 从对象池中获取可用对象
	/// </summary>
	/// <returns>
	/// The item from pool.
	/// </returns>
	private GameObject getItemFromPool()
	{
		GameObject g;
		if ( itemPool.Count > 0 ) {
			// Takes the last pooled object, so removal never shifts the list.
			g = itemPool[itemPool.Count - 1];
			itemPool.RemoveAt(itemPool.Count - 1);
		}else {
			// A newly generated object has no parent; the caller places it under the grid.
			g = UIClass.GenerateCurrentObj("BlackItem",null);
		}
		return g;
	}
	/// <summary>
	/// 释放使用的对象到对象池之中，释放之前先掉parent
	/// </summary>
	private void releaseToPool()
	{
		// Each shown item is detached from the grid, deactivated and returned to the pool, so
		// hidden items no longer sit in the scroll view's content.
		for (int i = 0; i < currentItemList.Count; i++) {
			currentItemList[i].transform.parent = null;
			currentItemList[i].SetActive(false);
			itemPool.Add(currentItemList[i]);
		}
		currentItemList.Clear();
	}
		
	// 停止，返回原位置
	private void resetPosition()
	{
		Transform ts = getTsByName ("grid");
		if (ts == null){
			return;
		}
		// Assumes the grid's parent carries a UIScrollView.
		ts.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	
	// 按名称查找子节点
	private Transform getTsByName(string tsName)
	{
		Transform found = null;
		// GetComponentsInChildren without includeInactive skips inactive objects and includes this
		// transform itself; the first name match wins.
		foreach (Transform child in transform.GetComponentsInChildren<Transform>()) {
			if (child.name == tsName) {
				found = child;
				break;
			}
		}
		return found;
	}
	
	// 切换页签
	private void eventHandler(GameObject ob)
	{
		MusicCtrl.PlayEffect("button");
		string btnName = ob.gameObject.name;
		// Clicking the tab that is already shown is ignored, including its sound's follow-up work.
		if (btnName != currentShowButtonName) {
			currentShowButtonName = btnName;
			// The refresh button and its label are shown for tabs 0–2; the "Shop_btn" case hides
			// them again.
			refreshBtn.gameObject.SetActive(true);
			ShowShuaLbl.gameObject.SetActive(true);
			// An unrecognised button name still updates currentShowButtonName but keeps the
			// previous currentShowType.
			switch (currentShowButtonName) {
			case "market_btn":
				currentShowType = 0;
				break;
			case "shangren_btn":
				currentShowType = 1;
				break;
			case "dalao_btn":
				currentShowType = 2;
				break;
			case "Shop_btn":
				refreshBtn.gameObject.SetActive(false);
				ShowShuaLbl.gameObject.SetActive(false);
				currentShowType = 3;
				break;
			}
			setCurrentButtonStation();
			// The list is rebuilt after a delay of UIClass.GenrateGap seconds. Invoke looks the
			// method up by name, so the string must match the method's name.
			Invoke("showCurrentSaleList", UIClass.GenrateGap);
		}
	}
	
	/// <summary>
	/// 显示页面名称设置
	/// </summary>
	private void setCurrentButtonStation()
	{		
		//设置按钮位置
		for (int i = 0; i < EventListeners.Count; i++) {
			if (currentShowType == i) {
				setCurrentButton (i,true);
			} else {
				setCurrentButton (i,false);
			}
		}
		
		// Tabs 0 and 3 share the same title sprite; MakePixelPerfect then resizes it to that
		// sprite.
		switch (currentShowType) {
		case 0:
			title.transform.GetChild(0).GetComponent<UISprite>().spriteName = "015_wenzi1";
			break;
		case 1:
			title.transform.GetChild(0).GetComponent<UISprite>().spriteName = "015_wenzi5";
			break;
		case 2:
			title.transform.GetChild(0).GetComponent<UISprite>().spriteName = "015_wenzi4";
			break;
		case 3:
			title.transform.GetChild(0).GetComponent<UISprite>().spriteName = "015_wenzi1";
			break;
		}
		title.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
	}
	//设置按钮状态
	private void setCurrentButton(int index, bool isHighlight) 
	{
		// Each tab button needs a child named "highlight", which is toggled to mark the selected
		// tab.
		GameObject highlight = EventListeners[index].transform.FindChild("highlight").gameObject;
		highlight.SetActive(isHighlight);
	}
	

	#endregion
	
	#region  frame event
	private void refreshTime()
	{
	}
	
	/// <summary>
	/// If the player holds any of item "50007", it asks to refresh using that item. Otherwise it
	/// charges diamonds by level, and if the balance is short it offers to open the shop.
	/// </summary>
	private void onRefreshHdl(GameObject o) {
		if (canRefresh) {
			MusicCtrl.PlayEffect("button");
			
			int card = 0;
			
			// A missing "50007" entry counts as zero.
			if (PlayerConfig.UserItemList.ContainsKey ("50007")) { 
				card = int.Parse (((PlayerStruct.Item)PlayerConfig.UserItemList ["50007"]).Amount);
			} else {
				card = 0;
			}
			
			if (card <= 0) {
				Debug.Log (SystemConfig.ChargesInfo.BlackShopRefresh [0]);
				// The cost depends on the level; for example, level 3 reads BlackShopRefresh[2].
				int refreshNeedDiamond = SystemConfig.ChargesInfo.BlackShopRefresh [showLevel - 1];
				if (int.Parse (PlayerConfig.UserBasic.user_diamond) >= refreshNeedDiamond) {
					//是否使用钻石刷新？ x/10
					popWindow = AlertController.ErrorTwoBtn (string.Format (ChineseConfig.BlackShop [UIClass.LanguangType] [2], refreshNeedDiamond.ToString ()), Domrefresh);
				} else {
					//钻石不够
					UIClass.AlertObj = AlertController.ErrorTwoBtn (string.Format (ChineseConfig.AlertTwoBtn [UIClass.LanguangType] [12], refreshNeedDiamond.ToString ()), MainSceneContoller.Instance.openshop);
				}
			} else {
				//是否使用刷新令刷新？
				popWindow = AlertController.ErrorTwoBtn (string.Format (ChineseConfig.AlertTwoBtn [UIClass.LanguangType] [11], card.ToString ()), refreshList, null, ChineseConfig.ErrorBtnName [UIClass.LanguangType] [6]);
			}
			
			
		}
	}
	
	/// <summary>
	/// Closes the open alert, if any, before opening the main shop.
	/// </summary>
	private void openShop(GameObject o) {
		if (popWindow != null) {
			popWindow.GetComponent<UIAlertClass>().ClosePanel(o);
		}
		MainSceneContoller.Instance.openshop(null);
	}
	
	/// <summary>
	/// Sent to the server as refreshtype. refreshList sets "0" (item path) and Domrefresh sets "1"
	/// (diamond path); "-1" is only the initial value.
	/// </summary>
	string refreshtype = "-1";
	/// <summary>
	/// Confirm handler for the diamond refresh: closes the prompt, then requests a refresh of type
	/// "1".
	/// </summary>
	void Domrefresh (GameObject pt)
	{
		if (popWindow != null) {
			popWindow.GetComponent<UIAlertClass>().ClosePanel(pt);
		}
		refreshtype = "1";
		StartCoroutine ("_refreshBlackItemList");
	}
	/// <summary>
	/// Confirm handler for the item refresh: closes the prompt, then requests a refresh of type
	/// "0", which takes one "50007" from the local count after success.
	/// </summary>
	void refreshList (GameObject pt)
	{
		if (popWindow != null) {
			popWindow.GetComponent<UIAlertClass>().ClosePanel(pt);
		}
		refreshtype = "0";
		StartCoroutine ("_refreshBlackItemList");
	}
	#endregion
	
	private IEnumerator _refreshBlackItemList()
	{
		canRefresh = false;
		string postString = "userid=" + PlayerConfig.UserID + "&refreshtype=" + refreshtype;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/blackrefresh", postString ,false);
		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],(value) => {
			requestString = value;
		},httpString[1], true));
		
		Debua.TORVEFEN(requestString);
		JSONObject json = HttpClass.WebReturnDelegate (requestString, this, "_refreshBlackItemList");
		if (json != null) {
			// The count, basic data and lists change only when the reply's "error" is "0".
			if(json["error"].Str == "0") {
				if (refreshtype == "0"){
					// Decrements the local "50007" count after the server accepts the refresh, for
					// example "3" becomes "2", and writes it back under the same key.
					PlayerStruct.Item card = (PlayerStruct.Item)PlayerConfig.UserItemList ["50007"];
					card.Amount = (int.Parse(card.Amount) - 1).ToString();
					PlayerConfig.UserItemList ["50007"] = card;
				}
				refreshTimes++;
				// Passes the reply's "basic" array to LoadData.LoadBasic before the lists are
				// rebuilt.
				LoadData.LoadBasic (json["basic"].Array);
				// Rebuilds the three typed lists the same way getBlackItemList does; shopList is
				// left as it was.
				clearList();
				JSONArray itemArray = json["list"].Array;
				foreach (JSONValue val in itemArray)
				{
					JSONArray info = val.Array;
					PlayerStruct.BlackItemInfo blackItem = new PlayerStruct.BlackItemInfo ();
					blackItem.Black_id = info[0].Str;
					blackItem.Black_type = info[1].Str;
					blackItem.Buy_type = info[2].Str;
					blackItem.Item_id = info[3].Str;
					blackItem.Item_amount = info[4].Str;
					blackItem.Item_price = info[5].Str.Split('.')[0];
					blackItem.Buy_status = info[6].Str;
					SystemStruct.ResourceType resType = (SystemStruct.ResourceType)SystemConfig.ResTable[blackItem.Item_id];
					blackItem.Item_name = resType.Name;//Item Name
					blackItem.Item_icon = resType.Icon;
					blackItem.Item_desc = resType.Desc;
					blackItem.resType = resType.Type;
					blackItem.isPet = (resType.Type == "1")? true : false;
					if (blackItem.isPet) {
						blackItem.ItemType = -1;
						PlayerStruct.Pet pet = new PlayerStruct.Pet();
						pet.AutoPetID = "0";
						pet.PetID = blackItem.Item_id;
						pet.Level = "0";
						pet.Exp = "0";
						pet.Fight = "0";
						blackItem.pet = pet;
					}
					if(resType.Type == "2" || resType.Type == "6")
					{
						blackItem.ItemType = 0;
						PlayerStruct.WagnerItem Item=new PlayerStruct.WagnerItem();
						Item=GlobalPetsController.GetCurrentItemDetail(blackItem.Item_id);
						blackItem.Item = Item;
					}
					else if(resType.Type == "3")
					{
						PlayerStruct.WagnerRefitParts RefitItem=new PlayerStruct.WagnerRefitParts();				
						RefitItem=GlobalPetsController.GetCurrentReftPartDetail(blackItem.Item_id);
						blackItem.ItemType = int.Parse(RefitItem.Type);
						blackItem.RefitItem = RefitItem;	
					}
					switch (blackItem.Black_type) {
					case "1":
						marketList.Add(blackItem);
						break;
					case "2":
						shangrenList.Add(blackItem);
						break;
					case "3":
						dalaoList.Add(blackItem);
						break;
					}
				}
				showCurrentSaleList();
			}
		} 
		// Runs on every path that reaches the end of the coroutine, whether the request succeeded
		// or failed, so the refresh button works again.
		canRefresh = true;
	}
	
	#region 列表处理，购买后更改选项
	/// <summary>
	/// Marks the bought entry with Buy_status "1", both on the displayed item and in the stored
	/// list of the current tab, matching by Black_id and stopping at the first match. On tab 3 no
	/// stored list is selected, so only the displayed object changes.
	/// </summary>
	public void refreshSingleItem(PlayerStruct.BlackItemInfo info) {
		foreach (GameObject g in currentItemList) {
			PlayerStruct.BlackItemInfo currentS = g.GetComponent<BlackItem>().Data;
			if(currentS.Black_id == info.Black_id) {
				info.Buy_status = "1";
				g.GetComponent<BlackItem>().Data = info;
				break;
			}
		}
		
		List<PlayerStruct.BlackItemInfo> currentList = new
				List<PlayerStruct.BlackItemInfo> ();
		switch (currentShowType) {
		case 0:
			currentList = marketList;
			break;
		case 1:
			currentList = shangrenList;
			break;
		case 2:
			currentList = dalaoList ;
			break;		
		}
		for(int i = 0; i < currentList.Count;i++) {
			PlayerStruct.BlackItemInfo s = currentList[i];
			if(s.Black_id == info.Black_id) {
				s.Buy_status = "1";
				// Assigning s back keeps the change even when BlackItemInfo is a value type.
				currentList[i] = s;
				break;
			}
		}
	}
	
	/// <summary>
	/// Returns every shown item to the pool, removes the first shopList entry with a matching
	/// Black_id, and redraws after a UIClass.GenrateGap delay.
	/// </summary>
	public void refreshShopItem(PlayerStruct.BlackItemInfo info) {
		releaseToPool ();
		for (int i = 0; i < shopList.Count;i++) {
			if(shopList[i].Black_id == info.Black_id) {
				shopList.RemoveAt(i);
				break;
			}
		}
		Invoke("showCurrentSaleList",UIClass.GenrateGap);
	}
	#endregion
	
	/// <summary>
	/// shopList is not cleared here, so a refresh leaves the shop tab's products in place.
	/// </summary>
	private void clearList() {
		marketList.Clear();
		shangrenList.Clear();
		dalaoList.Clear();
	}
	
	
	/// <summary>
	/// Creates the detail popup as a child of this panel, centres it, and passes it the chosen
	/// entry.
	/// </summary>
	private void MoveEnter(PlayerStruct.BlackItemInfo info){
		GameObject popup = UIClass.GenerateCurrentObj ("BlackDetail", transform);
		popup.transform.localPosition = Vector3.zero;
		popup.transform.GetComponent<BlackItemDetailTip>().SetCurrentStoreDetailTips(info);
	}
	
}
