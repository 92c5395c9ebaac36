/*
 * Shows one activity entry: its description, progress, reward icons and a button that either
 * claims the reward or opens the screen where the activity is played. Start wires the button and
 * calls bind, which picks one of three states from the Activity flags. The button's sprite name
 * doubles as that state: WentToDo tests for "004_anniu10" to choose between the GetAward claim
 * coroutine and opening another screen. The sprite names set in bind and the one tested in
 * WentToDo must therefore stay in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayerStruct;

public class ActivityShowItem : MonoBehaviour
{
    /// <summary>
    /// 奖励 物品显示
    /// </summary>
	#region  公共变量

    public GameObject IsAlerdyDo;
    public UIEventListener Btn_Get;
    public UILabel Des;
    public UILabel jindu;
    /// <summary>
    /// Read by bind during Start, so it has to be set before this item's first frame.
    /// </summary>
    public Activity Activity;  //获取固定信息
    public UILabel AwardLbl;
    /// <summary>
    /// Each entry is a pair: [0] is a key into SystemConfig.ResTable and [1] is the amount shown
    /// after "x ". Icons are drawn only in bind, but GetAward passes the whole list to the gift
    /// popup.
    /// </summary>
    public List<string[]> allbouns = new List<string[]>();  //所有奖励
    #endregion
    #region 私有变量
	#endregion
    #region Unity回调函数
    // Use this for initialization
    void Start()
    {
        Btn_Get.onClick = WentToDo;
        AwardLbl.text = ChineseConfig.Award[UIClass.LanguangType][0];

        bind();
    }
    #endregion

    private void bind()
    {
        Des.text = Activity.des;
        jindu.text = Activity.nowNums + "/" + Activity.allNums;
        // CanGetaward is checked first, so an entry that is both finished and claimed shows the
        // claimed badge with no button or progress.
        if (Activity.CanGetaward == "1")
        {
            IsAlerdyDo.SetActive(true);              //已领取奖励 显示
            Btn_Get.gameObject.SetActive(false);
            jindu.gameObject.SetActive(false);
        }
        else if (Activity.isfinish == "1")
        {
            IsAlerdyDo.SetActive(false);
            Btn_Get.gameObject.SetActive(true);
            jindu.gameObject.SetActive(true);
            // "004_anniu10" is the claim state that WentToDo looks for.
            Btn_Get.GetComponent<ChangeLanguageTypeSp01>().UispName = "002_lingqu";
            Btn_Get.GetComponent<UISprite>().spriteName = "004_anniu10";
        }
        else
        {
            IsAlerdyDo.SetActive(false);
            Btn_Get.gameObject.SetActive(true);
            jindu.gameObject.SetActive(true);
            // Any other sprite, such as this one, makes a click open the activity's screen instead
            // of claiming.
            Btn_Get.GetComponent<ChangeLanguageTypeSp01>().UispName = "002_wenzi90";
            Btn_Get.GetComponent<UISprite>().spriteName = "004_anniu13";
        }
        for (int i = 0; i < allbouns.Count; i++)
        {
            string[] AwardBonus = allbouns[i];
            GameObject Bonus = NGUITools.AddChild(this.gameObject, (GameObject)NetworkResources.GetInstance().UIBundle.Load("Bonus"));

            SystemStruct.ResourceType temp = (SystemStruct.ResourceType)SystemConfig.ResTable[AwardBonus[0]];
            Bonus.GetComponent<UISprite>().spriteName = temp.Icon;
            Bonus.transform.GetChild(0).GetComponent<UILabel>().text = "x " + AwardBonus[1];
            // Icons step 120 units right from -250, so the third reward (i = 2) sits at x = -10.
            Bonus.transform.localPosition = new Vector3(-250 + i * 120, -28, 0);
        }
    }
    void WentToDo(GameObject go)
    {
        Debug.Log("Click");
        if (Btn_Get.GetComponent<UISprite>().spriteName == "004_anniu10")
        {
            // Turning the collider off blocks repeat taps while the request runs; GetAward turns
            // it back on when the reply arrives.
            Btn_Get.collider.enabled = false;
            // Started by name, so the string must match the coroutine's method name.
            StartCoroutine("GetAward");     //领取奖励
        }
        else
        {
            // Cases 202, 501 and 502 set a UIClass flag before opening their screen; 501 and 502
            // open the same screen with different flags.
            switch (Activity.WentId)
            {
                case "101":             //副本
                    MainSceneContoller.Instance.showfuben();
                    break;
                case "201":             //随机
                    MainSceneContoller.Instance.showGenaku();
                    break;
                case "202":             //rad进化
                    UIClass.NeedOpenBag = true;
                    MainSceneContoller.Instance.showGenaku();
                    break;
                case "301":             //黑市
                    MainSceneContoller.Instance.showblackstore();
                    break;
                case "401":             //木桶
                    MainSceneContoller.Instance.showActFuben();
                    break;  
                case "501":             //竞技场
                    UIClass.NeedOpenPve = true;
                    MainSceneContoller.Instance.showJJC();
                    break;
                case "502":             //竞技场
                    UIClass.NeedOpenPvp = true;
                    MainSceneContoller.Instance.showJJC();
                    break;
                case "601":             //孵蛋
                    MainSceneContoller.Instance.showniudan();
                    break;
                case "701":             //商店
                    MainSceneContoller.Instance.openshop(null);
                    break;
                case "801":          //设置
                    MainSceneContoller.Instance.ShowSettingPanel();
                    break;
                case "901":          //飞行挑战赛
                    MainSceneContoller.Instance.showWarShip();
                    break;
                case "902":          //飞行挑战赛
                    MainSceneContoller.Instance.showWarShip();
                    break;
                default:
                    break;
            }
            // Runs for every id, unknown ones included, so any click that is not a claim closes
            // the activity panel.
            Destroy(UIClass.activityObj);
        }
    }
    private IEnumerator GetAward()
    {
        string postString = "userid=" + PlayerConfig.UserID +
                            "&id=" + Activity.Id;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientTaskApi + "/activitybonus",
                                                         postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => requestString = value,
                                                                httpString[1], true));
        Debug.Log(">>>>>>>>> " + postString);

        // Re-enabled before the reply is checked, so after a failed request the button is usable
        // again in its claim state.
        Btn_Get.collider.enabled = true;
        Boomlagoon.JSON.JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "GetAward");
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
        // Basic data is loaded on every successful reply; pets and items only when the reply
        // carries them.
        LoadData.LoadBasic(json.GetArray("basic"));

        IsAlerdyDo.SetActive(true);              //已领取奖励 显示
        Btn_Get.gameObject.SetActive(false);

        // The gift popup goes under the object tagged "UIParent" at z = -1500 and lists the same
        // allbouns this item shows.
        GameObject OnlineGiftPlane = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), (GameObject)NetworkResources.GetInstance().UIBundle.Load("GiftPlane"));
        OnlineGiftPlane.transform.localPosition = new Vector3(0, 0, -1500);
        OnlineGiftPlane.GetComponent<GiftAlert>().Bind(allbouns);
        MainSceneContoller.Instance.CheckRedIcon();
    }
}
