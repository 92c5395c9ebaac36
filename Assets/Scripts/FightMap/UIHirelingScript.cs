/*
 * Sets up a pre-battle team screen. Start lays out eight HirelingPrefab copies in a four-column
 * grid, wires each team tab to highlight itself and wires the start button to EntryStage.
 * EntryStage posts the user and current stage id to the stage entry endpoint, loads the returned
 * stage and team data, and then switches to the fight scene.
 */
using UnityEngine;
using System.Collections;
using Boomlagoon.JSON;

/// <summary>
/// UI hireling script.
/// </summary>
public class UIHirelingScript : MonoBehaviour 
{
	public GameObject HirelingPrefab;
	
	public GameObject HirelingGrid;
	
	public UIEventListener[] btnTeam;
	
	public UIEventListener btnStart;
	
	// Use this for initialization
	void Start () 
	{
		//绑定将领的数据
		BindHireling();
		
		btnStart.onClick = ToMain;
		
		for(int i=0;i<btnTeam.Length;i++)
		{
			btnTeam[i].onClick = ChangeTeam;
		}
	}
	
	private void ToMain(GameObject go){
		MusicCtrl.PlayEffect("button");
		//进入战斗场景
		StartCoroutine("EntryStage");
	}
	
	/// <summary>
	/// Binds the hireling.
	/// </summary>
	private void BindHireling()
	{
		for(int i=0;i<8;i++)
		{
			GameObject obj = NGUITools.AddChild(HirelingGrid,HirelingPrefab);
			// Four per row, 195 apart horizontally and 215 vertically; e.g. i=5 gives column 1 at
			// x -90 and row 1 at y -215.
			obj.transform.localPosition = new Vector3(-285 +195*(i%4),0 - 215 *(i/4),0);
		}
	}
	
	/// <summary>
	/// Changes the team.
	/// </summary>
	/// <param name='go'>
	/// Go.
	/// </param>
	private void ChangeTeam(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		// Every tab is reset to the unselected sprite and colour before the clicked one is marked,
		// so only one tab appears selected.
		foreach(UIEventListener l in btnTeam)
		{
			l.gameObject.GetComponent<UISprite>().spriteName = "004_yeqian2";
			Transform _temp = l.transform.GetChild(0);
			_temp.gameObject.GetComponent<UILabel>().color = new Color(73f/255f,181f/255f,209f/255f);
		}
		go.GetComponent<UISprite>().spriteName = "004_yeqian1";
		Transform _temp2 = go.transform.GetChild(0);
		_temp2.gameObject.GetComponent<UILabel>().color = new Color(1,237f/255f,118f/255f);
	}

	//进入战斗场景
    public IEnumerator EntryStage()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&stageid=" + UIClass.CurrentStageID.ToString();
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/entry",postString,false);
		string requestString = string.Empty;
		yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0],delegate(string value)
		{
			requestString = value; 
		}
		,httpString[1]));
		Debua.TORVEFEN(requestString);

		JSONObject json = HttpClass.WebReturnDelegate(requestString,this,"EntryStage");
		// A null result stops here, so no data is loaded and the scene does not change.
		if(json == null)
			yield break;
		
		
		//初始化关卡战斗数据
		LoadData.LoadStageEntry(json, false);
		
		//修正将领前队长
        LoadData.InitFightTeamPropertyList(1);
		
		
		// The scene switch comes last, after the stage and team data are loaded.
		SceneController.enterFight();
	}
}
