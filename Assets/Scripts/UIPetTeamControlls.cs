/*
 * Drives the pet team editing screen, which has four team tabs, a 2×2 grid of members, a slide-in
 * list for adding or replacing a pet, long-press drag to swap grid slots, and a seat-adjust panel
 * with 3D models for changing each pet's TeamOrder. Edited teams live in PetTeamAutoIds, keyed by
 * team number string. ShowTeamMessage fills that cache from PlayerConfig the first time a team is
 * shown, and later methods cast PetTeamAutoIds[PetsTeamNum] without checking, so it must run first
 * for the current team. leaderValue, fightValue and currentTeamOrderList are running state that
 * the add, replace and remove paths update in place. CreatNewJson serializes every cached team,
 * and the TeamUpDate coroutine posts it to the server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using PlayerStruct;
using SystemStruct;

public class UIPetTeamControlls : MonoBehaviour
{

	/// <summary>
	/// Clicking it runs showZhanwei, which saves the teams first and opens the seat-adjust panel
	/// only after the save succeeds.
	/// </summary>
	public UIEventListener Btn_ZhanWei;
	/// <summary>
	/// Four team tabs indexed 0..3 as teams 1..4. ChangeTeam picks the team from the clicked
	/// object's name ("Team1".."Team4").
	/// </summary>
	public UIEventListener[] Btn_ChangeTeam;
	public List<WagnerPet> PetList = new List<WagnerPet>();
	public UILabel TeamFight;
	public UILabel PlayerLadder;
	public GameObject PetTeamList;
	private int xiabiao;
	public GameObject UIPetMakeUpTeam;

	/// <summary>
	/// Overlay that is active while the replace list is open. Clicking it closes the list through
	/// ZZOnClick.
	/// </summary>
	public GameObject UIpetmakeZZ;
	/// <summary>
	/// Container for the candidate pet entries. Its parent carries the UIScrollView and UIPanel
	/// that ShowRestTeamMember repositions and clips.
	/// </summary>
	public GameObject RepacePetLIst;
	/// <summary>
	/// Grid tile clicked last. It is either a real member tile or an "EmptyMember(Clone)"
	/// placeholder, and the add, replace and remove paths act on it.
	/// </summary>
	private GameObject ChosenPet;
	/// <summary>
	/// True when ChosenPet is an empty placeholder. It selects the add path over the replace path,
	/// and the page size (3 entries instead of 2) in the candidate list.
	/// </summary>
	private bool IsNullOrNot;
	/// <summary>
	/// Edit cache: key is the team number as a string ("1".."4"), value is a
	/// List&lt;UIMemberDetails&gt; in grid order. A team enters it the first time ShowTeamMessage
	/// shows that team, so switching tabs keeps edits. Reset clears it, and CreatNewJson sends only
	/// teams present here.
	/// </summary>
	public Hashtable PetTeamAutoIds = new Hashtable ();
	/// <summary>
	/// Sum of LeaderValue over the shown team. Additions and replacements are checked against the
	/// MaxLeadership of the player's level.
	/// </summary>
	private int leaderValue;
	/// <summary>
	/// Sum of FightValue over the shown team, displayed in TeamFight.
	/// </summary>
	private int fightValue;
	/// <summary>
	/// Top entry showing the pet being replaced. It is destroyed at the start of the next
	/// ShowRestTeamMember.
	/// </summary>
	private GameObject ShowNowPet;
	public UILabel LeaderSkillName;
	public UILabel LeaderSkillSec;
	public UIEventListener Btn_showSkill;
	public UIEventListener Btn_ShowLeader;
	/// <summary>
	/// Tracks whether LeaderSkillShow is active, so ShowSkillDesc can toggle it.
	/// </summary>
	private bool IsSkillShow;
	/// <summary>
	/// Tracks whether LeaderShow is active, so ShowLeaderDesc can toggle it.
	/// </summary>
	private bool IsLeaderShow;
	public UIEventListener LeaderSkillShow;
	public UIEventListener LeaderShow;
	public UIEventListener SaveTeamChange;
	/// <summary>
	/// Assigned in Start, so it is null until this component has started.
	/// </summary>
	public static UIPetTeamControlls Instance;
	public bool IsChangeTeam;
	public GameObject UIAdjustPanel;
	/// <summary>
	/// Buttons named "cancle_btn" and "adjust_btn". CanCleAdJustPanel branches on those names.
	/// </summary>
	public UIEventListener[] Btn_CloseAdjust;
	/// <summary>
	/// Seat i holds the model whose order is i+1. Seats 4, 5 and 6 (orders 5, 6, 7) stay locked
	/// until Unlock_times covers them.
	/// </summary>
	public GameObject[] AdjustSeats;
	/// <summary>
	/// Lock overlays for purchasable seats. Each object's name is parsed as an index into
	/// UnlockPosPriceList, and CheckLockPos destroys the first Unlock_times of them.
	/// </summary>
	public GameObject[] posLockIcon;
	public GameObject AdjustPetsList;
	private GameObject alert;
	/// <summary>
	/// Model being dragged in the adjust panel. It is set by the first qualifying drag event.
	/// </summary>
	private UIMemberAdjust currentAdjustMember;
	/// <summary>
	/// Seat the dragged model came from. The model returns here when it is dropped somewhere
	/// invalid.
	/// </summary>
	private Transform initialDragTrans;
	/// <summary>
	/// Price string set by BuyLockPos and compared against diamonds in BeforeBuyPosCheck.
	/// </summary>
	private string needMoney;
	/// <summary>
	/// True from the first handled drag event until release, so the model is detached from its seat
	/// only once per drag.
	/// </summary>
	private bool MoveState = false;
	/// <summary>
	/// Adjust-panel rows, in the same order as currentAdjustList. Both are built by iterating the
	/// same cached team, so index i refers to the same pet in each.
	/// </summary>
	private List<UIMemberDetails> Pet_AdJust = new List<UIMemberDetails> ();
	/// <summary>
	/// TeamOrder values used by the shown team. TeamOrderNum draws a value not in it, and
	/// DownPetTeamMember frees values back.
	/// </summary>
	private List<int> currentTeamOrderList = new List<int> ();
	/// <summary>
	/// Keys of PlayerConfig.UserPetTeamList in enumeration order. Team N reads PetTeamKeys[N-1], so
	/// the tab-to-team mapping follows that order.
	/// </summary>
	private List<string> PetTeamKeys = new List<string> ();
	/// <summary>
	/// Currently shown team, 1..4.
	/// </summary>
	private int PetsTeamNum = 1;
	private List<UIMemberAdjust> currentAdjustList = new List<UIMemberAdjust>();
	/// <summary>
	/// True until the first onPress of a gesture records the tile's origin. It is set back to true
	/// on release.
	/// </summary>
	private bool IsFirstPress = true;
	/// <summary>
	/// When true, a successful TeamUpDate opens the seat-adjust panel.
	/// </summary>
	private bool isShowZhanwei = false;
	/// <summary>
	/// Tutorial hand created for ForcedChangeMember. It is moved by showhand and by the add path,
	/// and destroyed in TeamUpDates.
	/// </summary>
	private NewbieHandController NewChangeTeam;
	/// <summary>
	/// Last candidate entry created in tutorial mode. The hand points at it.
	/// </summary>
	private GameObject NewBindThings;
	/// <summary>
	/// Last empty placeholder created in tutorial mode. The tutorial enables and disables its
	/// collider.
	/// </summary>
	private GameObject newBUgThings;
	/// <summary>
	/// Leader tile from the last PlayerConfig-based build. The tutorial reads its PetIcon.
	/// </summary>
	private GameObject Leader;
	/// <summary>
	/// Set to false while a team save is in flight and back to true once a response is parsed.
	/// </summary>
	private bool IsCanBack = true;
	/// <summary>
	/// Current page of the candidate list. ShowRestTeamMember registers pages PageNum and
	/// PageNum+1, and MoveEveryThree moves PageNum by one per drag.
	/// </summary>
	private int PageNum = 1;
	/// <summary>
	/// Maps a page number string to the entry GameObjects created for that page, so MoveEveryThree
	/// can destroy pages that scroll out of range.
	/// </summary>
	private Hashtable AllPetMessga = new Hashtable ();

	/// <summary>
	/// Tutorial mode is detected by NewbieController.Instance being non-null. In that mode most
	/// click handlers are left unset so only guided taps work. PetTeamKeys is filled before
	/// ShowTeamMessage because team lookup indexes it.
	/// </summary>
	void Start () {
		this.ZhuDongSkillLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][1];
		this.LeaderShowLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][2];
		Instance = this;
		IsFirstPress = true;
		PetTeamAutoIds.Clear ();
		isShowZhanwei = false;
		CanClick = true;
		PetTeamKeys.Clear ();
		// Copies the keys once. Later team lookups depend on this enumeration order.
		foreach (string keys in PlayerConfig.UserPetTeamList.Keys) {
			PetTeamKeys.Add (keys);
		}
		ShowTeamMessage ();
		PetsTeamNum = 1;
		IsCanBack = true;
		// IsCanBack was just set to true, so the save button handler is always assigned here.
		if (IsCanBack) {
			SaveTeamChange.onClick = TeamUpDates;
		}
		if (NewbieController.Instance == null) {
			UIpetmakeZZ.GetComponent<UIEventListener> ().onClick = ZZOnClick;
			LeaderSkillShow.onClick = ShowSkillDesc;
			Btn_ShowLeader.onClick = ShowLeaderDesc;
			LeaderShow.onClick = ShowLeaderDesc;
			Btn_ZhanWei.onClick = showZhanwei;
			foreach (UIEventListener uil in Btn_ChangeTeam) {
				uil.onClick = ChangeTeam;
			}
			foreach (GameObject go in posLockIcon) {
				go.GetComponent<UIEventListener> ().onClick = BuyLockPos;
			}	
			foreach (UIEventListener btn in Btn_CloseAdjust) {
				btn.onClick = CanCleAdJustPanel;
			}

			// Outside the replace list, the shared back button leaves the screen. ChangeTeamMember
			// rebinds it to close the list, and BackToTeamPanel restores this binding.
			WargnerLibraryPanelControlls.Instance.Btn_back.onClick = UpDateTeamMemberToWWW;

		}

		AllPetMessga.Clear ();
		PageNum = 1;
		// Hooks drag start and end of the candidate scroll view to drive page loading.
		mScrollView = RepacePetLIst.transform.parent.GetComponent<UIScrollView> ();
		mScrollView.onDragFinished = MoveEveryThree;
		mScrollView.onDragStarted = MoveBefor;
	}

	/// <summary>
	/// Resting panel position of the candidate list, set per list mode in MoveEveryThree.
	/// </summary>
	private Vector3 NowPos = new Vector3 (-222, 137, 0);
	private UIScrollView mScrollView;
	private Vector3 FinilPos;
	private Vector3 StartPos;
	private Vector2 Offsets = new Vector2 (0, 9);
	private int AllpetsNums;

	/// <summary>
	/// Records the scroll position at drag start so MoveEveryThree can measure how far the list
	/// moved.
	/// </summary>
	void MoveBefor ()
	{
		StartPos = mScrollView.transform.localPosition;
	}
    /// <summary>
    /// 三个一组的添加
    /// </summary>
	void MoveEveryThree ()
	{
		// Rebuilds the candidate list with the same filter as ShowRestTeamMember, so indices line
		// up with the entries already created. A drag of more than 30 units up moves one page
		// forward, and more than 30 down moves one back. Pages hold 3 entries of 140 height in
		// empty-slot mode and 2 in replace mode.
		FinilPos = mScrollView.transform.localPosition;
		List<WagnerPet> allPets = GlobalPetsController.TurnPlayerPetBeWagnerPet (true);
        List<WagnerPet> nowPets = new List<WagnerPet>();
		nowPets.Clear ();
		foreach (WagnerPet uwp in allPets) {
			if (uwp.MaxLevel != "1" && IsNotInNowTeam (uwp.AutoPetID)) {
				nowPets.Add (uwp);
			}
		} 

		int allnums = nowPets.Count;
		int number = 0;
		int refPos = 0;
		if (IsNullOrNot) {
			number = 3;
			refPos = 195;
			NowPos = new Vector3 (-222, -32, 0);
		} else {
			number = 2;
			refPos = 117;
			NowPos = new Vector3 (-222, -137, 0);
		}
		// Forward example with 10 candidates, number 3, PageNum 1: 1 < 10/3+1 = 4, so PageNum
		// becomes 2 and page "3" is built from indices 6..8. The next forward drag gives PageNum
		// 3, destroys page "1" and builds page "4" from index 9 only.
		if (FinilPos.y - StartPos.y > 30) {
			if (PageNum < (allnums / number + 1)) {
				PageNum++;
				if (PageNum >= 3) {
					if (AllPetMessga.ContainsKey ((PageNum - 2).ToString ())) {
						List<GameObject> thisPageMessageGo = (List<GameObject>)AllPetMessga [(PageNum - 2).ToString ()];
						UnityEngine.Debug.Log (thisPageMessageGo.Count);
						foreach (GameObject go in thisPageMessageGo) {
							Destroy (go);
						}
						AllPetMessga.Remove ((PageNum - 2).ToString ());
					}
				}
				if (PageNum >= 2) {
					List<GameObject> pageMessageGo = new List<GameObject> ();
					int currentNums = 0;
					// The upper bound is capped at the candidate count, so the last page can be
					// partial or empty.
					if (nowPets.Count < ((PageNum + 1) * number)) {
						currentNums = nowPets.Count;
					} else {
						currentNums = (PageNum + 1) * number;
					}
					for (int i = PageNum * number; i < currentNums; i++) {
						GameObject obj = UIClass.GenerateCurrentObj ("MemberLongDetail", RepacePetLIst.transform);
						// Entries are placed by absolute index, e.g. empty-slot mode index 6 sits
						// at y = 195 - 140*6 = -645, matching the spacing ShowRestTeamMember used
						// for indices 0..5.
						obj.transform.localPosition = new Vector3 (0, refPos - 140 * i, 0);
						obj.GetComponent<UIMemberDetails> ().SetCurrentMemberPetInfo (nowPets [i]);
						obj.GetComponent<UIEventListener> ().onClick = ReplacePetTeamMember;
						pageMessageGo.Add (obj);
					}		
					AllPetMessga.Add ((PageNum + 1).ToString (), pageMessageGo);
				}
			}
		} else if (FinilPos.y - StartPos.y < -30 && PageNum > 1) {
			PageNum--;
			if (PageNum >= 1) {
				if (AllPetMessga.ContainsKey ((PageNum + 2).ToString ())) {
					List<GameObject> thisPageMessageGo = (List<GameObject>)AllPetMessga [(PageNum + 2).ToString ()];
					UnityEngine.Debug.Log (thisPageMessageGo.Count);
					foreach (GameObject go in thisPageMessageGo) {
						Destroy (go);
					}
					AllPetMessga.Remove ((PageNum + 2).ToString ());
				}
			}
			if (PageNum >= 2) {
				int currentNums = 0;
				if (nowPets.Count < ((PageNum - 1) * number)) {
					currentNums = nowPets.Count;
				} else {
					currentNums = (PageNum - 1) * number;
				}
				List<GameObject> pageMessageGo = new List<GameObject> ();
				for (int i = (PageNum - 2) * number; i < currentNums; i++) {
					GameObject obj = UIClass.GenerateCurrentObj ("MemberLongDetail", RepacePetLIst.transform);
					obj.transform.localPosition = new Vector3 (0, refPos - 140 * i, 0);
					obj.GetComponent<UIMemberDetails> ().SetCurrentMemberPetInfo (nowPets [i]);
					obj.GetComponent<UIEventListener> ().onClick = ReplacePetTeamMember;
					pageMessageGo.Add (obj);
				}		
				AllPetMessga.Add ((PageNum - 1).ToString (), pageMessageGo);
			}
		}
		// Springs the panel so the current page is in view, one page height per step. Example:
		// empty-slot mode, PageNum 2 gives y = -32 + 420 = 388.
		if (IsNullOrNot) {
			SpringPanel.Begin (RepacePetLIst.transform.parent.GetComponent<UIScrollView> ().panel.cachedGameObject, new Vector3 (NowPos.x, NowPos.y + (420) * (PageNum - 1), 0), 5f);
		} else {
			SpringPanel.Begin (RepacePetLIst.transform.parent.GetComponent<UIScrollView> ().panel.cachedGameObject, new Vector3 (NowPos.x, NowPos.y + (280) * (PageNum - 1), 0), 5f);
		}

	}

	/// <summary>
	/// Only returns to the main view through BackToMainControlls. No request is sent here.
	/// </summary>
	void UpDateTeamMemberToWWW (GameObject go)
	{
		WargnerLibraryPanelControlls.Instance.BackToMainControlls (null);
	}

	/// <summary>
	/// Toggles the leader skill description panel.
	/// </summary>
	public void ShowSkillDesc (GameObject go)
	{
		if (!IsSkillShow) {
			LeaderSkillShow.gameObject.SetActive (true);
			IsSkillShow = true;
		} else {
			LeaderSkillShow.gameObject.SetActive (false);
			IsSkillShow = false;
		}
	}

	/// <summary>
	/// Toggles the leader info panel.
	/// </summary>
	public void ShowLeaderDesc (GameObject go)
	{
		if (!IsLeaderShow) {
			LeaderShow.gameObject.SetActive (true);
			IsLeaderShow = true;
		} else {
			LeaderShow.gameObject.SetActive (false);
			IsLeaderShow = false;
		}
	}

	/// <summary>
	/// Returns the screen to team 1 and discards unsaved edits. Clearing PetTeamAutoIds makes
	/// ShowTeamMessage rebuild from PlayerConfig.
	/// </summary>
	public void Reset ()
	{
		

		foreach (UIEventListener ul in Btn_ChangeTeam) {
			ul.gameObject.collider.enabled = true;
		}

		IsFirstPress = true;
		// Disables the active tab's collider, as ChangeTeam does for the clicked tab.
		Btn_ChangeTeam [0].gameObject.collider.enabled = false;

		IsChangeTeam = false;
		isShowZhanwei = false;
		PetsTeamNum = 1;
		Btn_ChangeTeam [0].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiA_1";
		Btn_ChangeTeam [1].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiB_2";
		Btn_ChangeTeam [2].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiC_2";
		Btn_ChangeTeam [3].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiD_2";
		PetTeamAutoIds.Clear ();
		ShowTeamMessage ();
	}

	/// <summary>
	/// Rebuilds the grid for PetsTeamNum and recomputes the totals. It draws from the cached list
	/// when one exists, so edits survive tab switches, and otherwise builds from PlayerConfig and
	/// caches the result. Slot i is at x = -185 + 433*(i%2), y = 66 - 155*(i/2): 0→(-185,66),
	/// 1→(248,66), 2→(-185,-89), 3→(248,-89).
	/// </summary>
	private void ShowTeamMessage ()
	{
		currentTeamOrderList.Clear ();
		int i = 0;
		leaderValue = 0;
		fightValue = 0;
		// Destroy is deferred to the end of the frame, so childCount stays stable while this loop
		// runs.
		for (int kkk = 0; kkk < PetTeamList.transform.childCount; kkk++) {
			GameObject child = PetTeamList.transform.GetChild (kkk).gameObject;
			Destroy (child);
		}
		UnityEngine.Debug.Log ("Now Show Team");
		if (PetTeamAutoIds.ContainsKey (PetsTeamNum.ToString ()) == true) {
			List<UIMemberDetails> ceshi = (List<UIMemberDetails>)PetTeamAutoIds [PetsTeamNum.ToString ()];
			foreach (UIMemberDetails umd in ceshi) {
				GameObject go = UIClass.GenerateCurrentObj ("MemberDetail", PetTeamList.transform);
				go.transform.localPosition = new Vector3 (-185 + 433 * (i % 2), 66 - 155 * (i / 2), 0);
				go.GetComponent<UIMemberDetails> ().SetCurrentReplaceMemberInfo (umd);
				fightValue += int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
				leaderValue += int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
				go.GetComponent<UIEventListener> ().onClick = ChangeTeamMember;
				go.GetComponent<UIEventListener> ().onDrag = DragMembers;
				go.GetComponent<UIEventListener> ().onPress = PressMembers;
				go.GetComponent<UIMemberDetails> ().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString ();
				// The leader tile drives the skill labels. SkillID "0" shows a fixed text and
				// unbinds the skill button.
				if (go.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader == "1") {
					if (go.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID != "0") {
						StateProperty spp = (StateProperty)SystemConfig.StateTable [go.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID];
						LeaderSkillName.text = spp.state_name;
						LeaderSkillSec.text = spp.state_desc;
						if (NewbieController.Instance == null) {
							Btn_showSkill.onClick = ShowSkillDesc;
						}
					} else {
						LeaderSkillName.text = ChineseConfig.PetPropertyVar [UIClass.LanguangType] [9];
						LeaderSkillSec.text = string.Empty;
						Btn_showSkill.onClick = null;
					}
				}
				// TeamOrder must parse as an int, or int.Parse throws.
				currentTeamOrderList.Add (int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder));
				i++;
			}
		} else {
			
			// Team N is looked up through PetTeamKeys[N-1].
			List<PetTeam> petsteam = (List<PetTeam>)PlayerConfig.UserPetTeamList [PetTeamKeys [PetsTeamNum - 1]];
			List<UIMemberDetails> TeamForAdjust = new List<UIMemberDetails> ();
			foreach (PetTeam pt in petsteam) {

				GameObject go = UIClass.GenerateCurrentObj ("MemberDetail", PetTeamList.transform);
				go.transform.localPosition = new Vector3 (-185 + 433 * (i % 2), 66 - 155 * (i / 2), 0);
				go.GetComponent<UIMemberDetails> ().SetCurrentMemberInfo (pt);
				go.GetComponent<UIMemberDetails> ().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString ();
				fightValue += int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
				leaderValue += int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
				TeamForAdjust.Add (go.GetComponent<UIMemberDetails> ());
				// In tutorial mode, member tiles and icons are not clickable. The leader block
				// below re-enables only the leader's icon.
				if(NewbieController.Instance!=null){
					go.collider.enabled = false;
					go.GetComponent<UIMemberDetails> ().PetIcon.collider.enabled = false;
				}
				go.GetComponent<UIEventListener> ().onClick = ChangeTeamMember;
				go.GetComponent<UIEventListener> ().onDrag = DragMembers;
				go.GetComponent<UIEventListener> ().onPress = PressMembers;
				if (go.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader == "1") {
					Leader = go;
					if (go.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID != "0") {
						StateProperty spp = (StateProperty)SystemConfig.StateTable [go.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID];
						LeaderSkillName.text = spp.state_name;
						LeaderSkillSec.text = spp.state_desc;
						if (NewbieController.Instance == null) {
							Btn_showSkill.onClick = ShowSkillDesc;
						}
					} else {
						LeaderSkillName.text =  ChineseConfig.PetPropertyVar [UIClass.LanguangType] [9];
						LeaderSkillSec.text = string.Empty;
						Btn_showSkill.onClick = null;
					}
					if(NewbieController.Instance!=null){
						Leader.collider.enabled = false;
						Leader.GetComponent<UIMemberDetails> ().PetIcon.collider.enabled = true;
					}
				}
				currentTeamOrderList.Add (int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder));
				i++;
			}
			// Caches the built list so later edits and saves work on it.
			PetTeamAutoIds.Add (PetsTeamNum.ToString (), TeamForAdjust);
		}
		// Pads the grid with empty placeholders up to four slots.
		if (i < 4) {
			for (int j = i; j < 4; j++) {
				GameObject go = UIClass.GenerateCurrentObj ("EmptyMember", PetTeamList.transform);
				go.transform.localPosition = new Vector3 (-185 + 433 * (j % 2), 65 - 155 * (j / 2), 0);
				if(NewbieController.Instance!=null){
					UnityEngine.Debug.Log (">>>>>>>>>>>>>>>>");
					newBUgThings = go;
					// The placeholder is clickable only at tutorial step 5, local step 3.
					if(NewbieController.Instance.Step==5&&NewbieController.Instance.localStep==3){
						newBUgThings.collider.enabled = true;
					}else{
						newBUgThings.collider.enabled = false;
					}
				}
				go.GetComponent<CHangeXIaBiao> ().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString ();
				go.GetComponent<UIEventListener> ().onClick = ChangeTeamMember;
			}
		}

		// Shown as "leader/max", e.g. 45 against a level limit of 60 reads "45/60".
		string MaxLeader = ((UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership;
		PlayerLadder.text = leaderValue.ToString () + "/" + MaxLeader;
		TeamFight.text = fightValue.ToString ();

	}

	//拖动来切换队伍位置
	private void DragMembers (GameObject go, Vector2 ve)
	{
		Vector3 ss = UnityEngine.Camera.main.ScreenToWorldPoint (Input.mousePosition);
		go.transform.position = ss;
	}

	private Vector3 EverPostion;
	private bool CanClick;
	private int NowPosIndex;
	private int PressTimes;
	private GameObject PressGame;
	private bool CanMove;

	/// <summary>
	/// Long press to move. The first onPress stores the origin, raises the panel depth to 35 and
	/// starts a 0.1 s tick. On mouse-up the drop point is mapped to a grid slot, and the tile
	/// either swaps or snaps back. onPress fires on both press and release, which is why
	/// IsFirstPress and GetMouseButtonUp split the two.
	/// </summary>
	void PressMembers (GameObject go, bool Ispress)
	{
		if (IsFirstPress) {
			EverPostion = go.transform.position;
			go.GetComponent<UIPanel> ().depth = 35;
			IsFirstPress = false;
			PressGame = go;
			PressTimes = 0;
			InvokeRepeating ("PressTimeadd", 0f, 0.1f);
		}
		if (Input.GetMouseButtonUp (0)) {
			CancelInvoke ("PressTimeadd");
			if (CanMove) {
				// Slot rectangles in world space: x in (-1,-0.2) is the left column, (0,1.2) the
				// right; y in (0.1,0.4) is the top row, (-0.4,-0.1) the bottom. A drop at
				// (0.5,-0.2) maps to slot 3, and anything outside maps to 100.
				if (go.transform.position.x > -1 && go.transform.position.x < -0.2f && go.transform.position.y < 0.4f && go.transform.position.y > 0.1f) {
					NowPosIndex = 0;
				} else if (go.transform.position.x > 0 && go.transform.position.x < 1.2f && go.transform.position.y < 0.4f && go.transform.position.y > 0.1f) {
					NowPosIndex = 1;
				} else if (go.transform.position.x > -1 && go.transform.position.x < -0.2f && go.transform.position.y < -0.1f && go.transform.position.y > -0.4f) {
					NowPosIndex = 2;
				} else if (go.transform.position.x > 0 && go.transform.position.x < 1.2f && go.transform.position.y < -0.1f && go.transform.position.y > -0.4f) {
					NowPosIndex = 3;
				} else {
					NowPosIndex = 100;
				}
				List<UIMemberDetails> TeamForAdjust = (List<UIMemberDetails>)PetTeamAutoIds [PetsTeamNum.ToString ()];
				UnityEngine.Debug.Log (NowPosIndex);
				// Empty placeholders are not in the cached list, so a drop on an index at or
				// beyond Count snaps back.
				if (NowPosIndex != 100 && TeamForAdjust.Count > NowPosIndex) {
					if (TeamForAdjust [NowPosIndex].CurrentActionMember.TeamOrder != go.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder) {
						int PressIdnexs = 100;
						// Finds the dragged tile's list index by matching TeamOrder.
						for (int i = 0; i < TeamForAdjust.Count; i++) {
							if (TeamForAdjust [i].CurrentActionMember.TeamOrder == go.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder) {
								PressIdnexs = i;
							}
						}
						// The leader flag is exchanged before the entries swap, so it stays with
						// the list slot. If slot 0 held the leader and slot 1 is dragged onto it,
						// the member now in slot 0 becomes leader.
						if (TeamForAdjust [PressIdnexs].CurrentActionMember.IsLeader == "1") {
							TeamForAdjust [PressIdnexs].CurrentActionMember.IsLeader = "0";
							TeamForAdjust [NowPosIndex].CurrentActionMember.IsLeader = "1";
						} else if (TeamForAdjust [NowPosIndex].CurrentActionMember.IsLeader == "1") {
							TeamForAdjust [PressIdnexs].CurrentActionMember.IsLeader = "1";
							TeamForAdjust [NowPosIndex].CurrentActionMember.IsLeader = "0";
						}
						// The TeamOrder values are read before the swap and written back by index,
						// so each slot keeps its TeamOrder and only the members move.
						int tmporderpress = int.Parse (TeamForAdjust [PressIdnexs].CurrentActionMember.TeamOrder);
						int tmpordernow = int.Parse (TeamForAdjust [NowPosIndex].CurrentActionMember.TeamOrder);
						UIMemberDetails zz = TeamForAdjust [PressIdnexs];
						TeamForAdjust [PressIdnexs] = TeamForAdjust [NowPosIndex];
						TeamForAdjust [NowPosIndex] = zz;

						TeamForAdjust [PressIdnexs].CurrentActionMember.TeamOrder = tmporderpress.ToString ();
						TeamForAdjust [NowPosIndex].CurrentActionMember.TeamOrder = tmpordernow.ToString ();
						TeamForAdjust [PressIdnexs].CurrentOrder = tmporderpress;
						TeamForAdjust [NowPosIndex].CurrentOrder = tmpordernow;

						PetTeamAutoIds [PetsTeamNum.ToString ()] = TeamForAdjust;
						UnityEngine.Debug.Log ("change");
						ShowTeamMessage ();
						SaveTeamChange.gameObject.SetActive (true);
					} else {
						go.transform.position = EverPostion;
					}
				} else {
					go.transform.position = EverPostion;
				}
				// Restores the normal panel depth after a long-press drop.
				go.GetComponent<UIPanel> ().depth = 31;
				IsFirstPress = true;
				CanMove = false;
			} else {
				UnityEngine.Debug.Log ("no");
				go.transform.position = EverPostion;
				go.GetComponent<UIPanel> ().depth = 31;
				IsFirstPress = true;
			}
		}


	}

	/// <summary>
	/// InvokeRepeating with no delay ticks at 0, 0.1, ... s, so the 13th call enables moving about
	/// 1.2 s after the press.
	/// </summary>
	private void PressTimeadd ()
	{
		PressTimes++;
		if (PressTimes >= 13) {
			CancelInvoke ("PressTimeadd");
			CanMove = true;
		}
	}


	/// <summary>
	/// Disables the clicked tab so it can't be reselected, resets all four tab sprites, then marks
	/// the chosen one. A name outside "Team1".."Team4" leaves PetsTeamNum unchanged but still
	/// redraws.
	/// </summary>
	public void ChangeTeam (GameObject go)
	{
		foreach (UIEventListener ul in Btn_ChangeTeam) {
			ul.gameObject.collider.enabled = true;
		}
		go.collider.enabled = false;
		Btn_ChangeTeam [0].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiA_2";
		Btn_ChangeTeam [1].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiB_2";
		Btn_ChangeTeam [2].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiC_2";
		Btn_ChangeTeam [3].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiD_2";
		switch (go.name) {
		case "Team1":
			PetsTeamNum = 1;
			Btn_ChangeTeam [0].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiA_1";
			break;
		case "Team2":
			PetsTeamNum = 2;
			Btn_ChangeTeam [1].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiB_1";
			break;
		case "Team3":
			PetsTeamNum = 3;
			Btn_ChangeTeam [2].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiC_1";
			break;
		case "Team4":
			PetsTeamNum = 4;
			Btn_ChangeTeam [3].gameObject.GetComponent<UISprite> ().spriteName = "004_xiaoduiD_1";
			break;
		}
		ShowTeamMessage ();

	}

	/// <summary>
	/// Clicking the overlay closes the replace list.
	/// </summary>
	private void ZZOnClick (GameObject go)
	{
		BackToTeamPanel (go);
	}

	/// <summary>
	/// Slides the list off to x -700 over 0.5 s and hides the overlay after the same delay.
	/// Clearing AllPetMessga and PageNum lets the next open register pages "1" and "2" again. The
	/// old entries are destroyed by ChangeTeamMember.
	/// </summary>
	public void BackToTeamPanel (GameObject go)
	{
		Invoke ("BackToTeamPanel1", 0.5f);
		TweenPosition.Begin (UIPetMakeUpTeam, 0.5f, new Vector3 (-700, 0, 0));
		if (NewbieController.Instance == null) {
			WargnerLibraryPanelControlls.Instance.Btn_back.onClick = UpDateTeamMemberToWWW;
		}
		AllPetMessga.Clear ();
		PageNum = 1;
	}

	/// <summary>
	/// Called by Invoke from BackToTeamPanel once the slide-out has finished.
	/// </summary>
	private void BackToTeamPanel1 ()
	{
		UIpetmakeZZ.SetActive (false);
	}

	/// <summary>
	/// Opens the candidate list for the clicked tile. Unity names instantiated copies with a
	/// "(Clone)" suffix, and that name marks an empty slot.
	/// </summary>
	public void ChangeTeamMember (GameObject go)
	{
		ChosenPet = go;
		if (ChosenPet.name == "EmptyMember(Clone)") {
			IsNullOrNot = true;
		} else {
			IsNullOrNot = false;
		}
		for (int j = 0; j < RepacePetLIst.transform.childCount; j++) {
			GameObject child = RepacePetLIst.transform.GetChild (j).gameObject;
			Destroy (child);
		}
		UIPetMakeUpTeam.transform.FindChild ("replaceAncle").gameObject.SetActive (false);
		RepacePetLIst.transform.parent.gameObject.GetComponent<UIScrollView> ().ResetPosition ();
		UIpetmakeZZ.SetActive (true);
		UIPetMakeUpTeam.SetActive (true);
		TweenPosition.Begin (UIPetMakeUpTeam, 0.5f, new Vector3 (20, 0, 0));
		ShowRestTeamMember ();
		if (NewbieController.Instance == null) {
			WargnerLibraryPanelControlls.Instance.Btn_back.onClick = BackToTeamPanel;
		}
	}

	/// <summary>
	/// Returns true when no member of the cached current team has this AutoPetID.
	/// </summary>
	private bool IsNotInNowTeam (string PetId)
	{
		int i = 0;
		List<UIMemberDetails> ceshi = (List<UIMemberDetails>)PetTeamAutoIds [PetsTeamNum.ToString ()];
		foreach (UIMemberDetails umd in ceshi) {
			if (umd.CurrentActionMember.AutoPetID == PetId) {
				i++;
			}
		}
		if (i == 0) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Builds the first two pages of candidates: pets with MaxLevel other than "1" that are not
	/// already in the team. Empty-slot mode shows up to 6 entries at y = 195 - 140*i. Replace mode
	/// shows the pet being replaced on top and up to 4 entries at y = 117 - 140*i.
	/// </summary>
	public void ShowRestTeamMember ()
	{
		if (ShowNowPet != null) {
			Destroy (ShowNowPet);
		}

		List<WagnerPet> allPets = GlobalPetsController.TurnPlayerPetBeWagnerPet (true);
		List<WagnerPet> nowPets = new List<WagnerPet> ();



		nowPets.Clear ();
		foreach (WagnerPet uwp in allPets) {
			if (uwp.MaxLevel != "1" && IsNotInNowTeam (uwp.AutoPetID)) {
				nowPets.Add (uwp);
			}
		}
		List<GameObject> showRestOne = new List<GameObject> ();
		List<GameObject> showRestTwo = new List<GameObject> ();

		// Empty-slot mode uses a taller clip region (498 instead of 318) because no replaced-pet
		// entry sits above the list.
		if (IsNullOrNot) {
			RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel> ().clipOffset = Vector2.zero;
			RepacePetLIst.transform.parent.gameObject.transform.localPosition = new Vector3 (-222, -32, 0);
			RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel> ().baseClipRegion = new Vector4 (0, 17, 534, 498);
			UIPetMakeUpTeam.transform.FindChild ("replaceAncle").gameObject.SetActive (false);
			int showallnums = 6;
			if (nowPets.Count > 6) {
				showallnums = 6;
			} else {
				showallnums = nowPets.Count;
			}
			for (int i = 0; i < showallnums; i++) {
				GameObject obj = UIClass.GenerateCurrentObj ("MemberLongDetail", RepacePetLIst.transform);
				obj.transform.localPosition = new Vector3 (0, 195 - 140 * i, 0);
				obj.GetComponent<UIMemberDetails> ().SetCurrentMemberPetInfo (nowPets [i]);
				obj.GetComponent<UIEventListener> ().onClick = ReplacePetTeamMember;


				// The tutorial hand moves to the entry 0.6 s later, after the 0.5 s slide-in has
				// finished.
				if (NewbieController.Instance != null) {
					NewBindThings = obj;
					Invoke ("showhand", 0.6f);
				}
				// Indices 0..2 form page 1 and 3..5 form page 2, matching 3 entries per page in
				// MoveEveryThree.
				if (i < 3) {
					showRestOne.Add (obj);
				} else {
					showRestTwo.Add (obj);
				}
			}		
		} else {
			UIPetMakeUpTeam.transform.FindChild ("replaceAncle").gameObject.SetActive (true);
			ShowNowPet = UIClass.GenerateCurrentObj ("MemberLongDetail", UIPetMakeUpTeam.transform);
			ShowNowPet.transform.localPosition = new Vector3 (-222, 155, 0);
			ShowNowPet.GetComponent<UIMemberDetails> ().SetCurrentMemberPetInfo (ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember);
			ShowNowPet.GetComponent<UIMemberDetails> ().BgSprite.UispName = "004_di2";
			// Only a non-leader gets the remove handler, so the leader can be replaced but not
			// removed.
			if (ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader != "1") {
				ShowNowPet.GetComponent<UIEventListener> ().onClick = DownPetTeamMember;
			}
			RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel> ().clipOffset = new Vector2 (0.0f, 9);
			RepacePetLIst.transform.parent.gameObject.transform.localPosition = new Vector3 (-222, -137, 0);
			RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel> ().baseClipRegion = new Vector4 (0, 22, 540, 318);
			UIPetMakeUpTeam.transform.FindChild ("replaceAncle").gameObject.SetActive (true);
			int showallnums = 4;
			if (nowPets.Count > 4) {
				showallnums = 4;
			} else {
				showallnums = nowPets.Count;
			}
			for (int i = 0; i < showallnums; i++) {
				GameObject obj = UIClass.GenerateCurrentObj ("MemberLongDetail", RepacePetLIst.transform);
				obj.transform.localPosition = new Vector3 (0, 117 - 140 * i, 0);
				obj.GetComponent<UIMemberDetails> ().SetCurrentMemberPetInfo (nowPets [i]);
				obj.GetComponent<UIEventListener> ().onClick = ReplacePetTeamMember;

				if (NewbieController.Instance != null) {
					NewBindThings = obj;
					Invoke ("showhand", 0.6f);
				}
				// In replace mode, pages hold 2 entries each.
				if (i < 2) {
					showRestOne.Add (obj);
				} else {
					showRestTwo.Add (obj);
				}
			}		
		}

		// Hashtable.Add needs these keys to be absent, which BackToTeamPanel's Clear and the
		// PageNum reset provide between openings.
		AllPetMessga.Add (PageNum.ToString (), showRestOne);
		AllPetMessga.Add ((PageNum + 1).ToString (), showRestTwo);
	}

	/// <summary>
	/// Moves the tutorial hand onto the entry recorded in NewBindThings.
	/// </summary>
	private void showhand ()
	{

		NewChangeTeam.HandPos.gameObject.transform.position = NewBindThings.transform.position;

	}

	/// <summary>
	/// The leadership check counts the replaced pet's value as freed. Example with a limit of 60
	/// and leaderValue 50: replacing an 8 with a 15 gives 57 and is accepted. Adding a 15 to an
	/// empty slot gives 65 and shows the error alert instead.
	/// </summary>
	public void ReplacePetTeamMember (GameObject go)
	{
		if (IsNullOrNot && leaderValue + int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue) <= int.Parse (((UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership)
		    || IsNullOrNot == false && leaderValue + int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue) - int.Parse (ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue) <= int.Parse (((UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership)) {
			if (IsNullOrNot) {
				// Add path: draws a random free TeamOrder, places a new tile where the placeholder
				// was, appends it to the cached team and destroys the placeholder.
				List<UIMemberDetails> TeamForAdjust = (List<UIMemberDetails>)PetTeamAutoIds [PetsTeamNum.ToString ()];			
				go.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder = TeamOrderNum ().ToString ();
				GameObject detailController = UIClass.GenerateCurrentObj ("MemberDetail", PetTeamList.transform);
				detailController.transform.localPosition = ChosenPet.transform.localPosition;
				detailController.GetComponent<UIMemberDetails> ().SetCurrentReplaceMemberInfo (go.GetComponent<UIMemberDetails> ());
				detailController.GetComponent<UIMemberDetails> ().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString ();
				if (NewbieController.Instance == null) {
					detailController.GetComponent<UIEventListener> ().onClick = ChangeTeamMember;
					detailController.GetComponent<UIEventListener> ().onDrag = DragMembers;
					detailController.GetComponent<UIEventListener> ().onPress = PressMembers;
				}
				TeamForAdjust.Add (detailController.GetComponent<UIMemberDetails> ());
				Destroy (ChosenPet);
				BackToTeamPanel (go);	
 
				// Totals are updated incrementally instead of through a full ShowTeamMessage
				// rebuild.
				fightValue += int.Parse (detailController.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
				leaderValue += int.Parse (detailController.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
				string MaxLeader = ((UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership;
				PlayerLadder.text = leaderValue.ToString () + "/" + MaxLeader;
				TeamFight.text = fightValue.ToString ();

				if (NewbieController.Instance != null) {
					NewChangeTeam.HandPos.transform.position = SaveTeamChange.transform.position;
					newBUgThings.collider.enabled = false;
					detailController.GetComponent<UIMemberDetails> ().PetIcon.collider.enabled = false;
				}
			} else {
				// Replace path: the candidate takes over the replaced pet's leader flag and
				// TeamOrder, takes its place in the cached list by AutoPetID, and the existing
				// tile is refilled from it.
				BackToTeamPanel (go);
				fightValue += int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
				fightValue -= int.Parse (ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
				leaderValue += int.Parse (go.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
				leaderValue -= int.Parse (ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
				string MaxLeader = ((UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership;
				PlayerLadder.text = leaderValue.ToString () + "/" + MaxLeader;
				TeamFight.text = fightValue.ToString ();
				// If the leader was replaced, the skill labels switch to the new pet's skill.
				if (ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader == "1") {
					
					if (go.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID != "0") {
						StateProperty spp = (StateProperty)SystemConfig.StateTable [go.GetComponent<UIMemberDetails> ().CurrentActionMember.SkillID];
						LeaderSkillName.text = spp.state_name;
						LeaderSkillSec.text = spp.state_desc;
						Btn_showSkill.onClick = ShowSkillDesc;
					} else {
						LeaderSkillName.text =  ChineseConfig.PetPropertyVar [UIClass.LanguangType] [9];
						LeaderSkillSec.text = string.Empty;
						Btn_showSkill.onClick = null;
					}
					go.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader = "1";
				} else {
					go.GetComponent<UIMemberDetails> ().CurrentActionMember.IsLeader = "0";
				}
				go.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder = ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder;
                go.GetComponent<UIMemberDetails>().CurrentOrder = int.Parse(ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder);
				List<UIMemberDetails> TeamForAdjust = (List<UIMemberDetails>)PetTeamAutoIds [PetsTeamNum.ToString ()];
				for (int i = 0; i < TeamForAdjust.Count; i++) {
					UnityEngine.Debug.Log (TeamForAdjust [i].CurrentActionMember.AutoPetID);
					if (TeamForAdjust [i].CurrentActionMember.AutoPetID == ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember.AutoPetID) {
						TeamForAdjust [i] = go.GetComponent<UIMemberDetails> ();
					}
				}
				PetTeamAutoIds [PetsTeamNum.ToString ()] = TeamForAdjust;
				for (int i = 0; i < TeamForAdjust.Count; i++) {
					UnityEngine.Debug.Log (TeamForAdjust [i].CurrentActionMember.AutoPetID);
				}
				ChosenPet.GetComponent<UIMemberDetails> ().SetCurrentReplaceMemberInfo (go.GetComponent<UIMemberDetails> ());
			}
			// Any accepted change shows the save button.
			SaveTeamChange.gameObject.SetActive (true);
		} else {
			AlertController.ErrorBtn (ChineseConfig.WagnerTipsVar [UIClass.LanguangType] [13], null);
		}
	}

	/// <summary>
	/// Removes ChosenPet from the cached team by AutoPetID, frees its TeamOrder, puts an empty
	/// placeholder at its grid position and subtracts its values from the totals.
	/// </summary>
	private void DownPetTeamMember (GameObject go)
	{
		BackToTeamPanel (go);		
		List<UIMemberDetails> TeamForAdjust = (List<UIMemberDetails>)PetTeamAutoIds [PetsTeamNum.ToString ()];
		int petIndex = -1;
		for (int i = 0; i < TeamForAdjust.Count; i++) {
			if (ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember.AutoPetID == TeamForAdjust [i].CurrentActionMember.AutoPetID) {
				petIndex = i;
			}
		}
		TeamForAdjust.RemoveAt (petIndex);
		PetTeamAutoIds [PetsTeamNum.ToString ()] = TeamForAdjust;
		// List.Remove drops the first matching value, so TeamOrderNum can hand this order out
		// again.
		currentTeamOrderList.Remove (int.Parse (ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember.TeamOrder));
		GameObject go1 = UIClass.GenerateCurrentObj ("EmptyMember", PetTeamList.transform);
		go1.transform.localPosition = ChosenPet.transform.localPosition;
		go1.GetComponent<UIEventListener> ().onClick = ChangeTeamMember;
		go1.GetComponent<CHangeXIaBiao> ().XiaBiao.spriteName = "004_di2." + PetsTeamNum.ToString ();
		fightValue -= int.Parse (ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember.FightValue);
		leaderValue -= int.Parse (ChosenPet.GetComponent<UIMemberDetails> ().CurrentActionMember.LeaderValue);
		string MaxLeader = ((UserLevelProperty)SystemConfig.PlayerLevelTable [PlayerConfig.UserBasic.user_level]).MaxLeadership;
		PlayerLadder.text = leaderValue.ToString () + "/" + MaxLeader;
		TeamFight.text = fightValue.ToString ();

		Destroy (ChosenPet);
		SaveTeamChange.gameObject.SetActive (true);
	}

	/// <summary>
	/// Chooses a random unused TeamOrder. Orders 1–4 and 8 are always available. Unlock_times 1, 2
	/// and 3 add 7, then 6, then 5, matching seats 6, 5 and 4 in CheckPetsPostion. Example with
	/// Unlock_times 1 and orders {1,3,8} used: the result is 2, 4 or 7. The result is recorded in
	/// currentTeamOrderList.
	/// </summary>
	private int TeamOrderNum ()
	{
		List<int> allorders = new List<int> (); 
		allorders.Add (1);
		allorders.Add (2);
		allorders.Add (3);
		allorders.Add (4);
		allorders.Add (8);
		switch (PlayerConfig.UserBasic.Unlock_times) {
		case 1:
			allorders.Add (7);
			break;
		case 2:
			allorders.Add (7);
			allorders.Add (6);
			break;
		case 3:
			allorders.Add (7);
			allorders.Add (6);
			allorders.Add (5);
			break;
		}
		int currentNums = allorders [UnityEngine.Random.Range (0, allorders.Count)];
		while (currentTeamOrderList.Contains (currentNums) == true) {
			currentNums = allorders [UnityEngine.Random.Range (0, allorders.Count)];
		}
		UnityEngine.Debug.Log ("randomOrder");
		currentTeamOrderList.Add (currentNums);
		return currentNums;
	}

	/// <summary>
	/// CanClick blocks repeat taps until the save fails or the adjust panel closes. The save runs
	/// first, and TeamUpDate opens the panel only after it succeeds.
	/// </summary>
	private void showZhanwei (GameObject go)
	{


		if (CanClick) {
			CanClick = false;
			isShowZhanwei = true;
			TeamUpDates (go);
		}

	}

	/// <summary>
	/// Both builders run after the same 0.2 s delay. They iterate the same cached list, so rows and
	/// models keep matching indices.
	/// </summary>
	private void ShowAdjustPanel ()
	{
		UIAdjustPanel.SetActive (true);
		Invoke ("ShowPetsInNowTeam", 0.2f);
		Invoke ("ShowPetsModels", 0.2f);
		CheckLockPos ();
	}
    /// <summary>
    /// 关闭站位调整界面
    /// </summary>
	private void CanCleAdJustPanel (GameObject go)
	{
		switch (go.name) {
		case "cancle_btn":
			break;
		case "adjust_btn"://保存阵型
			UpdateZhanwWei ();
			break;
		}
		UIAdjustPanel.SetActive (false);
		List<UIMemberDetails> TeamForAdjust = (List<UIMemberDetails>)PetTeamAutoIds [PetsTeamNum.ToString ()];
		for (int i = 0; i < currentAdjustList.Count; i++) {
			if (currentAdjustList [i].gameObject != null) {
				Destroy (currentAdjustList [i].gameObject);
			}
		}
		for (int i = 0; i < AdjustPetsList.transform.childCount; i++) {
			GameObject gg = AdjustPetsList.transform.GetChild (i).gameObject;
			Destroy (gg);
		}
		currentAdjustList.Clear ();
		Pet_AdJust.Clear ();
		isShowZhanwei = false;
		IsCanBack = false;
		StartCoroutine ("TeamUpDate");
		CanClick = true;
		ShowTeamMessage ();
	}

	/// <summary>
	/// Matches adjust rows to cached members by AutoPetID and writes each row's CurrentOrder back
	/// as TeamOrder, then refreshes the member's station display.
	/// </summary>
	private void UpdateZhanwWei ()
	{
		List<UIMemberDetails> TeamForAdjust = (List<UIMemberDetails>)PetTeamAutoIds [PetsTeamNum.ToString ()];
		UnityEngine.Debug.Log (Pet_AdJust.Count);
		for (int j = 0; j < TeamForAdjust.Count; j++) {//保存数据
			for (int i = 0; i < Pet_AdJust.Count; i++) {
				UIMemberDetails Pet_AdJustPet = Pet_AdJust [i];
				if (Pet_AdJustPet.CurrentActionMember.AutoPetID == TeamForAdjust [j].CurrentActionMember.AutoPetID) {
					TeamForAdjust [j].CurrentActionMember.TeamOrder = Pet_AdJustPet.CurrentOrder.ToString ();
					TeamForAdjust [j].CurrentOrder = Pet_AdJustPet.CurrentOrder;
					TeamForAdjust [j].StationsController.SetCurrentMemberStations (TeamForAdjust [j].CurrentOrder);
				}
			}
		}
	}

	/// <summary>
	/// Lists the cached team as rows 135 apart, numbered by position from 1, and records them in
	/// Pet_AdJust.
	/// </summary>
	private void ShowPetsInNowTeam ()
	{
		int indexs = 0;
		List<UIMemberDetails> ceshi = (List<UIMemberDetails>)PetTeamAutoIds [PetsTeamNum.ToString ()];
		foreach (UIMemberDetails umd in ceshi) {
			GameObject go = UIClass.GenerateCurrentObj ("MemberAdjustDetail", AdjustPetsList.transform);
			go.transform.localPosition = new Vector3 (-144, 198 - 135 * indexs, 0);
			UIMemberDetails umd1 = go.GetComponent<UIMemberDetails> ();
			umd1.CurrentOrder = umd.CurrentOrder;
			umd1.StationsController.SetCurrentMemberStations (umd1.CurrentOrder);
			umd1.SetCurrentReplaceMemberInfo (umd);
			umd1.TeamOrder.gameObject.SetActive (true);
			umd1.TeamOrder.spriteName = "004_biaoji" + (indexs + 1).ToString (); 
			indexs++;
			Pet_AdJust.Add (umd1);
		}

	}

	/// <summary>
	/// Puts each member's model in seat CurrentOrder-1, so TeamOrder must lie between 1 and the
	/// seat count. A model with no prefab uses a fixed fallback id.
	/// </summary>
	private void ShowPetsModels ()
	{
		int indexs = 0;

		List<UIMemberDetails> ceshi = (List<UIMemberDetails>)PetTeamAutoIds [PetsTeamNum.ToString ()];
		foreach (UIMemberDetails umd in ceshi) {
			string modelId = umd.CurrentActionMember.ModleID;

			if (NetworkResources.GetInstance ().getPetModelPrefab (modelId) == null) {
				modelId = "YZ_ZD_000";
			}
			

			GameObject go = NGUITools.AddChild (AdjustSeats [umd.CurrentOrder - 1], NetworkResources.GetInstance ().getPetModelPrefab (modelId));
			go.transform.localPosition = new Vector3 (15, -30, -500);
			go.transform.eulerAngles = new Vector3 (30, -151, 17);
			go.transform.localScale = new Vector3 (2300, 2300, 2300);
			go.gameObject.name = "AdjustMember";
			// Layer 5 is Unity's built-in UI layer. The whole hierarchy is moved onto it, and
			// children named with fx_ or FX are hidden.
			go.layer = 5;
			Transform[] childstf = go.GetComponentsInChildren<Transform> ();
			foreach (Transform child in childstf) {
				child.gameObject.layer = 5;
				if(child.name.Contains ("fx_")||child.name.Contains ("FX")){
					NGUITools.SetActive (child.gameObject, false);
				}
			}

			string AnimaName = UIClass.GetModelAnimatorName (modelId);
			RuntimeAnimatorController run = Resources.Load ("animator/" + AnimaName) as RuntimeAnimatorController;
			go.GetComponent<Animator> ().runtimeAnimatorController = run; 
			go.GetComponent<Animator> ().SetInteger ("state", 0);
			GameObject goinfo2 = UIClass.GenerateCurrentObj ("AdjustModleUI", AdjustSeats [umd.CurrentOrder - 1].transform);
			goinfo2.transform.localPosition = Vector3.zero;
			goinfo2.transform.eulerAngles = new Vector3 (0, 0, 15);
			goinfo2.transform.localScale = Vector3.one;

			UIDirecter goinfodirect2 = goinfo2.GetComponent<UIDirecter> ();
            // The info widget is parented under the model so it moves with it while dragged.
            goinfo2.transform.parent = go.transform;
			// The small box collider makes the model hittable by the UI event system for drag and
			// press.
			BoxCollider boc = go.AddComponent<BoxCollider> ();
			boc.center = new Vector3 (0.0f, 0.02f, 0.0f); 
			boc.size = new Vector3 (0.04f, 0.04f, 0.04f); 
			UIMemberAdjust umdA = go.AddComponent<UIMemberAdjust> ();
			umdA.CurrentOrder = umd.CurrentOrder;
			umdA.AutoID = umd.CurrentActionMember.AutoPetID;
			umdA.DirecterController = goinfodirect2;

			umdA.DirecterController.SetCurrentDirectorTag (umd.CurrentActionMember.NomalMove, umd.CurrentActionMember.HighMove, indexs + 1);
			go.AddComponent<UIEventListener> ().onDrag = AdjustSeatEventFunction;
            go.AddComponent<UIEventListener>().onPress = CheckPetsPostion;
			indexs++;
			currentAdjustList.Add (umdA);
		}
	}


	/// <summary>
	/// The first qualifying drag event detaches the model from its seat and remembers that seat.
	/// Every drag event then places the model under the pointer, 0.1 above it.
	/// </summary>
	private void AdjustSeatEventFunction (GameObject go, Vector2 positionT)
	{
		Vector3 ss = UnityEngine.Camera.main.ScreenToWorldPoint (go.transform.position) + new Vector3 (0, 0.1f, 0);
		if (MoveState == false && Vector3.Distance (ss, new Vector3 (positionT.x, positionT.y, 0)) > 0.1f) {
			MoveState = true;
			currentAdjustMember = go.gameObject.GetComponent<UIMemberAdjust> ();
			initialDragTrans = currentAdjustMember.transform.parent.transform;
			currentAdjustMember.transform.parent = currentAdjustMember.transform.parent.parent.transform;
		}
		Vector3 ss1 = UnityEngine.Camera.main.ScreenToWorldPoint (Input.mousePosition);
		currentAdjustMember.gameObject.transform.position = new Vector3 (ss1.x, ss1.y, 0) + new Vector3 (0, 0.1f, 0);
	}
	/// <summary>
	/// On release, the model snaps to the first seat within 0.18 world units. An occupied seat
	/// swaps orders and sends the other model to the dragged model's original seat. A free seat
	/// sets the order to seat index + 1 unless that seat is still locked. A drop anywhere else
	/// returns the model to its origin.
	/// </summary>
	private void CheckPetsPostion (GameObject go, bool iscan)
	{
        if(initialDragTrans==null||currentAdjustMember==null)
        {
            return;
        }
		if (Input.GetMouseButtonUp (0)) {
			MoveState = false;
			bool placed = false;
			for (int i = 0; i < AdjustSeats.Length; i++) {
				if (Vector3.Distance (AdjustSeats [i].transform.position, currentAdjustMember.gameObject.transform.position) < 0.18f) {
					placed = true;
					if (AdjustSeats [i].transform.FindChild ("AdjustMember")) {
						UIMemberAdjust otherPet = AdjustSeats [i].transform.FindChild ("AdjustMember").GetComponent<UIMemberAdjust> ();
						int tmpCurrentOrder = otherPet.CurrentOrder;
						otherPet.CurrentOrder = currentAdjustMember.CurrentOrder;
						currentAdjustMember.CurrentOrder = tmpCurrentOrder;
						otherPet.transform.parent = initialDragTrans;
						otherPet.transform.localPosition = new Vector3 (15, -30, -500);
					} else {
						// Locked seats by Unlock_times: 0 locks 4, 5 and 6; 1 locks 4 and 5; 2
						// locks 4; 3 or more locks none.
						switch (PlayerConfig.UserBasic.Unlock_times) {
						case 0:
							if (i == 4 || i == 5 || i == 6) {
								placed = false;
							} else {
								currentAdjustMember.CurrentOrder = i + 1;
							}
							break;
						case 1:
							if (i == 4 || i == 5) {
								placed = false;
							} else {
								currentAdjustMember.CurrentOrder = i + 1;
							}
							break;
						case 2:
							if (i == 4) {
								placed = false;
							} else {
								currentAdjustMember.CurrentOrder = i + 1;
							}
							break;
						default:
							currentAdjustMember.CurrentOrder = i + 1;
							break;
						}
					}
					if (placed) {
						initialDragTrans = currentAdjustMember.transform.parent.transform;
					}
					currentAdjustMember.transform.parent = AdjustSeats [i].transform;
					currentAdjustMember.transform.localPosition = new Vector3 (15, -30, -500);
					break;
				}
			}
			if (!placed) {
				currentAdjustMember.transform.parent = initialDragTrans;
				currentAdjustMember.transform.localPosition = new Vector3 (15, -30, -500);
			}
			// Syncs the new orders into the matching rows by index so their station markers
			// update.
			for (int i = 0; i < Pet_AdJust.Count; i++) {
				Pet_AdJust [i].CurrentOrder = currentAdjustList [i].CurrentOrder;
				Pet_AdJust [i].StationsController.SetCurrentMemberStations (Pet_AdJust [i].CurrentOrder);
			}
			UnityEngine.Debug.Log (initialDragTrans.name);
		}
	}
    /// <summary>
    /// 购买位置
    /// </summary>
    private void BuyLockPos(GameObject go)
    {
        int unlockTimes = PlayerConfig.UserBasic.Unlock_times;
        needMoney = SystemConfig.UnlockPosPriceList[int.Parse(go.name)].ToString();
        string txt=string.Empty;
        bool otherConsume=false;
        if(unlockTimes==0&&(go.name=="1"||go.name=="2")){
            txt= ChineseConfig.BuyPos [UIClass.LanguangType] [0];             
        }else if(unlockTimes==1&&go.name=="2"){
            txt= ChineseConfig.BuyPos [UIClass.LanguangType] [0];
        }else{
            txt= string.Format(ChineseConfig.BuyPos [UIClass.LanguangType] [1], needMoney);
            otherConsume=true;
        }
        if(otherConsume){
        alert = AlertController.ErrorTwoBtn(txt, BeforeBuyPosCheck, null, null, null);
        }else{
        AlertController.ErrorBtn(txt, null);
        }
    }

    /// <summary>
    /// 买位置
    /// </summary>
    private void BeforeBuyPosCheck(GameObject go)
    {
        Destroy(alert);
        if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= int.Parse(needMoney)) {
			StartCoroutine ("BuyUnlockPos");
		} else {
			UIClass.AlertObj = AlertController.ErrorTwoBtn (ChineseConfig.AlertTwoBtn [UIClass.LanguangType] [2], MainSceneContoller.Instance.openshop, null, null, null);
		}
    }

    /// <summary>
    /// 买位置，请求服务器
    /// </summary>
	private IEnumerator BuyUnlockPos ()
	{
		UnityEngine.Debug.Log (PlayerConfig.UserBasic.user_diamond);
		string postString = "userid=" + PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString (BasicConfig.ClientShopApi + "/unlock", postString, false);
		string requestString = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL (httpString [0], value => requestString = value, httpString [1], true));
		Debua.TORVEFEN (requestString);
		JSONObject json = HttpClass.WebReturnDelegate (requestString, this, "BuyUnlockPos");
		Debug.LogError (requestString);
		if (json == null) {
			yield break;
		}
		LoadData.LoadBasic (json.GetArray ("basic"));
		CheckLockPos ();
	}

	/// <summary>
	/// Removes the first Unlock_times lock icons, gives the next purchasable lock one sprite and
	/// the later locks another.
	/// </summary>
	private void CheckLockPos ()
	{
		if (PlayerConfig.UserBasic.Unlock_times > 0) {
			for (int i = 0; i < PlayerConfig.UserBasic.Unlock_times; i++) {
				NGUITools.Destroy (posLockIcon [i]);
			}
		}
		switch (PlayerConfig.UserBasic.Unlock_times) {
		case 0:
			posLockIcon [0].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi";
			posLockIcon [1].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi1";
			posLockIcon [2].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi1";
			break;
		case 1:
			posLockIcon [1].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi";
			posLockIcon [2].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi1";
			break;
		case 2:
			posLockIcon [2].gameObject.GetComponent<UISprite> ().spriteName = "004_jinzhi";
			break;
		}
	}

	/// <summary>
	/// Builds a JSON array with one object per cached team, {"team_id": key, "team": [[AutoPetID,
	/// TeamOrder, "1" or "0"], ...]}. The last field marks the leader. Teams never shown since the
	/// last Reset are absent from the payload.
	/// </summary>
	private string CreatNewJson ()
	{
		JSONArray jsonObj = new JSONArray ();
		int keyIndex = 0;
		foreach (string keys in PetTeamAutoIds.Keys) {
			List<UIMemberDetails> ss = (List<UIMemberDetails>)PetTeamAutoIds [keys];
			JSONArray jsonPets = new JSONArray ();
			foreach (UIMemberDetails umd in ss) {
				JSONArray petWagner = new JSONArray ();
				petWagner.Add (umd.CurrentActionMember.AutoPetID);
				petWagner.Add (umd.CurrentActionMember.TeamOrder.ToString ());
				if (umd.CurrentActionMember.IsLeader == "1") {
					petWagner.Add ("1");
				} else {
					petWagner.Add ("0");
				}
				jsonPets.Add (petWagner);
			}
			JSONObject pp = new JSONObject ();
			pp.Add ("team_id", new JSONValue (keys));
			pp.Add ("team", jsonPets);
			jsonObj.Add (pp);
			keyIndex++;
		}
		return jsonObj.ToString ();
	}
    /// <summary>
    /// 更新队伍
    /// </summary>
	public void TeamUpDates (GameObject go)
	{
		IsCanBack = false;
		if (NewbieController.Instance != null) {
			Destroy (NewChangeTeam.gameObject);
			NewbieController.Instance.Callback ();
		}
		StartCoroutine ("TeamUpDate");
        SaveTeamChange.gameObject.SetActive(false);
	}

	/// <summary>
	/// Posts all cached teams. A null parsed response ends early and leaves IsCanBack false. When
	/// error is 0, the returned team array is loaded and the adjust panel opens if requested. Any
	/// other error re-enables the adjust button.
	/// </summary>
	private IEnumerator TeamUpDate ()
	{
		string postString = "userid=" + PlayerConfig.UserID + "&team=" + CreatNewJson ();
		string[] HttpParame = HttpClass.FilterPostString (BasicConfig.ClientBagApi + "/team", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL (HttpParame [0], value => requsetText = value, HttpParame [1], true));
		UIClass.Nornetro ("teamUpdate >>>>>>>>> " + requsetText);
        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "TeamUpDate");
        if (getBackJson == null) {
			yield break;
		}
		if (getBackJson ["error"].Number == 0) {

			LoadData.LoadTeamList (getBackJson ["team"].Array);
			if (isShowZhanwei) {
				ShowAdjustPanel ();
			}
		} else {
			isShowZhanwei = false;
			CanClick = true;
		}
		IsCanBack = true;
		UnityEngine.Debug.Log ("his is be down");
	}

	/// <summary>
	/// Tutorial step handler. It relies on ShowTeamMessage having run in tutorial mode, so that the
	/// cache, Leader and newBUgThings are set. Each case places a hand over the target; the hand's
	/// click callback performs the guided action.
	/// </summary>
	public void MainNewGuide (SystemStruct.NewbieState state)
	{
		MusicCtrl.PlayEffect ("button");
		switch (state) {
		case NewbieState.ForcedPressCaptainAvatar:
			List<UIMemberDetails> TeamForAdjust = (List<UIMemberDetails>)PetTeamAutoIds [PetsTeamNum.ToString ()];
			Vector3 firtsPetPossition = TeamForAdjust [0].PetIcon.transform.position;
			NewbieHandController NewHand = AlertController.NewbieHand (firtsPetPossition, true,false, null, null);
			NewHand.transform.FindChild ("Sprite").collider.enabled = false;
			NewHand.ClickBtn.collider.enabled = false;
			break;
		// Makes only the recorded empty slot clickable. The hand's callback opens the candidate
		// list for that slot.
		case NewbieState.ForcedChangeMember:
			newBUgThings.collider.enabled = true;
			Leader.GetComponent<UIMemberDetails> ().PetIcon.collider.enabled = false;
			NewChangeTeam = AlertController.NewbieHand (newBUgThings.transform.position, false, false, null, NewBidControll1);
			NewChangeTeam.transform.FindChild ("Sprite").collider.enabled = false;
			NewChangeTeam.ClickBtn.collider.enabled = false;
			break;
		case NewbieState.ForcedExitGenaku:
			AlertController.NewbieHand (WargnerLibraryPanelControlls.Instance.Btn_back.transform.position + new Vector3 (0.3f, -0.1f, 0), false, false, null, NewBidControll2);
			break;
		case NewbieState.ChangePageToPetList:
			AlertController.NewbieHand (WargnerLibraryPanelControlls.Instance.btn_biaoqian [1].transform.position, false, false, null, NewBidControlls4);
			break;
		}
	}

	/// <summary>
	/// Tutorial callback that opens the candidate list for the recorded empty slot.
	/// </summary>
	void NewBidControll1 ()
	{
		ChangeTeamMember (newBUgThings);
	}

	/// <summary>
	/// Tutorial callback that leaves the screen.
	/// </summary>
	void NewBidControll2 ()
	{
		UpDateTeamMemberToWWW (null);
	}

	/// <summary>
	/// Tutorial callback that adds the candidate entry recorded in NewBindThings.
	/// </summary>
	void NewBidControll3 ()
	{
		ReplacePetTeamMember (NewBindThings);
	}

	/// <summary>
	/// Tutorial callback that switches the library panel to tab index 1.
	/// </summary>
	void NewBidControlls4 ()
	{
		WargnerLibraryPanelControlls.Instance.ChangeBiaoQian (WargnerLibraryPanelControlls.Instance.btn_biaoqian [1].gameObject);
	}

	/// <summary>
	/// Text is set in Start from ChineseConfig.GeNaKuLbl entries 1 and 2 for the current language.
	/// </summary>
	public UILabel ZhuDongSkillLbl;
	public UILabel LeaderShowLbl;

}
