/*
 * Shows a pet as upgrade material. SetInfo reads the pet's static record, stores its experience
 * worth, main property and type, and binds the pet to an icon whose press action is disabled.
 * Start runs SetInfo once, and later calls with IsFreash set reuse that icon.
 */
using UnityEngine;

public class PetPropertyUpgradeClass : MonoBehaviour {
    public PlayerStruct.Pet Pet;
    public GameObject Number;

    public float Exp_val;
    public string Prop_val;
    public string Pet_type;

    /// <summary>
    /// 为false表示第一次点击的原始材料，为true则表示刷新
    /// </summary>
    public bool IsFreash = false;

    private GameObject icon;

	// Use this for initialization
	void Start () {
        SetInfo();
	}

   public void SetInfo()
    {
        SystemStruct.Pet petInfo = (SystemStruct.Pet)SystemConfig.PetTable[Pet.PetID];
        // The per-level experience value is multiplied by the level, e.g. 12.5 at level 4 gives
        // 50; both strings must parse as floats.
        Exp_val = float.Parse(petInfo.exp_value) * float.Parse(Pet.Level);
        Prop_val = petInfo.main_property;
        Pet_type = petInfo.pet_type;
        // Only a call with IsFreash false creates icon, so a refresh before any such call finds
        // icon null and throws.
        if (!IsFreash)
        {
            icon = NGUITools.AddChild(gameObject,NetworkResources.GetInstance().UIBundle.Load("PetIcon", typeof(GameObject)) as GameObject);
            icon.AddComponent<UIDragScrollView>();
        }
        UIPetIcon uipetIcon = icon.GetComponent<UIPetIcon>();
        uipetIcon.Pet = Pet;
        uipetIcon.DisablePressAction = true;
        uipetIcon.SetPetInfo();
    }
}
