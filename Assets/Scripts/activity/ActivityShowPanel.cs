/*
 * Builds the activity list at Start. It adds one ActivityShowItem row per entry of
 * UIClass.activityBind, each placed 130 units below the previous one. Each row gets its activity
 * and, when UIClass.AllBounds has an entry for that activity's Id, its reward list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 活动面板：MainSceneContoller.BindActivityInfo 下载的活动（UIClass.activityBind）每个一行，奖励来自 UIClass.AllBounds
/// </summary>
public class ActivityShowPanel : MonoBehaviour
{
    public GameObject Grid;
    public UILabel lblTip;
    public UIEventListener btnClose;

    void Start()
    {
        lblTip.text = UIClass.TipDes;
        btnClose.onClick = Close;
        for (int i = 0; i < UIClass.activityBind.Count; i++)
        {
            GameObject row = NGUITools.AddChild(Grid, NetworkResources.GetInstance().UIBundle.Load("ActivityShowItem") as GameObject);
            row.name = "ActivityShowItem" + i;
            row.transform.localPosition = new Vector3(0, -130 * i, 0);
            ActivityShowItem item = row.GetComponent<ActivityShowItem>();
            item.Activity = UIClass.activityBind[i];
            // Activities without an entry keep the row's own allbouns value.
            if (UIClass.AllBounds.ContainsKey(item.Activity.Id))
            {
                item.allbouns = (List<string[]>)UIClass.AllBounds[item.Activity.Id];
            }
        }
    }

    void Close(GameObject go)
    {
        Destroy(gameObject);
    }
}
