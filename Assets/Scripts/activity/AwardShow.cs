/*
 * Fills one task row: name, description, progress or claim button, reward icons, and a large icon
 * for the first reward. AwardCtrl sets awardInfo and awardGame, then calls SetShow. Claiming runs
 * EntryTask, which posts the task, reloads player data and opens the "AwardInfo" popup. It then
 * has the AwardCtrl on awardGame mark the task claimed, redraw the tab and recheck the markers.
 * Clicking the large icon opens the "AwardGetInfo" popup with the same rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PlayerStruct;
public class AwardShow : MonoBehaviour {

    /// <summary>
    /// 奖励展示_奖励和任务
    /// </summary>
	#region  公共变量
    public UILabel lblhuodejiangli;
    public GameObject getBtn;
    public UISprite icon;
    public UILabel lblname;
    public UILabel desc;
    public UILabel schedule;
    public Award awardInfo;
    public GameObject _Info_Obj;
    public GameObject awardGame;
    public UIEventListener btnGetItem;
    public UISprite sptiao;
    public TipPetIconModel petIcon;
    #endregion
    #region 私有变量
    /// <summary>
    /// Holds awardInfo.AutoTaskID, the id posted to the server and matched by UpdateGetAward;
    /// awardInfo.task_id keys the bonus table instead.
    /// </summary>
    private string task_id;
    /// <summary>
    /// Start x of the popup's reward row, indexed by reward count minus one, for one to five
    /// rewards.
    /// </summary>
    private float[] itemx = {0f,-50f,-100f,-150f,-200f};
    
	#endregion

    #region Unity回调函数  
    #endregion



    public void SetShow()
    {
        lblhuodejiangli.text = ChineseConfig.Award[UIClass.LanguangType][0];
        if (int.Parse(awardInfo.is_done) == 1)
        {
            getBtn.SetActive(true);
            schedule.gameObject.SetActive(false);
            sptiao.spriteName = "006_wanchengkuang2";

            // A claimed task hides the button, turns off its collider and blanks the icon.
            if (int.Parse(awardInfo.get_bonus) == 1)
            {
                getBtn.SetActive(false);
                getBtn.GetComponent<BoxCollider>().enabled = false;

                icon.spriteName = string.Empty;
            }
        }
        else
        {
            string[] temp = awardInfo.target_value.Split(',');      
            // The last comma-separated target is the goal and the division is integer: a schedule
            // of 7 with target "3,9" gives 700 / 9 = 77, shown as "77%".
            schedule.text = Mathf.RoundToInt((int.Parse(awardInfo.task_schedule_value) * 100) / int.Parse(temp[temp.Length - 1])) + "%";
        }
        // Rewards are looked up by task_id; at least one entry is needed, because list[0] is read
        // below.
        List<AwardBonus> list = (List<AwardBonus>)PlayerConfig.AwardBonusList[awardInfo.task_id];

        for (int i = 0; i < list.Count; i++)
        {
            AwardBonus temp = list[i];
            GameObject Bonus = NGUITools.AddChild(this.gameObject, (GameObject)NetworkResources.GetInstance().UIBundle.Load("Bonus"));

            SystemStruct.ResourceType tempbs = (SystemStruct.ResourceType)SystemConfig.ResTable[temp.bonus_id];
            Bonus.GetComponent<UISprite>().spriteName = tempbs.Icon;
            Bonus.transform.GetChild(0).GetComponent<UILabel>().text = "x " + temp.bonus_amount;
            // Icons step 120 units right from -150.
            Bonus.transform.localPosition = new Vector3(-150 + i * 120, -28, 0);
        }



        task_id = awardInfo.AutoTaskID;
        gameObject.name = awardInfo.task_id;
        AwardBonus award0 = list[0];
        SystemStruct.ResourceType temps = (SystemStruct.ResourceType)SystemConfig.ResTable[award0.bonus_id];
        // A pet reward (resource type "1") shows the pet model in place of the sprite icon.
        if (temps.Type == "1")   //宠物
        {
			petIcon.SetPetInfo(award0.bonus_id);
            NGUITools.SetActive(icon.gameObject,false);
            NGUITools.SetActive(petIcon.gameObject, true);
              petIcon.gameObject.AddComponent<UIEventListener>().onClick = ClickFace;
        }
        else
        {
            icon.spriteName = awardInfo.get_bonus == "1" ? string.Empty : temps.Icon;
            icon.gameObject.AddComponent<UIEventListener>().onClick = ClickFace;
        }
        btnGetItem.onClick = GetAward;

        // Task "1001" gets the newbie pointer, whose callback claims the reward.
        if (awardInfo.task_id == "1001")
        {
            AlertController.NewbieHand(btnGetItem.gameObject.transform.position, false, false, null, delegate { GetAward(); });            //任务引导
        }
       
        lblname.text = awardInfo.task_name;
        desc.text = awardInfo.target_desc;
    }

    void ClickFace(GameObject o)
    {
        MusicCtrl.PlayEffect("button");

        InitNewInfo(true);
    }
    public	void GetAward(GameObject o = null)
    {
        StartCoroutine("EntryTask");
    }
    public IEnumerator EntryTask()
    {
        string postString = "userid=" + PlayerConfig.UserID +
                            "&tid=" + task_id;

        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientTaskApi + "/award",
                                                         postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => requestString = value,
                                                                httpString[1], true));
        Debua.TORVEFEN(requestString);
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "EntryTask");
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

        InitNewInfo(false);
        // Refresh destroys every row under the panel, this one included, at the end of the frame;
        // the popup survives because InitNewInfo parents it to awardGame.
        awardGame.GetComponent<AwardCtrl>().UpdateGetAward(task_id);        //领取奖励
        awardGame.GetComponent<AwardCtrl>().Refresh();
        Debug.Log(1);
        awardGame.GetComponent<AwardCtrl>().CheckAllTypeRed();
        Debug.Log(11);
        // At newbie state 6 the guide is advanced by this claim.
        if (PlayerConfig.UserBasic.newbie_state == 6)
        {
            NewbieController.Instance.Callback();
        }
        Debug.Log("do it");
    }

    void InitNewInfo(bool isFace = true)
    {

        string prefabName = string.Empty;
        if (isFace)
        {
            prefabName = "AwardGetInfo";
            Debug.Log("AwardGetInfo");
        }
        else
        {
            prefabName = "AwardInfo";
            Debug.Log("AwardInfo");
        }
        // Parented to awardGame rather than to this row, so it outlives the row being rebuilt.
        _Info_Obj = NGUITools.AddChild(awardGame, (GameObject)NetworkResources.GetInstance().UIBundle.Load(prefabName));
        AwardInfo getInfo = _Info_Obj.GetComponent<AwardInfo>();      //领取后的奖励信息

        List<AwardBonus> list = (List<AwardBonus>)PlayerConfig.AwardBonusList[awardInfo.task_id];

        int itemIndex = list.Count - 1;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject GiftObj = NGUITools.AddChild(getInfo.insParent, (GameObject)NetworkResources.GetInstance().UIBundle.Load("GetItem"));
            // Centres the row: with 3 rewards the start is itemx[2] = -100, giving x = -100, 0 and
            // 100.
            float PosX = itemx[itemIndex] + i * 100;
            GiftObj.transform.localPosition = new Vector3(PosX, 0, 0);
            AwardBonus temp = list[i];
            GiftObj.GetComponent<TipItem>().BindIcon(temp.bonus_id, int.Parse(temp.bonus_amount));
        }

        getInfo.listener.onClick = Confirm;

    }
    void Confirm(GameObject o)
    {
        MusicCtrl.PlayEffect("button");

        // Only the most recent popup is referenced, so this closes that one.
        Destroy(_Info_Obj);
    }
}
