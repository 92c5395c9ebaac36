/*
 * Drives a pet team screen for four teams. It lays out the chosen team's members in a two-by-two
 * grid with fight and leadership totals. The player can add, replace or remove members from a
 * paged list of spare pets, swap slots by press-and-hold dragging, and rearrange entry seats on a
 * separate panel that shows 3D models. PetTeamAutoIds is the shared state: ShowTeamMessage fills
 * it per team, the editing handlers change it in place, and CreatNewJson posts it through
 * TeamUpDate. FirstShow must run first, since it sets PetsTeamNum and fills PetTeamKeys, and
 * opening the seat panel saves the teams first and shows the panel only once the server reports
 * success.
 */
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class PveTeamChangeControlls : MonoBehaviour {

    public UIEventListener Btn_ZhanWei;  //布阵
    /// <summary>
    /// Expected in team order with at least four entries: FirstShow and ChangeTeam index elements 0
    /// to 3 directly, and ChangeTeam tells the teams apart by the object names Team1 to Team4.
    /// </summary>
    public UIEventListener[] Btn_ChangeTeam;//切换队伍

    public UILabel TeamFight; //战力
    public UILabel PlayerLadder; //领导力

    public GameObject PetTeamList;  //当前宠物容器
    public GameObject UIPetMakeUpTeam;  //宠物列表
    public GameObject UIpetmakeZZ;//底层遮罩

    /// <summary>
    /// Spare-pet rows are created under this object; its parent carries the UIScrollView and
    /// UIPanel whose position and clip region ShowRestTeamMember sets for each mode, and
    /// MoveEveryThree pages through it.
    /// </summary>
    public GameObject RepacePetLIst;  //备战列表

    public UILabel LeaderSkillName; //领导技能名称
    public UILabel LeaderSkillSec;  //领导技能详情

    public UIEventListener Btn_showSkill; //技能详情
    public UIEventListener Btn_ShowLeader; //显示领导力

    public UIEventListener LeaderSkillShow;
    public UIEventListener LeaderShow;
    public UIEventListener SaveTeamChange;  //队伍保存 

    /// <summary>
    /// 队伍调整界面的UI
    /// </summary>
    public GameObject UIAdjustPanel;  //入场站位调整界面
    public UIEventListener[] Btn_CloseAdjust; //关闭界面按钮
    /// <summary>
    /// A seat's index equals a member's CurrentOrder minus one: ShowPetsModels parents each model
    /// under that seat, and CheckPetsPostion treats indices 4, 5 and 6 as locked depending on
    /// Unlock_times.
    /// </summary>
    public GameObject[] AdjustSeats; //入场位置
    /// <summary>
    /// BuyLockPos parses each object's name as an index into SystemConfig.UnlockPosPriceList, and
    /// CheckLockPos destroys the first Unlock_times entries, so the remaining ones stand for seats
    /// still to be bought.
    /// </summary>
    public GameObject[] posLockIcon;  //0、1、2为解锁的下标
    public GameObject AdjustPetsList;//宠物列表

    /// <summary>
    /// Cache of edited teams: the key is the team number as a string ("1" to "4") and the value is
    /// a List&lt;UIMemberDetails&gt; in slot order. ShowTeamMessage adds a team the first time it
    /// is shown, the editing handlers change the list in place, FirstShow clears it, and
    /// CreatNewJson sends only the teams present here.
    /// </summary>
    public Hashtable PetTeamAutoIds = new Hashtable();
    private int xiabiao;
    /// <summary>
    /// Rows of the seat panel, built by ShowPetsInNowTeam in the same order as the cached team;
    /// CheckPetsPostion pairs them by index with currentAdjustList, and UpdateZhanwWei copies their
    /// orders back into the team.
    /// </summary>
    private List<UIMemberDetails> Pet_AdJust = new List<UIMemberDetails>();
    private GameObject ChosenPet;//选上来的宠物
    /// <summary>
    /// True when the clicked slot is an empty placeholder: it selects adding instead of replacing
    /// in ReplacePetTeamMember, and three rows per page instead of two in the spare-pet list.
    /// </summary>
    private bool IsNullOrNot;
    /// <summary>
    /// Both totals are rebuilt by ShowTeamMessage and then adjusted step by step by the add,
    /// replace and remove handlers.
    /// </summary>
    private int leaderValue;//总领导力
    private int fightValue; //总战力
    /// <summary>
    /// TeamOrder values used by the shown team; TeamOrderNum draws a new order that is not in here,
    /// and DownPetTeamMember frees one.
    /// </summary>
    private List<int> currentTeamOrderList = new List<int>();
    private GameObject ShowNowPet;
    private bool IsSkillShow;
    private bool IsLeaderShow;
    private List<string> PetTeamKeys = new List<string>();
    /// <summary>
    /// One-based team number from 1 to 4: it is the cache key and the suffix of slot sprite names,
    /// and minus one it indexes Btn_ChangeTeam and PetTeamKeys.
    /// </summary>
    private int PetsTeamNum=1;
    //下面开始调整站位

    public bool IsChangeTeam;
    private GameObject alert;
    /// <summary>
    /// Holds the UIMemberAdjust of each model on the seat panel, in the same order as Pet_AdJust;
    /// CanCleAdJustPanel destroys the models and clears it.
    /// </summary>
    private List<UIMemberAdjust> currentAdjustList = new List<UIMemberAdjust>();//管理脚标信息
    private UIMemberAdjust currentAdjustMember;//选中后，当前操作脚标信息
    /// <summary>
    /// Seat the dragged model came from; CheckPetsPostion sends the model, or the one it swaps
    /// with, back under this transform.
    /// </summary>
    private Transform initialDragTrans;//存储移动前的位置信息
    private string needMoney;
    /// <summary>
    /// Set once a drag has started, so AdjustSeatEventFunction lifts the model out of its seat only
    /// once per drag; cleared on release.
    /// </summary>
    private bool MoveState;//true 正在移动  false 静止
    /// <summary>
    /// Blocks showZhanwei from starting a second save while one is pending; reset when the seat
    /// panel closes or the save reports an error.
    /// </summary>
    private bool CanClick = true;
    /// <summary>
    /// Tells TeamUpDate to open the seat panel after a successful save; cleared when that panel
    /// closes.
    /// </summary>
    private bool isShowZhanwei;

    public static UIPetTeamControlls Instance;
    /// <summary>
    /// Last spare-pet row created while a NewbieController exists; showhand moves the tutorial hand
    /// to it.
    /// </summary>
    private GameObject NewBindThings;
    private GameObject newBUgThings;
    private GameObject Leader;
    /// <summary>
    /// Wires every button once. FirstShow must still be called to pick the team and fill the cache
    /// before the handlers that read PetTeamAutoIds can run.
    /// </summary>
    void Start()
    {
        // Both labels are filled from ChineseConfig.GeNaKuLbl for the current
        // UIClass.LanguangType, so they must be assigned before Start runs.
        ZhuDongSkillLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][1];
        LeaderShowLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][2];

        UIpetmakeZZ.GetComponent<UIEventListener>().onClick = ZZOnClick;
        CanClick = true;
        LeaderSkillShow.onClick = ShowSkillDesc;
        Btn_ShowLeader.onClick = ShowLeaderDesc;
        LeaderShow.onClick = ShowLeaderDesc;

        Btn_ZhanWei.onClick = showZhanwei;
        foreach (UIEventListener uii in this.Btn_ChangeTeam)
        {
            uii.onClick = ChangeTeam;
        }
        foreach (GameObject go in posLockIcon)
        {
            // Each lock icon needs its own UIEventListener; BuyLockPos tells the icons apart by
            // object name.
            go.GetComponent<UIEventListener>().onClick = BuyLockPos;
        }
        //添加各个函数
        foreach (UIEventListener uii in this.Btn_CloseAdjust)
        {
            uii.onClick = CanCleAdJustPanel;
        }
        // Saving posts every cached team through TeamUpDate and hides the save button until the
        // next edit.
        SaveTeamChange.onClick = TeamUpDates;
        AllPetMessga.Clear();
        PageNum = 1;
        // MoveBefor and MoveEveryThree together turn each finished drag of the list into at most
        // one page step.
        mScrollView = RepacePetLIst.transform.parent.GetComponent<UIScrollView>();
        mScrollView.onDragFinished = MoveEveryThree;
        mScrollView.onDragStarted = MoveBefor;
    }

    private int AllpetsNums;
    private UIScrollView mScrollView;
    private Vector3 FinilPos;
    private Vector3 StartPos;
    /// <summary>
    /// Rest position of the scroll panel for the current mode. MoveEveryThree sets it to the same
    /// positions ShowRestTeamMember uses and adds one page height per page when it snaps.
    /// </summary>
    private Vector3 NowPos = new Vector3(-222, 137, 0);
    private Vector2 Offsets = new Vector2(0, 9);
    void MoveBefor()
    {
        StartPos = mScrollView.transform.localPosition;
    }
    /// <summary>
    /// Keeps a sliding window of rows alive. AllPetMessga maps a page number string to that page's
    /// row objects, and after each step only the current page and its neighbours exist. Rows for
    /// the next page are created on demand, the page two steps away is destroyed, and then the
    /// panel springs to the page.
    /// </summary>
    void MoveEveryThree()
    {
        FinilPos = mScrollView.transform.localPosition;
        // The candidate list is rebuilt with the same filter as ShowRestTeamMember, so indices
        // here line up with the rows created there.
        List<PlayerStruct.WagnerPet> LessPet = GlobalPetsController.TurnPlayerPetBeWagnerPet(true);
        List<PlayerStruct.WagnerPet> nowPets = new List<PlayerStruct.WagnerPet>();
        nowPets.Clear();
        foreach (PlayerStruct.WagnerPet wp in LessPet)
        {
            if (wp.MaxLevel != "1" && IsNotInNowTeam(wp.AutoPetID))
            {
                nowPets.Add(wp);
            }
        }
        int AllpetsNums = nowPets.Count;
        int perpages = 0;
        int start = 0;
        // These numbers mirror ShowRestTeamMember: with an empty slot the taller list shows three
        // rows per page starting at y 195, otherwise two per page starting at y 117; rows are 140
        // apart.
        if (IsNullOrNot)  //如果没有宠物
        {
            perpages = 3;
            start = 195;
            NowPos = new Vector3(-222, -32, 0);
        }
        else  //有宠物
        {
            perpages = 2;
            start = 117;
            NowPos = new Vector3(-222, -137, 0);
        }
        // A drag that raised the content by more than 30 local units moves to the next page;
        // smaller drags only snap back.
        if (FinilPos.y - StartPos.y > 30)  //向上滑动
        {
            // The highest page is count / perpages + 1; for example, 7 pets at 2 per page allow
            // pages 1 to 4.
            if (PageNum < (AllpetsNums / perpages + 1))
            {
                PageNum++;
                //删除
                if (PageNum >= 3)
                {
                    if (AllPetMessga.ContainsKey((PageNum - 2).ToString()))
                    {
                        List<GameObject> getPetgame = (List<GameObject>)AllPetMessga[(PageNum - 2).ToString()];
                        Debug.Log(getPetgame.Count);
                        foreach (GameObject go in getPetgame)
                        {
                            Destroy(go);
                        }
                        AllPetMessga.Remove((PageNum - 2).ToString());
                    }
                }
                //创建生成
                if (PageNum >= 2)
                {
                    // Builds page PageNum + 1, whose rows are indices PageNum * perpages up to
                    // (PageNum + 1) * perpages, capped at the pet count. For example, reaching
                    // page 2 with 2 per page creates rows 4 and 5 at y -443 and -583.
                    List<GameObject> AllInstGames = new List<GameObject>();
                    int ANum = 0;
                    if (nowPets.Count < (PageNum + 1) * perpages)
                    {
                        ANum = nowPets.Count;
                    }
                    else
                    {
                        ANum = (PageNum + 1) * perpages;
                    }
                    for (int i = PageNum * perpages; i < ANum; i++)
                    {
                        GameObject go = UIClass.GenerateCurrentObj("MemberLongDetail", RepacePetLIst.transform);
                        go.transform.localPosition = new Vector3(0, start - 140 * i, 0);
                        go.GetComponent<UIMemberDetails>().SetCurrentMemberPetInfo(nowPets[i]);
                        go.GetComponent<UIEventListener>().onClick = ReplacePetTeamMember;
                        AllInstGames.Add(go);
                    }
                    // Hashtable.Add throws if the key is already present, so this relies on that
                    // page having been destroyed or never built.
                    AllPetMessga.Add((PageNum + 1).ToString(), AllInstGames);

                }

            }

        }
        else //向下滑动
        {
            // The same 30-unit threshold applies in the other direction; drags between the two
            // thresholds change no page.
            if (FinilPos.y - StartPos.y < -30)
            {
                if (PageNum > 1)
                {
                    PageNum--;
                    //删除
                    if (PageNum >= 1)
                    {
                        // Moving down removes the page two steps below the new current page, for
                        // example page 4 when going from page 3 to page 2.
                        if (AllPetMessga.ContainsKey((PageNum + 2).ToString()))
                        {
                            List<GameObject> getPetgame = (List<GameObject>)AllPetMessga[(PageNum + 2).ToString()];
                            Debug.Log(getPetgame.Count);
                            foreach (GameObject go in getPetgame)
                            {
                                Destroy(go);
                            }
                            AllPetMessga.Remove((PageNum + 2).ToString());
                        }
                    }
                    //创建
                    if (PageNum >= 2)
                    {
                        // Rebuilds page PageNum - 1, rows (PageNum - 2) * perpages up to (PageNum
                        // - 1) * perpages; on reaching page 1 nothing is built, as there is no
                        // page 0.
                        int ANum = 0;
                        if (nowPets.Count < (PageNum - 1) * perpages)
                        {
                            ANum = nowPets.Count;
                        }
                        else
                        {
                            ANum = (PageNum - 1) * perpages;
                        }
                        List<GameObject> AllInstGames = new List<GameObject>();
                        for (int i = (PageNum - 2) * perpages; i < ANum; i++)
                        {
                            GameObject go = UIClass.GenerateCurrentObj("MemberLongDetail", RepacePetLIst.transform);
                            go.transform.localPosition = new Vector3(0, start - 140 * i, 0);
                            go.GetComponent<UIMemberDetails>().SetCurrentMemberPetInfo(nowPets[i]);
                            go.GetComponent<UIEventListener>().onClick = ReplacePetTeamMember;
                            AllInstGames.Add(go);
                        }
                        AllPetMessga.Add((PageNum - 1).ToString(), AllInstGames);
                    }
                }
            }
        }
        if (IsNullOrNot)
        {
            // One page spans perpages rows of 140, so the target moves 420 per page with three
            // rows and 280 with two; page 3 in two-row mode snaps to y -137 + 560 = 423.
            SpringPanel.Begin(RepacePetLIst.transform.parent.GetComponent<UIScrollView>().panel.cachedGameObject, new Vector3(NowPos.x, NowPos.y + 420 * (PageNum - 1), 0), 5);
        }
        else
        {
            SpringPanel.Begin(RepacePetLIst.transform.parent.GetComponent<UIScrollView>().panel.cachedGameObject, new Vector3(NowPos.x, NowPos.y + 280 * (PageNum - 1), 0), 5);
        }
    }
    /// <summary>
    /// 首次显示指定的队伍
    /// </summary>
    /// <param name="nums"></param>
    public void FirstShow(int nums)
    {
        // Starting from an empty cache makes every team rebuild from PlayerConfig when first
        // shown, discarding edits left from an earlier opening.
        PetTeamAutoIds.Clear();
        SaveTeamChange.gameObject.SetActive(false);
        LeaderSkillShow.gameObject.SetActive(false);
        LeaderShow.gameObject.SetActive(false);
        IsSkillShow = false;
        IsLeaderShow = false;
        // Whichever of the PVE or ladder controllers exists gets its close button pointed at
        // UpDateTeamMemberToWWW, which stores the chosen team and hides this screen.
        if (PVEContoller.Instance != null)
        {
            PVEContoller.Instance.btnClose.onClick = UpDateTeamMemberToWWW;
        }
        else if (LadderMatchController.Instance != null)
        {
            LadderMatchController.Instance.Btn_close.onClick = UpDateTeamMemberToWWW;
        }
        // nums must be 1 to 4, since minus one it indexes Btn_ChangeTeam and PetTeamKeys.
        PetsTeamNum = nums;
        foreach (UIEventListener ui in Btn_ChangeTeam)
        {
            // Every team button is re-enabled and then only the current one is disabled, so the
            // active team cannot be picked again.
            ui.gameObject.collider.enabled = true;
        }
        IsFirstPress = true;
        Btn_ChangeTeam[PetsTeamNum - 1].gameObject.collider.enabled = false;
        IsChangeTeam = false;
        isShowZhanwei = false;
        // All four buttons get their _2 sprite, and the switch then gives the current team its _1
        // sprite; ChangeTeam does the same.
        Btn_ChangeTeam[0].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiA_2";
        Btn_ChangeTeam[1].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiB_2";
        Btn_ChangeTeam[2].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiC_2";
        Btn_ChangeTeam[3].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiD_2";
        switch (PetsTeamNum)
        {
            case 1:
                Btn_ChangeTeam[0].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiA_1";
                break;
            case 2:
                Btn_ChangeTeam[1].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiB_1";
                break;
            case 3:
                Btn_ChangeTeam[2].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiC_1";
                break;
            case 4:
                Btn_ChangeTeam[3].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiD_1";
                break;
        }
        // PetTeamKeys follows the order of the PlayerConfig.UserPetTeamList keys, and
        // ShowTeamMessage takes the team for number n from position n - 1.
        foreach (string key in PlayerConfig.UserPetTeamList.Keys)
        {
            PetTeamKeys.Add(key);
        }
        ShowTeamMessage();
    }
    /// <summary>
    /// 点击按钮弹出队伍界面
    /// </summary>
    /// <param name="go"></param>
    private void ZZOnClick(GameObject go)
    {
        // While the spare-pet list is open, clicking the mask behind it slides the list away, just
        // like the redirected close button.
        BackToTeamPanel(go);
    }
    /// <summary>
    /// 查看技能详情
    /// </summary>
    /// <param name="go"></param>
    void ShowSkillDesc(GameObject go)
    {
        // Toggles the skill popup; LeaderSkillShow itself is wired to this method too, so clicking
        // the open popup closes it.
        if (!IsSkillShow)
        {
            LeaderSkillShow.gameObject.SetActive(true);
            IsSkillShow = true;
        }
        else
        {
            LeaderSkillShow.gameObject.SetActive(false);
            IsSkillShow = false;
        }
    }

    /// <summary>
    /// The same toggle for the leadership popup, reached from both Btn_ShowLeader and the popup
    /// itself.
    /// </summary>
    void ShowLeaderDesc(GameObject go)
    {
        if(!IsLeaderShow)
        {
            LeaderShow.gameObject.SetActive(true);
            IsLeaderShow = true;
        }
        else
        {
            LeaderShow.gameObject.SetActive(false);
            IsLeaderShow = false;
        }
    }
    /// <summary>
    /// Current one-based page of the spare-pet list; reset to 1 whenever the list closes.
    /// </summary>
    int PageNum=1;
    /// <summary>
    /// Maps a page number string to the row objects on that page; ShowRestTeamMember fills pages 1
    /// and 2, and MoveEveryThree moves the window.
    /// </summary>
    private Hashtable AllPetMessga = new Hashtable();
    /// <summary>
    /// 显示队伍信息
    /// </summary>
    private void ShowTeamMessage()  //并且将站位信息保存在一个数组中，
    {
        // Redraws the team. Old slot objects are destroyed, members are created from the cache or,
        // on first view, from PlayerConfig, and placeholders fill up to four slots. Totals, leader
        // skill text and currentTeamOrderList are rebuilt along the way.
        currentTeamOrderList.Clear();//清理
        int i = 0;
        leaderValue = 0;
        fightValue = 0;
        // Destroy takes effect at the end of the frame, so the children can be walked while they
        // are being destroyed.
        foreach (Transform tran in PetTeamList.transform)  //将原始的先删除吧
        {
            GameObject OldGame = tran.gameObject;
            Destroy(OldGame);
        }
        //如果有保存的队伍信息
        if (PetTeamAutoIds.ContainsKey(PetsTeamNum.ToString()))
        {
            // Cached entries are only read here; each new slot object copies its data from the
            // matching entry through SetCurrentReplaceMemberInfo.
            List<UIMemberDetails> mems = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
            foreach (UIMemberDetails m in mems)
            {
                GameObject go = UIClass.GenerateCurrentObj("MemberDetail", PetTeamList.transform);
                // Slots form a two-by-two grid: i = 0 to 3 give (-185, 66), (248, 66), (-185, -89)
                // and (248, -89), the same order PressMembers uses for its drop areas.
                go.transform.localPosition = new Vector3((i % 2) * 433 - 185, -(i / 2) * 155 + 66);
                go.GetComponent<UIMemberDetails>().SetCurrentReplaceMemberInfo(m);
                // FightValue and LeaderValue are strings parsed with int.Parse, which throws on
                // text that is not a whole number.
                fightValue += int.Parse(go.GetComponent<UIMemberDetails>().CurrentActionMember.FightValue);
                leaderValue += int.Parse(go.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue);
                go.GetComponent<UIMemberDetails>().PetIcon.collider.enabled = false;
                go.GetComponent<UIEventListener>().onClick = ChangeTeamMember;
                go.GetComponent<UIEventListener>().onDrag = DragMembers;
                go.GetComponent<UIEventListener>().onPress = PressMembers;
                // Slot sprites are picked by appending the team number to a fixed name.
                go.GetComponent<UIMemberDetails>().XiaBiao.spriteName = "004_di2." + PetsTeamNum;
                // Only the member flagged as leader sets the leader skill labels; a SkillID of "0"
                // shows a fixed text from ChineseConfig and unhooks Btn_showSkill.
                if (go.GetComponent<UIMemberDetails>().CurrentActionMember.IsLeader == "1")
                {
                    if (go.GetComponent<UIMemberDetails>().CurrentActionMember.SkillID != "0")
                    {
                        SystemStruct.StateProperty sp = (SystemStruct.StateProperty)SystemConfig.StateTable[go.GetComponent<UIMemberDetails>().CurrentActionMember.SkillID];
                        LeaderSkillName.text = sp.state_name;
                        LeaderSkillSec.text = sp.state_desc;
                        Btn_showSkill.onClick = ShowSkillDesc;
                    }
                    else
                    {
                        LeaderSkillName.text = ChineseConfig.PetPropertyVar[UIClass.LanguangType][9];
                        LeaderSkillSec.text = string.Empty;
                        Btn_showSkill.onClick = null;
                    }

                }
                currentTeamOrderList.Add(int.Parse(go.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder));
                i++;
            }
        }
        else//如果没有保存过，则初始化
        {
            //将当前队伍信息添加
            List<PlayerStruct.PetTeam> allPetTeams = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList[PetTeamKeys[PetsTeamNum - 1]];//当前队伍所有的信息
            // On first view the members come from PlayerConfig.UserPetTeamList under the key at
            // PetTeamKeys[PetsTeamNum - 1], and the created UIMemberDetails components become this
            // team's cache entry after the loop.
            List<UIMemberDetails> uimemdels = new List<UIMemberDetails>();
            foreach (PlayerStruct.PetTeam pt in allPetTeams)
            {
                GameObject go = UIClass.GenerateCurrentObj("MemberDetail", PetTeamList.transform);
                go.transform.localPosition = new Vector3((i % 2) * 433 - 185, -(i / 2) * 155 + 66);
                go.GetComponent<UIMemberDetails>().SetCurrentMemberInfo(pt);
                go.GetComponent<UIMemberDetails>().XiaBiao.spriteName = "004_di2." + PetsTeamNum;
                fightValue += int.Parse(go.GetComponent<UIMemberDetails>().CurrentActionMember.FightValue);
                leaderValue += int.Parse(go.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue);
                go.GetComponent<UIMemberDetails>().PetIcon.collider.enabled = false;
                uimemdels.Add(go.GetComponent<UIMemberDetails>());
                go.GetComponent<UIMemberDetails>().PetIcon.collider.enabled = false;
                go.GetComponent<UIEventListener>().onClick = this.ChangeTeamMember;
                go.GetComponent<UIEventListener>().onDrag = this.DragMembers;
                go.GetComponent<UIEventListener>().onPress = PressMembers;
                if (go.GetComponent<UIMemberDetails>().CurrentActionMember.IsLeader == "1")
                {
                    Leader = go;
                    if (go.GetComponent<UIMemberDetails>().CurrentActionMember.SkillID != "0")
                    {
                        SystemStruct.StateProperty sp = (SystemStruct.StateProperty)SystemConfig.StateTable[go.GetComponent<UIMemberDetails>().CurrentActionMember.SkillID];
                        LeaderSkillName.text = sp.state_name;
                        LeaderSkillSec.text = sp.state_desc;
                        Btn_showSkill.onClick = ShowSkillDesc;
                    }
                    else
                    {
                        LeaderSkillName.text = ChineseConfig.PetPropertyVar[UIClass.LanguangType][9];
                        LeaderSkillSec.text = string.Empty;
                        Btn_showSkill.onClick = null;
                    }
                }
                currentTeamOrderList.Add(int.Parse(go.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder));
                i++;
            }
            //增加到保存记录中
            PetTeamAutoIds.Add(PetsTeamNum.ToString(), uimemdels);
        }
        // Placeholders keep four slots on screen; clicking one calls ChangeTeamMember, which
        // recognises it by name and switches to adding a member.
        if (i < 4)
        {
            for (int x = i; x < 4; x++)
            {
                GameObject go = UIClass.GenerateCurrentObj("EmptyMember", PetTeamList.transform);
                go.transform.localPosition = new Vector3((x % 2) * 433 - 185, -(x / 2) * 155 + 65);
                go.GetComponent<CHangeXIaBiao>().XiaBiao.spriteName = "004_di2." + PetsTeamNum;
                go.GetComponent<UIEventListener>().onClick = this.ChangeTeamMember;
            }
        }
        // Shows leadership as total/maximum, with the maximum taken from the level table row for
        // the player's level.
        string LevelMaxLeaderShip = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxLeadership;
        PlayerLadder.text = leaderValue.ToString() + "/" + LevelMaxLeaderShip;
        TeamFight.text = fightValue.ToString();

    }

    /// <summary>
    /// 主体中的拖拽事件.更改出战的守卫者的位置
    /// </summary>
    /// <param name="go"></param>
    private void DragMembers(GameObject go, Vector2 ve)
    {
        // Moves the card to the pointer's world position through the main camera; PressMembers
        // decides on release whether the drop counts.
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        go.transform.position = pos;
    }
    private Vector3 EverPostion;
    private int NowPosIndex;//当前位置的坐标
    private int PressTimes;
    private GameObject PressGame;
    private bool CanMove;
    private bool IsFirstPress = true;
    /// <summary>
    /// Press-and-hold drag of a team card. The first press event stores the start position and
    /// starts a hold timer; on mouse-up the card is either swapped with the card under it or sent
    /// back.
    /// </summary>
    void PressMembers(GameObject go, bool Ispress)
    {
        if (IsFirstPress)
        {
            EverPostion = go.transform.position;
            // The card needs its own UIPanel; depth 35 draws it above the other cards while it is
            // dragged, and 31 is restored on release.
            go.GetComponent<UIPanel>().depth = 35;
            IsFirstPress = false;
            PressGame = go;
            PressTimes = 0;
            // PressTimeadd runs every 0.1 s starting at once and allows moving after its 13th
            // call, which comes after about 1.2 s of holding.
            InvokeRepeating("PressTimeadd", 0f, 0.1f);
        }
        // Release is detected with Input.GetMouseButtonUp(0), which is true only in the frame the
        // left button goes up.
        if (Input.GetMouseButtonUp(0))
        {
            CancelInvoke("PressTimeadd");

            if (CanMove)
            {
                // Drop areas are in world units: x from -1 to -0.2 is the left column and x from 0
                // to 1.2 the right; y from 0.1 to 0.4 is the top row and -0.4 to -0.1 the bottom.
                // This gives slots 0 to 3 in grid order, and anything else is 100, meaning no
                // slot. A card released at (0.5, -0.2) lands on slot 3.
                if (go.transform.position.x > -1 && go.transform.position.x < -0.2f && go.transform.position.y < 0.4f && go.transform.position.y > 0.1f)
                {
                    NowPosIndex = 0;
                }
                else
                {
                    if (go.transform.position.x > -0 && go.transform.position.x < 1.2f && go.transform.position.y < 0.4f && go.transform.position.y > 0.1f)
                    {
                        NowPosIndex = 1;
                    }
                    else
                    {
                        if (go.transform.position.x > -1 && go.transform.position.x < -0.2f && go.transform.position.y < -0.1f && go.transform.position.y > -0.4f)
                        {
                            NowPosIndex = 2;
                        }
                        else
                        {
                            if (go.transform.position.x > -0 && go.transform.position.x < 1.2f && go.transform.position.y < -0.1f && go.transform.position.y > -0.4f)
                            {
                                NowPosIndex = 3;
                            }
                            else
                            {
                                NowPosIndex = 100;
                            }
                        }
                    }
                }
                List<UIMemberDetails> uilList = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
                Debug.Log(NowPosIndex);
                if (NowPosIndex != 100)//current postion
                {
                    // Dropping on a slot past the team's member count, such as a placeholder,
                    // sends the card back.
                    if (uilList.Count > NowPosIndex)//how many pets on team
                    {
                        //宠物出战位置
                        if (uilList[NowPosIndex].CurrentActionMember.TeamOrder != go.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder)
                        {
                            // The pressed card's list index is found by matching TeamOrder, since
                            // its position at release no longer tells where it started.
                            int pressIndex = 100;
                            for (int i = 0; i < uilList.Count; i++)
                            {
                                if (uilList[i].CurrentActionMember.TeamOrder == go.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder)
                                {
                                    pressIndex = i;
                                }
                            }
                            //如果原始出战位置为领导位置的话
                            if (uilList[pressIndex].CurrentActionMember.IsLeader == "1")
                            {
                                // The leader flag stays with the slot: whichever list position
                                // held it keeps it after the swap.
                                uilList[pressIndex].CurrentActionMember.IsLeader = "0";
                                uilList[NowPosIndex].CurrentActionMember.IsLeader = "1";
                                
                            }
                            else//如果更改后的话位置为领导位置
                            {
                                if (uilList[NowPosIndex].CurrentActionMember.IsLeader == "1")
                                {
                                    uilList[pressIndex].CurrentActionMember.IsLeader = "1";
                                    uilList[NowPosIndex].CurrentActionMember.IsLeader = "0";
                                }
                            }
                            // Members trade places in the list, but TeamOrder and CurrentOrder
                            // stay with the positions. Example: slot 0 holds a leader with order 2
                            // and slot 1 a member with order 5. After dragging slot 0 onto slot 1,
                            // slot 0 holds the former slot 1 member as leader with order 2, and
                            // the dragged pet sits in slot 1 with order 5 and no leader flag.
                            int TeamOrder = int.Parse(uilList[pressIndex].CurrentActionMember.TeamOrder);
                            int NowPosition = int.Parse(uilList[NowPosIndex].CurrentActionMember.TeamOrder);
                            UIMemberDetails uims = uilList[pressIndex];
                            uilList[pressIndex] = uilList[NowPosIndex];
                            uilList[NowPosIndex] = uims;
                            uilList[pressIndex].CurrentActionMember.TeamOrder = TeamOrder.ToString();
                            uilList[NowPosIndex].CurrentActionMember.TeamOrder = NowPosition.ToString();
                            uilList[pressIndex].CurrentOrder = TeamOrder;
                            uilList[NowPosIndex].CurrentOrder = NowPosition;
                            PetTeamAutoIds[PetsTeamNum.ToString()] = uilList;
                            Debug.Log("change");
                            // Redrawing from the changed cache puts every card in its grid place,
                            // and the save button shows that there is an unsaved edit.
                            ShowTeamMessage();//刷新
                            SaveTeamChange.gameObject.SetActive(true);
                        }
                        else
                        {
                            //原地不变
                            go.transform.position = EverPostion;
                        }
                    }
                    else
                    {
                        go.transform.position = EverPostion;
                    }
                }
                else
                {
                    go.transform.position = EverPostion;
                }
                //最后归位
                go.GetComponent<UIPanel>().depth = 31;
                // IsFirstPress and CanMove are reset so the next press starts a fresh hold.
                IsFirstPress = true;
                CanMove = false;
            }
            else
            {
                // Released before the hold time: the timer was already cancelled above, and the
                // card returns to its start.
                Debug.Log("no");
                go.transform.position = EverPostion;
                go.GetComponent<UIPanel>().depth = 31;
                IsFirstPress = true;
            }

        }
    }
    /// <summary>
    /// Counter for the hold started in PressMembers; it stops itself once moving is allowed.
    /// </summary>
    void PressTimeadd()
    {
        PressTimes++;
        if (PressTimes >= 13)
        {
            CancelInvoke("PressTimeadd");
            CanMove = true;
        }
    }
    /// <summary>
    /// 切换队伍
    /// </summary>
    /// <param name="go"></param>
    public void ChangeTeam(GameObject go)  //小队切换
    {
        // Switches the displayed team by the clicked button's name. The clicked button is disabled
        // and highlighted, and ShowTeamMessage then reads or builds that team's cache entry.
        foreach (UIEventListener ui in Btn_ChangeTeam)
        {
            ui.gameObject.collider.enabled = true;
        }
        go.collider.enabled = false;
        Btn_ChangeTeam[0].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiA_2";
        Btn_ChangeTeam[1].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiB_2";
        Btn_ChangeTeam[2].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiC_2";
        Btn_ChangeTeam[3].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiD_2";
        switch (go.name)
        {
            case "Team1":
                PetsTeamNum = 1;
                Btn_ChangeTeam[0].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiA_1";
                break;
            case "Team2":
                PetsTeamNum = 2;
                Btn_ChangeTeam[1].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiB_1";
                break;
            case "Team3":
                PetsTeamNum = 3;
                Btn_ChangeTeam[2].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiC_1";
                break;
            case "Team4":
                PetsTeamNum = 4;
                Btn_ChangeTeam[3].gameObject.GetComponent<UISprite>().spriteName = "004_xiaoduiD_1";
                break;
        }
        ShowTeamMessage();
    }


    /// <summary>
    /// 返回带上场队伍上
    /// </summary>
    /// <param name="go"></param>
    public void BackToTeamPanel(GameObject go)
    {
        // The mask is hidden after 0.5 s, the same time the list takes to slide out to x -700.
        Invoke("BackToTeamPanel1", 0.5f);
        TweenPosition.Begin(UIPetMakeUpTeam, 0.5f, new Vector3(-700, 0, 0));
        if (PVEContoller.Instance != null)
        {
            PVEContoller.Instance.btnClose.onClick = UpDateTeamMemberToWWW;
        }
        else if (LadderMatchController.Instance != null)
        {
            LadderMatchController.Instance.Btn_close.onClick = UpDateTeamMemberToWWW;
        }
        // Clearing the page table and page number here lets the next ShowRestTeamMember add pages
        // 1 and 2 again without duplicate keys.
        AllPetMessga.Clear();
        PageNum = 1;
    }
    /// <summary>
    /// 把队伍保存
    /// </summary>
    /// <param name="go"></param>
    private void UpDateTeamMemberToWWW(GameObject go)
    {
        // Stores only the chosen team, as a zero-based index, in PlayerPrefs under a key made of
        // the user id plus a per-mode suffix; the team contents are sent by TeamUpDate.
        string PVETeamNo=PlayerConfig.UserBasic.user_id+"PVESElectTeamNO";
        string LadderEleTeamNo = PlayerConfig.UserBasic.user_id + "LadderTeamID";
        if (PVEContoller.Instance != null)
        {
            // In PVE mode the PVE controller then rebinds its default team information.
            PlayerPrefs.SetInt(PVETeamNo, PetsTeamNum - 1);
            PVEContoller.Instance.BindDefaultTeamInfo();
        }
        else if (LadderMatchController.Instance != null)
        {
            // In ladder mode the next click of the close button destroys the ladder controller
            // through Dst.
            LadderMatchController.Instance.Btn_close.onClick = Dst;
            PlayerPrefs.SetInt(LadderEleTeamNo, PetsTeamNum - 1);
        }
        // Hides this screen by deactivating its parent object.
        this.gameObject.transform.parent.gameObject.SetActive(false);
    }

    void Dst(GameObject go)
    {
        Destroy(LadderMatchController.Instance.gameObject);
    }

    /// <summary>
    /// Called through Invoke from BackToTeamPanel once the slide-out has finished.
    /// </summary>
    void BackToTeamPanel1()
    {
        UIpetmakeZZ.SetActive(false);

    }
    /// <summary>
    /// 切换队伍成员
    /// </summary>
    /// <param name="go"></param>
    public void ChangeTeamMember(GameObject go)
    {
        // ChosenPet is the slot being edited; the add, replace and remove handlers all read it
        // later, so it must stay set until one of them runs.
        ChosenPet = go;
        // Slots whose object is named EmptyMember(Clone) are treated as empty and put the list in
        // add mode.
        if (go.name == "EmptyMember(Clone)")
        {
            IsNullOrNot = true;
        }
        else
        {
            IsNullOrNot = false;
        }
        // Old rows are destroyed before new ones are built; their page lists were already dropped
        // when the list last closed.
        for (int i = 0; i < RepacePetLIst.transform.childCount; i++)
        {
            GameObject oldGame = RepacePetLIst.transform.GetChild(i).gameObject;
            Destroy(oldGame);
        }
        UIPetMakeUpTeam.transform.FindChild("replaceAncle").gameObject.SetActive(false);
        RepacePetLIst.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
        UIpetmakeZZ.SetActive(true);
        UIPetMakeUpTeam.SetActive(true);
        // The list slides in to x 20 over 0.5 s, the reverse of BackToTeamPanel.
        TweenPosition.Begin(UIPetMakeUpTeam, 0.5f, new Vector3(20, 0, 0));
        ShowRestTeamMember();
        // While the list is open, the close button only slides the list away instead of leaving
        // the screen.
        if (PVEContoller.Instance != null)
        {
            PVEContoller.Instance.btnClose.onClick = this.BackToTeamPanel;
        }
        else if (LadderMatchController.Instance != null)
        {
            LadderMatchController.Instance.Btn_close.onClick = BackToTeamPanel;
        }
    }

    /// <summary>
    /// Returns true when no member of the cached current team has the given AutoPetID;
    /// ShowTeamMessage must already have cached the current team.
    /// </summary>
    bool IsNotInNowTeam(string PetId)
    {
        int i = 0;
        List<UIMemberDetails> uiL = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
        foreach (UIMemberDetails ue in uiL)
        {
            if (ue.CurrentActionMember.AutoPetID == PetId)
            {
                i++;
            }
        }
        if (i == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 显示剩余队伍的成员信息
    /// </summary>
    public void ShowRestTeamMember()
    {
        // The preview of the replaced pet from an earlier opening is removed first.
        if (ShowNowPet != null)  //如果有之前宠物，则先删除
        {
            Destroy(ShowNowPet);
        }
        // Candidates are all pets from GlobalPetsController whose MaxLevel is not "1" and that are
        // not in the current team.
        List<PlayerStruct.WagnerPet> LessPet = GlobalPetsController.TurnPlayerPetBeWagnerPet(true);
        List<PlayerStruct.WagnerPet> nowPets = new List<PlayerStruct.WagnerPet>();
        nowPets.Clear();
        foreach (PlayerStruct.WagnerPet wp in LessPet)
        {
            if (wp.MaxLevel != "1" && IsNotInNowTeam(wp.AutoPetID))
            {
                nowPets.Add(wp);
            }
        }
        List<GameObject> firstPagePets = new List<GameObject>();
        List<GameObject> secondPagePets = new List<GameObject>();
        // Add mode: the list panel is moved up and given a taller clip region, no preview is
        // shown, and up to six rows are built, three per page.
        if (IsNullOrNot)
        {
            RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0, 0);
            RepacePetLIst.transform.parent.gameObject.transform.localPosition = new Vector3(-222, -32, 0);
            RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 17, 534, 498);
            UIPetMakeUpTeam.transform.FindChild("replaceAncle").gameObject.SetActive(false);
            // Example: with 8 candidates, six rows are built at y 195, 55 and -85 (page 1) and
            // -225, -365 and -505 (page 2); later pages come from MoveEveryThree.
            int xishu = 6;
            if (nowPets.Count > 6)
            {
                xishu = 6;
            }
            else
            {
                xishu = nowPets.Count;
            }
            for (int i = 0; i < xishu; i++)
            {
                GameObject ReplaceGame = UIClass.GenerateCurrentObj("MemberLongDetail", RepacePetLIst.transform);
                ReplaceGame.transform.localPosition = new Vector3(0, 195 - 140 * i, 0);
                ReplaceGame.GetComponent<UIMemberDetails> ().SetCurrentMemberPetInfo(nowPets[i]);
                ReplaceGame.GetComponent<UIEventListener>().onClick = ReplacePetTeamMember;
                // Each row overwrites NewBindThings and schedules showhand, so every call moves
                // the tutorial hand to the last row built.
                if (NewbieController.Instance != null)
                {
                    NewBindThings = ReplaceGame;
                    Invoke("showhand", 0.6f);
                }
                if (i < 3)
                {
                    firstPagePets.Add(ReplaceGame);
                }
                else
                {
                    secondPagePets.Add(ReplaceGame);
                }

            }
        }
        else
        {
            // Replace mode: a preview of the chosen pet is shown above a shorter list of up to
            // four rows, two per page, starting at y 117.
            UIPetMakeUpTeam.transform.FindChild("replaceAncle").gameObject.SetActive(true);
            ShowNowPet = UIClass.GenerateCurrentObj("MemberLongDetail", UIPetMakeUpTeam.transform);
            ShowNowPet.transform.localPosition = new Vector3(-222, 155, 0);
            ShowNowPet.GetComponent<UIMemberDetails>().SetCurrentMemberPetInfo(ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember);
            ShowNowPet.GetComponent<UIMemberDetails>().BgSprite.UispName = "004_di2";
            // Only a non-leader preview gets a click handler, so the leader can be replaced but
            // never removed.
            if (ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.IsLeader != "1") //如果当前点上来的不一领导的话，当前宠物可下阵
            {
                ShowNowPet.GetComponent<UIEventListener>().onClick = DownPetTeamMember;
            }
            RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel>().clipOffset = new Vector2(0, 9);
            RepacePetLIst.transform.parent.gameObject.transform.localPosition = new Vector3(-222, -137, 0);
            RepacePetLIst.transform.parent.gameObject.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 22, 540, 318);
            UIPetMakeUpTeam.transform.FindChild("replaceAncle").gameObject.SetActive(true);
            int xishu = 4;
            if (nowPets.Count > 4)
            {
                xishu = 4;
            }
            else
            {
                xishu = nowPets.Count;
            }
            for (int i = 0; i < xishu; i++)
            {
                GameObject ReplaceGame = UIClass.GenerateCurrentObj("MemberLongDetail", RepacePetLIst.transform);
                ReplaceGame.transform.localPosition = new Vector3(0, 117 - 140 * i, 0);
                ReplaceGame.GetComponent<UIMemberDetails>().SetCurrentMemberPetInfo(nowPets[i]);
                ReplaceGame.GetComponent<UIEventListener>().onClick = ReplacePetTeamMember;
                if (NewbieController.Instance != null)
                {
                    NewBindThings = ReplaceGame;
                    Invoke("showhand", 0.6f);
                }
                if (i < 2)
                {
                    firstPagePets.Add(ReplaceGame);
                }
                else
                {
                    secondPagePets.Add(ReplaceGame);
                }

            }
        }

        // Pages 1 and 2 are registered for MoveEveryThree. This needs AllPetMessga to be empty, as
        // BackToTeamPanel and Start leave it; with few candidates the second page list stays
        // empty.
        AllPetMessga.Add(PageNum.ToString(), firstPagePets);
        AllPetMessga.Add((PageNum + 1).ToString(), secondPagePets);
    }
    /// <summary>
    /// 替换队伍中的成员，注意处理领导和技能信息
    /// </summary>
    /// <param name="go"></param>
    public void ReplacePetTeamMember(GameObject go) //宠物替换上阵
    {
        //判断替换上去是否是领导
        if ((IsNullOrNot && (leaderValue + int.Parse(go.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue) <= int.Parse(((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxLeadership))) || (!IsNullOrNot && leaderValue + int.Parse(go.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue) - int.Parse(ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue) <= int.Parse(((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxLeadership)))
        {
            // Reached only when the leadership check passes: adding needs total + new ≤ maximum,
            // and replacing needs total + new - replaced ≤ maximum. With total 30, maximum 40, new
            // 15 and replaced 8, replacing gives 37 and is allowed, while adding gives 45 and
            // shows the error alert.
            if (IsNullOrNot)
            {
                List<UIMemberDetails> uiL = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
                // The new member gets a random free order from TeamOrderNum, which also records it
                // in currentTeamOrderList.
                go.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder = TeamOrderNum().ToString();
                GameObject go1 = UIClass.GenerateCurrentObj("MemberDetail", PetTeamList.transform);
                // A new slot object takes the placeholder's position, copies the clicked row's
                // data and gets the same handlers as the cards built in ShowTeamMessage.
                go1.transform.localPosition = ChosenPet.transform.localPosition;
                go1.GetComponent<UIMemberDetails>().SetCurrentReplaceMemberInfo(go.GetComponent<UIMemberDetails>());
                go1.GetComponent<UIMemberDetails>().XiaBiao.spriteName = "004_di2." + PetsTeamNum;
                go1.GetComponent<UIMemberDetails>().PetIcon.collider.enabled = false;
                go1.GetComponent<UIEventListener>().onClick = this.ChangeTeamMember;
                go1.GetComponent<UIEventListener>().onDrag = this.DragMembers;
                go1.GetComponent<UIEventListener>().onPress = PressMembers;
                // The member is appended to the cache list, so it takes the next list position
                // whatever grid place the placeholder had; the next ShowTeamMessage lays slots out
                // by list position.
                uiL.Add(go1.GetComponent<UIMemberDetails>());
                //添加完毕后。然后销毁当前的这个宠物
                Destroy(ChosenPet);
                // The placeholder is destroyed and the list slides away before the totals are
                // updated by the new member's values.
                BackToTeamPanel(go);
                fightValue += int.Parse(go1.GetComponent<UIMemberDetails>().CurrentActionMember.FightValue);
                leaderValue += int.Parse(go1.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue);
                string LevelMaxLeaderShip = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxLeadership;
                PlayerLadder.text = leaderValue.ToString() + "/" + LevelMaxLeaderShip;
                TeamFight.text = fightValue.ToString();
            }
            else
            {
                // Replace path: the totals change by the difference between the clicked pet and
                // the replaced one.
                BackToTeamPanel(go);
                fightValue += int.Parse(go.GetComponent<UIMemberDetails>().CurrentActionMember.FightValue);
                fightValue -= int.Parse(ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.FightValue);
                leaderValue += int.Parse(go.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue);
                leaderValue -= int.Parse(ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue);
                string LevelMaxLeaderShip = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxLeadership;
                PlayerLadder.text = leaderValue.ToString() + "/" + LevelMaxLeaderShip;
                TeamFight.text = fightValue.ToString();
                // If the replaced pet was leader, the new pet becomes leader and the skill labels
                // switch to its skill; otherwise the new pet is marked as not leader.
                if (ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.IsLeader == "1")//如果替换的是领导的话，然后删除被换掉的领导信息，同时增加新的领导信息
                {
                    if (go.GetComponent<UIMemberDetails>().CurrentActionMember.SkillID != "0")
                    {
                        SystemStruct.StateProperty sp = (SystemStruct.StateProperty)SystemConfig.StateTable[go.GetComponent<UIMemberDetails>().CurrentActionMember.SkillID];
                        LeaderSkillName.text = sp.state_name;
                        LeaderSkillSec.text = sp.state_desc;
                        Btn_showSkill.onClick = ShowSkillDesc;
                    }
                    else
                    {
                        LeaderSkillName.text = ChineseConfig.PetPropertyVar[UIClass.LanguangType][9];
                        LeaderSkillSec.text = string.Empty;
                        Btn_showSkill.onClick = null;
                    }
                    go.GetComponent<UIMemberDetails>().CurrentActionMember.IsLeader = "1";
                }
                else
                {
                    go.GetComponent<UIMemberDetails>().CurrentActionMember.IsLeader = "0";
                }
                // The new pet inherits the replaced pet's TeamOrder and CurrentOrder, so
                // currentTeamOrderList needs no change.
                go.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder = ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder;//技能替换
                go.GetComponent<UIMemberDetails>().CurrentOrder = int.Parse(ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder);
                List<UIMemberDetails> uiL = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
                for (int i = 0; i < uiL.Count; i++)
                {
                    Debug.Log(uiL[i].CurrentActionMember.AutoPetID);
                    // The cache entry with the replaced pet's AutoPetID is swapped for the clicked
                    // row's component, whose data is then copied into the existing slot object.
                    if (uiL[i].CurrentActionMember.AutoPetID == ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.AutoPetID)
                    {
                        uiL[i] = go.GetComponent<UIMemberDetails>();
                    }
                }
                PetTeamAutoIds[PetsTeamNum.ToString()] = uiL;
                for (int i = 0; i < uiL.Count; i++)
                {
                    Debug.Log(uiL[i].CurrentActionMember.AutoPetID);
                }
                // The slot object ChosenPet stays in place and only shows the new pet's data, so
                // no redraw is needed.
                ChosenPet.GetComponent<UIMemberDetails>().SetCurrentReplaceMemberInfo(go.GetComponent<UIMemberDetails>());
                ChosenPet.GetComponent<UIMemberDetails>().PetIcon.collider.enabled = false;
            }
            // Any accepted add or replace leaves an unsaved edit, which the save button shows.
            SaveTeamChange.gameObject.SetActive(true);
        }
        else
        {
            AlertController.ErrorBtn(ChineseConfig.WagnerTipsVar[UIClass.LanguangType][13], null);
        }
    }

    /// <summary>
    /// 将宠物弄到后面
    /// </summary>
    /// <param name="go"></param>
    void DownPetTeamMember(GameObject go)
    {
        // Removes the chosen non-leader member: the list slides away, the cache entry with its
        // AutoPetID is taken out, its TeamOrder is freed, and a placeholder takes its grid place.
        BackToTeamPanel(go);
        List<UIMemberDetails> uiL = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
        int i = -1;
        for (int x = 0; x < uiL.Count; x++)
        {
            if (ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.AutoPetID == uiL[x].CurrentActionMember.AutoPetID)
            {
                i = x;
            }
        }
        uiL.RemoveAt(i);
        PetTeamAutoIds[PetsTeamNum.ToString()] = uiL;
        // List.Remove(int) removes the first matching value, which frees the order for
        // TeamOrderNum.
        currentTeamOrderList.Remove(int.Parse(ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.TeamOrder));
        GameObject NewMember = UIClass.GenerateCurrentObj("EmptyMember", PetTeamList.transform);
        NewMember.transform.localPosition = ChosenPet.transform.localPosition;
        NewMember.GetComponent<UIEventListener>().onClick = ChangeTeamMember;

        NewMember.GetComponent<CHangeXIaBiao>().XiaBiao.spriteName = "004_di2." + PetsTeamNum;
        // The totals lose the removed member's values before its slot object is destroyed.
        fightValue -= int.Parse(ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.FightValue);
        leaderValue -= int.Parse(ChosenPet.GetComponent<UIMemberDetails>().CurrentActionMember.LeaderValue);
        string LevelMaxLeaderShip = ((SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level]).MaxLeadership;
        PlayerLadder.text = leaderValue.ToString() + "/" + LevelMaxLeaderShip;
        TeamFight.text = fightValue.ToString();
        Destroy(ChosenPet);
        SaveTeamChange.gameObject.SetActive(true);
    }

    /// <summary>
    /// 队伍位置站位
    /// </summary>
    /// <returns>The order num.</returns>
    private int TeamOrderNum()
    {
        // Orders 1, 2, 3, 4 and 8 are always available; each unlock adds one more in the sequence
        // 7, 6, 5, matching the seats CheckPetsPostion unlocks.
        List<int> allorders = new List<int>();
        allorders.Add(1);
        allorders.Add(2);
        allorders.Add(3);
        allorders.Add(4);
        allorders.Add(8);
        // Unlock_times values other than 1 to 3 add nothing here.
        switch (PlayerConfig.UserBasic.Unlock_times) 
        {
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
        // Picks at random until it gets an order not in currentTeamOrderList. Example: with
        // Unlock_times 1 the pool is 1, 2, 3, 4, 8 and 7, and if 1, 2 and 8 are taken the result
        // is 3, 4 or 7. Random.Range with int bounds excludes the upper bound, so every index is
        // reachable.
        int i = allorders[Random.Range(0, allorders.Count)];
        while (currentTeamOrderList.Contains(i))
        {
            i = allorders[Random.Range(0, allorders.Count)];
        }
        Debug.Log("randomOrder");
        // The order is recorded at once, so a later call in the same edit cannot return it again.
        currentTeamOrderList.Add(i);//加入当前
        return i;
    }

    /// <summary>
    /// 当前队伍调整站位
    /// </summary>
    /// <param name="go"></param>
    void showZhanwei(GameObject go)
    {
        // Opens the seat panel in two steps: the teams are saved first, and TeamUpDate calls
        // ShowAdjustPanel only on success, because isShowZhanwei is set.
        if (!CanClick)
        {
            return;
        }
        CanClick = false;
        isShowZhanwei = true;
        TeamUpDates(go);
    }
    /// <summary>
    /// 显示调整界面
    /// </summary>
    void ShowAdjustPanel()
    {
        // Rows and models are built 0.2 s after the panel appears, while the lock icons are
        // refreshed immediately.
        UIAdjustPanel.SetActive(true);
        Invoke("ShowPetsInNowTeam", 0.2f);
        Invoke("ShowPetsModels", 0.2f);
        CheckLockPos();
    }
    /// <summary>
    /// 取消队伍调整
    /// </summary>
    /// <param name="go"></param>
    void CanCleAdJustPanel(GameObject go) 
    {
        // Only adjust_btn applies the rearranged seats; cancle_btn and any other close button just
        // discard them.
        switch (go.name)
        {
            case "cancle_btn":
                break;
            case "adjust_btn":
                UpdateZhanwWei();
                break;
        }
        // Models, rows and both lists are torn down, so the next opening builds them fresh from
        // the cache.
        UIAdjustPanel.SetActive(false);
        List<UIMemberDetails> uiL = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
        for (int i = 0; i < currentAdjustList.Count; i++)
            Destroy(currentAdjustList[i].gameObject);
        for (int i = 0; i < AdjustPetsList.transform.childCount; i ++)
        {
            GameObject oldGame = AdjustPetsList.transform.GetChild(i).gameObject;
            Destroy(oldGame);
        }
        currentAdjustList.Clear();
        Pet_AdJust.Clear();
        isShowZhanwei = false;
        // The teams are posted again with isShowZhanwei already cleared, so the panel does not
        // reopen, and the team grid is then redrawn from the cache.
        StartCoroutine("TeamUpDate");
        CanClick = true;
        ShowTeamMessage();
    }

    /// <summary>
    /// 根据当前调整的站位情况修改上阵队伍的站位情况并刷新显示界面
    /// </summary>
    void UpdateZhanwWei()
    {
        // Copies the order chosen on the seat panel into each cached member with the same
        // AutoPetID, both as the TeamOrder string and as CurrentOrder, and refreshes its station
        // display.
        List<UIMemberDetails> uiL = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
        Debug.Log(Pet_AdJust.Count);
        for (int i = 0; i < uiL.Count; i++)
        {
            for (int j = 0; j < Pet_AdJust.Count; j++)
            {
                UIMemberDetails uiMem = Pet_AdJust[j];
                if (uiMem.CurrentActionMember.AutoPetID == uiL[i].CurrentActionMember.AutoPetID)
                {
                    uiL[i].CurrentActionMember.TeamOrder = uiMem.CurrentOrder.ToString();
                    uiL[i].CurrentOrder = uiMem.CurrentOrder;
                    uiL[i].StationsController.SetCurrentMemberStations(uiL[i].CurrentOrder);
                }
            }
        }
    }

    /// <summary>
    /// 显示当前队伍情况
    /// </summary>
    void ShowPetsInNowTeam()
    {
        // Builds one row per cached member, 135 apart starting at y 198; each row is marked with
        // its one-based list position as the suffix of the TeamOrder sprite name.
        int i = 0;
        List<UIMemberDetails> uiL = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
        foreach (UIMemberDetails u in uiL)
        {
            GameObject go = UIClass.GenerateCurrentObj("MemberAdjustDetail", AdjustPetsList.transform);
            go.transform.localPosition = new UnityEngine.Vector3(-144, 198 - 135 * i);
            UIMemberDetails ump = go.GetComponent<UIMemberDetails>();
            ump.CurrentOrder = u.CurrentOrder;
            ump.StationsController.SetCurrentMemberStations(ump.CurrentOrder);
            ump.SetCurrentReplaceMemberInfo(u);
            ump.TeamOrder.gameObject.SetActive(true);
            ump.TeamOrder.spriteName = "004_biaoji" + (i + 1);
            i++;
            // Rows are added in cache order, which ShowPetsModels also uses, so Pet_AdJust[i] and
            // currentAdjustList[i] describe the same member.
            Pet_AdJust.Add(ump);
        }
    }
    /// <summary>
    /// 显示当前队伍的模型
    /// </summary>
    void ShowPetsModels()
    {
        // For each cached member, puts an animated model on seat CurrentOrder - 1, with a label
        // object and a box collider so it can be dragged; CurrentOrder must therefore be between 1
        // and the number of seats.
        int i = 0;
        List<UIMemberDetails> uiL = (List<UIMemberDetails>)PetTeamAutoIds[PetsTeamNum.ToString()];
        foreach (UIMemberDetails u in uiL)
        {
            string modelID = u.CurrentActionMember.ModleID;
            // A model id without a prefab falls back to a fixed default model.
            if (NetworkResources.GetInstance().getPetModelPrefab(modelID) == null)
            {
                modelID = "YZ_ZD_000";
            }

            GameObject petModelGO = NGUITools.AddChild(AdjustSeats[u.CurrentOrder - 1], NetworkResources.GetInstance().getPetModelPrefab(modelID));
            petModelGO.transform.localPosition = new Vector3(15, -30, -500f);
            petModelGO.transform.eulerAngles = new Vector3(30, -151, 17);
            petModelGO.transform.localScale = new Vector3(2300, 2300, 2300);
            petModelGO.gameObject.name = "AdjustMember";
            // Layer 5 is Unity's built-in UI layer; the model and all its children are moved to
            // it, and children with fx_ or FX in their name are hidden.
            petModelGO.layer = 5;
            foreach (Transform childTransform in petModelGO.GetComponentsInChildren<Transform>())
            {
                childTransform.gameObject.layer = 5;
                if (childTransform.name.Contains("fx_") || childTransform.name.Contains("FX"))
                {
                    NGUITools.SetActive(childTransform.gameObject, false);
                }
            }
            string ANimatorName = UIClass.GetModelAnimatorName(modelID);
            RuntimeAnimatorController rac = Resources.Load("animator/" + ANimatorName) as RuntimeAnimatorController;
            // The animator controller is loaded by name from Resources/animator and set to state
            // 0.
            petModelGO.GetComponent<Animator>().runtimeAnimatorController = rac;
            petModelGO.GetComponent<Animator>().SetInteger("state", 0);
            GameObject desc = UIClass.GenerateCurrentObj("AdjustModleUI", AdjustSeats[u.CurrentOrder - 1].transform);
            desc.transform.localPosition = Vector3.zero;
            desc.transform.eulerAngles = new Vector3(0, 0, 15);
            desc.transform.localScale = Vector3.one;
            UIDirecter uiD = desc.GetComponent<UIDirecter>();
            // The label object is created under the seat and then reparented to the model, so it
            // moves with the model when dragged.
            desc.transform.parent = petModelGO.transform;
            BoxCollider bxc = petModelGO.AddComponent<BoxCollider>();
            bxc.center = new Vector3(0, 0.02f, 0);
            bxc.size = new Vector3(0.04f, 0.04f, 0.04f);
            // UIMemberAdjust carries the seat order and AutoPetID; CheckPetsPostion changes the
            // order and then copies it back to the rows.
            UIMemberAdjust uiM = petModelGO.AddComponent<UIMemberAdjust>();
            uiM.CurrentOrder = u.CurrentOrder;
            uiM.AutoID = u.CurrentActionMember.AutoPetID;
            uiM.DirecterController = uiD;
            uiM.DirecterController.SetCurrentDirectorTag(u.CurrentActionMember.NomalMove, u.CurrentActionMember.HighMove, i + 1);
            petModelGO.AddComponent<UIEventListener>().onDrag = AdjustSeatEventFunction;
            petModelGO.AddComponent<UIEventListener>().onPress = CheckPetsPostion;
            i++;
            currentAdjustList.Add(uiM);
        }
    }
    /// <summary>
    /// 调整界面的拖动事件
    /// </summary>
    /// <param name="go"></param>
    void AdjustSeatEventFunction(GameObject go, Vector2 positionT)
    {
        // On the first drag event whose distance test passes, the model is lifted out of its seat:
        // the seat is remembered in initialDragTrans and the model is reparented to the seats'
        // parent. After that, the model follows the pointer, offset 0.1 upward.
        Vector3 go3 = Camera.main.ScreenToWorldPoint(go.transform.position) + new Vector3(0, 0.1f, 0);
        if (MoveState == false)
        {
            if (Vector3.Distance(go3, new Vector3(positionT.x, positionT.y, 0)) > 0.1)
            {
                MoveState = true;
                currentAdjustMember = go.gameObject.GetComponent<UIMemberAdjust>();
                initialDragTrans = currentAdjustMember.transform.parent.transform;
                currentAdjustMember.transform.parent = currentAdjustMember.transform.parent.parent.transform;

            }

        }
        Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        currentAdjustMember.gameObject.transform.position = new Vector3(pos.x, pos.y, 0) + new Vector3(0, 0.1f, 0);
    }
    /// <summary>
    /// 检测当前宠物替换情况
    /// </summary>
    /// <param name="go"></param>
    void CheckPetsPostion(GameObject go, bool iscan)
    {
        // Nothing happens until a drag has started, as AdjustSeatEventFunction sets both fields.
        if (initialDragTrans == null || currentAdjustMember == null)
        {
            return;
        }
        // On release the model snaps to the first seat within 0.18 world units, or back to its
        // start seat when no seat is close enough or the seat is locked.
        if (Input.GetMouseButtonUp(0))
        {
            MoveState = false;
            bool IsIn = false;
            for (int i = 0; i < AdjustSeats.Length; i++)
            {
                
                if (Vector3.Distance(AdjustSeats[i].transform.position, currentAdjustMember.gameObject.transform.position) < 0.18f)
                {
                    IsIn = true;
                    // Occupied seat: the two models swap orders, and the occupant moves to the
                    // dragged model's start seat.
                    if (AdjustSeats[i].transform.FindChild("AdjustMember"))//如果目的地有物品或者物品不能移动
                    {
                        UIMemberAdjust u = AdjustSeats[i].transform.FindChild("AdjustMember").GetComponent<UIMemberAdjust>();
                        int z = u.CurrentOrder;
                        u.CurrentOrder = currentAdjustMember.CurrentOrder;
                        currentAdjustMember.CurrentOrder = z;
                        u.transform.parent = initialDragTrans;
                        u.transform.localPosition = new Vector3(15, -30, -500f);
                    }
                    else//如果目的地为空
                    {
                        // Empty seat: indices 4, 5 and 6 are locked with no unlocks, 4 and 5 with
                        // one unlock, only 4 with two, and none from three on. An unlocked empty
                        // seat gives order i + 1, so index 6 gives order 7.
                        switch (PlayerConfig.UserBasic.Unlock_times) 
                        {
                            case 0:
                                if (i == 4 || i == 5 || i == 6)
                                    IsIn = false;
                                else
                                    currentAdjustMember.CurrentOrder = i + 1;
                                break;
                            case 1:
                                if (i == 4 || i == 5)
                                    IsIn = false;
                                else
                                    currentAdjustMember.CurrentOrder = i + 1;
                                break;
                            case 2:
                                if (i == 4)
                                    IsIn = false;
                                else
                                    currentAdjustMember.CurrentOrder = i + 1;
                                break;
                            default:
                                currentAdjustMember.CurrentOrder = i + 1;
                                break;
                        }
                    }
                    // A locked seat still parents the model here for a moment, but IsIn is false,
                    // so the check after the loop returns the model to its start seat.
                    if (IsIn)
                        initialDragTrans = currentAdjustMember.transform.parent.transform;
                    currentAdjustMember.transform.parent = AdjustSeats[i].transform;
                    currentAdjustMember.transform.localPosition = new Vector3(15, -30, -500f);
                    break;
                }  
            }
            if (!IsIn)
            {
                currentAdjustMember.transform.parent = initialDragTrans;
                currentAdjustMember.transform.localPosition = new Vector3(15, -30, -500f);
            }
                
            //在更新之前，保存一下站位数据，将更新到界面
            for (int i = 0; i < Pet_AdJust.Count; i++)
            {
                // Syncs each row's order from the model at the same index and refreshes its
                // station display; UpdateZhanwWei later reads these rows.
                Pet_AdJust[i].CurrentOrder = currentAdjustList[i].CurrentOrder;
                Pet_AdJust[i].StationsController.SetCurrentMemberStations(Pet_AdJust[i].CurrentOrder);
            }
            Debug.Log(initialDragTrans.name);
        }
    }

    /// <summary>
    /// 购买解锁位置
    /// </summary>
    /// <param name="go"></param>
    void BuyLockPos(GameObject go)
    {
        // Offers only the next seat in order. With no unlocks, icons 1 and 2 show a not-yet
        // message and icon 0 offers its price; with one unlock, icon 2 refuses and icon 1 offers;
        // with two or more, any icon offers. The price comes from the list entry at the icon's
        // name.
        int Unlock = PlayerConfig.UserBasic.Unlock_times;
        needMoney = SystemConfig.UnlockPosPriceList[int.Parse(go.name)].ToString();
        //NoBuy  
        string alertText = string.Empty;
        bool isHave = false;  //mean  can buy
        if (Unlock == 0)
        {
            if (go.name == "1" || go.name == "2")
            {
                alertText = ChineseConfig.BuyPos[UIClass.LanguangType][0];
            }
            else
            {
                alertText = string.Format(ChineseConfig.BuyPos[UIClass.LanguangType][1], needMoney);
                isHave = true;
            }
        }
        else if (Unlock == 1)
        {
            if (go.name == "2")
            {
                alertText = ChineseConfig.BuyPos[UIClass.LanguangType][0];
            }
            else
            {
                alertText = string.Format(ChineseConfig.BuyPos[UIClass.LanguangType][1], needMoney);
                isHave = true;
            }
        }
        else
        {
            alertText = string.Format(ChineseConfig.BuyPos[UIClass.LanguangType][1], needMoney);
            isHave = true;
        }
        // A purchasable seat gets a two-button alert whose confirm button runs BeforeBuyPosCheck;
        // needMoney keeps the price for that check.
        if (isHave)
        {
            alert = AlertController.ErrorTwoBtn(alertText, BeforeBuyPosCheck, null);
        }
        else
        {
            AlertController.ErrorBtn(alertText, null);
        }
    }

    /// <summary>
    /// Closes the alert, then buys if user_diamond covers needMoney; otherwise it offers to open
    /// the shop through MainSceneContoller.
    /// </summary>
    void BeforeBuyPosCheck(GameObject go)
    {
        Destroy(alert);
        if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= int.Parse(needMoney))
        {
            StartCoroutine("BuyUnlockPos");
        }
        else//for shop
        {
            UIClass.AlertObj=AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][2],MainSceneContoller.Instance.openshop,null);
        }
    }

    /// <summary>
    /// Posts the unlock request with the user id, reloads the basic player data from the reply's
    /// basic array and refreshes the lock icons; a null reply from HttpClass.WebReturnDelegate ends
    /// it without changes.
    /// </summary>
    private IEnumerator BuyUnlockPos()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        Debug.Log(PlayerConfig.UserBasic.user_diamond);
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientShopApi + "/unlock", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (string value) =>
        {
            requestString = value;
        }, httpString[1]));
        Debua.WANGHUAN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "BuyUnlockPos");
        Debug.LogError(requestString);
        if (json == null)
        {
            yield break;
        }
        LoadData.LoadBasic(json.GetArray("basic"));
        CheckLockPos();
    }
    /// <summary>
    /// 解锁位置
    /// </summary>
    void CheckLockPos()
    {
        // The first Unlock_times icons are destroyed; of the rest, the next one to buy gets one
        // sprite and later ones another. With Unlock_times 1, icon 0 is gone, icon 1 gets
        // 004_jinzhi and icon 2 gets 004_jinzhi1.
        if (PlayerConfig.UserBasic.Unlock_times > 0)
        {
            for (int i = 0; i < PlayerConfig.UserBasic.Unlock_times; i++)
            {
                NGUITools.Destroy(posLockIcon[i]);
            }
        }
        switch (PlayerConfig.UserBasic.Unlock_times)
        {
            case 0:
                posLockIcon[0].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi";
                posLockIcon[1].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi1";
                posLockIcon[2].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi1";
                break;
            case 1:
                posLockIcon[1].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi";
                posLockIcon[2].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi1";
                break;
            case 2:
                posLockIcon[2].gameObject.GetComponent<UISprite>().spriteName = "004_jinzhi";
                break;
        }
    }

    /// <summary>
    /// Builds an array with one object per cached team. Each object holds team_id, which is the
    /// cache key (the team number string, not a PetTeamKeys entry), and team, which holds
    /// [AutoPetID, TeamOrder, leader flag "1" or "0"] for each member in list order. Teams not
    /// shown since FirstShow are left out, and Hashtable gives the teams no set order.
    /// </summary>
    private string CreatNewJson()
    {
        JSONArray allTeamMessage = new JSONArray();
        int i = 0;
        foreach (string s in PetTeamAutoIds.Keys)
        {
            List<UIMemberDetails> uimls = (List<UIMemberDetails>)PetTeamAutoIds[s];
            JSONArray oneTeam = new JSONArray();
            foreach (UIMemberDetails mls in uimls)
            {
                JSONArray onePet = new JSONArray();
                onePet.Add(mls.CurrentActionMember.AutoPetID);
                onePet.Add(mls.CurrentActionMember.TeamOrder.ToString());
                if (mls.CurrentActionMember.IsLeader == "1")
                {
                    onePet.Add("1");
                }
                else
                {
                    onePet.Add("0");
                }
                oneTeam.Add(onePet);
            }
            JSONObject mid_team = new JSONObject();
            mid_team.Add("team_id", new JSONValue(s));
            mid_team.Add("team", oneTeam);
            allTeamMessage.Add(mid_team);
            i++;
        }
        return allTeamMessage.ToString();
    }
    /// <summary>
    /// 更新队伍信息
    /// </summary>
    /// <param name="go"></param>
    public void TeamUpDates(GameObject go) 
    {
        // Posts all cached teams and hides the save button at once, before the reply arrives.
        StartCoroutine("TeamUpDate");
        SaveTeamChange.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新队伍数据内容
    /// </summary>
    public IEnumerator TeamUpDate()
    {
        // The body is userid plus the JSON from CreatNewJson as the team field; the URL and body
        // from HttpClass.FilterPostString go to WebAsync.CheckForMissingURL, whose callback stores
        // the reply text.
        string postString = "userid=" + PlayerConfig.UserID + "&team=" + CreatNewJson();
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi + "/team", postString, false);
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], (string value) =>
        {
            requsetText = value;
        }, HttpParame[1]));
        UIClass.Nornetro("teamUpdate >>>>>>>>> "+requsetText);
        // A null result from HttpClass.WebReturnDelegate ends the coroutine here.
        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "TeamUpDate");
        if (getBackJson == null)
        {
            yield break;
        }
        // An error value of 0 reloads the team list from the reply and, when the seat button
        // started the save, opens the seat panel; any other value clears the flags so that button
        // can be used again.
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadTeamList(getBackJson["team"].Array);
            if (isShowZhanwei == true)
            {
                ShowAdjustPanel();
            }
        }
        else
        {
            isShowZhanwei = false;
            CanClick = true;
        }
        Debug.Log("his is be down");
    }
    //GeNaKu
    public UILabel ZhuDongSkillLbl;
    public UILabel LeaderShowLbl;

    //新手引导的手移到替换列表的那一行（同 UIPetTeamControlls.showhand）
    void showhand()
    {
        // Needs an object tagged UIParent with a NewbieHandController below it, and NewBindThings
        // set by ShowRestTeamMember; moves the hand to that row.
        GameObject.FindWithTag("UIParent").GetComponentInChildren<NewbieHandController>().HandPos.transform.position = NewBindThings.transform.position;
    }
}
