using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Boomlagoon.JSON;
using UnityEngine;

public class LoginController : MonoBehaviour {
	
	public static LoginController instance;
	
	public SystemStruct.ServerList currentsl;
	//登陆View
	public GameObject UILogin;
	//加载进度文字
	public UILabel TipsLabel;
	//注册View
	GameObject UIRegister;
	GameObject UIRegisterPrefab;
	//欢迎界面View
	GameObject UIWelcome;
	GameObject UIWelcomePrefab;
	//选择服务器View
	GameObject UISelectServerList;
	GameObject UISelectServerListPrefab;
	//设置昵称View
	GameObject UISetNickName;
	GameObject UISetNickNamePrefab;
	//选择女生View
	GameObject UISelectGirl;
	GameObject UISelectGirlPrefab;
	//忘记密码的View
	GameObject UIForgotPassword;
	//重设密码的VIew
	GameObject UIResetPassword;
	
	//UILogin脚本
	UILoginScript uiloginScript;
	//UIRegister脚本
	UIRegisterScript uiregisterScript;
	//UIWelcome脚本
	UIWelcomeScript uiwelcomeScript;
	//UISetNickName脚本
	UISetNickNameScript uisetnicknameScript;
	//UISelectGirl脚本
	UISelectGirlScript uiselectgirlScript;
	//UISelectServerListScript脚本
	UIChangeSelectServerScript uichangeselectserverScript;
	//UISelectGirlnfoUI脚本
	UISelectGirlnfoScript uiselectgirlnfoScript;
	//UIForgotPassword脚本
	UIForgotPassword uiforgotpassword;
	//UIRessetPasswordScript脚本
	UIResetPanelScript uiresetPanelscript;
	
	int LoginSetp = -1;
	/// <summary>
	/// 用户选中的首发的人物编号
	/// </summary>
	public int selectGirlNo = 0;
	//性别
	int sex;
	//小标
	int XiaoBiao = 0;
	//登陆下载是否完成
	public bool downOver = false;
	
	//第三方SDK登录是标记
	public bool CheckForSdkRelogin = false;
	
	//错误信息弹窗
	GameObject allAlert;
	//加载进度条
	public UISprite startLoading;
	//进度条尾巴
	public GameObject loadingEffect;
	//登陆流程
	private bool LogindownOver;
	
