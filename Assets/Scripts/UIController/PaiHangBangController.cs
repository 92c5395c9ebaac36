/*
 * Start labels the tabs and starts one download. GetPaiHangList stores the ranks in PlayerConfig
 * through LoadData and then shows the tab held in currentType, which tab clicks also update.
 * ShowBang clears both row parents and adds one row per ranked entry plus the player's own row. It
 * then sets which column titles show and, after a frame, lays out the remaining rows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;

/// <summary>
/// 排行榜界面（主界面 btnTopShow 打开的 PaiHangBangPanel）：十个榜各一个页签，打开时下载全部榜单，
/// 列出选中的榜（AllPaiHangBangItems），下面是自己的一行
/// </summary>
public class PaiHangBangController : MonoBehaviour
{
    //页签，依次为榜的类型 1-10
    public List<UIEventListener> btnBang;
    //榜单的行
    public GameObject ListParent;
    //自己的一行
    public GameObject MyParent;
    //随榜变化的一列的标题
    public UILabel lblThings;
    //天梯的积分一列的标题
    public UILabel lblJiFen;
    //天梯榜上没有人时的提示
    public UILabel lblNoInfo;

    private const int vGap = 100;
    /// <summary>
    /// Holds the tab number 1-10, not a list index.
    /// </summary>
    private int currentType = 1;

    void Start()
    {
        for (int i = 0; i < btnBang.Count; i++)
        {
            // Tab i takes label text i; Panhangbang also needs entries 10 and 11 for the column
            // titles.
            btnBang[i].transform.FindChild("Label").GetComponent<UILabel>().text = ChineseConfig.Panhangbang[UIClass.LanguangType][i];
            btnBang[i].onClick = ChangeBang;
        }
        lblJiFen.text = ChineseConfig.Panhangbang[UIClass.LanguangType][10];
        lblNoInfo.text = ChineseConfig.AllListBang[UIClass.LanguangType][6];
        lblNoInfo.gameObject.SetActive(false);
        StartCoroutine("GetPaiHangList");
    }

    IEnumerator GetPaiHangList()
    {
        string postString = "userid=" + PlayerConfig.UserID;
        string[] httpString = HttpClass.FilterPostString(BasicConfig.ClientUserApi + "/rank", postString, false);
        string requestString = string.Empty;
        yield return StartCoroutine(WebAsync.CheckForMissingURL(httpString[0], (value) => requestString = value,
                                                                httpString[1], true));
        Debua.TORVEFEN(requestString);
        JSONObject json = HttpClass.WebReturnDelegate(requestString, this, "GetPaiHangList");
        if (json == null)
        {
            yield break;
        }
        LoadData.LoadPaiHangList(json);
        StartCoroutine("ShowBang", currentType);
    }

    void ChangeBang(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        // Clicking the third tab gives type 3.
        currentType = btnBang.IndexOf(go.GetComponent<UIEventListener>()) + 1;
        // While AllPaiHang is empty, only currentType changes; GetPaiHangList shows that tab once
        // the ranks are loaded.
        if (PlayerConfig.AllPaiHang.Count == 0)
        {
            return;
        }
        // Stops an earlier ShowBang that is still waiting on its frame, so it cannot later set
        // lblNoInfo for the old tab.
        StopCoroutine("ShowBang");
        StartCoroutine("ShowBang", currentType);
    }

    //列出一个榜：各行按名次，别人在这个榜上没有成绩的行由 Bind 去掉；最后是自己的一行
    IEnumerator ShowBang(int type)
    {
        foreach (Transform child in ListParent.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in MyParent.transform)
        {
            Destroy(child.gameObject);
        }
        // AllPaiHang and MyAllPaiHangList are both indexed by type - 1.
        List<PlayerStruct.ListBangInfo> list = (List<PlayerStruct.ListBangInfo>)PlayerConfig.AllPaiHang[type - 1];
        for (int i = 0; i < list.Count; i++)
        {
            GameObject row = NGUITools.AddChild(ListParent, NetworkResources.GetInstance().UIBundle.Load("PaiHangBangItem") as GameObject);
            // The rank is the position plus one, so the first row is rank 1.
            row.GetComponent<AllPaiHangBangItems>().Bind(list[i], i + 1, type);
        }
        GameObject my = NGUITools.AddChild(MyParent, NetworkResources.GetInstance().UIBundle.Load("PaiHangBangItem") as GameObject);
        AllPaiHangBangItems myItem = my.GetComponent<AllPaiHangBangItems>();
        myItem.IsYourself = true;
        myItem.Bind(PlayerConfig.MyPaiHangInfo, PlayerConfig.MyAllPaiHangList[type - 1], type);

        //天梯的段位、连胜、胜场，战力、星级各有标题，关卡榜为星数
        lblThings.gameObject.SetActive(type >= 2 && type <= 9);
        // Types 1 and 10 hide the column title; types 2-7 use AllListBang entries 0-5, and types 8
        // and 9 share Panhangbang entry 11.
        if (type >= 2 && type <= 7)
        {
            lblThings.text = ChineseConfig.AllListBang[UIClass.LanguangType][type - 2];
        }
        else if (type == 8 || type == 9)
        {
            lblThings.text = ChineseConfig.Panhangbang[UIClass.LanguangType][11];
        }
        // The score title shows only for the ladder tabs 2-4.
        lblJiFen.gameObject.SetActive(type >= 2 && type <= 4);

        //去掉的行在这一帧结束时才删除，下一帧再排位置
        yield return null;
        int index = 0;
        foreach (Transform child in ListParent.transform)
        {
            // Rows stack 100 apart: index 0 sits at 0 and index 1 at -100.
            child.localPosition = new Vector3(0f, -vGap * index, 0f);
            index++;
        }
        // index counts only the rows that survived, so an empty ladder tab shows the no-info
        // label.
        lblNoInfo.gameObject.SetActive(type >= 2 && type <= 4 && index == 0);
    }
}
