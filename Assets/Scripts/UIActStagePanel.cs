/*
 * stageID, ActivityWorldType and ResetTimes must be set before Start, which fills the labels and
 * drop icons from SystemConfig and wires up the buttons.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 活动副本关卡的信息（UIActStagePanel 预设）：关卡名、剩余次数、可能掉落，开始进入雇佣兵（出战）界面
/// </summary>
public class UIActStagePanel : MonoBehaviour
{
    public string stageID;
    public string ActivityWorldType;
    //剩余的挑战次数（活动列表里显示的）
    public string ResetTimes;

    public UILabel lblStageName;
    public UILabel lblStageDes;
    public UILabel lblTimes;
    public GameObject DropRoot;
    public UIEventListener btnStart;
    public UIEventListener btnClose;

    void Start()
    {
        SystemStruct.Stage stage = (SystemStruct.Stage)SystemConfig.StageList[stageID];
        lblStageName.text = stage.stage_name;
        lblStageDes.text = stage.stage_desc;
        lblTimes.text = ChineseConfig.ActivityTips[UIClass.LanguangType][13] + ResetTimes;
        // A stage with no drop entry shows no icons.
        List<string> drops = SystemConfig.StageDropTable[stageID] as List<string>;
        if (drops != null)
        {
            for (int i = 0; i < drops.Count; i++)
            {
                GameObject item = NGUITools.AddChild(DropRoot, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
                item.GetComponent<TipItem>().BindIcon(drops[i], 0);
                // Icons sit 90 apart starting at -90, so indices 0, 1 and 2 land at -90, 0 and 90.
                item.transform.localPosition = new Vector3(-90 + 90 * i, 0, 0);
            }
        }
        btnStart.onClick = StartStage;
        btnClose.onClick = Close;
    }

    //次数用完不能进入
    void StartStage(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        // The count is compared as text, so only the exact string "0" blocks entry.
        if (ResetTimes == "0")
        {
            AlertController.ErrorBtn(ChineseConfig.NewActStage[UIClass.LanguangType][1]);
            return;
        }
        UIClass.CurrentStageID = int.Parse(stageID);
        // The hireling panel is parented to this panel, so when Close destroys this panel it takes
        // the hireling panel with it.
        NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("UIHirelingPanel") as GameObject);
    }

    void Close(GameObject go)
    {
        Destroy(gameObject);
    }
}
