/*
 * Bind can run before or after Start; it adds icons under itemParent, and OK destroys the alert.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 领取奖励后的弹窗，显示获得的物品
/// </summary>
public class GiftAlert : MonoBehaviour
{
    public GameObject itemParent;
    public UIEventListener btnOK;

    void Start()
    {
        btnOK.onClick = Close;
    }

    //奖励 [物品ID, 数量]
    public void Bind(List<string[]> bonus)
    {
        for (int i = 0; i < bonus.Count; i++)
        {
            GameObject item = NGUITools.AddChild(itemParent, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
            item.name = "item" + i;
            // Icons are centred on 0 with 120 spacing; for 3 items, x is -120, 0 and 120.
            item.transform.localPosition = new Vector3(120 * i - 60 * (bonus.Count - 1), 0, 0);
            // The amount must be an integer string.
            item.GetComponent<TipItem>().BindIcon(bonus[i][0], int.Parse(bonus[i][1]));
        }
    }

    void Close(GameObject go)
    {
        Destroy(gameObject);
    }
}
