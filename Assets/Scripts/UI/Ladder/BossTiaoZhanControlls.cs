/*
 * Shows a boss challenge panel for the stage in Bossmassage and sends the entry request when the
 * player challenges. Start wires the buttons, and Bind draws the boss, selects team 1 through
 * ChangeTeam and shows either the unlock requirement or the drop list. ChangeTeam rebuilds the
 * chosen team's pet icons, total power and leader skill, and stores the team number in
 * currentTeamNo and UIClass.currentTeamIndex. The challenge button checks remaining attempts and
 * tickets before the BossTiaozhan coroutine posts the request. On success, that coroutine loads
 * the stage data and opens the loading screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class BossTiaoZhanControlls : MonoBehaviour {
	
	public UIEventListener Btn_quit;
	public UIEventListener Btn_Tiaozhan;
	public UISprite BossIcon;
	public UILabel BossNames;
	public GameObject JiesuoObj;
    public GameObject AwardObj;
	public UILabel tiaojianLbl;
    public UILabel LadderSkillName;
    public UILabel LadderSkillDes;
    public UILabel Zhandouli;
    public UISprite TeamNums;
	public UIEventListener[] TeamId;
    public GameObject TeamPanel;
	/// <summary>
	/// Must be assigned before Start runs, because Start calls Bind, which reads it straight away.
	/// </summary>
	public SystemStruct.BossTiaozhan Bossmassage;
    public UILabel LadderSkillLbl;
	
	private int currentTeamNo;
    private GameObject loadingclose;
	
	/// <summary>
	/// Holds the pet icons for the current team. Each ChangeTeam call destroys and clears them so
	/// icons from the previous team do not pile up.
	/// </summary>
	private List<GameObject> teampetlist = new List<GameObject > ();
	/// <summary>
	/// Indexed by team number minus one, with one sprite per team button: light marks the selected
	/// team and dark marks the others.
	/// </summary>
	private string[] lightbutton = new string[4] {"004_xiaoduiA_1","004_xiaoduiB_1","004_xiaoduiC_1","004_xiaoduiD_1"};
	private string[] darkbutton = new string[4] {"004_xiaoduiA_2","004_xiaoduiB_2","004_xiaoduiC_2","004_xiaoduiD_2",};
    private GameObject ticketAlert;
    /// <summary>
    /// Only ShowUseJuan sets this, and nothing here clears it. Once a ticket is used, every later
    /// request from this panel also carries tickets=1.
    /// </summary>
    private bool UseTickets = false;

	// Use this for initialization
	void Start () {	
		
        LadderSkillLbl.text = ChineseConfig.AlertTitle[UIClass.LanguangType][1];
		
		JiesuoObj.transform.FindChild("tips").GetComponent<UILabel>().text = ChineseConfig.NewActStage[UIClass.LanguangType][2];
        AwardObj.transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.StageLbl[UIClass.LanguangType][2];
		Btn_quit.onClick = Quit;
		foreach(UIEventListener btn in TeamId)
		{
			btn.onClick = ChangeTeam;
		}
		Btn_Tiaozhan.onClick = PadunTianzhan;
		
		Bind();
	}
	
	void Quit(GameObject go)
	{
		Destroy(gameObject);
	}
	 
	void Bind()
	{	
		BossIcon.spriteName = Bossmassage.BossIcon;
		BossNames.text = Bossmassage.BossName;
		// Team 1 is shown first by passing the first button as if it had been clicked, which
		// depends on that button's object name being "1".
		ChangeTeam(TeamId[0].gameObject);
		
		bool TongGuanUnlorck = false;
		if(PlayerConfig.StageHistory.ContainsKey(Bossmassage.Unlick_param)&&Bossmassage.Unlock_Type=="2")
		{
			TongGuanUnlorck=true;
		}
		// Type "1" is a level requirement: param "20" with user level "15" gives 20 > 15, so the
		// boss is locked. Type "2" stays locked until StageHistory contains the param, and any
		// other type counts as unlocked.
		if(Bossmassage.Unlock_Type=="1"&& int.Parse(Bossmassage.Unlick_param)>int.Parse(PlayerConfig.UserBasic.user_level)
			||Bossmassage.Unlock_Type=="2"&& !TongGuanUnlorck)
		{
			JiesuoObj.SetActive(true);
			AwardObj.gameObject.SetActive(false);
			Btn_Tiaozhan.collider.enabled = false;
			Btn_Tiaozhan.GetComponent<UISprite>().spriteName = "004_anniu26";
			tiaojianLbl.text = Bossmassage.StageDes;
		}
		else{
			JiesuoObj.SetActive(false);
			AwardObj.gameObject.SetActive(true);
            AddAward();
		}
	}
	
    void AddAward()
    {
        List<string> Itemlist = SystemConfig.StageDropTable[Bossmassage.stageid] as List<string>;
        if (Itemlist != null)
        {
            int ListN = 0;
            // At most six drops are shown, in a grid four wide with 60-unit spacing. Index 5 lands
            // at x = -80 + 1*60 = -20 and y = 15 - 1*60 = -45.
            if (Itemlist.Count > 6)
            {
                ListN = 6;
            }
            else
            {
                ListN = Itemlist.Count;
            }
            for (int i = 0; i < ListN; i++)
            {
                GameObject Obj = NGUITools.AddChild(AwardObj, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
                Obj.GetComponent<TipItem>().BindIcon(Itemlist[i], 0);
                Obj.transform.localPosition = new Vector3(-80 + (i % 4) * 60, 15 - (i / 4) * 60, 0);
                Obj.GetComponent<UIPanel>().depth = 82;
                Obj.GetComponent<TipItem>().SuiPianTitle.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                Obj.GetComponent<TipItem>().SuiPianTitle.transform.localPosition = new Vector3(9, 9, 0);
                Obj.GetComponent<TipItem>().spIcon.gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 1);
                Obj.GetComponent<TipItem>().btnShowPetTip.gameObject.transform.localScale = new Vector3(0.46f, 0.46f, 1);
            }
        }
    }
	void ChangeTeam(GameObject go)
	{
		foreach(GameObject g in teampetlist)
		{
			Destroy(g);
		}
        teampetlist.Clear();
		// The button's object name is the team number and must parse to 1 to 4. It indexes
		// lightbutton and also serves as the UserPetTeamList key.
		currentTeamNo = int.Parse(go.name);
		TeamId[0].gameObject.GetComponent<UISprite>().spriteName = darkbutton[0];
		TeamId[1].gameObject.GetComponent<UISprite>().spriteName = darkbutton[1];
		TeamId[2].gameObject.GetComponent<UISprite>().spriteName = darkbutton[2];
		TeamId[3].gameObject.GetComponent<UISprite>().spriteName = darkbutton[3];
		int teamno = int.Parse(go.name);
		string teamname = go.name;
		go.GetComponent<UISprite>().spriteName = lightbutton[teamno-1];
		TeamNums.spriteName = "004_di2."+teamname;
		TeamNums.MakePixelPerfect();
		int column = 0;
		int ZhanliAll =0;
		var userteam = PlayerConfig.UserPetTeamList[teamname] as List<PlayerStruct.PetTeam>;
        if (userteam.Count > 0)
        {
            foreach (PlayerStruct.PetTeam team in userteam)
            {
                PlayerStruct.Pet petobj = PlayerConfig.UserPetList[team.AutoPetID] as PlayerStruct.Pet;
                ZhanliAll += int.Parse(petobj.Fight);
                // Only the member whose Leader is 1 sets the skill labels, and a passive_skill of
                // 0 blanks them.
                if (int.Parse(team.Leader) == 1)
                {
                    SystemStruct.Pet PetStruct = SystemConfig.PetTable[petobj.PetID] as SystemStruct.Pet;
                    if (int.Parse(PetStruct.passive_skill) != 0)
                    {
                        SystemStruct.StateProperty Leaderskill = SystemConfig.StateTable[PetStruct.passive_skill] as SystemStruct.StateProperty;
                        LadderSkillName.text = Leaderskill.state_name;
                        LadderSkillDes.text = Leaderskill.state_desc;
                    }
                    else
                    {
                        LadderSkillName.text = string.Empty;
                        LadderSkillDes.text = string.Empty;
                    }
                }
                GameObject Obj = NGUITools.AddChild(TeamPanel, NetworkResources.GetInstance().UIBundle.Load("PetIcon", typeof(GameObject)) as GameObject);
                Obj.transform.localScale = new Vector3(0.9f, 0.9f, 1);
                Obj.GetComponent<UIPetIcon>().ClearStateAndLock = true;
                Obj.GetComponent<UIPetIcon>().Pet = petobj;
                Obj.GetComponent<UIPetIcon>().DisablePressAction = true;
                Obj.GetComponent<UIPetIcon>().SetPetInfo();
                // Icons sit in one row 105 units apart starting at x = -160, so the fourth pet
                // (column 3) is at 155.
                Obj.transform.localPosition = new Vector3(-160 + column * 105, 0);
                Obj.name = "pet" + (column + 1).ToString();
                teampetlist.Add(Obj);
                column++;
            }
        }
		Zhandouli.text = ZhanliAll.ToString();
        UIClass.currentTeamIndex = currentTeamNo;
	}
	
	void PadunTianzhan(GameObject go)
	{
		// With no attempts left, a ticket item under key 50010 with a positive amount opens a
		// confirm alert whose confirm action is ShowUseJuan. Otherwise an error alert appears and
		// no request is sent.
		if(int.Parse(UIClass.BossRestTimes)<=0)
		{
			if(PlayerConfig.UserItemList.ContainsKey("50010"))
			{
				PlayerStruct.Item ticketItem = PlayerConfig.UserItemList["50010"] as PlayerStruct.Item;
				if(int.Parse(ticketItem.Amount)>0)
				{
                    ticketAlert= AlertController.ErrorTwoBtn(string.Format(ChineseConfig.ActivityTips[UIClass.LanguangType][3], ticketItem.Amount), ShowUseJuan, null, null, null);
				}
				else
				{
					AlertController.ErrorBtn(ChineseConfig.NewActStage[UIClass.LanguangType][1],null);
				}
			}
			else
			{
				AlertController.ErrorBtn(ChineseConfig.NewActStage[UIClass.LanguangType][1],null);
			}
		}
        else if (UIClass.BossUseTickets)//开启使用点上
        {
            // Passing null works because ShowUseJuan does not read its argument.
            ShowUseJuan(null);
        }
		else
		{
			StartCoroutine("BossTiaozhan");
		}
	}
    
	
	IEnumerator BossTiaozhan()
    {
        string postString = string.Empty;
        // The two post strings differ only by the trailing tickets=1 flag.
        if (UseTickets)
        {
            postString = "userid=" + PlayerConfig.UserID + "&stageid=" + Bossmassage.stageid + "&battle_type=boss&battle_id=" + Bossmassage.Id + "&tickets=1";
        }
        else
        {
            postString = "userid=" + PlayerConfig.UserID + "&stageid=" + Bossmassage.stageid + "&battle_type=boss&battle_id=" + Bossmassage.Id;
        }
        var HttpParame = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/entry", postString, false);

        string requsetText = string.Empty;
        // check for errors
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0],
                                                                (string value) =>
                                                                {
                                                                    requsetText = value;
                                                                }, HttpParame[1], true));
        Debug.Log("ladder data>>>>>>>>" + requsetText);
	    JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "BossTiaozhan");

        // A null result from WebReturnDelegate ends the coroutine before any state is changed.
        if (getBackJson == null)
        {
            yield break;
        }
        // Coins, experience and level are copied into UIClass before LoadStageEntry handles the
        // reply.
        UIClass.CurrentMoney = int.Parse(PlayerConfig.UserBasic.user_coins);
        UIClass.CurrentEXP = int.Parse(PlayerConfig.UserBasic.current_exp);
        UIClass.CurrentUserLV = int.Parse(PlayerConfig.UserBasic.user_level);
        UIClass.NewActFresh = true;
        LoadData.LoadStageEntry(getBackJson, false);
        LoadData.InitFightTeamPropertyList(currentTeamNo);
        UIClass.GameMethod = SystemStruct.GameMethod.BossAndRandom;
        Debug.LogError("UIClass.CurrentMoney=" + UIClass.CurrentMoney);
        // The loading screen is attached to the panel's parent and is created at most once per
        // panel.
        if (loadingclose == null)
        {
            loadingclose = NGUITools.AddChild(gameObject.transform.parent.gameObject, NetworkResources.GetInstance().UIBundle.Load("UILoadingClose") as GameObject);
            loadingclose.transform.localPosition = new Vector3(0, 0, -1500);
            loadingclose.GetComponent<UILoading>().ScenesID = 2;
        }
    }
    void ShowUseJuan(GameObject go)
    {
        UseTickets = true;
        // Closes the ticket prompt if one was opened, then starts the request with the ticket flag
        // set.
        Destroy(ticketAlert);
        StartCoroutine("BossTiaozhan");
    }
}
