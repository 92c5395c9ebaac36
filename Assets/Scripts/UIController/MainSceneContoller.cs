/*
 * Runs the main hub screen. Start reads global player and config state, sends most buttons to one
 * click dispatcher keyed on GameObject name, spawns the player's team pet models, and then uses
 * flags left in UIClass and the user's level to decide which panel to open by itself. Panels load
 * from the UI asset bundle and go into currentPanel; ClickContoller and the coroutine wrappers
 * destroy the old one before opening the next. ShowReturn and MainReturn move the info bar and
 * return button between the panel layout and the hub layout. A RefreshTime tick every second
 * drives the stamina and online-bonus countdowns, and server coroutines reload PlayerConfig and
 * then call CheckRedIcon to redraw indicators and button slots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

public class MainSceneContoller : MonoBehaviour
{
    const float broadRotationTime = 2f;
    /// <summary>
    /// Used as the TweenPosition duration in CreateMsg, so each notice label takes 200 seconds to
    /// slide to its far-left target.
    /// </summary>
    const float labelMoveTime = 200f;

    /// <summary>
    /// Set in Start and kept until another instance's Start replaces it.
    /// </summary>
    public static MainSceneContoller Instance;
    /// <summary>
    /// Parent of the map, activity-stage, black-shop and monthly sign-in panels. ShowPetDetail
    /// pushes it to z 1000 and ShowRootUI puts it back at the origin.
    /// </summary>
    public GameObject createParent;
    public GameObject scrollview;
    public GameObject teampet;
    public GameObject topbuttons;
    public GameObject leftbuttons;

    public GameObject PlayerInfoPanel;
    //返回按钮父对象
    public GameObject returnBtnPanel;

    public UIEventListener btnReturn;

    public UIEventListener btnGenaku;
    public UIEventListener btnNiudan;
    public UIEventListener btnAward;
    public UIEventListener btnShop;
    public UIEventListener btnSetting;
    public UIEventListener btnMail;

    public UIEventListener btnRightTopRotate;
    public GameObject triangle;
    public GameObject rightMenuList;

    public UIEventListener btnPlayerInfo;

    public UIEventListener btnAddCoin;
    public UIEventListener btnAddJewel;
    public UIEventListener btnAddStamina;

    public GameObject VIPBG;
    public UILabel lblcoin;
    public UILabel lbljewel;
    public UILabel lblstamina;
    public UILabel lblLevel;
    public UILabel lblVIPLv;
    public UISprite playerFace;
    public UISprite playerVipicon;
    public UISprite spcurrentstamina;

    public UIEventListener btnOnlineBouns;
    public UIEventListener btnGetTili;
    public UIEventListener btnQianDao;
    public UIEventListener btnTopShow;
    public UIEventListener btnactivity;

    public UIEventListener btnXSLB;
    public UIEventListener btnShouChong;
    public UIEventListener btnSevenSign;

    /// <summary>
    /// Flipped by BroadController. It becomes true once the notice loop starts, so later Broadcast
    /// calls only queue text and never start a second CreateMsg chain.
    /// </summary>
    bool isSending = false;
    GameObject tempMsg;
    /// <summary>
    /// Index into msg of the next notice to show. CreateMsg wraps it to 0 after the last entry.
    /// </summary>
    int index;
    /// <summary>
    /// Notice texts in arrival order. The shown code only appends to it, and CreateMsg cycles
    /// through it.
    /// </summary>
    List<string> msg = new List<string>();
    public GameObject UniWebViewObject;
    public GameObject noticeParent;
    float notice_width;
    float notice_height;

    public UIEventListener Btn_showTili;
    public GameObject ShowTiLiSence;
    /// <summary>
    /// Absolute moments when stamina will be full (NeedTime_All) and when the next point arrives
    /// (NeedTime_Next). TiLiDaoJiTime sets both, and RefreshTime moves NeedTime_Next forward one
    /// interval each time it passes.
    /// </summary>
    System.DateTime NeedTime_All;
    System.DateTime NeedTime_Next;

    public GameObject mailRed;
    public GameObject EnergyRed;
    public GameObject RightTopRed;
    public GameObject MonthqiandaoRed;
    public GameObject SevenqiandaoRed;
    public GameObject jiangliRed;
    public GameObject onlineRed;
    public GameObject ActivityRed;
    /// <summary>
    /// Written by CheckRedIcon when the online countdown has run out. RefreshTime checks it so that
    /// CheckRedIcon is called only once at the moment the countdown reaches zero.
    /// </summary>
    public bool isCanGetOnlineBouns;
    public UILabel lblonlineDJS;
    public UILabel lbl_boss_time;

    /// <summary>
    /// Swipe state for the pet models. PetOnDrag records the direction of the first drag delta in a
    /// touch, and PetOnPress consumes it and clears it.
    /// </summary>
    bool isTouch;
    bool isRight;
    bool isLeft;
    bool isOnDrag;
    /// <summary>
    /// Team size from the last BindTeam. It is copied into each MainPetMove as teamallcount.
    /// </summary>
    int currentPetTeamCount;
    GameObject currentalert;
    public GameObject currentPanel;
    public GameObject fubenobj;
    public GameObject actfubenobj;
    public GameObject jjcobj;
    public GameObject yzobj;
    public UILabel MailAmount;
    public GameObject LeftAnchorPanel;
    /// <summary>
    /// Gate for showfuben. Start sets it false while a newbie guide exists, and MainNewGuide sets
    /// it true at the OpenMap step.
    /// </summary>
    bool canopen;
    static Dictionary<string, int> mp;

    /// <summary>
    /// Four slots, 90 units apart, filled from the top by CheckLeftButton. That method places at
    /// most three buttons.
    /// </summary>
    Vector3[] leftButtonsPos = new Vector3[] { new Vector3(-520f, 140f, -1500f), new Vector3(-520f, 50f, -1500f), new Vector3(-520f, -40f, -1500f), new Vector3(-520f, -130f, -1500f) };
	/// <summary>
	/// Five slots, 80 units apart, filled left to right by CheckTopButtom with four or five
	/// buttons.
	/// </summary>
	Vector3[] TopButtonsPos = new Vector3[] { new Vector3(-300f, 240f, 0f),new Vector3(-220f, 240f, 0f), new Vector3(-140f, 240f, -1500f), new Vector3(-60f, 240f, 0f), new Vector3(20f, 240f, 0f) };

    /// <summary>
    /// Fixed local positions and facings for up to four pet models. BindTeam picks a subset and an
    /// order based on team size.
    /// </summary>
    Vector3 team1pos = new Vector3(-205f, -132f, -182f);
    Vector3 team2pos = new Vector3(-347f, -75f, 18f);
    Vector3 team3pos = new Vector3(-50f, -75f, 62f);
    Vector3 team4pos = new Vector3(-215f, 42f, -60f);
    Quaternion team1R = Quaternion.Euler(0f, 175f, 0f);
    Quaternion team2R = Quaternion.Euler(0f, -138f, 0f);
    Quaternion team3R = Quaternion.Euler(0f, 138f, 0f);
    Quaternion team4R = Quaternion.Euler(0f, -179f, 0f);
    /// <summary>
    /// Replaced by new arrays in BindTeam. Each MainPetMove receives the same array references, so
    /// every model shares one slot table.
    /// </summary>
    Vector3[] allpetpos = new Vector3[4];
    Quaternion[] allpetquaternion = new Quaternion[4];
    /// <summary>
    /// Every pet model spawned by BindTeam. ChangeModel destroys them and clears the list before
    /// rebinding.
    /// </summary>
    ArrayList allpetlist = new ArrayList();
    /// <summary>
    /// Filled in Start so MainNewGuide can turn off their BoxColliders while a guide hand is shown.
    /// </summary>
    ArrayList allYXSDButtons = new ArrayList();
    /// <summary>
    /// Gate for showActFuben. It works like canopen but is opened by the OpenAct guide step.
    /// </summary>
    public bool actcanopen = true;

	void Start() {
        // When UIClass asks for it, basic player data is refreshed by a coroutine owned by
        // MusicController.
        if(UIClass.NeedFresh)
        {
            StartCoroutine(MusicController.Instance.updateBasic());
        }

        // On the "uc" platform, except in the macOS editor, passes user id, nickname, level,
        // server id and server name to the current Android activity's subUserExtendData method
        // through JNI.
        if (BasicConfig.Platform == "uc" && Application.platform != RuntimePlatform.OSXEditor)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("subUserExtendData", PlayerConfig.UserID, PlayerConfig.UserBasic.nickname, PlayerConfig.UserBasic.user_level, PlayerConfig.ServerID, PlayerConfig.ServerName);
        }
        GameObject char_Information = NGUITools.AddChild(LeftAnchorPanel, NetworkResources.GetInstance().UIBundle.Load("Chat") as GameObject);
        char_Information.transform.localPosition = new Vector3(-328.5f, -392.8f, -500f);
        ApplicationBase.release();

        // Invoke and NGUI tweens run on scaled time, so restoring a scale of 1 keeps the delayed
        // calls below on their stated delays.
        Time.timeScale = 1;
        // While a newbie guide exists, the map and activity-stage entries stay closed until
        // MainNewGuide opens them.
        if (NewbieController.Instance != null)
        {
            canopen = false;
            actcanopen = false;
        }
        else
        {
            canopen = true;
            actcanopen = true;
        }
        Instance = this;
        MusicController.Instance.GetStageConfig();

        // The guide callback fires on arrival only when newbie_state is neither 1 nor 2.
        if (NewbieController.Instance)
        {
            if (!(PlayerConfig.UserBasic.newbie_state == 1 || PlayerConfig.UserBasic.newbie_state == 2))
            {
                NewbieController.Instance.Callback();
            }
        }

        // News is fetched again when the cache is empty, and otherwise with a one-in-four chance:
        // Random.Range(1, 5) on ints returns 1 to 4, so it equals 3 about 25% of the time. In all
        // other cases the cached news is replayed into the ticker.
        if (SystemConfig.NewsList.Count == 0 || Random.Range(1, 5) == 3)
        {
            StartCoroutine("startDownSysNews");
        }
        else
        {
            foreach (SystemStruct.News item in SystemConfig.NewsList)
            {
                Broadcast(item.content);
            }
        }

        // Only the top-right toggle is bound directly. Every other button goes through
        // ClickContoller, which chooses its action by GameObject name, and Btn_showTili uses
        // onPress so the stamina tooltip stays up only while held.
        btnRightTopRotate.onClick = ShowRightMenu;


        btnGenaku.onClick = ClickContoller;
        btnNiudan.onClick = ClickContoller;
        btnAward.onClick = ClickContoller;
        btnShop.onClick = ClickContoller;
        btnSetting.onClick = ClickContoller;
        btnMail.onClick = ClickContoller;
        btnQianDao.onClick = ClickContoller;

        btnReturn.onClick = ClickContoller;

        btnAddCoin.onClick = ClickContoller;
        btnAddJewel.onClick = ClickContoller;
        btnAddStamina.onClick = ClickContoller;

        btnGetTili.onClick = ClickContoller;

        btnPlayerInfo.onClick = ClickContoller;
        btnTopShow.onClick = ClickContoller;
        btnXSLB.onClick = ClickContoller;
        btnShouChong.onClick = ClickContoller;
        btnOnlineBouns.onClick = ClickContoller;
        Btn_showTili.onPress = Press_Stamina;
        btnSevenSign.onClick = ClickContoller;
        btnactivity.onClick = ClickContoller;

        // btnOnlineBouns and btnSevenSign are not in this list, so MainNewGuide never turns off
        // their colliders.
        allYXSDButtons.Add(btnRightTopRotate.gameObject);
        allYXSDButtons.Add(btnGenaku.gameObject);
        allYXSDButtons.Add(btnNiudan.gameObject);
        allYXSDButtons.Add(btnAward.gameObject);
        allYXSDButtons.Add(btnShop.gameObject);
        allYXSDButtons.Add(btnSetting.gameObject);
        allYXSDButtons.Add(btnMail.gameObject);
        allYXSDButtons.Add(btnQianDao.gameObject);
        allYXSDButtons.Add(btnReturn.gameObject);
        allYXSDButtons.Add(btnAddCoin.gameObject);
        allYXSDButtons.Add(btnAddJewel.gameObject);
        allYXSDButtons.Add(btnAddStamina.gameObject);
        allYXSDButtons.Add(btnGetTili.gameObject);
        allYXSDButtons.Add(btnPlayerInfo.gameObject);
        allYXSDButtons.Add(btnTopShow.gameObject);
        allYXSDButtons.Add(btnXSLB.gameObject);
        allYXSDButtons.Add(btnShouChong.gameObject);
        allYXSDButtons.Add(Btn_showTili.gameObject);
        allYXSDButtons.Add(btnactivity.gameObject);

        // TiLiDaoJiTime must set the NeedTime values before the first RefreshTime tick. BindTeam
        // is delayed by 0.1 s, so the pets appear just after the UI is bound.
        BindPlayerInfo();
        Invoke("BindTeam", 0.1f);
        CheckRedIcon();
        TiLiDaoJiTime();
        InvokeRepeating("RefreshTime", 0f, 1f);
        MusicController.Instance.PlayMain();

        // These flags come from the scene that loaded this one. Each is cleared before use so it
        // fires once, and the first two branches return, which skips every later auto-open check.
        if (UIClass.lose_open_genaku)
        {
            UIClass.lose_open_genaku = false;
            UIClass.IsNeedOpenFuBen = false;
            UIClass.atc_close = false;
            Invoke("showGenaku", 0.2f);
            return;
        }
        else if (UIClass.lose_open_actstage)
        {
            UIClass.lose_open_actstage = false;
            UIClass.IsNeedOpenFuBen = false;
            Invoke("showActFuben", 0.2f);
            return;
        }
        else if (UIClass.needOpenShow)
        {
            UIClass.needOpenShow = false;
            Invoke("showShop", 0.2f);
        }

        // At level 10 and level 20, a guide hand points at jjcobj or yzobj the first time, while
        // the per-user PlayerPrefs key is absent and no panel is open. For example, user_level
        // "10" parses to 10 and picks the first branch.
        NotOpen = false;
        if (int.Parse(PlayerConfig.UserBasic.user_level) == 10 && currentPanel == null && !PlayerPrefs.HasKey(PlayerConfig.UserBasic.user_id+"isOpenedJJC"))
        {
            AlertController.NewbieHand(jjcobj.transform.position- new Vector3(0,0.2f,0), false, false, null, new NewbieHandController.NewbieDelegate(showJJC));
            NotOpen = true;
            return;
        }
        else if (int.Parse(PlayerConfig.UserBasic.user_level) == 20 && currentPanel == null && !PlayerPrefs.HasKey(PlayerConfig.UserBasic.user_id + "isOpenedYZ"))
        {
            AlertController.NewbieHand(yzobj.transform.position + new Vector3(0,0.02f,0), false, false, null, new NewbieHandController.NewbieDelegate(showWarShip));
            NotOpen = true;
            return;
        }
        Debug.Log("PlayerConfig.UserBasic.NewBonus=" + PlayerConfig.UserBasic.NewBonus + "UIClass.NowAwardAmount=" + UIClass.NowAwardAmount);

        // Priority order: the seven-day sign-in panel comes first; then the award panel, when
        // NewBonus differs from the last recorded amount and the player came from a fight;
        // arriving from login stops here without opening anything else.
        if (PlayerConfig.SevenMonthQiandao && NewbieController.Instance==null)
        {
            ShowSevenSignPane();
            return;
        }
        else if (PlayerConfig.UserBasic.NewBonus != UIClass.NowAwardAmount && NewbieController.Instance == null && UIClass.LoginScene == "fight")
        {
            UIClass.NowAwardAmount = PlayerConfig.UserBasic.NewBonus;
            showAward();
            return;
        }
        else if (UIClass.LoginScene == "login" && NewbieController.Instance == null)
        {
            
            return;
        }

        // Flags set elsewhere reopen the expedition, map, activity-stage or arena panel. The
        // wrappers destroy any open panel first.
        if (UIClass.warship_end)
        {
            UIClass.warship_end = false;
            StartCoroutine(showwasip());

        }
        if (UIClass.IsNeedOpenFuBen && !NotOpen)
        {
            UIClass.IsNeedOpenFuBen = false;
            StartCoroutine(showfube());

        }
        if (UIClass.atc_close && !NotOpen)
        {
            UIClass.atc_close = false;
            StartCoroutine(showActFubens());

        }
        if ((UIClass.pvp_end || UIClass.pve_end))
        {
            if (!NotOpen)
            {
                StartCoroutine(Showjjc());
            }
        }
        
	}

    /// <summary>
    /// Full-stamina time is the wait for the next point plus one full interval for each remaining
    /// point. For example, MaxEnergy 60, energy 50, an interval of 300 s and energy_update_time 120
    /// give (60 - 50 - 1) * 300 + 120 = 2820 s.
    /// </summary>
    public void TiLiDaoJiTime()
    {
        SystemStruct.UserLevelProperty propertyChargeProperty = (SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level];
        int secondsToFull = (int.Parse(propertyChargeProperty.MaxEnergy) - int.Parse(PlayerConfig.UserBasic.energy) - 1) * SystemConfig.ConfigInfo.energy_auto_add_times + int.Parse(PlayerConfig.UserBasic.energy_update_time);
        NeedTime_Next = System.DateTime.Now.AddSeconds(int.Parse(PlayerConfig.UserBasic.energy_update_time));
        NeedTime_All = System.DateTime.Now.AddSeconds(secondsToFull);
    }

    /// <summary>
    /// Although go defaults to null, its grandparent is destroyed first, so callers must pass the
    /// clicked alert button. The purchase request is sent only if the player's diamonds cover the
    /// BagExpansion cost; otherwise a two-button alert offers the shop.
    /// </summary>
    public void BuyBag(GameObject go = null)
    {
        Destroy(go.transform.parent.parent.gameObject);
        if (int.Parse(PlayerConfig.UserBasic.user_diamond) >= int.Parse(SystemConfig.ChargesInfo.BagExpansion))
        {
            StartCoroutine("BuyBagServer");
        }
        else
        {
            currentalert = AlertController.ErrorTwoBtn(ChineseConfig.AlertTwoBtn[UIClass.LanguangType][2], openshop, null, null);
        }
    }

    void Press_Stamina(GameObject o, bool press)
    {
        if (press)
        {
            NGUITools.SetActive(ShowTiLiSence, true);
        }
        else
        {
            NGUITools.SetActive(ShowTiLiSence, false);
        }
    }

    /// <summary>
    /// Destroys every spawned model before BindTeam spawns new ones, so models are never
    /// duplicated.
    /// </summary>
    public void ChangeModel()
    {
        foreach (var item in allpetlist)
        {
            Destroy((GameObject)item);
        }
        allpetlist.Clear();
        BindTeam();
    }

    /// <summary>
    /// Reads team "1" and picks slot arrays by size. One pet uses slot 1; two use slots 1 and 4;
    /// three use 1, 2 and 3; four use 1, 2, 4 and 3. Any other count leaves the previous arrays in
    /// place.
    /// </summary>
    void BindTeam()
    {
        List<
            PlayerStruct.PetTeam> templist = (List<PlayerStruct.PetTeam>)PlayerConfig.UserPetTeamList["1"];
        currentPetTeamCount = templist.Count;
        switch (templist.Count)
        {
            case 1:
                allpetpos = new Vector3[] { team1pos };
                allpetquaternion = new Quaternion[] { team1R };
                break;
            case 2:
                allpetpos = new Vector3[] { team1pos, team4pos };
                allpetquaternion = new Quaternion[] { team1R, team4R };
                break;
            case 3:
                allpetpos = new Vector3[] { team1pos, team2pos, team3pos };
                allpetquaternion = new Quaternion[] { team1R, team2R, team3R };
                break;
            case 4:
                allpetpos = new Vector3[] { team1pos, team2pos, team4pos, team3pos };
                allpetquaternion = new Quaternion[] { team1R, team2R, team4R, team3R };
                break;
        }

        int i = 0;
        foreach (PlayerStruct.PetTeam tempteam in templist)
        {
            // The team entry gives the owned pet; its PetID selects the config row, and the row's
            // pet_model names the prefab. A missing prefab falls back to the "YZ_ZD_000" model.
            PlayerStruct.Pet tempPlayer = (PlayerStruct.Pet)PlayerConfig.UserPetList[tempteam.AutoPetID];

            SystemStruct.Pet tempPetProperty = (SystemStruct.Pet)SystemConfig.PetTable[tempPlayer.PetID];
            GameObject petmodel = NetworkResources.GetInstance().getPetModelPrefab(tempPetProperty.pet_model);

            if (!petmodel)
            {
                petmodel = NetworkResources.GetInstance().getPetModelPrefab("YZ_ZD_000");
            }

            GameObject tempgo = NGUITools.AddChild(teampet, petmodel);
            tempgo.transform.localRotation = allpetquaternion[i];
            tempgo.transform.localPosition = allpetpos[i];
            string _animatorNmae = UIClass.GetModelAnimatorName(tempPetProperty.pet_model);

            // The animator controller is loaded from Resources/animator by the name UIClass maps
            // from the model name.
            RuntimeAnimatorController _ctrl = Resources.Load("animator/" + _animatorNmae) as RuntimeAnimatorController;
            tempgo.GetComponent<Animator>().runtimeAnimatorController = _ctrl;

            // The first pet is the front model: scale 5200, animator state 0 and full-white tint.
            // The others are tinted half grey, at scale 2800 for index 2 and 3500 otherwise.
            if (i == 0)
            {
                
                tempgo.transform.localScale = new Vector3(5200, 5200, 5200);
                tempgo.GetComponent<Animator>().SetInteger("state", 0);

                foreach (Renderer r in tempgo.GetComponentsInChildren<Renderer>())
                {
                    r.material.shader = Shader.Find("Unlit/Transparent Cutout 2");
                    r.material.SetColor("_Color", new Color(1f, 1f, 1f));
                }
            }
            else
            {
                if (i == 2)
                {
                    tempgo.transform.localScale = new Vector3(2800, 2800, 2800);
                }
                else
                {
                    tempgo.transform.localScale = new Vector3(3500, 3500, 3500);
                }
                
                foreach (Renderer r in tempgo.GetComponentsInChildren<Renderer>())
                {
                    r.material.shader = Shader.Find("Unlit/Transparent Cutout 2");
                    r.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f));
                }
            }

            // GetComponentsInChildren also returns tempgo's own Transform, so the root ends up on
            // layer 5 along with every child. Children whose names contain fx_ or FX_ are
            // deactivated.
            tempgo.layer = 8;
            foreach (Transform child in tempgo.GetComponentsInChildren<Transform>())
            {

                child.gameObject.layer = 5;//UI层

                if (child.name.Contains("fx_") || child.name.Contains("FX_"))
                {
                    NGUITools.SetActive(child.gameObject, false);
                }
            }

            // The collider is set in the model's local space, so the large scale sets its real
            // size. For example, a width of 0.04 at scale 5200 covers about 208 units.
            BoxCollider boxCollider = tempgo.AddComponent<BoxCollider>();
            boxCollider.center = new Vector3(0f, 0.01f, 0f);
            boxCollider.size = new Vector3(0.04f, 0.05f, 0.03f);
            tempgo.AddComponent<UIEventListener>().onDrag = PetOnDrag;
            tempgo.GetComponent<UIEventListener>().onPress = PetOnPress;
            tempgo.GetComponent<UIEventListener>().onClick = ShowPetDetail;
            // Each model's MainPetMove gets its slot index, the team size and the shared slot
            // tables, so Move can step it between slots. The GameObject is renamed to its
            // AutoPetID, which ShowPetDetail reads back as go.name.
            MainPetMove _petmobile = tempgo.AddComponent<MainPetMove>();
            _petmobile.currnetindex = i;
            _petmobile.teamallcount = currentPetTeamCount;
            _petmobile.allpetpos = allpetpos;
            _petmobile.allpetquaternion = allpetquaternion;
            _petmobile.PetAutoID = tempteam.AutoPetID;
            tempgo.name = tempteam.AutoPetID;
            i++;
            allpetlist.Add(tempgo);

        }
    }

    /// <summary>
    /// Ignored during the newbie guide. Otherwise it folds the right menu, pushes createParent back
    /// to z 1000 and opens the property panel for the tapped pet, with MainCallBack set on it.
    /// </summary>
    void ShowPetDetail(GameObject go)
    {
        if (NewbieController.Instance != null)
            return;

        if (isOpen)
        {
            ShowRightMenu();
        }
        createParent.transform.localPosition = new Vector3(0f, 0f, 1000f);
        GameObject petproperty = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("PetPropertyPanel") as GameObject);
        petproperty.GetComponent<PetPropertyController>().PetAutoID = go.name;
        petproperty.GetComponent<PetPropertyController>().MainCallBack = true;
    }

    //拖动在PET上
    void PetOnDrag(GameObject go, Vector2 delta)
    {
        if (!isTouch)
        {
            if (delta.x > 0.5f)
            {
                isRight = true;
                isOnDrag = true;
            }
            else if (delta.x < -0.5f)
            {
                isLeft = true;
                isOnDrag = true;
            }

            isTouch = true;
        }
    }

    //按住PET在点下去事件
    void PetOnPress(GameObject go, bool state)
    {
        // NGUI calls this on both press and release. On press the flags are still clear from the
        // last release, so the rotation runs on release: a right drag moves by -1 and a left drag
        // by +1.
        if (isRight)
        {
            PetMove(-1);
        }
        if (isLeft)
        {
            PetMove(1);
        }

        isTouch = false;
        isLeft = false;
        isRight = false;
    }

    void PetMove(int direction)
    {
        foreach (var item in allpetlist)
        {
            ((GameObject)item).GetComponent<MainPetMove>().Move(direction);
        }
    }

    /// <summary>
    /// During the newbie guide, returning is blocked at step 9 and at step 11 local step 3.
    /// </summary>
    public void MainReturn()
    {
        if (NewbieController.Instance != null)
        {
            if (NewbieController.Instance.Step == 9)
            {
                return;
            }

            if (NewbieController.Instance.Step == 11 && NewbieController.Instance.localStep == 3)
            {
                return;
            }
        }

        // If the open panel came from the activity stages, MainReturn replaces it with a new
        // activity-stage panel instead of going back to the hub.
        if (UIClass.atc_close)
        {
            GameObject.Destroy(currentPanel);
            currentPanel = NGUITools.AddChild(createParent, NetworkResources.GetInstance().UIBundle.Load("UIGuanQiaPanelAct") as GameObject);
            UIClass.atc_close = false;
        }
        else
        {
            CheckRedIcon();
            // These targets are the hub positions; ShowReturn moves the same two panels to (210,
            // -320) and (245, -43). The guide callback runs 0.5 s later, after the 0.25 s tweens.
            TweenPosition.Begin(PlayerInfoPanel, 0.25f, new Vector3(480f, -320, 0f));
            TweenPosition.Begin(returnBtnPanel, 0.25f, new Vector3(0, -43f, 0f));
            GameObject.Destroy(currentPanel);
            resetPetPanelPos();
            
            if (!isOpen)
            {
                ShowRightMenu();
            }
            NGUITools.SetActive(topbuttons, true);
            NGUITools.SetActive(leftbuttons, true);
            Invoke("NewPlayerCallback", 0.5f);
        }
    }

    /// <summary>
    /// Panel layout: the info bar and return button slide over, and the top and left button groups
    /// are hidden until MainReturn shows them again.
    /// </summary>
    void ShowReturn()
    {
        TweenPosition.Begin(PlayerInfoPanel, 0.25f, new Vector3(210, -320, 0f));
        TweenPosition.Begin(returnBtnPanel, 0.25f, new Vector3(245, -43f, 0f));
        NGUITools.SetActive(topbuttons, false);
        NGUITools.SetActive(leftbuttons, false);
    }

    /// <summary>
    /// Only folds the right-hand menu if it is open; the pet models are not touched.
    /// </summary>
    void hidePet()
    {
        if (isOpen)
        {
            ShowRightMenu();
        }
    }

    public void resetPetPanelPos()
    {
    }

    public void ShowRootUI()
    {
        createParent.transform.localPosition = Vector3.zero;
        NGUITools.SetActive(scrollview, true);
        if (!isOpen)
        {
            ShowRightMenu();
        }
    }
#region 玩家信息
    /// <summary>
    /// sex "1" selects one avatar frame and any other value the second. VIP widgets show only when
    /// vip_level is not 0.
    /// </summary>
    public void BindPlayerInfo()
    {
        if (PlayerConfig.UserBasic.sex == "1")
        {
            playerFace.spriteName = "002_touxiangkuang7";
        }
        else
        {
            playerFace.spriteName = "002_touxiangkuang4";
        }
        lblLevel.text = PlayerConfig.UserBasic.user_level;
        if (int.Parse(PlayerConfig.UserBasic.vip_level) == 0)
        {
            NGUITools.SetActive(VIPBG, false);
            NGUITools.SetActive(playerVipicon.gameObject, false);
            lblVIPLv.text = string.Empty;
        }
        else
        {
            NGUITools.SetActive(VIPBG, true);
            NGUITools.SetActive(playerVipicon.gameObject, true);
            lblVIPLv.text = PlayerConfig.UserBasic.vip_level;
        }
        lblcoin.text = PlayerConfig.UserBasic.user_coins;
        lbljewel.text = PlayerConfig.UserBasic.user_diamond;
        string tempColor = string.Empty;
        SystemStruct.UserLevelProperty propertyChargeProperty = (SystemStruct.UserLevelProperty)SystemConfig.PlayerLevelTable[PlayerConfig.UserBasic.user_level];
        // Shown stamina is the server value plus UIClass.AddVal, the points added locally by
        // RefreshTime. A value above the maximum gets an NGUI color tag in front of the number.
        if ((int.Parse(PlayerConfig.UserBasic.energy) + UIClass.AddVal) > int.Parse(propertyChargeProperty.MaxEnergy))
        {
            tempColor += "[4EFD9E]";
        }
        lblstamina.text = tempColor + (int.Parse(PlayerConfig.UserBasic.energy) + UIClass.AddVal).ToString() + "[FFFFFF]/" + propertyChargeProperty.MaxEnergy;
        // maxEnergy is a float so the ratio is not integer division. For example, energy 45,
        // AddVal 3 and max 60 show "48/60" with a fill of 0.8, and any ratio of 1 or more is
        // clamped to a full bar.
        int currentEnergy = int.Parse(PlayerConfig.UserBasic.energy) + UIClass.AddVal;
        float maxEnergy = int.Parse(propertyChargeProperty.MaxEnergy);
        if (currentEnergy / maxEnergy >= 1)
        {
            spcurrentstamina.fillAmount = 1;
        }
        else
        {
            spcurrentstamina.fillAmount = currentEnergy / maxEnergy;
        }
    }

    /// <summary>
    /// Blocked during the guide until newbie_state reaches 11. The confirm dialog is kept in
    /// UIClass.AlertObj so openshop and DeleteCurrentAlert can close it.
    /// </summary>
    void AddCoin()
    {
        if ((NewbieController.Instance != null)
         && (PlayerConfig.UserBasic.newbie_state < 11))
        {
            return;
        }
        UIClass.AlertObj = AlertController.BuyEventConfirm("coin", MusicController.Instance.BuyCoin, openshop, DeleteCurrentAlert);
    }

    void AddJewel()
    {
        openshop();
    }

    /// <summary>
    /// Blocked during the guide until newbie_state reaches 15. It is public because the BuyEnery
    /// guide step calls it through the guide hand.
    /// </summary>
    public void AddStamina()
    {
        if ((NewbieController.Instance != null)
            && (PlayerConfig.UserBasic.newbie_state < 15))
        {
            return;
        }
        UIClass.AlertObj = AlertController.BuyEventConfirm("energy", MusicController.Instance.BuyEnergy, openshop, DeleteCurrentAlert);
    }

    void Update()
    {
    }
#endregion

#region 点击事件
    /// <summary>
    /// Every bound button lands here and is routed by GameObject name, so a case string must match
    /// the name exactly. A name that matches no case only plays the sound and closes the open
    /// panel.
    /// </summary>
    void ClickContoller(GameObject go)
    {
        MusicCtrl.PlayEffect("button");

        // A panel that did not come from the activity stages first gets MainReturn to restore the
        // hub layout. Either way the open panel is destroyed, and atc_close is cleared so a later
        // MainReturn goes back to the hub.
        if (currentPanel && !UIClass.atc_close)
        {
            MainReturn();
            Destroy(currentPanel);
        }

        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        UIClass.atc_close = false;
        switch (go.name)
        {
            case "btnGenaku":
                showGenaku();
                break;
            case "btnAward":
                showAward();
                break;
            case "btnMail":
                showMailPanel();
                break;
            case "btnNiuDan":
                showniudan();
                break;
            case "btnSetting":
                ShowSettingPanel();
                break;
            case "btnShop":
                showShop();
                break;
            case "btnAddCoin":
                AddCoin();
                break;
            case "btnAddJewel":
                AddJewel();
                break;
            case "btnAddStamina":
                AddStamina();
                break;
            case "btnQianDao":
                ShowQianDaoPanel();
                break;
            case "btnReturn":
                MainReturn();
                break;
            case "btnGetTili":
                GetEnergy();
                break;
            case "btnPlayerInfo":
                showplayerinfopanel();
                break;
            case "btnOnlineBouns":
                GetOnlineBouns();
                break;
            case "btnXSLB":
                GetNewPlayerGift();
                break;
            case "btnShouChong":
                ShowShouChongPanel();
                break;
            case "btnHelp":
                ShowHelper();
                break;
            case "btnTopShow":
                ShowTopshowPanel();
                break;
            case "btnSevenSign":
                ShowSevenSignPane();
                break;
            case "btnActivity":
                ShowActivity();
                break;
        }
    }

    void ShowActivity()
    {
        StartCoroutine("BindActivityInfo");
    }

    /// <summary>
    /// Not stored in currentPanel, so neither ClickContoller nor MainReturn closes it.
    /// </summary>
    void ShowSevenSignPane()
    {
        GameObject obj = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("SevenDaysQianDaoPanel") as GameObject);
        obj.transform.localPosition = new Vector3(0f, 0, -1500f);
    }

    public void ShowTopshowPanel()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("PaiHangBangPanel") as GameObject);
        hidePet();
        ShowReturn();
    }

    public void ShowHelper()
    {
        GameObject obj = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("XiaoZhuShouPanel") as GameObject);
        obj.transform.localPosition = new Vector3(0f, 0f, -1500f);

    }
    /// <summary>
    /// The collider is turned off so repeat taps cannot send a second claim. The coroutine turns it
    /// back on when the request fails.
    /// </summary>
    void GetNewPlayerGift()
    {
        btnXSLB.gameObject.collider.enabled = false;
        StartCoroutine("getServerNewbieGift");
    }

    /// <summary>
    /// Public entry that claims the online bonus through GetOnlineItems. GetOnlineBouns only opens
    /// the panel.
    /// </summary>
    public void Getzaixianjiangli()
    {
        StartCoroutine("GetOnlineItems");
    }
    void GetOnlineBouns()
    {
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("OnlineAwardPanel") as GameObject);
        hidePet();
    }

    void ShowShouChongPanel()
    {
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("ShouChouPanel") as GameObject);
        hidePet();
    }

    public void showplayerinfopanel()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("PlayerInfo") as GameObject);
        hidePet();

    }
#endregion

#region

    public void ShowClans()
    {
        AlertController.ErrorBtn(ChineseConfig.Clans[UIClass.LanguangType][0]);
    }


    /// <summary>
    /// One-step coroutine wrapper: it destroys any open panel and then opens the target. The same
    /// pattern is used by showwasip, showfube and showActFubens.
    /// </summary>
    IEnumerator Showjjc()
    {
        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        showJJC();
        yield break;
    }

    public void showJJC()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("BattleFrame") as GameObject);
        hidePet();
        ShowReturn();
    }

    /// <summary>
    /// Set in Start when a level-10 or level-20 guide hand is shown, and checked by the later
    /// auto-open branches there.
    /// </summary>
    bool NotOpen = false;
    IEnumerator showwasip()
    {
        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        showWarShip();
        yield break;
    }

    public void showWarShip()
    {
        if (NewbieController.Instance != null)
            return;
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("YuanZhengPanel") as GameObject);
        hidePet();
        ShowReturn();
    }


    public void showShop()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }

        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("Shop", typeof(GameObject)) as GameObject);
        hidePet();
        ShowReturn();
    }
    /// <summary>
    /// Not gated on the guide, because the OpenLottery step opens it. The callback 0.5 s later
    /// moves the guide forward.
    /// </summary>
    public void showniudan()
    {
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("UILotteryPanel") as GameObject);
        hidePet();
        ShowReturn();
        Invoke("NewPlayerCallback", 0.5f);
    }

    void showMailPanel()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("MailPanel") as GameObject);
        hidePet();
    }

    public void ShowSettingPanel()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("Setting") as GameObject);
        hidePet();
        ShowReturn();
    }
    #endregion

    /// <summary>
    /// true means the right-hand menu is extended. Every ShowRightMenu call flips it.
    /// </summary>
    bool isOpen = true;

    /// <summary>
    /// 按钮开关
    /// </summary>
    void AllButtonSwitch(bool isOpen, string btnName = "")
    {
    }

    /// <summary>
    /// Toggle: when open, the list sits at its origin with the triangle at 0°; when closed, the
    /// list slides up 580 units and the triangle turns 180°.
    /// </summary>
    void ShowRightMenu(GameObject go = null)
    {
        isOpen = !isOpen;
        if (isOpen)
        {
            TweenPosition.Begin(rightMenuList, 0.25f, Vector3.zero);
            TweenRotation.Begin(triangle, 0.25f, Quaternion.Euler(0f, 0f, 0f));
        }
        else
        {
            TweenPosition.Begin(rightMenuList, 0.25f, new Vector3(0f, 580f, 0f));
            TweenRotation.Begin(triangle, 0.25f, Quaternion.Euler(0f, 0f, 180f));
        }
    }


    /// <summary>
    /// The mail badge shows the unread count for 1 to 9 and "n" for more, and is hidden at 0.
    /// </summary>
    public void CheckRedIcon()
    {
        if (PlayerConfig.UserBasic.NewMsg == 0)
        {
            MailAmount.text = string.Empty;
            NGUITools.SetActive(mailRed, false);
        }
        else
        {
            NGUITools.SetActive(mailRed, true);
            if (PlayerConfig.UserBasic.NewMsg <= 9)
            {
                MailAmount.text = PlayerConfig.UserBasic.NewMsg.ToString();
            }
            else
            {
                MailAmount.text = "n";
            }
        }
        NGUITools.SetActive(SevenqiandaoRed, PlayerConfig.SevenMonthQiandao);
        NGUITools.SetActive(MonthqiandaoRed, PlayerConfig.EvertMonthqiandao);
        if (PlayerConfig.UserBasic.NewBonus > 0)
        {
            NGUITools.SetActive(jiangliRed, true);
        }
        else
        {
            NGUITools.SetActive(jiangliRed, false);
        }
        NGUITools.SetActive(btnXSLB.gameObject, PlayerConfig.UserBasic.NewbieGift);

        NGUITools.SetActive(ActivityRed, PlayerConfig.UserBasic.NewActivityBouns);

        if (PlayerConfig.UserBasic.FirstBlood == null)
        {
            NGUITools.SetActive(btnShouChong.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(btnShouChong.gameObject, true);
        }

        // Online holds minutes until the next online bonus, counted from UIClass.TimeCount. For
        // example, "5" means 300 s, so 300 or more elapsed seconds mark the bonus ready. An Online
        // of 0 hides the button completely.
        if (int.Parse(PlayerConfig.UserBasic.Online) > 0)
        {
            int tempcount = SystemTools.GetSystemTimestamp() - UIClass.TimeCount;
            if (tempcount >= (int.Parse(PlayerConfig.UserBasic.Online) * 60))
            {
                isCanGetOnlineBouns = true;
                NGUITools.SetActive(onlineRed, isCanGetOnlineBouns);
                NGUITools.SetActive(lblonlineDJS.gameObject, false);
            }
            else
            {
                isCanGetOnlineBouns = false;
                NGUITools.SetActive(onlineRed, isCanGetOnlineBouns);
                NGUITools.SetActive(lblonlineDJS.gameObject, true);
            }
        }
        else
        {
            NGUITools.SetActive(btnOnlineBouns.gameObject, false);
        }

        // Visibility changes above alter which buttons exist, so the left and top rows are packed
        // again afterwards.
        CheckRightTopRed();
        CheckLeftButton();
        CheckTopButtom();
    }


    /// <summary>
    /// Buttons are packed into TopButtonsPos left to right. Hiding the monthly sign-in button when
    /// MonthDays is 30 or more moves the other four one slot to the left.
    /// </summary>
    void CheckTopButtom()
    {
        ArrayList yxsdbutton = new ArrayList();
        if (PlayerConfig.MonthDays < 30)
        {
            btnQianDao.gameObject.SetActive(true);
            yxsdbutton.Add(btnQianDao.gameObject);
        }
        else
        {
            btnQianDao.gameObject.SetActive(false);
        }
        yxsdbutton.Add(btnSevenSign.gameObject);
        yxsdbutton.Add(btnTopShow.gameObject);
        yxsdbutton.Add(btnOnlineBouns.gameObject);
        yxsdbutton.Add(btnactivity.gameObject);
        for (int i = 0; i < yxsdbutton.Count; i++)
        {
            GameObject tempgo = (GameObject)yxsdbutton[i];
            tempgo.transform.localPosition = TopButtonsPos[i];
        }

    }
    void CheckRightTopRed()
    {
        if ((PlayerConfig.UserBasic.NewBonus == 0) &&(PlayerConfig.UserBasic.NewMsg == 0))
        {
            NGUITools.SetActive(RightTopRed, false);
        }
        else
        {
            NGUITools.SetActive(RightTopRed, false);
        }
    }

    /// <summary>
    /// Only the buttons that apply are packed from the top slot. For example, with no newbie gift
    /// and no first-charge offer, btnGetTili alone takes (-520, 140).
    /// </summary>
    void CheckLeftButton()
    {
        ArrayList yxsdbutton = new ArrayList();
        if (PlayerConfig.UserBasic.NewbieGift == true)
        {
            yxsdbutton.Add(btnXSLB.gameObject);
        }
        if (PlayerConfig.UserBasic.FirstBlood != null)
        {
            yxsdbutton.Add(btnShouChong.gameObject);
        }
        yxsdbutton.Add(btnGetTili.gameObject);
        for (int i = 0; i < yxsdbutton.Count; i++)
        {
            GameObject tempgo = (GameObject)yxsdbutton[i];
            tempgo.transform.localPosition = leftButtonsPos[i];
        }
    }


    void RefreshTime()
    {
        // The free-stamina dot shows in local hours 12–13 and 18–19 while the matching UIClass
        // flag is still set. GetTili clears a flag based on the server's energy_get.
        if (System.DateTime.Now.Hour >= 12 && System.DateTime.Now.Hour < 14 && UIClass.ActivityEnergy12)
        {
            NGUITools.SetActive(EnergyRed, true);
        }
        else if (System.DateTime.Now.Hour >= 18 && System.DateTime.Now.Hour < 20 && UIClass.ActivityEnergy18)
        {
            NGUITools.SetActive(EnergyRed, true);
        }
        else
        {
            NGUITools.SetActive(EnergyRed, false);
        }

        // The countdown text is compared with "0" to detect an elapsed target. Once full stamina
        // is reached, both labels show the same fixed text.
        string nextCountdown = MusicController.Instance.DaoJiTime(NeedTime_Next);
        string fullCountdown = MusicController.Instance.DaoJiTime(NeedTime_All);
        if (fullCountdown == "0")
        {
            ShowTiLiSence.transform.FindChild("lblAll").GetComponent<UILabel>().text = ChineseConfig.StaminaRefresh[UIClass.LanguangType][2];
            ShowTiLiSence.transform.FindChild("lblNext").GetComponent<UILabel>().text = ChineseConfig.StaminaRefresh[UIClass.LanguangType][2];
        }
        else
        {
            ShowTiLiSence.transform.FindChild("lblAll").GetComponent<UILabel>().text = fullCountdown;
            if (nextCountdown == "0")
            {
                // When the next point arrives, its target moves forward one interval, AddVal grows
                // by one and BindPlayerInfo redraws the stamina bar without asking the server.
                NeedTime_Next = System.DateTime.Now.AddSeconds(SystemConfig.ConfigInfo.energy_auto_add_times);
                UIClass.AddVal++;
                ShowTiLiSence.transform.FindChild("lblNext").GetComponent<UILabel>().text = MusicController.Instance.DaoJiTime(System.DateTime.Now.AddSeconds(SystemConfig.ConfigInfo.energy_auto_add_times - 1));
                BindPlayerInfo();
            }
            else
            {
                ShowTiLiSence.transform.FindChild("lblNext").GetComponent<UILabel>().text = nextCountdown;
            }
        }

        // Remaining online-bonus seconds are Online * 60 minus the time elapsed. For example,
        // Online 5 and 125 s elapsed leave 175 s, shown as "02:55" after zero-padding.
        int tmempcount = (int.Parse(PlayerConfig.UserBasic.Online) * 60) - (SystemTools.GetSystemTimestamp() - UIClass.TimeCount);
        string m_min = (tmempcount / 60).ToString();
        string d_min = m_min.Length == 1 ? "0" + m_min : m_min;
        string m_sec = (tmempcount % 60).ToString();
        string d_sec = m_sec.Length == 1 ? "0" + m_sec : m_sec;


        if (int.Parse(PlayerConfig.UserBasic.Online) > 0)
        {
            if (tmempcount <= 0)
            {
                // On the first tick at or below zero, CheckRedIcon sets isCanGetOnlineBouns, so
                // later ticks skip it.
                if (!isCanGetOnlineBouns)
                {
                    CheckRedIcon();
                    NGUITools.SetActive(lblonlineDJS.gameObject, false);
                }
            }
            else
            {
                NGUITools.SetActive(lblonlineDJS.gameObject, true);
                lblonlineDJS.text = d_min + ":" + d_sec;
            }
        }
    }

    /// <summary>
    /// Ignored during the guide. The collider stays off until GetTili finishes, whatever the
    /// result.
    /// </summary>
    void GetEnergy()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }
        btnGetTili.gameObject.collider.enabled = false;
        StartCoroutine("GetTili");
    }

    void ShowQianDaoPanel()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }
        // Unlike most panels, this one is created through UIClass.GenerateCurrentObj under
        // createParent.
        currentPanel = UIClass.GenerateCurrentObj("EveryMonthPanel", createParent.transform);
        hidePet();
    }
    #region 个那库
    public void showGenaku()
    {
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("WagnerLibraryPanel") as GameObject);
        hidePet();
        TweenPosition.Begin(PlayerInfoPanel, 0.25f, new Vector3(210, -320, 0f));
        ShowReturn();
    }

    void showAward()
    {
        currentPanel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("AwardPrefab") as GameObject);
        hidePet();
        ShowReturn();
    }

    public void showblackstore()
    {
        if (NewbieController.Instance != null)
        {
            return;
        }
        currentPanel = NGUITools.AddChild(createParent, NetworkResources.GetInstance().UIBundle.Load("BlackShop") as GameObject);
        hidePet();
        ShowReturn();
    }

    IEnumerator showfube()
    {
        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        showfuben();
        yield break;
    }

    /// <summary>
    /// Returns early until canopen is true, which the OpenMap guide step sets when a guide is
    /// running.
    /// </summary>
    public void showfuben()
    {
        if (!canopen)
        {
            return;
        }
        currentPanel = NGUITools.AddChild(createParent, NetworkResources.GetInstance().UIBundle.Load("WorldMapPanelTest") as GameObject);
        hidePet();
        ShowReturn();
    }

    /// <summary>
    /// Unlike showfuben it ignores canopen, then passes go to the map controller to open a specific
    /// stage.
    /// </summary>
    public void showlinkfuben(GameObject go)
    {
        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        currentPanel = NGUITools.AddChild(createParent, NetworkResources.GetInstance().UIBundle.Load("WorldMapPanelTest") as GameObject);
        hidePet();
        ShowReturn();
        currentPanel.GetComponent<MapContoller>().ShowStage(go);
    }

    IEnumerator showActFubens()
    {
        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        showActFuben();
        yield break;
    }

    public void showActFuben()
    {

        if (!actcanopen)
        {
            return;
        }
        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        currentPanel = NGUITools.AddChild(createParent, NetworkResources.GetInstance().UIBundle.Load("UIGuanQiaPanelAct") as GameObject);
        hidePet();
        ShowReturn();
    }

    /// <summary>
    /// Closes both alert references and any open panel, and restores btnReturn's handler before
    /// opening the shop. During the guide nothing happens.
    /// </summary>
    public void openshop(GameObject go = null)
    {
        if (NewbieController.Instance != null)
        {
            return;
        }
        Destroy(UIClass.AlertObj);
        Destroy(currentalert);
        if (currentPanel)
        {
            Destroy(currentPanel);
        }
        btnReturn.onClick = ClickContoller;
        showShop();
    }

    public void DeleteCurrentAlert(GameObject go)
    {
        Destroy(currentalert);
        Destroy(UIClass.AlertObj);
    }

    #endregion


    #region 滚动公告
    /// <summary>
    /// 发送公共信息
    /// </summary>
    /// <param name="ns">NS.</param>
    public void Broadcast(string ns)
    {
        msg.Add(ns);
        if (!isSending)
        {
            BroadController(true);
        }
    }

    /// <summary>
    /// 控制输出状态
    /// </summary>
    /// <param name="state"></param>
    void BroadController(bool state)
    {
        // Flips isSending, which is false whenever Broadcast calls this with true. The first label
        // appears 2 s later, and tapping the ticker opens the notice web view.
        isSending = !isSending;
        if (state)
        {
            Invoke("CreateMsg", 2f);
            UIEventListener.Get(noticeParent).onClick = go => openWebView(go);
        }

    }
    /// <summary>
    /// 创建label显示
    /// </summary>
    public void CreateMsg()
    {
        // The index wraps to the first message, which also covers messages added since the last
        // pass.
        if (index > msg.Count - 1)
        {
            index = 0;
        }
        float time = 55;
        //加载label预设
        tempMsg = NGUITools.AddChild(noticeParent, NetworkResources.GetInstance().UIBundle.Load("Label") as GameObject);
        UILabel lbl = tempMsg.GetComponent<UILabel>();
        lbl.depth = 12;
        lbl.text = msg[index];
        lbl.pivot = UIWidget.Pivot.Right;
        // With a right pivot, the label starts its full width beyond half the screen width from
        // the ticker's centre and slides toward x = -10000.
        tempMsg.transform.localPosition = new Vector3(lbl.width + Screen.width / 2, -2, 0);
        TweenPosition.Begin(tempMsg, labelMoveTime, Vector3.left * 10000);
        // The next notice is scheduled at 55 s plus 1.5 s per character; a 20-character message
        // waits 85 s. Every call schedules another, so the loop never stops.
        time += msg[index].Length * 1.5f;
        index++;
        Invoke("CreateMsg", time);
    }
    /// <summary>
    /// 打开html
    /// </summary>
    void openWebView(GameObject go, string url = null)
    {
        // Works as a toggle: it destroys the web view object if one is assigned, and otherwise
        // opens the notice page.
        MusicCtrl.PlayEffect("button");
        //创建UI
        if (UniWebViewObject != null)
        {
            NGUITools.Destroy(UniWebViewObject);
        }
        else
        {
            notice_height = Screen.height - 70;
            // The width keeps an 847:569 ratio to the height. For example, a 640-pixel screen
            // gives a height of 570 and a width of about 848.5.
            notice_width = (Screen.height - 70f) * 847f / 569f;
            // url only picks the "type=open" query when not null; its text is not used. The
            // ticker's click handler never passes it.
            if (url != null)
            {
                UIClass.ShowWebViewActivity(BasicConfig.GameDomain + "/init/Notice.php?type=open");
            }
            else
            {
                UIClass.ShowWebViewActivity(BasicConfig.GameDomain + "/init/Notice.php");
            }
        }

    }
    #endregion

    #region 新手引导修改
    public void MainNewGuide(SystemStruct.NewbieState state)
    {
        MusicCtrl.PlayEffect("button");
        // Every collected button's collider is turned off before the guide hand appears. Only the
        // OpenMap step turns them back on here.
        foreach (GameObject go in allYXSDButtons)
        {
            go.GetComponent<BoxCollider>().enabled = false;
        }
        // Each step places a guide hand over a target and passes the method to run when it is
        // tapped. OpenAct and OpenMap also open their entry gates first, and CloseAward only
        // leaves the buttons disabled.
        switch (state)
        {
            case SystemStruct.NewbieState.OpenAct:
                Debug.LogError("OpenACT");
                actcanopen = true;
                AlertController.NewbieHand(actfubenobj.transform.position - new Vector3(0, 0.05f, 0), false, false, null, new NewbieHandController.NewbieDelegate(showActFuben));
                break;
            case SystemStruct.NewbieState.OpenMap:
                canopen = true;
                AlertController.NewbieHand(fubenobj.transform.position, false, false, null, new NewbieHandController.NewbieDelegate(showfuben));
                foreach (GameObject go in allYXSDButtons)
            {
                go.GetComponent<BoxCollider>().enabled =true;
            }
                break;
            case SystemStruct.NewbieState.OpenAward:
                AlertController.NewbieHand(btnAward.gameObject.transform.position, false, false, gameObject, new NewbieHandController.NewbieDelegate(showAward));
                break;
            case SystemStruct.NewbieState.CloseAward:
                break;
            case SystemStruct.NewbieState.OpenGenaku:
                AlertController.NewbieHand(btnGenaku.gameObject.transform.position, false, false, gameObject, new NewbieHandController.NewbieDelegate(showGenaku));
                break;
            case SystemStruct.NewbieState.OpenLottery:
                AlertController.NewbieHand(btnNiudan.gameObject.transform.position, false, false, gameObject, new NewbieHandController.NewbieDelegate(showniudan));
                break;
            case SystemStruct.NewbieState.ForcedExitGenaku:
                AlertController.NewbieHand(btnReturn.gameObject.transform.position, false, false, gameObject, new NewbieHandController.NewbieDelegate(MainReturn));
                break;
            case SystemStruct.NewbieState.ForcedExitAward:
                AlertController.NewbieHand(btnReturn.gameObject.transform.position, false, false, gameObject, new NewbieHandController.NewbieDelegate(MainReturn));
                break;
            case SystemStruct.NewbieState.BuyEnery:
                AlertController.NewbieHand(btnAddStamina.gameObject.transform.position, false, false, gameObject, new NewbieHandController.NewbieDelegate(AddStamina));
                break;
        }
    }
    #endregion

    void NewPlayerCallback()
    {
        if (NewbieController.Instance != null)
        {
            NewbieController.Instance.Callback();
        }
    }

    #region host Methord
    IEnumerator getServerNewbieGift()
    {
        // aid 6 with condition 0 claims the newbie gift. A null parse result turns the button back
        // on and stops.
        string postString = "userid=" + PlayerConfig.UserID + "&aid=6&condition=0";
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/bonus", postString);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], value => requestString = value, httpString[1]));
        Debua.WANGHUAN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "getServerNewbieGift");
        if (json == null)
        {
            btnXSLB.gameObject.collider.enabled = true;
            yield break;
        }
        // Basic data is reloaded, and the pet and item lists are reloaded, or cleared when the
        // response has no such array.
        LoadData.LoadBasic(json.GetArray("basic"));
        if (json.ContainsKey("pet") && json.GetArray("pet") != null)
        {
            LoadData.ReLoadPetList(json.GetArray("pet"), true);
        }
        else
        {
            UIClass.petList.Clear();
        }
        if (json.ContainsKey("item") && json.GetArray("item") != null)
        {
            LoadData.ReLoadItemList(json.GetArray("item"), true);
        }
        else
        {
            UIClass.itemList.Clear();
        }

        // Each get_bonus entry is an [itemId, count] pair, collected in order for the gift panel.
        List<string[]> getBouns = new List<string[]>();
        if (json.ContainsKey("get_bonus") && json.GetArray("get_bonus") != null)
        {
            foreach (JSONValue temp in json.GetArray("get_bonus"))
            {
                JSONArray tempJSONArray = JSONArray.Parse(temp.ToString());
                string[] itembouns = new string[2];
                Debug.Log("itemid =" + tempJSONArray[0].Str);
                Debug.Log("Count=" + tempJSONArray[1].Str);
                itembouns[0] = tempJSONArray[0].Str;
                itembouns[1] = tempJSONArray[1].Str;
                getBouns.Add(itembouns);
            }
        }
        GameObject UIParent = GameObject.FindWithTag("UIParent");
        GameObject OnlineGiftPlane = NGUITools.AddChild(UIParent, NetworkResources.GetInstance().UIBundle.Load("GiftPlane") as GameObject);
        hidePet();
        OnlineGiftPlane.transform.localPosition = new Vector3(0f, 0f, -1500f);
        OnlineGiftPlane.GetComponent<GiftAlert>().Bind(getBouns);
        // Clearing NewbieGift lets CheckRedIcon hide the gift button and pack the left column
        // again without it.
        PlayerConfig.UserBasic.NewbieGift = false;
        CheckRedIcon();
    }

    IEnumerator GetTili()
    {
        // aid 21 claims free stamina, with the current Online value as condition. The button's
        // collider is turned back on on every exit path.
        string postString = "userid=" + PlayerConfig.UserID + "&aid=21&condition=" + PlayerConfig.UserBasic.Online;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/bonus", postString);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], value => requestString = value, httpString[1]));
        Debua.WANGHUAN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "GetTili");
        if (json == null)
        {
            btnGetTili.gameObject.collider.enabled = true;
            yield break;
        }
        LoadData.LoadBasic(json.GetArray("basic"));
        if (json.ContainsKey("energy_get") )
        {
            // An energy_get of 12 or 18 clears the matching hour flag, so RefreshTime stops
            // showing the red dot for that window.
            int energy_get=int.Parse(json["energy_get"].Str);
            Debug.LogError(energy_get);
            
           
            switch (energy_get)
            {
                case 12: UIClass.ActivityEnergy12 = false; break;
                case 18: UIClass.ActivityEnergy18 = false; break;
                default: break;
            }
            
        }
        if (json.ContainsKey("get_items") && json.GetArray("get_items") != null)
        {
            JSONArray jsonarr = json.GetArray("get_items");

            // Every get_items pair is written into this one item, so the panel's icon shows the
            // last pair in the array.
            PlayerStruct.Item item = new PlayerStruct.Item();
            foreach (JSONValue temp in jsonarr)
            {
                JSONArray tempJSONArray = JSONArray.Parse(temp.ToString());
                item.ItemID = tempJSONArray[0].Str;
                item.Amount = tempJSONArray[1].Str;
            }
            GameObject UIGetTiliPanle = UIClass.GenerateCurrentObj("TiLIGetPanel", gameObject.transform);
            UIGetTiliPanle.transform.localPosition = new Vector3(0f, 0f, -1500f);
            UIGetTiliPanle.GetComponent<GetTiLIPal>().item.GetComponent<TipItem>().BindIcon(item.ItemID, int.Parse(item.Amount));
        }
        btnGetTili.gameObject.collider.enabled = true;
    }

    IEnumerator BuyBagServer()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientBagApi + "/buy", postString);
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], value => requsetText = value, HttpParame[1]));
        JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText, this, "BuyBagServer");
        UIClass.Nornetro("Enlarge >>>>>> " + requsetText);
        if (getBackJson == null)
        {
            yield break;
        }
        // An error code of 0 means the purchase succeeded: basic data is reloaded and a fixed
        // success alert is shown. Any other code shows the server's msg text.
        if (getBackJson["error"].Number == 0)
        {
            LoadData.LoadBasic(getBackJson["basic"].Array);
            AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][8]);
        }
        else
        {
            AlertController.ErrorBtn(getBackJson["msg"].Str);
        }
    }

    public IEnumerator startDownSysNews()
    {
        string request = string.Empty;
        string postString = "act=list";
        string[] httpString = HttpClass.FilterPostString(BasicConfig.SystemApi + "/news", postString);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], value => requestString = value, httpString[1]));
        Debua.WANGHUAN(requestString);
        request = HttpClass.WebReturnDelegateString(requestString, this, "startDownSysNews");
        if (string.IsNullOrEmpty(request))
        {
            yield break;
        }
        // Each news row is a positional array: id, type, title, content, remarks and roll_show.
        // The cache is cleared and rebuilt, then each content string is queued for the ticker.
        JSONArray json = JSONArray.Parse(request);
        SystemConfig.NewsList.Clear();
        foreach (JSONValue temp in json)
        {
            JSONArray tempJSONArray = JSONArray.Parse(temp.ToString());
            SystemStruct.News tempNews = new SystemStruct.News();
            tempNews.news_id = tempJSONArray[0].Str;
            tempNews.news_type = tempJSONArray[1].Str;
            tempNews.title = tempJSONArray[2].Str;
            tempNews.content = tempJSONArray[3].Str;
            tempNews.remarks = tempJSONArray[4].Str;

            tempNews.roll_show = tempJSONArray[5].Str;
            SystemConfig.NewsList.Add(tempNews);
        }
        foreach (SystemStruct.News tempNews in SystemConfig.NewsList)
        {
            Broadcast(tempNews.content);
        }
    }

    IEnumerator GetOnlineItems()
    {
        // aid 13 claims the online bonus. The response's online_time_bonus becomes the new Online
        // value, and TimeCount is reset to now so the countdown starts again.
        string postString = "userid=" + PlayerConfig.UserID + "&aid=13&condition=" + PlayerConfig.UserBasic.Online;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientActivityApi + "/bonus", postString);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], value => requestString = value, httpString[1]));
        Debua.WANGHUAN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "GetOnlineItems");
        if (json == null)
        {
            yield break;
        }
        LoadData.LoadBasic(json.GetArray("basic"));
        PlayerConfig.UserBasic.Online = json["online_time_bonus"].Str;
        UIClass.TimeCount = SystemTools.GetSystemTimestamp();
        // Removes the per-user PlayerPrefs key built from the user id, today's date and "OTA".
        PlayerPrefs.DeleteKey(PlayerConfig.UserID + System.DateTime.Now.ToString("yyyyMMdd") + "OTA");
        if (json.ContainsKey("pet") && json.GetArray("pet") != null)
        {
            LoadData.ReLoadPetList(json.GetArray("pet"), true);
        }
        else
        {
            UIClass.petList.Clear();
        }
        if (json.ContainsKey("item") && json.GetArray("item") != null)
        {
            LoadData.ReLoadItemList(json.GetArray("item"), true);
        }
        else
        {
            UIClass.itemList.Clear();
        }
        List<string[]> getBouns = new List<string[]>();
        if (json.ContainsKey("get_bonus") && json.GetArray("get_bonus") != null)
        {
            foreach (JSONValue temp in json.GetArray("get_bonus"))
            {
                JSONArray tempJSONArray = JSONArray.Parse(temp.ToString());
                string[] itembouns = new string[2];
                Debug.Log("itemid =" + tempJSONArray[0].Str);
                Debug.Log("Count=" + tempJSONArray[1].Str);
                itembouns[0] = tempJSONArray[0].Str;
                itembouns[1] = tempJSONArray[1].Str;
                getBouns.Add(itembouns);
            }
        }
        GameObject UIParent = GameObject.FindWithTag("UIParent");
        GameObject OnlineGiftPlane = NGUITools.AddChild(UIParent, NetworkResources.GetInstance().UIBundle.Load("GiftPlane", typeof(GameObject)) as GameObject);
        OnlineGiftPlane.transform.localPosition = new Vector3(0f, 0f, -1500f);
        OnlineGiftPlane.GetComponent<GiftAlert>().Bind(getBouns);
        // The one-second refresh is started again while another online bonus remains.
        if (int.Parse(PlayerConfig.UserBasic.Online) > 0)
        {
            InvokeRepeating("RefreshTime", 0f, 1f);
        }
        CheckRedIcon();
        Debug.Log("PlayerConfig.UserBasic.Online=" + PlayerConfig.UserBasic.Online);
        // OnlineAwardControlls.Instance must be non-null when the response arrives.
        OnlineAwardControlls.Instance.ReFresh();
    }

    IEnumerator BindActivityInfo()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] HttpParame = HttpClass.FilterPostString(BasicConfig.ClientTaskApi + "/activity", postString);
        string requsetText = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(HttpParame[0], value => requsetText = value, HttpParame[1]));
        Debug.Log(">>>>>>>>> " + requsetText);
        JSONObject json = HttpClass.WebReturnDelegate(requsetText, this, "BindActivityInfo");
        if (json == null)
        {
            yield break;
        }
        if (json.ContainsKey("list") && json.GetArray("list") != null)
        {
            UIClass.activityBind.Clear();
            foreach (JSONValue temp in json.GetArray("list"))
            {
                // Each activity row is a ten-field positional array, mapped in order onto
                // PlayerStruct.Activity.
                JSONArray tempJson = JSONArray.Parse(temp.ToString());
                PlayerStruct.Activity tempAct = new PlayerStruct.Activity();
                tempAct.Id = tempJson[0].Str;
                tempAct.activityId = tempJson[1].Str;
                tempAct.allNums = tempJson[2].Str;
                tempAct.WentId = tempJson[3].Str;
                tempAct.type = tempJson[4].Str;
                tempAct.des = tempJson[5].Str;
                tempAct.danwei = tempJson[6].Str;
                tempAct.nowNums = tempJson[7].Str;
                tempAct.isfinish = tempJson[8].Str;
                tempAct.CanGetaward = tempJson[9].Str;
                UIClass.activityBind.Add(tempAct);
            }
        }
        if (json.ContainsKey("bonus") && json.GetArray("bonus") != null)
        {
            UIClass.AllBounds.Clear();
            foreach (JSONValue temp in json.GetArray("bonus"))
            {
                // Bonus rows are [key, itemId, count] and are grouped by key. For example, rows
                // ["a", "i1", "5"] and ["a", "i2", "3"] give AllBounds["a"] two pairs.
                JSONArray tempJson = JSONArray.Parse(temp.ToString());
                string[] StBon = new string[2];
                StBon[0] = tempJson[1].Str;
                StBon[1] = tempJson[2].Str;
                if (UIClass.AllBounds.ContainsKey(tempJson[0].Str))
                {
                    List<string[]> allbouns = (List<string[]>)UIClass.AllBounds[tempJson[0].Str];
                    allbouns.Add(StBon);
                    UIClass.AllBounds[tempJson[0].Str] = allbouns;
                }
                else
                {
                    List<string[]> allbouns = new List<string[]>();
                    allbouns.Add(StBon);
                    UIClass.AllBounds.Add(tempJson[0].Str, allbouns);
                }

            }
        }
        if (json.ContainsKey("info") && json.GetArray("info") != null)
        {
            JSONArray tempJson = json.GetArray("info");
            // The tip text joins the first two info entries with a colon.
            UIClass.TipDes = tempJson[0].Str + ":" + tempJson[1].Str;
        }
        // exists is read without a ContainsKey check. "1" opens the activity panel, and any other
        // value shows a fixed alert.
        if (json["exists"].Str == "1")
        {
            UIClass.activityObj = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("ActivityShowPanel") as GameObject);
            UIClass.activityObj.transform.localPosition = new Vector3(0f, 0f, -1500f);
        }
        else
        {
            AlertController.ErrorBtn(ChineseConfig.NewActStage[UIClass.LanguangType][4]);
        }
    }

    #endregion

}
