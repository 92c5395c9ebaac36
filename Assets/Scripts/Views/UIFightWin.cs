/*
 * Shows a won battle's result. ShowWin lights the star sprites, writes money and experience, and
 * adds one GetItem icon per entry of UIClass.CurrentStageDropItem. Closing clears that shared
 * list, so these drops are not shown again by a later panel.
 */
using UnityEngine;

/// <summary>
/// 战斗胜利：星级、获得的金币和经验，掉落的物品（UIClass.CurrentStageDropItem）
/// </summary>
public class UIFightWin : MonoBehaviour
{
    public UISprite[] stars;
    public UILabel lblMoney;
    public UILabel lblExp;
    public GameObject Grid;
    public UIEventListener btnClose;

    void Start()
    {
        btnClose.onClick = Close;
    }

    //关闭时清掉显示过的掉落
    void Close(GameObject go)
    {
        UIClass.CurrentStageDropItem.Clear();
        Destroy(gameObject);
    }

    public void ShowWin(int star, int money, int exp)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            // Sprites with an index below star are shown: star 2 with three sprites shows the
            // first two and hides the third.
            NGUITools.SetActive(stars[i].gameObject, i < star);
        }
        lblMoney.text = money.ToString();
        lblExp.text = exp.ToString();
        for (int i = 0; i < UIClass.CurrentStageDropItem.Count; i++)
        {
            string[] drop = UIClass.CurrentStageDropItem[i];
            GameObject item = NGUITools.AddChild(Grid, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
            item.transform.localPosition = new Vector3(-150 + i * 100, 0, 0);
            item.GetComponent<TipItem>().BindIcon(drop[0], int.Parse(drop[1]));
        }
    }
}
