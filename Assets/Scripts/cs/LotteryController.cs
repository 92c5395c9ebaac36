/*
 * Runs the lottery panel. Start points each btnCanGet button at ShowCanGet, resets
 * UIClass.CurrentLotteryPetIndex to 0 and opens a LotteryNewShowPanel for the pet at that index in
 * UIClass.petList. ShowCurrentNewPetDetail never moves the index, so a caller must advance it
 * before asking for the next pet. Once the index is past the end, nothing opens.
 */
using UnityEngine;

/// <summary>
/// 扭蛋界面（UILotteryPanel 预设）：一个一个展示新得到的战姬（UIClass.petList），查看可能获得的物品
/// </summary>
public class LotteryController : MonoBehaviour
{
    public static LotteryController Instance;
    //可能获得的物品，按钮的名字为扭蛋的种类
    public UIEventListener[] btnCanGet;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        foreach (UIEventListener btn in btnCanGet)
        {
            btn.onClick = ShowCanGet;
        }
        UIClass.CurrentLotteryPetIndex = 0;
        ShowCurrentNewPetDetail();
    }

    //展示下一个新战姬，全部看完后不再弹出
    public void ShowCurrentNewPetDetail()
    {
        if (UIClass.CurrentLotteryPetIndex >= UIClass.petList.Count)
        {
            return;
        }
        GameObject show = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("LotteryNewShowPanel") as GameObject);
        show.GetComponent<LotteryNewShowController>().SetCurrentNewPetDetail(UIClass.petList[UIClass.CurrentLotteryPetIndex].PetID);
    }

    void ShowCanGet(GameObject go)
    {
        MusicCtrl.PlayEffect("button");
        GameObject panel = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().UIBundle.Load("LotteryShowCanGetPanel") as GameObject);
        // The pressed button's GameObject name becomes ShowType, so the button names choose which
        // lottery's items are shown.
        panel.GetComponent<LotteryShowCanGetControlls>().ShowType = go.name;
    }
}
