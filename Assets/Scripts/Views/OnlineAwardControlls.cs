/*
 * Shows the day's online-time rewards. Start stores this instance in the static Instance, wires
 * both buttons to Quit and uses today's date as yyyyMMdd for the cache key into
 * PlayerConfig.onlineBonus. If nothing is cached under that key, GetOnlineAwardDate fetches the
 * list, caches it and then binds; otherwise Bind runs at once. Bind creates one OnlineAwardItem
 * row for each entry, and ReFresh can later rebind those rows in place.
 */
using UnityEngine;
using System.Collections;
using System;
using SystemStruct;
using Boomlagoon.JSON;
using System.Collections.Generic;

public class OnlineAwardControlls : MonoBehaviour
{
	public GameObject Gird;
	public UIEventListener Btn_quit;
	public UIEventListener Btn_destory;
	
	public static OnlineAwardControlls Instance;
	
	private List<OnlineAwardItem> AllAward = new List<OnlineAwardItem> ();
	
	private string keys;
	
	void Start ()
	{
		Instance = this;
		Btn_quit.onClick = Quit;
		Btn_destory.onClick = Quit;
		
		// One cache entry per calendar day; UIClass.OnlineAwardTime is seeded here only when it is
		// empty.
		keys = DateTime.Now.ToString ("yyyyMMdd");
		if (string.IsNullOrEmpty(UIClass.OnlineAwardTime)) {
			UIClass.OnlineAwardTime = keys;
		}
		CheckData ();
	}
	
	private void Quit (GameObject go)
	{
		Destroy (this.gameObject);
		MainSceneContoller.Instance.resetPetPanelPos();
	}
	
	private void CheckData ()
	{
		if (!PlayerConfig.onlineBonus.ContainsKey (keys)) {
			Debug.LogError (PlayerConfig.UserBasic.Online);
			StartCoroutine ("GetOnlineAwardDate");
		} else {
			Bind ();
		}
	}
	
	private IEnumerator GetOnlineAwardDate ()
	{
		string postString = "userid=" + PlayerConfig.UserID;
		string[] HttpParame = HttpClass.FilterPostString (BasicConfig.ClientActivityApi + "/onlinetime", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL (HttpParame [0], (value) => {
			requsetText = value;
			
		}, HttpParame [1]));
		Debua.TORVEFEN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate (requsetText, this, "GetOnlineAwardDate");
		if (getBackJson == null) {
			yield break;
		}
		// A positive error code ends the coroutine without caching or binding.
		if (getBackJson.ContainsKey ("error") && getBackJson.GetNumber ("error") > 0) {
			yield break;
		}
		
		if (getBackJson.ContainsKey ("bonus") && getBackJson.GetArray ("bonus") != null) {
			List<string[]> itemb = new List<string[]> ();
			// Each bonus is a three-element array stored as strings and handed unchanged to
			// OnlineAwardItem.Bind.
			foreach (JSONValue val in getBackJson.GetArray ("bonus")) {					
				JSONArray jsonarr = JSONArray.Parse (val.ToString ());
				string[] itembouns = new string[3];
				itembouns [0] = jsonarr [0].Str;
				itembouns [1] = jsonarr [1].Str;				
				itembouns [2] = jsonarr [2].Str;
				itemb.Add (itembouns);
			}
			PlayerConfig.onlineBonus.Add (keys, itemb);
			
		}
		// yyyyMMdd strings compared as integers follow calendar order, so the stored day only
		// moves forward.
		if (int.Parse (DateTime.Now.ToString ("yyyyMMdd")) > int.Parse (UIClass.OnlineAwardTime)) {
			UIClass.OnlineAwardTime = DateTime.Now.ToString ("yyyyMMdd");
		}
		Bind ();
	}
	private void Bind ()
	{
		AllAward.Clear ();

		// A null cached list yields no rows.
		List<string[]> awards = (List<string[]>)PlayerConfig.onlineBonus [keys] ?? new List<string[]> ();
		for (int i = 0; i < awards.Count; i++) {
			GameObject giftitem = NGUITools.AddChild (Gird, NetworkResources.GetInstance ().UIBundle.Load ("OnlineAwardItems") as GameObject);
			// Rows stack 110 apart starting at y 125: 125, 15, -95, and so on.
			giftitem.transform.localPosition = new Vector3 (0, 125 - 110 * i);
			OnlineAwardItem itemTemp = giftitem.GetComponent<OnlineAwardItem> ();
			string[] award = awards [i];
			itemTemp.Bind (award);
			AllAward.Add (itemTemp);
		}
	}
	
	public void ReFresh ()
	{
		List<string[]> awards = (List<string[]>)PlayerConfig.onlineBonus [keys];
		// Rebinds the existing rows by index, so the cached list must hold at least as many
		// entries as there are rows.
		for (int i = 0; i < AllAward.Count; i++) {
			OnlineAwardItem itemTemp = AllAward [i];
			string[] award = awards [i];
			itemTemp.Bind (award);
			
		}
	}
	
}
