/*
 * Shows one pet's name and level: the pet is found in PlayerConfig.UserPetList by PetAutoID, which
 * must be set before Start, and its name comes from SystemConfig.PetTable. Start fills the labels
 * and wires the close button, and ShowPet repeats the fill so other code can refresh the panel
 * through the static Instance.
 */
using UnityEngine;

/// <summary>
/// 战姬属性面板
/// </summary>
public class PetPropertyController : MonoBehaviour
{
    public string PetAutoID;
    //从主界面打开，关闭时回到主界面
    public bool MainCallBack;
    public UILabel lblName;
    public UILabel lblLevel;
    public UIEventListener btnClose;

    void Start()
    {
        PlayerStruct.Pet pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[PetAutoID];
        lblName.text = ((SystemStruct.Pet)SystemConfig.PetTable[pet.PetID]).pet_name;
        lblLevel.text = pet.Level;
        btnClose.onClick = Close;
    }

    void Close(GameObject go)
    {
        Destroy(gameObject);
        // Unity defers Destroy to the end of the frame, so this check still runs after it.
        if (MainCallBack)
        {
            MainSceneContoller.Instance.ShowRootUI();
        }
    }

    public static PetPropertyController Instance;

    void Awake()
    {
        Instance = this;
    }

    //刷新显示的战姬（扭蛋新得到的战姬看完后）
    public void ShowPet()
    {
        PlayerStruct.Pet pet = (PlayerStruct.Pet)PlayerConfig.UserPetList[PetAutoID];
        lblName.text = ((SystemStruct.Pet)SystemConfig.PetTable[pet.PetID]).pet_name;
        lblLevel.text = pet.Level;
    }
}