	void Awake()
	{
		Application.targetFrameRate = 300;
		Debug.Log(Application.platform);
	}
	void Start()
	{
		instance = this;
		
		CheckForSdkRelogin = false;
		
		//播放背景音乐
		if (MusicController.Instance == null) {
			GameObject ct = NGUITools.AddChild(null, Resources.Load("Prefabs/Music") as GameObject);
			ct.name = "Music";
		}
		//初始化UI脚本
		uiloginScript = UILogin.GetComponent<UILoginScript>();
		//绑定按钮事件
		uiloginScript.btnLogin.GetComponent<UIEventListener>().onClick = UserLogin;
		uiloginScript.btnRegister.GetComponent<UIEventListener>().onClick = ShowUIRegister;
		
		uiloginScript.forgotPassword.onClick = ForgotPassWord;
		
		uiloginScript.btnRushLogin.onClick = RushLogin;
		//设置记住密码按钮状态为记住状态
		uiloginScript.isSaveLoginInfo.value=true;
		
		///判断是否需要自动登录
		chooseLoginType();
		//播放登陆音乐
		MusicController.Instance.PlayLogin();
	}
	//显示登录界面
	void ShowNormalLogin(GameObject go)
	{
		NGUITools.SetActive(UILogin,true);		
	}
	public void chooseLoginType()
	{
		bool sdkLogin = false;
		Debug.Log(UIClass.ErrorCode);
		Debug.Log(InitSystemData.startStep);
		if(InitSystemData.startStep == 0 || UIClass.ErrorCode > 1)
		{
			//打开第3方SDK登陆
			if(BasicConfig.Platform != "test" && Application.platform !=RuntimePlatform.WindowsEditor)
			{
				sdkLogin  = true;
				//如果有报错，再次打开SDK
				if(UIClass.ErrorCode >1)
				{
					#if !UNITY_EDITOR
					AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
					jo.Call("sdkLogin");
					#endif
				}
				//打开登陆SDK之后，添加一个防止重复打开的特效
				GameObject ignoreEffect = NGUITools.AddChild(transform.parent.gameObject, Resources.Load("Prefabs/MaskForOpenSdkLogin", typeof(GameObject)) as GameObject);
				ignoreEffect.name = "MaskForOpenSdkLogin";
				UIEventListener.Get(ignoreEffect).onClick = ReOpenSdkLogin;
			}
		}
		if(!sdkLogin)
		{
			if (NewbieController.Instance == null) {
				//判断是否记住密码
				if (PlayerPrefs.GetInt ("RememberLoginState", 0) == 1) {
					//读取本地存储好的用户名和密码
					uiloginScript.txtUserName.value = PlayerPrefs.GetString ("UserName");
					uiloginScript.txtPassword.value = PlayerPrefs.GetString ("UserPassWord");
					//设置记住密码按钮状态为记住状态
					uiloginScript.isSaveLoginInfo.value=true;
					//隐藏login界面，进行自动登录
					NGUITools.SetActive (UILogin, false);
					StartCoroutine ("OnLogin");
				} else {
					//显示登录界面，并填写账户密码
					uiloginScript.txtUserName.value = PlayerPrefs.GetString ("UserName");
					uiloginScript.txtPassword.value = PlayerPrefs.GetString ("UserPassWord");
					if (!UILogin.activeSelf) {
						NGUITools.SetActive (UILogin, true);
					}
				}
			} else {
				NewbieController.Instance.Callback ();
			}
		}
	}
	//再次打开登陆SDK
	void ReOpenSdkLogin(GameObject go)
	{
		#if !UNITY_EDITOR
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		jo.Call("sdkLogin");
		#endif
	}
	//显示加载进度条动画
	public void SetLoadingAnimation()
	{
		startLoading.fillAmount = (float)InitSystemData.CurrentLineCount / (float)InitSystemData.TotalLineCount;
		if(InitSystemData.CurrentLineCount>0&&InitSystemData.TotalLineCount>0)
		{
			TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][1],((float)InitSystemData.CurrentLineCount/(float)InitSystemData.TotalLineCount*100).ToString("F2")+"%");
		}
		loadingEffect.transform.localPosition = new Vector3(610*startLoading.fillAmount-305,0,0);
	}
	void Update () {
		//测试的时候进度条下载变化
		if (GetComponent<InitSystemData>() != null) {
			if (InitSystemData.startStep > 0) {
				startLoading.fillAmount = (float)InitSystemData.CurrentLineCount / (float)InitSystemData.TotalLineCount;
				
				//设置加载进度条的文字
				if(InitSystemData.CurrentLineCount>0&&InitSystemData.TotalLineCount>0)
				{
					TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][1],((float)InitSystemData.CurrentLineCount/(float)InitSystemData.TotalLineCount*100).ToString("F2")+"%");
				}
				loadingEffect.transform.localPosition = new Vector3(610*startLoading.fillAmount-305,0,0);
			}
			else if (loadingEffect != null) {
				if(InitSystemData.startDownStep == 1)
				{
					startLoading.fillAmount = NetworkResources.GetInstance().musicBundProgress;
					loadingEffect.transform.localPosition = new Vector3(610*startLoading.fillAmount-305,0,0);
					TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][0],"1",(startLoading.fillAmount*100).ToString("F2")+"%");
				}
				else if(InitSystemData.startDownStep == 2)
				{
					startLoading.fillAmount = NetworkResources.GetInstance().modelBundProgress;
					loadingEffect.transform.localPosition = new Vector3(610*startLoading.fillAmount-305,0,0);
					TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][0],"2",(startLoading.fillAmount*100).ToString("F2")+"%");
				}
				else if(InitSystemData.startDownStep == 3)
				{
					startLoading.fillAmount = NetworkResources.GetInstance().sceneBundProgress;
					loadingEffect.transform.localPosition = new Vector3(610*startLoading.fillAmount-305,0,0);
					TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][0],"3",(startLoading.fillAmount*100).ToString("F2")+"%");
				}
				else if(InitSystemData.startDownStep == 4)
				{
					startLoading.fillAmount = NetworkResources.GetInstance().uiBundProgress;
					loadingEffect.transform.localPosition = new Vector3(610*startLoading.fillAmount-305,0,0);
					TipsLabel.text = string.Format(ChineseConfig.LoadingStr[UIClass.LanguangType][2],(startLoading.fillAmount*100).ToString("F2")+"%");
				}
			}
		}

		//第3步：从服务器端下载所有新的协议文件，解析完成后打开sdklogin
		if (GetComponent<InitSystemData>() != null && downOver == false && InitSystemData.startStep < 0) {
			
			downOver = true;
			StartCoroutine("SelectServer");
		}
	}

	private void UserLogin(GameObject go){
		MusicCtrl.PlayEffect("button");
		Debug.Log("UserLogin ");
		if (string.IsNullOrEmpty(uiloginScript.txtUserName.value)) {
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][1]);
		}else if (string.IsNullOrEmpty(uiloginScript.txtPassword.value)) {
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][2]);
		}else{
			//登陆按钮不能重复点击
			go.collider.enabled = false;
			StartCoroutine("OnLogin");
		}
		//1.5处关闭登陆按钮碰撞盒功能
		Invoke("OpenLoginCollider",1.5f);
	}
	
	void OpenLoginCollider()
	{
		uiloginScript.btnLogin.collider.enabled = true;
	}
	public IEnumerator OnLogin(){
		if (string.IsNullOrEmpty(uiloginScript.txtUserName.value)) {
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][1]);
			NGUITools.SetActive(UILogin,true);
			yield break;
		}
		if (string.IsNullOrEmpty(uiloginScript.txtPassword.value)) {
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][2]);
			NGUITools.SetActive(UILogin,true);
			yield break;
		}
		string postString = "uname=" + Uri.EscapeDataString(uiloginScript.txtUserName.value) + "&pwd=" + Uri.EscapeDataString(uiloginScript.txtPassword.value)+ "&pt=" + BasicConfig.Platform;
		string
			[]
				httpString = HttpClass.FilterPostString (BasicConfig.LoginDomain + "/user/login", postString, false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString[0],
			(string value) => { requsetText = value;}, httpString[1]
		));
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"OnLogin");
		if(getBackJson == null){
			NGUITools.SetActive(UILogin,true);
			yield break;
		}
		if(int.Parse(getBackJson["error"].Str) == 0){//登陆成功
			Debua.WANGHUAN("---------------------");
			PlayerPrefs.SetString("UserID",getBackJson["userid"].Str);
			if(getBackJson["last_sid"].Str != "0")
			{
				PlayerConfig.ServerID = getBackJson["last_sid"].Str;
			}
			PlayerConfig.UserID = getBackJson["userid"].Str;
			
			PlayerPrefs.SetString("UserName",uiloginScript.txtUserName.value);
			PlayerPrefs.SetString("UserPassWord",uiloginScript.isSaveLoginInfo.value ? uiloginScript.txtPassword.value : string.Empty);
			PlayerConfig.UserName = uiloginScript.txtUserName.value;
			PlayerConfig.PassWord = uiloginScript.txtPassword.value;
			if (uiloginScript.isSaveLoginInfo.value == true) {
				PlayerPrefs.SetInt ("RememberLoginState", 1);
			}else{
				PlayerPrefs.SetInt("RememberLoginState", 0);
			}
			PlayerConfig.ClientKey = getBackJson["key"].Str;
			LoadData.LoadServerList(getBackJson["server_list"].Array);
			if(string.IsNullOrEmpty(getBackJson["fbid"].Str))
			{
				UIClass.LoginType = "normal";
			}
			else
			{
				UIClass.LoginType = "facebook";
			}
			ShowWelCome();
		}
	}
	/// <summary>
	/// 显示注册UI
	/// </summary>
	/// <param name="go">Go.</param>
	public void ShowUIRegister(GameObject go){
		MusicCtrl.PlayEffect("button");
		NGUITools.SetActive(UILogin,false);
		UIRegisterPrefab = Resources.Load("Prefabs/UIPrefab/Login/UIRegister") as GameObject;
		UIRegister = NGUITools.AddChild(gameObject,UIRegisterPrefab);
		uiregisterScript = UIRegister.GetComponent<UIRegisterScript>();
		uiregisterScript.btnCancel.GetComponent<UIEventListener>().onClick = HideUIRegister;
		uiregisterScript.btnRegister.GetComponent<UIEventListener>().onClick = Register;		
	}
	/// <summary>
	/// 显示忘记密码UI
	/// </summary>
	void ForgotPassWord(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		Debug.Log("ForgotPassWord ");
		NGUITools.SetActive(UILogin,false);
		UIForgotPassword = UIClass.GenerateCurrentObj(Resources.Load("Prefabs/UIPrefab/Login/UIForgotPassword"),transform);
		uiforgotpassword = UIForgotPassword.GetComponent<UIForgotPassword>();
		uiforgotpassword.btnCancel.onClick = CancelUIForgotPassword;
		uiforgotpassword.btnOK.onClick = ShowResetPWDPanel;
	}
	
	void CancelUIForgotPassword(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		NGUITools.Destroy(UIForgotPassword);
		NGUITools.SetActive(UILogin,true);
	}
	
	void ShowResetPWDPanel(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		NGUITools.SetActive(UIForgotPassword,false);
		UIResetPassword = UIClass.GenerateCurrentObj(Resources.Load("Prefabs/UIPrefab/Login/UIResetPassWord"),transform);
		uiresetPanelscript = UIResetPassword.GetComponent<UIResetPanelScript>();
		uiresetPanelscript.btnCancel.onClick = CancelResetPWD;
		uiresetPanelscript.btnResetPWD.onClick = ResetPasswordReLogin;
	}
	
	void ResetPasswordReLogin(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		NGUITools.Destroy(UIResetPassword);
		NGUITools.Destroy(UIForgotPassword);
		NGUITools.SetActive(UILogin,true);	
	}
	
	void CancelResetPWD(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		NGUITools.Destroy(UIResetPassword);
		NGUITools.SetActive(UIForgotPassword,true);
	}
	/// <summary>
	/// 隐藏注册UI
	/// </summary>
	/// <param name="go">Go.</param>
	private void HideUIRegister(GameObject go){
		MusicCtrl.PlayEffect("button");
		NGUITools.Destroy(UIRegister);
		NGUITools.SetActive(UILogin,true);
	}
	/// <summary>
	/// 用户注册.
	/// </summary>
	/// <param name="go">Go.</param>
	private void Register(GameObject go){
		MusicCtrl.PlayEffect("button");
		Regex regex = new Regex(@"(?i)^[0-9A-Za-z]+$");
		if(string.IsNullOrEmpty(uiregisterScript.txtUserName.value)){
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][1],null);
		}else if(string.IsNullOrEmpty(uiregisterScript.txtUserPassWord.value)){
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][2],null);
		}else if(uiregisterScript.txtUserName.value.Length < 4){
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][5],null);
		}else if(uiregisterScript.txtUserPassWord.value.Length < 6 || uiregisterScript.txtUserPassWord.value.Length > 12){
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][6],null);
		}else if(!regex.IsMatch(uiregisterScript.txtUserName.value)){
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][5],null);
		}else if(uiregisterScript.txtUserPassWord.value == uiregisterScript.txtUserMobile.value){
			StartCoroutine("OnRegister");
		}
		else
		{
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][12]);
		}
	}

	public IEnumerator OnRegister(){
		string postString = "uname="+Uri.EscapeDataString(uiregisterScript.txtUserName.value)+"&pwd="+Uri.EscapeDataString(uiregisterScript.txtUserPassWord.value)+"&mobile="+Uri.EscapeDataString(uiregisterScript.txtUserMobile.value) + "&pt=" + BasicConfig.Platform;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.LoginDomain + "/user/register",postString,false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString[0],
			(string value) => { requsetText = value;}, httpString[1]
		)    );
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"OnRegister");
		if(getBackJson == null){
			yield break;
		}
		if(int.Parse(getBackJson["error"].Str) == 0){//注册成功
			PlayerConfig.UserBasic.newbie_state = 0;
			PlayerPrefs.SetString("UserID",getBackJson["userid"].Str);
			PlayerConfig.UserID = getBackJson["userid"].Str;
			PlayerPrefs.SetString("UserName",uiregisterScript.txtUserName.value);
			PlayerPrefs.SetString("UserPassWord",uiloginScript.isSaveLoginInfo.value ? uiregisterScript.txtUserPassWord.value : string.Empty);
			PlayerConfig.UserName = uiregisterScript.txtUserName.value;
			PlayerConfig.PassWord = uiregisterScript.txtUserPassWord.value;
			PlayerConfig.ClientKey = getBackJson["key"].Str;
			NGUITools.Destroy(UIRegister);
			LoadData.LoadServerList(getBackJson["server_list"].Array);
			ShowWelCome();
		}
	}
	
	/// <summary>
	/// 显示欢迎界面
	/// </summary>
	public void ShowWelCome(){
		//关闭第三方提示
		NGUITools.Destroy(GameObject.Find("MaskForOpenSdkLogin"));
		
		NGUITools.SetActive(UILogin,false);
		UIWelcomePrefab = Resources.Load("Prefabs/UIPrefab/Login/UIWelcome") as GameObject;
		UIWelcome = NGUITools.AddChild(gameObject,UIWelcomePrefab);
		uiwelcomeScript = UIWelcome.GetComponent<UIWelcomeScript>();
		uiwelcomeScript.lblusername.text = PlayerConfig.UserName;
		uiwelcomeScript.btnGameStart.GetComponent<UIEventListener>().onClick = GameStrart;
		uiwelcomeScript.btnChangeUser.GetComponent<UIEventListener>().onClick = ChangeUserLogin;
		uiwelcomeScript.btnChangeServer.GetComponent<UIEventListener>().onClick = ShowServerList;
		if(!string.IsNullOrEmpty(PlayerConfig.ServerID)){
			foreach (SystemStruct.ServerList sl in SystemConfig.ServerList) {
				if(PlayerConfig.ServerID == sl.Sid )
				{
					uiwelcomeScript.serverNo.text = sl.Index;
					uiwelcomeScript.serverName.text = sl.Name;								
					currentsl = sl;
					break;
				}
			}
		}
		//如果没有默认服的记录则选最后一个服务器
		if(string.IsNullOrEmpty(currentsl.Sid))
		{
			int i = SystemConfig.ServerList.Count;
			SystemStruct.ServerList sl = SystemConfig.ServerList[i-1];
			uiwelcomeScript.serverNo.text = sl.Index;
			uiwelcomeScript.serverName.text = sl.Name;
			currentsl = sl;
		}
		BasicConfig.InitAPIServer(currentsl);
	}
	
	private void GameStrart(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		if(currentsl.State == "1")
		{
			AlertController.ErrorBtn(ChineseConfig.ServerState[UIClass.LanguangType][6]);
			return;
		}
		else if(currentsl.State == "4")
		{
			AlertController.ErrorBtn(ChineseConfig.ServerState[UIClass.LanguangType][7]);
			return;
		}
		else if(currentsl.State == "5")
		{
			AlertController.ErrorBtn(ChineseConfig.ServerState[UIClass.LanguangType][8]);
			return;
		}
		NGUITools.Destroy(UIWelcome);
		if(InitSystemData.startStep == 0)
		{
			Debua.WANGHUAN("first blod");
			//1.首先启动协议和好友资源的热更新
			gameObject.AddComponent<InitSystemData>();
			//显示进度条
			NGUITools.SetActive(startLoading.gameObject,true);
		}
		else
		{
			Debug.Log("OKOKOKO");
			StartCoroutine("SelectServer");
		}
	}
	IEnumerator GetSignedInfo()
	{
		Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>");
		string postString = "userid="+PlayerConfig.UserID;
		string
			[]
				HttpParame = HttpClass.FilterPostString (BasicConfig.ClientActivityApi + "/signinfo", postString, false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			HttpParame[0],
			(string value) => { requsetText = value;}, HttpParame[1]
		)    );
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"GetSignedInfo");
		Debug.Log("requsetText >>>>>>>>> "+ requsetText);
		if(getBackJson == null){
			yield break;
		}
		if(getBackJson["signed"].Str == "0"){
			PlayerConfig.SevenMonthQiandao = true;
		}
		else{
			PlayerConfig.SevenMonthQiandao = false;
		}
		
		if(getBackJson["count_signed"].Str == "0"){
			PlayerConfig.EvertMonthqiandao = true;
		}
		else{
			PlayerConfig.EvertMonthqiandao = false;
		}
		PlayerConfig.MonthToday = getBackJson["count_signed"].Str;
		PlayerConfig.MonthDays = int.Parse(getBackJson["count_condition"].Str);
		PlayerConfig.SevenToday = getBackJson["signed"].Str;
		PlayerConfig.SevenDays = int.Parse(getBackJson["condition"].Str);
		if(getBackJson.ContainsKey("count_bonus")&&getBackJson.GetArray("count_bonus")!=null)
		{
			PlayerConfig.EveryMongthQiandaoAward.Clear();
			XiaoBiao = 0;
			AddHastble(getBackJson["count_bonus"].Array);
		}
		if(getBackJson.ContainsKey("sign_bonus")&&getBackJson.GetArray("sign_bonus")!=null)
		{
			int Index =0;
			PlayerConfig.SevenDaysQiandaoAward.Clear();
			foreach (JSONValue val in getBackJson["sign_bonus"].Array) {
				string[] items = new string[3];
				JSONArray js = JSONArray.Parse (val.ToString ());
				items[0] = js[0].Str;
				items[1] = js[1].Str;
				items[2] = js[2].Str;
				PlayerConfig.SevenDaysQiandaoAward.Add(items);
				Index++;
			}
		}
		UIClass.SevenDaysQianDaoTime = System.DateTime.Now.Year.ToString()+System.DateTime.Now.Month.ToString()+System.DateTime.Now.Day.ToString();
		UIClass.EveryMontQianDaoTime = System.DateTime.Now.Year.ToString()+System.DateTime.Now.Month.ToString()+System.DateTime.Now.Day.ToString();
		UIClass.IsCanResfresh = true;
		UIClass.FirstJoinPVE = DateTime.MinValue;
		if(UIClass.CurrentStageID == UIClass.NewbieStageList[2])
		{
			StartCoroutine("EntryStage");
		}
		else
		{
			StartCoroutine("DownPlayerMailList");
		}
	}
	
	void AddHastble(JSONArray jsonarr)
	{
		XiaoBiao++;
		List<string[]> skujson = new List<string[]>() ;		
		foreach (JSONValue val2 in jsonarr) {
			JSONArray js2 = JSONArray.Parse (val2.ToString ());
			if(js2[0].Str == XiaoBiao.ToString()){
				string[] items = new string[2];
				items[0] = js2[1].Str;
				items[1] = js2[2].Str;
				skujson.Add(items);
			}
		}
		if(skujson.Count!=0){
			PlayerConfig.EveryMongthQiandaoAward.Add(XiaoBiao.ToString(),skujson);
			AddHastble(jsonarr);
		}
	}
	//连接服务器
	public IEnumerator SelectServer()
	{
		string postString = "userid="+PlayerConfig.UserID+"&sid="+PlayerConfig.ServerID+"&key="+PlayerConfig.ClientKey;
		if(UIClass.LoginType.Equals("facebook"))
		{
			postString = postString + "&fbid=" + PlayerConfig.UserName + "&fbname=" + PlayerConfig.UserName;
		}
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/serversel",postString,false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString[0],
			(string value) => { requsetText = value;}, httpString[1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"SelectServer");
		if(getBackJson == null){
			yield break;
		}
		LoadData.LoadBasic(getBackJson["basic"].Array);
		UIClass.CurrentMoney = int.Parse(PlayerConfig.UserBasic.user_coins);
		PlayerConfig.UserBasic.buy_energy_times = int.Parse(getBackJson["buy_energy_times"].Str);
		PlayerConfig.UserBasic.buy_coin_times = int.Parse(getBackJson["buy_coin_times"].Str);
		PlayerConfig.UserBasic.newbie_state = int.Parse(getBackJson["newbie"].Str);
		
		UIClass.NowAwardAmount = PlayerConfig.UserBasic.NewBonus;
		PlayerConfig.UserBasic.NewbieGift = int.Parse(getBackJson["newer_bonus"].Str)==0?true:false;
		
		if(getBackJson.ContainsKey("raids")){
			PlayerConfig.StageRaidsTable.Clear();
			foreach (JSONValue val in getBackJson.GetArray("raids")) {
				JSONArray js = JSONArray.Parse (val.ToString ());
				PlayerConfig.StageRaidsTable.Add(js[0].Str,js[1].Str);
			}
		}
		if(getBackJson.ContainsKey("first_charge_bonus")){
			PlayerConfig.UserBasic.FirstBlood = new List<string[]>() ;
			PlayerConfig.UserBasic.FirstBlood.Clear();
			foreach (JSONValue val in getBackJson.GetArray("first_charge_bonus")) {
				JSONArray js = JSONArray.Parse (val.ToString ());
				string[] items = new string[2];
				items[0] = js[0].Str;
				items[1] = js[1].Str;
				PlayerConfig.UserBasic.FirstBlood.Add(items);
			}
		}
		PlayerConfig.UserBasic.TotleRMB = getBackJson["charge_money"].Str;
		
		if(getBackJson.ContainsKey("online_time_bonus")){
			PlayerConfig.UserBasic.Online = getBackJson["online_time_bonus"].Str;
			UIClass.TimeCount = SystemTools.GetSystemTimestamp() - PlayerPrefs.GetInt(PlayerConfig.UserID + DateTime.Now.ToString("yyyyMMdd") +"OTA", 0);
		}
		else{
			PlayerConfig.UserBasic.Online = "0";
		}
		if(PlayerConfig.UserBasic.newbie_state < 15)
		{
			GameObject taggo = GameObject.FindGameObjectWithTag("UIGlobleController");
			taggo.AddComponent<NewbieController>();
		}
		if(PlayerConfig.UserBasic.newbie_state > 0)
		{
			StartCoroutine("DownPlayerPetList");
		}
		NGUITools.Destroy(UIWelcome);
		
		UIClass.ActivityEnergy12 = true;
		UIClass.ActivityEnergy18 = true;
		if(getBackJson.ContainsKey("energy_get")){
			JSONArray jn = getBackJson.GetArray("energy_get");
			if(jn.Length == 1)
			{
				if(jn[0].Str == "12")
				{
					UIClass.ActivityEnergy12 = false;
				}
				else
				{
					UIClass.ActivityEnergy18 = false;
				}
			}
			else
			{
				UIClass.ActivityEnergy12 = false;
				UIClass.ActivityEnergy18 = false;
			}
		}
	}

	//提交昵称
	public IEnumerator CheckNickName()
	{
		string postString = "userid="+PlayerConfig.UserID+"&nname="+uisetnicknameScript.inputNickName.value+"&gender="+sex.ToString();
			string[]
				httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+ "/nickname",postString,false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString[0],
			(string value) => { requsetText = value;}, httpString[1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"CheckNickName");
		if(getBackJson == null){
			yield break;
		}
		PlayerConfig.UserBasic.nickname = uisetnicknameScript.inputNickName.value;
		PlayerConfig.UserBasic.sex = sex.ToString();
		
		if(BasicConfig.Platform == "oppo")
		{
			if(Application.platform !=RuntimePlatform.WindowsEditor)
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"); 
				jo.Call("sdkUserGameInfo",PlayerConfig.ServerID,PlayerConfig.UserBasic.nickname,"1");
			}
		}
		
		NGUITools.Destroy(UISetNickName);
		TestFinish(null);
	}
	private void ShowUISelctGirl()
	{
		//从设置昵称界面转到选择女生界面，销毁UISetNickName
		NGUITools.Destroy(UISetNickName);
		UISelectGirlPrefab = NetworkResources.GetInstance().UIBundle.Load("UISelectGirl") as GameObject;
		UISelectGirl = NGUITools.AddChild(gameObject, UISelectGirlPrefab);
		uiselectgirlScript = UISelectGirl.GetComponent<UISelectGirlScript>();
		
		uiselectgirlScript.btnSelect.onClick = SelectGirlToMain;
	}
	/// <summary>
	/// 选中Girl
	/// </summary>
	/// <param name="go">Go.</param>
	private void SelectGirlToMain(GameObject go){
		MusicCtrl.PlayEffect("button");
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine("ChooseCaptain");
	}
	public IEnumerator ChooseCaptain()
	{
		string postString = "userid="+PlayerConfig.UserID+"&select="+selectGirlNo.ToString();
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/choose",postString,false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString[0],
			(string value) => { requsetText = value;}, httpString[1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"ChooseCaptain");
		if(getBackJson == null){
			yield break;
		}
		LoadData.LoadPetList(getBackJson["pet"].Array);
		LoadData.LoadTeamList(getBackJson["team"].Array);
		TestFinish(null);
		UIClass.CurrentStageID = UIClass.NewbieStageList[2];
		//引导第3关
		StartCoroutine("GetSignedInfo");
	}
	public IEnumerator EntryStage()
	{
		if(((SystemStruct.World)SystemConfig.WorldTable[UIClass.CurrentMapID.ToString()]).map_type == "5")
		{
			UIClass.GameMethod = SystemStruct.GameMethod.Boss;
		}
		else
		{
			UIClass.GameMethod = SystemStruct.GameMethod.Stage;
		}
		string postString = "userid="+PlayerConfig.UserID+"&stageid="+UIClass.CurrentStageID.ToString();
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi+"/entry",postString,false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString[0],
			(string value) => { requsetText = value;}, httpString[1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"EntryStage");
		if(getBackJson == null){
			yield break;
		}
		LoadData.LoadStageEntry(getBackJson);
		if(UIClass.CurrentStageID != UIClass.NewbieStageList[2])
		{
			LoadData.InitFightTeamPropertyList(1001);
		}
		else
		{
			Debug.LogError("init fight");
			LoadData.InitFightTeamPropertyList(1);
		}
		
		UIClass.CurrentUserLV = int.Parse(PlayerConfig.UserBasic.user_level);
		Destroy(UISelectGirl);
		GameObject loadingclose = NGUITools.AddChild(gameObject,NetworkResources.GetInstance().UIBundle.Load("UILoadingClose") as GameObject);
		loadingclose.GetComponent<UILoading>().ScenesID = 2;
	}
	
	public void ReLoginByServerError()
	{
		NGUITools.SetActive(UILogin,true);
		NGUITools.SetActive(loadingEffect.gameObject,false);
		NGUITools.SetActive(startLoading.gameObject,false);
		startLoading.fillAmount = 0f;
		loadingEffect.transform.localPosition = Vector3.zero;
	}

	private void ChangeUserLogin(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		NGUITools.Destroy(UIWelcome);
		//登录界面输入账号密码重新登录
		NGUITools.SetActive(UILogin,true);
		
		instance.CheckForSdkRelogin = false;
	}
	/// <summary>
	/// 显示选择服务器列表
	/// </summary>
	/// <param name="go">Go.</param>
	private void ShowServerList(GameObject go){
		MusicCtrl.PlayEffect("button");
		NGUITools.SetActive(UIWelcome,false);
		UISelectServerListPrefab  = Resources.Load("Prefabs/UIPrefab/Login/UIChangeSelectServer") as GameObject;
		UISelectServerList = NGUITools.AddChild(gameObject,UISelectServerListPrefab);
		uichangeselectserverScript=UISelectServerList.GetComponent<UIChangeSelectServerScript>();
		uichangeselectserverScript.BindServerList();
		uichangeselectserverScript.lastSelectedServer.GetComponent<UIEventListener>().onClick = UserSelectLastServer;
		if(string.IsNullOrEmpty(PlayerConfig.ServerID)){
			NGUITools.SetActive(uichangeselectserverScript.lastSelectedServer,false);
		}else{
			uichangeselectserverScript.lastSelectedServer.GetComponent<ServerListItem>().sl = currentsl;
			uichangeselectserverScript.lastSelectedServer.GetComponent<ServerListItem>().SetUIVal();
		}
	}

	public void UserSelectServer(GameObject go){
		MusicCtrl.PlayEffect("button");
		currentsl = go.GetComponent<ServerListItem>().sl;
		NGUITools.Destroy(UISelectServerList);
		NGUITools.SetActive(UIWelcome,true);
		uiwelcomeScript.serverNo.text = currentsl.Index;
		uiwelcomeScript.serverName.text = currentsl.Name;	
		//选择服务器记住登录服
		BasicConfig.InitAPIServer(currentsl);
	}

	private void UserSelectLastServer(GameObject go){
		MusicCtrl.PlayEffect("button");
		NGUITools.Destroy(UISelectServerList);
		NGUITools.SetActive(UIWelcome,true);
	}

	
	private void SelectSex(GameObject go){
		MusicCtrl.PlayEffect("button");
		NGUITools.SetActive(uisetnicknameScript.nicknamePanel,true);
		Debug.Log("select sex");
		if(go.name == "man"){
			sex = 1;
			uisetnicknameScript.btnSelectMan.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1);
			NGUITools.SetActive(uisetnicknameScript.manbg,true);
			uisetnicknameScript.btnSelectWoMan.gameObject.GetComponent<UISprite>().color = new Color(65/255.0f, 65/255.0f, 65/255.0f);
			NGUITools.SetActive(uisetnicknameScript.womanbg,false);
		}else{
			sex = 2;
			uisetnicknameScript.btnSelectMan.gameObject.GetComponent<UISprite>().color = new Color(65/255.0f, 65/255.0f, 65/255.0f);
			NGUITools.SetActive(uisetnicknameScript.manbg,false);
			uisetnicknameScript.btnSelectWoMan.gameObject.GetComponent<UISprite>().color = new Color(1, 1, 1);
			NGUITools.SetActive(uisetnicknameScript.womanbg,true);
		}
	}
	/// <summary>
	/// 保存选择的性别
	/// </summary>
	/// <param name="go">Go.</param>
	private void SaveSelectedSex(GameObject go){
		MusicCtrl.PlayEffect("button");
		go.GetComponent<BoxCollider>().enabled = false;
		StartCoroutine("SubSelected");
	}
	//提交玩家选择的性别
	public IEnumerator SubSelected()
	{
		string postString = "userid="+PlayerConfig.UserID+"&gender="+sex.ToString();
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/gender",postString,false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString[0],
			(string value) => { requsetText = value;}, httpString[1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"SubSelected");
		if(getBackJson == null){
			yield break;
		}
		PlayerConfig.UserBasic.sex = sex.ToString();
		NGUITools.Destroy(UISetNickName);
		TestFinish(null);
	}
	
	/// <summary>
	/// 提交昵称
	/// </summary>
	private void SubmitNickName(GameObject go){
		Debug.Log("-----------------------------");
		if(string.IsNullOrEmpty(uisetnicknameScript.inputNickName.value)
		   ||uisetnicknameScript.inputNickName.value == string.Empty){
			AlertController.ErrorBtn(ChineseConfig.Login[UIClass.LanguangType][9]);
		}else{
			//判断是否屏蔽字
			StartCoroutine("CheckNickName");
		}
	}
	/// <summary>
	/// 显示随机昵称
	/// </summary>
	private void RandomName(GameObject go){
		if(sex == 1){
			if(SystemConfig.MaleNicknameList.Count == 0)
			{
				StartCoroutine("GetRandomName");
			}else{
				ShowRandomName();
			}
		}else if(sex == 2){
			if(SystemConfig.FemaleNicknameList.Count == 0)
			{
				StartCoroutine("GetRandomName");
			}else{
				ShowRandomName();
			}
		}
	}

	private void ShowRandomName(){
		if(sex == 1){
			uisetnicknameScript.inputNickName.value = SystemConfig.MaleNicknameList[0];
			SystemConfig.MaleNicknameList.RemoveAt(0);
		}else if(sex == 2){
			uisetnicknameScript.inputNickName.value = SystemConfig.FemaleNicknameList[0];
			SystemConfig.FemaleNicknameList.RemoveAt(0);
		}
	}
	/// <summary>
	/// 请求服务器获取随机后缀名.
	/// </summary>
	/// <returns>The random name.</returns>
	public IEnumerator GetRandomName(){
		string postString = "userid="+PlayerConfig.UserID+"&act=rand&gender="+sex.ToString();
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/nickname",postString,false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString[0],
			(string value) => { requsetText = value;}, httpString[1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"GetRandomName");
		if(getBackJson == null){
			yield break;
		}
		LoadData.LoadNickname(getBackJson.GetArray("list"),sex);
		ShowRandomName();
	}
	
	/// <summary>
	/// 下载用户的怪物
	/// </summary>
	/// <returns>The player at all.</returns>
	public IEnumerator DownPlayerPetList()
	{
		string postString = "userid="+PlayerConfig.UserID;
		string
			[]
				httpString = HttpClass.FilterPostString (BasicConfig.ClientUserApi + "/pet", postString, false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString[0],
			(string value) => { requsetText = value;}, httpString[1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"DownPlayerPetList");
		if(getBackJson == null){
			yield break;
		}
		if(getBackJson.GetArray("list") != null){
			LoadData.LoadPetList(getBackJson["list"].Array);
		}
		if(getBackJson.GetArray("team") != null){
			LoadData.LoadTeamList(getBackJson["team"].Array);
		}
		
		if(string.IsNullOrEmpty(PlayerConfig.UserBasic.sex) || PlayerConfig.UserBasic.sex == "0"){
			Debug.LogError("sex:  " + PlayerConfig.UserBasic.sex);
			ShowCreateRole();
		}
		else if(PlayerConfig.UserPetTeamList.Count > 0)
		{
			if(PlayerConfig.UserBasic.newbie_state == 5)
			{
				UIClass.CurrentStageID = UIClass.NewbieStageList[2];
				NGUITools.SetActive(startLoading.gameObject,false);
				StartCoroutine("EntryStage");
			}
			else
			{
				StartCoroutine("DownPlayerItemList");
			}
		}
		else
		{
			Debua.WANGHUAN("login :: " + PlayerConfig.UserBasic.newbie_state);
			if(PlayerConfig.UserBasic.newbie_state == 3)
			{
				UIClass.CurrentStageID = UIClass.NewbieStageList[1];
			}
			NGUITools.SetActive(startLoading.gameObject,false);
			StartCoroutine("EntryStage");
		}
	}
	
	public IEnumerator DownPlayerItemList()
	{
		string postString = "userid="+PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi+"/item",postString,false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString[0],
			(string value) => { requsetText = value;}, httpString[1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"DownPlayerItemList");
		if(getBackJson == null){
			yield break;
		}
		if(getBackJson.GetArray("list") != null){
			LoadData.LoadItemList(getBackJson["list"].Array);
		}
		StartCoroutine("DownPlayerRefitList");
	}
	
	public IEnumerator DownPlayerRefitList() {
		string postString = "userid=" + PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/petrefit", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString [0], (string value) => {
			requsetText = value;
		}, httpString [1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"DownPlayerRefitList");
		if (getBackJson == null) {
			yield break;
		}
		if (getBackJson.GetArray("list") != null) {
			LoadData.LoadRefitList(getBackJson["list"].Array);
		}
		StartCoroutine ("DownPlayerStageHistory");
	}
	
	public IEnumerator DownPlayerStageHistory() {
		string postString = "userid=" + PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/stage", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString [0], (string value) => {
			requsetText = value;
		}, httpString [1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"DownPlayerStageHistory");
		if (getBackJson == null) {
			yield break;
		}
		PlayerConfig.StageHistory.Clear();
		if (getBackJson.ContainsKey("list") && getBackJson.GetArray("list") != null) {
			LoadData.LoadStageHistory(getBackJson["list"].Array);
		}
		PlayerConfig.MapStarBonusHistory.Clear();
		if (getBackJson.ContainsKey("bonus") && getBackJson.GetArray("bonus") != null) {
			PlayerConfig.MapStarBonusHistory.Clear();
			foreach (JSONValue val in getBackJson["bonus"].Array) {
				PlayerConfig.MapStarBonusHistory.Add (val.Str);
			}
		}
		StartCoroutine ("DownPlayerPetCount");
	}
	public IEnumerator DownPlayerPetCount() {
		string postString = "userid=" + PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/tujian", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString [0], (string value) => {
			requsetText = value;
		}, httpString [1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"DownPlayerPetCount");
		if (getBackJson == null) {
			yield break;
		}
		if (getBackJson.ContainsKey("list") && getBackJson.GetArray("list") != null) {
			LoadData.LoadPetCount(getBackJson["list"].Array,false);
		}
		StartCoroutine ("GetSignedInfo");
	}
	public IEnumerator DownPlayerWarship() {
		string postString = "userid=" + PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientStageApi + "/warship", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString [0], (string value) => {
			requsetText = value;
		}, httpString [1]
		));
		
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"DownPlayerWarship");
		if (getBackJson == null) {
			yield break;
		}
		if (getBackJson.ContainsKey("list") && getBackJson.GetArray("list") != null) {
			LoadData.LoadPetCount(getBackJson["list"].Array,false);
		}
		StartCoroutine ("DownPlayerMailList");
	}
	public IEnumerator DownPlayerMailList() {
		string postString = "userid=" + PlayerConfig.UserID;
		string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/mail", postString, false);
		string requsetText = string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString [0], (string value) => {
			requsetText = value;
		}, httpString [1]
		));
		Debua.WANGHUAN(requsetText);
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"DownPlayerMailList");
		if (getBackJson == null) {
			yield break;
		}
		StopAllCoroutines ();
		Debug.Log ("-----------PlayerConfig.UserBasic.newbie_state  " + PlayerConfig.UserBasic.newbie_state);
		startLoading.fillAmount = 1f;
		NGUITools.SetActive (startLoading.gameObject, false);
		Application.LoadLevelAsync ("Main");
	}
	
		//第三方SDK登录
	public void FaceBookLogin(GameObject go)
	{
		Debug.Log("Now Login Facebook");
		if(Application.platform !=RuntimePlatform.WindowsEditor)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("sdkLogin");
		}
		MusicCtrl.PlayEffect("button");
	}
	
	//游客登录方式
	public void RushLogin(GameObject go)
	{
		MusicCtrl.PlayEffect("button");
		NGUITools.SetActive(UILogin,false);
		StartCoroutine("RushRegister");
	}
	
	public void PlayVideo()
	{
		Debua.WANGHUAN("Play Video");
		NGUITools.Destroy(UILogin);
		NGUITools.Destroy(startLoading.gameObject);
		NewbieController.Instance.Callback();
	}
	//显示创建角色UI
	public void ShowCreateRole()
	{
		UISetNickNamePrefab = NetworkResources.GetInstance().UIBundle.Load("UISetSex") as GameObject;
		UISetNickName = NGUITools.AddChild(gameObject, UISetNickNamePrefab);
		uisetnicknameScript = UISetNickName.GetComponent<UISetNickNameScript>();
		uisetnicknameScript.isotherListen = true;
		
		uisetnicknameScript.btnSumbit.GetComponent<UIEventListener>().onClick = SubmitNickName;
		uisetnicknameScript.btnRandomName.GetComponent<UIEventListener>().onClick = RandomName;
		
		uisetnicknameScript.btnSelectMan.GetComponent<UIEventListener>().onClick = SelectSex;
		uisetnicknameScript.btnSelectWoMan.GetComponent<UIEventListener>().onClick = SelectSex;
	}
	
	public IEnumerator RushRegister()
	{
		string postString = "uname="+""+"&pwd="+""+"&mobile="+"" + "&pt=" + BasicConfig.Platform;
			string[]
				httpString = HttpClass.FilterPostString(BasicConfig.LoginDomain + "/user/register",postString,false);
		string requsetText =string.Empty;
		yield return StartCoroutine (WebAsync.CheckForMissingURL( 
			httpString[0],
			(string value) => { requsetText = value;}, httpString[1]	
		));
		JSONObject getBackJson = HttpClass.WebReturnDelegate(requsetText,this,"RushRegister");
		if(getBackJson == null){
			yield break;
		}
		if(int.Parse(getBackJson["error"].Str) == 0){//游客登录成功
			
			PlayerConfig.UserBasic.newbie_state = 0;
			//保存用户账号密码
			PlayerPrefs.SetString("UserID",getBackJson["userid"].Str);
			PlayerPrefs.SetString("UserName",getBackJson["username"].Str);
			PlayerPrefs.SetString("UserPassWord",getBackJson["pwd"].Str);
			PlayerConfig.UserID = getBackJson["userid"].Str;
			PlayerConfig.UserName = getBackJson["username"].Str;
			PlayerConfig.PassWord = getBackJson["pwd"].Str;
			PlayerConfig.ClientKey = getBackJson["key"].Str;
			NGUITools.Destroy(UIRegister);
			PlayerPrefs.SetInt("RememberLoginState", 1);
			LoadData.LoadServerList(getBackJson["server_list"].Array);
			ShowWelCome();
		}
	}
	
	public void PlayController(SystemStruct.NewbieState state,int pid = 0)
	{
		switch (state) {
		case SystemStruct.NewbieState.PlayMovie:
			PlayVideo();
			break;
		case SystemStruct.NewbieState.SelectSex:
			//看一下是否选择过性别了，如果没有选择，则显示UISelectSex
			//否则执行下一步
			if(string.IsNullOrEmpty(PlayerConfig.UserBasic.sex)||PlayerConfig.UserBasic.sex=="0")
			{
				ShowCreateRole();	
			}
			else
			{
				NewbieController.Instance.Callback();
			}
			break;
		case SystemStruct.NewbieState.SelectCaptain:
			ShowUISelctGirl();
			//出选择队长UI
			break;
		case SystemStruct.NewbieState.StartStage1:
			UIClass.CurrentStageID = UIClass.NewbieStageList[0];
			Debug.LogError("xinshouyindaoguanqiaqiande  = " + PlayerConfig.UserBasic.user_level);
			Debug.LogError(PlayerConfig.UserBasic.user_coins);
			Debug.LogError(PlayerConfig.UserBasic.current_exp);
			Debug.LogError(PlayerConfig.UserBasic.user_level);
			UIClass.CurrentMoney = int.Parse(PlayerConfig.UserBasic.user_coins);
			UIClass.CurrentEXP = int.Parse(PlayerConfig.UserBasic.current_exp);
			UIClass.CurrentUserLV = int.Parse(PlayerConfig.UserBasic.user_level);
			StartCoroutine("EntryStage");
			break;
		}
	}
	
	private void TestFinish(GameObject go)
	{
		NGUITools.Destroy(allAlert);
		NewbieController.Instance.Callback();
	}

}
