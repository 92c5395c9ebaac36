/*
 * On Start, looks up ItemID in both the resource table and the refit-parts table, then shows the
 * item's name and icon. It marks the entry as installed when HasRefit is set and fills Prop with a
 * property description.
 */
using UnityEngine;

public class PetPropertyRefitPartClass : MonoBehaviour {
    public UILabel Name;
    public UILabel Prop;
    public GameObject SelectBtn;
    public UISprite Icon;
    public GameObject Allready;
    public GameObject Arrow;

    /// <summary>
    /// 表示这个item是用在已经装上的物品
    /// </summary>
    public bool HasRefit;
    public string ItemID;

	// Use this for initialization
	private void Start () {
        SetIcon();
	}

    private void SetIcon()
    {
        SystemStruct.ResourceType item = (SystemStruct.ResourceType)SystemConfig.ResTable[ItemID];
        SystemStruct.RefitParts info = (SystemStruct.RefitParts)SystemConfig.RefitPartsTable[ItemID];
        Name.text = item.Name;
        Icon.spriteName = item.Icon;

        // An installed entry shows Allready and Arrow and hides SelectBtn; when HasRefit is false,
        // the prefab's own active states stay as they are.
        if (HasRefit)
        {
            NGUITools.SetActive(Allready,true);
            NGUITools.SetActive(Arrow, true);
            NGUITools.SetActive(SelectBtn, false);
        }

        // A positive additional_property_id is described by GlobalPetsController, while zero or a
        // negative value falls back to the state name for state_id; a non-numeric id throws
        // FormatException.
        if(int.Parse(info.additional_property_id) > 0)
        {
            Prop.text = GlobalPetsController.GetAddPropertyDes(info.additional_property_id);

        }else{
            Prop.text = ((SystemStruct.StateProperty)SystemConfig.StateTable[info.state_id]).state_name;
        }
    }
}
