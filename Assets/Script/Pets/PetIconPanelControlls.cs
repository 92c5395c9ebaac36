/*
 * Rebuilds the codex icon grid from every pet in the config table, sorted by id, with each icon
 * tagged by how many times the player has obtained that pet.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 图鉴面板的图标页：配置表里的每个战姬，获得过的显示获得次数
/// </summary>
public class PetIconPanelControlls : MonoBehaviour
{
    //每行5个
    public GameObject IconGrid;
    public UIEventListener Btn_close;

    void Start()
    {
        Btn_close.onClick = Close;
    }

    //关闭图标页，回到打开着的页
    void Close(GameObject go)
    {
        NGUITools.SetActive(gameObject, false);
    }

    public void ReSetThings()
    {
        // Destroy takes effect at the end of the frame, so the old icons remain until then while
        // the new ones are added.
        for (int i = IconGrid.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(IconGrid.transform.GetChild(i).gameObject);
        }
        int n = 0;
        List<string> ids = new List<string>();
        foreach (string id in SystemConfig.PetTable.Keys)
        {
            ids.Add(id);
        }
        ids.Sort();
        foreach (string id in ids)
        {
            GameObject go = UIClass.GenerateCurrentObj("GetItem", IconGrid.transform);
            go.name = id;
            // Icons are placed five per row, 100 apart across and 110 down, so the eighth icon (n
            // = 7) sits at column 2, row 1, which is (0, 40).
            go.transform.localPosition = new Vector3(-200 + 100 * (n % 5), 150 - 110 * (n / 5), 0);
            n++;
            object times = PlayerConfig.PetCountList[id];
            go.GetComponent<TipItem>().BindIcon(id, times == null ? 0 : int.Parse(times.ToString()));
        }
    }
}
