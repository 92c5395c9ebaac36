/*
 * Rebuilds the storehouse grid from the player's items, sorted by item id as strings, with each
 * icon showing its amount.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 图鉴面板的仓库：玩家的物品
/// </summary>
public class StoreHousePanelControlls : MonoBehaviour
{
    //每行5个
    public GameObject ItemGrid;

    public void DataInitialFunction()
    {
        for (int i = ItemGrid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(ItemGrid.transform.GetChild(i).gameObject);
        }
        int n = 0;
        List<string> ids = new List<string>();
        foreach (string id in PlayerConfig.UserItemList.Keys)
        {
            ids.Add(id);
        }
        // This is a default string sort, so an id of "10" comes before "9".
        ids.Sort();
        foreach (string id in ids)
        {
            PlayerStruct.Item item = (PlayerStruct.Item)PlayerConfig.UserItemList[id];
            GameObject go = UIClass.GenerateCurrentObj("GetItem", ItemGrid.transform);
            go.name = id;
            go.transform.localPosition = new Vector3(-200 + 100 * (n % 5), 150 - 110 * (n / 5), 0);
            n++;
            // Amount must be a whole-number string for int.Parse.
            go.GetComponent<TipItem>().BindIcon(id, int.Parse(item.Amount));
        }
    }
}
