/*
 * Runs the task and reward panel: it fetches the player's tasks, lists AwardShow rows for the
 * chosen tab, marks tabs that hold finished but unclaimed tasks, and offers a claim-all button.
 * Start hides the markers and calls RefreshAwardList. The AwardRefresh coroutine loads
 * PlayerConfig.AwardList and the bonus table, then InitAward wires the tabs and CheckAllTypeRed
 * sets the markers and the claim-all button. After a single claim, each row calls UpdateGetAward,
 * Refresh and CheckAllTypeRed, all of which share PlayerConfig.AwardList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayerStruct;

public class AwardCtrl : MonoBehaviour
{

    /// <summary>
    /// 奖励 任务管理
    /// </summary>
    #region 公共变量
    public List<GameObject> btnList;
    /// <summary>
    /// Current tab, equal to its task type minus one; Refresh reuses it to redraw the same tab.
    /// </summary>
    int index;
    public GameObject addParent;
    public GameObject richangRed;       //日常红框
    public GameObject renwuRed;         //任务红框
    public GameObject huodongRed;       //活动红框
    public GameObject chengjiuRed;      //成就红框
    public GameObject collectRed;      //收集红框
    public GameObject biaoti;           //奖励 任务名称
    public UIEventListener Btn_allGet;      //领取所有奖励
    #endregion
    #region 私有变量
    private bool isShowrichangRed = false;
    private bool isShowrenwuRed = false;
    private bool isShowhuodongRed = false;
    private bool isShowchengjiuRed = false;
    private bool isShowCollectRed = false;  //收集任务
	#endregion

    #region Unity回调函数
    // Use this for initialization
    void Start()
    {
        NGUITools.SetActive(richangRed, false);
        NGUITools.SetActive(renwuRed, false);
        NGUITools.SetActive(huodongRed, false);
        NGUITools.SetActive(chengjiuRed, false);
        NGUITools.SetActive(collectRed, false);

        // The claim-all click is wired only when no newbie guide is running.
        if (NewbieController.Instance == null)
        {
            Btn_allGet.onClick = GetallAward;
        }
        Btn_allGet.GetComponent<UISprite>().spriteName = "004_anniu26";
        // Stays disabled until CheckAllTypeRed finds something to claim.
        Btn_allGet.collider.enabled = false;

        RefreshAwardList();     //更新奖励和任务
    }
    #endregion

    #region 领取所有奖励的实现

    void GetallAward(GameObject go)
    {
        StartCoroutine("AllArardGet"); //领取奖励
    }
    #endregion

    #region  检查所有的是否拥有红色信息框 红色信息框
    public void CheckAllTypeRed()
    {
        isShowrichangRed = false;
        isShowrenwuRed = false;
        isShowhuodongRed = false;
        isShowchengjiuRed = false;
        isShowCollectRed = false;
        // A type's flag is set once any of its tasks has is_done "1" and get_bonus "0"; task types
        // outside "1" to "5" are ignored.
        foreach (Award award in PlayerConfig.AwardList)
        {
            if (award.task_type == "1")         //个人任务
            {
                if (award.is_done == "1" && award.get_bonus == "0")
                {
                    isShowrenwuRed = true;
                    Debug.Log("1 done");
                }

            }
            else if (award.task_type == "2")    //活动任务
            {
                if (award.is_done == "1" && award.get_bonus == "0")
                {
                    isShowhuodongRed = true;
                    Debug.Log("2 done");
                }
            }
            else if (award.task_type == "3")    //日常任务
            {
                if (award.is_done == "1" && award.get_bonus == "0")
                {
                    isShowrichangRed = true;
                    Debug.Log("3 done");
                }
            }
            else if (award.task_type == "4")    //成就任务
            {
                if (award.is_done == "1" && award.get_bonus == "0")
                {
                    isShowchengjiuRed = true;
                    Debug.Log("4 done");
                }
            }
            else if (award.task_type == "5")
            {
                if (award.is_done == "1" && award.get_bonus == "0")
                {
                    isShowCollectRed = true;
                    Debug.Log("5 done");
                }
            }
        }
        NGUITools.SetActive(richangRed, isShowrichangRed);
        NGUITools.SetActive(renwuRed, isShowrenwuRed);
        NGUITools.SetActive(huodongRed, isShowhuodongRed);
        NGUITools.SetActive(chengjiuRed, isShowchengjiuRed);
        NGUITools.SetActive(collectRed, isShowCollectRed);

        //检查是否可以领取奖励
        if (!isShowrichangRed && !isShowrenwuRed && !isShowhuodongRed && !isShowchengjiuRed && !isShowCollectRed)
        {
            // With nothing left to claim, the player's bonus counter is cleared and the main
            // screen's red icons are rechecked.
            PlayerConfig.UserBasic.NewBonus = 0;
            MainSceneContoller.Instance.CheckRedIcon();
            Btn_allGet.GetComponent<UISprite>().spriteName = "004_anniu26";
            Btn_allGet.collider.enabled = false;
        }
        else
        {
            Btn_allGet.GetComponent<UISprite>().spriteName = "004_anniu10";
            Btn_allGet.collider.enabled = true;
        }

    }
    #endregion

    #region 初始化奖励界面
    public void InitAward()
    {
        foreach (GameObject menuBtn in btnList)
        {
            // A new listener component is added on each call, and AwardRefresh calls this after
            // every fetch.
            menuBtn.AddComponent<UIEventListener>().onClick = ClickFunction;
        }
        RightPanelShow();//菜单点击右侧内容刷新
    }

    public void ClickFunction(GameObject o)
    {
        MusicCtrl.PlayEffect("button");
        // IndexOf is only the result for a button whose name is not matched below.
        index = btnList.IndexOf(o);
        addParent.transform.parent.gameObject.GetComponent<UIScrollView>().ResetPosition();
        // Maps tab names to task type minus one: renwu 0, huodong 1, richang 2, chengjiu 3,
        // collect 4.
        switch (o.name)
        {
            case "richang_btn":    //日常
                index = 2;
                break;
            case "renwu_btn":      //任务
                index = 0;
                break;
            case "huodong_btn":     //活动
                index = 1;
                break;
            case "chengjiu_btn":   //成就
                index = 3;
                break;
            case "collect_btn":   //收集
                index = 4;
                break;
        }
        RightPanelShow(index);
    }
    public void RightPanelShow(int index = 0)           //奖励任务内容信息
    {
        List<Award> badge = new List<Award>();
        int num = 0;
        // index picks the task type and num the tab button to highlight. For index 1: num = 3,
        // title "006_wenzi18", btnList[3] gets "004_anniu1" and label "006_wenzi4", and type "2"
        // tasks are listed. Case 4 leaves the title unchanged.
        switch (index)
        {
            case 0:
                num = 1; biaoti.transform.GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi16";     //任务
                break;
            case 1:
                num = 3; biaoti.transform.GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi18";     //活动
                break;
            case 2:
                num = 0; biaoti.transform.GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi15";     //日常
                break;
            case 3:
                num = 2; biaoti.transform.GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi17";     //成就
                break;
            case 4:
                num = 4;    //收集
                break;
        }
        //改变按钮贴图
        for (int i = 0; i < btnList.Count; i++)
        {
            string bgname = "004_anniu2";
            if (i == num)
            {
                bgname = "004_anniu1";
            }
            btnList[i].transform.FindChild("Background").GetComponent<UISprite>().spriteName = bgname;
            btnList[i].transform.FindChild("Background").GetComponent<UISprite>().MakePixelPerfect();
        }
        // The first four labels are reset before the selected one is swapped, so only one tab
        // shows its selected label.
        btnList[0].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi5";
        btnList[1].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi6";
        btnList[2].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi7";
        btnList[3].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi8";

        if (num == 4)
        {
            btnList[4].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi12";
        }
        else
        {
            // The selected label is "006_wenzi" + (num + 1), so num 0 to 3 gives "006_wenzi1" to
            // "006_wenzi4".
            btnList[num].transform.FindChild("aLanguageSp").GetChild(0).GetComponent<UISprite>().spriteName = "006_wenzi" + (num + 1);
        }

        foreach (Award item in PlayerConfig.AwardList)
        {
            if (item.task_type == (index + 1).ToString())
            {
                // Achievement tasks (type "4") stay listed after they are claimed; every other
                // type drops tasks whose get_bonus is 1.
                if (item.task_type == "4")
                {
                    badge.Add(item);
                }
                else
                {

                    if (int.Parse(item.get_bonus) != 1)
                    {
                        badge.Add(item);
                    }
                }
            }
        }

        //清空界面
        for (int i = 0; i < addParent.transform.childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so childCount does not shrink while
            // this loop runs.
            Destroy(addParent.transform.GetChild(i).gameObject);
        }
        for (int i = 0; i < badge.Count; i++)
        {
            Debug.Log(NetworkResources.GetInstance().UIBundle.Load("AwardShow", typeof(GameObject)));
            GameObject insTemp = NGUITools.AddChild(addParent, (GameObject)NetworkResources.GetInstance().UIBundle.Load("AwardShow", typeof(GameObject)));
            // Rows stack 125 units apart from y = 102, so the third row (i = 2) sits at y = -148.
            insTemp.transform.localPosition = new Vector3(-90, 102 - i * 125, 0);

            //赋值
            AwardShow ash = insTemp.GetComponent<AwardShow>();
            ash.awardInfo = badge[i];
            ash.SetShow();
            // Kept by the row so its claim coroutine can call back into this controller.
            ash.awardGame = gameObject;
        }
    }


    /// <summary>
    /// Relies on id matching some entry's AutoTaskID; that entry is marked claimed and moved to the
    /// end of PlayerConfig.AwardList.
    /// </summary>
    public void UpdateGetAward(string id)        //id为任务id
    {
        int num = -1;
        for (int i = 0; i < PlayerConfig.AwardList.Count; i++)
        {
            if (PlayerConfig.AwardList[i].AutoTaskID == id)
            {
                num = i;
                break;
            }
        }
        Award temp = PlayerConfig.AwardList[num];
        temp.get_bonus = "1";   //奖励已领取
        PlayerConfig.AwardList.RemoveAt(num);
        PlayerConfig.AwardList.Add(temp);
    }

    /// <summary>
    /// Redraws the current tab after a claim.
    /// </summary>
    public void Refresh()
    {
        for (int i = 0; i < addParent.transform.childCount; i++)
        {
            Destroy(addParent.transform.GetChild(i).gameObject);
        }
        RightPanelShow(index);
    }
    #endregion
    #region 获取奖励和任务

    public void RefreshAwardList()
    {
        StartCoroutine("AwardRefresh");                               //刷新奖励
    }

    private IEnumerator AwardRefresh()
    {
        string postString = "userid=" + PlayerConfig.UserID;

        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/task", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => requestString = value,
                                                                httpString[1], true));
        Debua.TORVEFEN(requestString);
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "AwardRefresh");
        // A null result stops here with the tabs left unwired and the markers unchanged.
        if (json == null)
        {
            yield break;
        }
        if (json.ContainsKey("list") && json.GetArray("list") != null)
        {
            // Each table is replaced only when the reply carries it; the tabs and markers are
            // rebuilt either way.
            LoadData.LoadAwardList(json["list"].Array);
        }
        if (json.ContainsKey("bonus") && json.GetArray("bonus") != null)
        {
            LoadData.LoadAwardBonusList(json["bonus"].Array);
        }
        InitAward();         //初始化任务界面
        CheckAllTypeRed();  //检查红框

    }
    #endregion

    /// <summary>
    /// Claims every pending reward in one request, reloads pets, items and basic data, clears the
    /// bonus counter and shows a confirmation alert.
    /// </summary>
    IEnumerator AllArardGet()                                      //领取奖励
    {     
        string postString = "userid=" + PlayerConfig.UserID;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientTaskApi + "/allbonus", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => requestString = value,
                                                                httpString[1], true));
        Debua.TORVEFEN(requestString);
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "AllArardGet");
        if (json == null)
        {
            yield break;
        }
        if (json.ContainsKey("pet") && json.GetArray("pet") != null)
        {
            LoadData.ReLoadPetList(json.GetArray("pet"), false);
        }
        if (json.ContainsKey("item") && json.GetArray("item") != null)
        {
            LoadData.ReLoadItemList(json.GetArray("item"), false);
        }
        LoadData.LoadBasic(json.GetArray("basic"));

        PlayerConfig.UserBasic.NewBonus = 0;

        MainSceneContoller.Instance.CheckRedIcon();

        // The alert's button runs GetOk, which closes the alert, returns to the main screen and
        // destroys this panel.
        UIClass.AlertObj = AlertController.ErrorBtn(ChineseConfig.AlertOneBtn[UIClass.LanguangType][9], GetOk);
       
    }

    void GetOk(GameObject go) { 
        Destroy(UIClass.AlertObj);
        MainSceneContoller.Instance.MainReturn();
        Destroy(gameObject);
    }
}
