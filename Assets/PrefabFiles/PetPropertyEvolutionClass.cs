/*
 * Shows one item entry. Start fills NoeHaveLbl from ChineseConfig.GeNaKuLbl for the current
 * language and sets the name from ItemID's resource entry. It then adds an icon from the GetItem
 * prefab, bound to ItemID with tips switched off.
 */
using UnityEngine;

public class PetPropertyEvolutionClass : MonoBehaviour {
    public UILabel Name;
    public UILabel Num;
    public string ItemID;
    public UILabel NoeHaveLbl;
    public int Xgap = -140;
	// Use this for initialization
	void Start () {

        NoeHaveLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][15];
        Name.text = ((SystemStruct.ResourceType)SystemConfig.ResTable[ItemID]).Name;

        InitIcon();
	}

    private void InitIcon()
    {
        GameObject go = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("GetItem") as GameObject);
        go.GetComponent<TipItem>().needntTips = true;
        go.GetComponent<TipItem>().BindIcon(ItemID, 0);
        // Xgap also sets the icon's scale: the default -140 gives 0.9, and any other value gives
        // 0.8.
        if (Xgap == -140)
        {
            go.transform.localScale = Vector3.one * 0.9f;
        }
        else
        {
            go.transform.localScale = Vector3.one * 0.8f;
        }
        go.transform.localPosition = new Vector3(Xgap, 0, 0);


    }
}
