/*
 * Controls a tabbed pet panel with team, list, storehouse and icon views. Start shows only the
 * team view, wires the tab and back buttons unless a NewbieController exists, and may open a tab
 * after 0.2 seconds when UIClass.NeedOpenBag is set. ChangeBiaoQian picks the view from the
 * clicked GameObject's name and resets that view's controller. It also records the tab index in
 * PalNum, which then selects the highlighted tab background and name sprite.
 */
using UnityEngine;

public class WargnerLibraryPanelControlls : MonoBehaviour
{
    public UIEventListener[] btn_biaoqian;//图鉴按纽三种模式
    #region 图鉴
    public GameObject titleName;//图鉴和出=图鉴包含的文字图象
    public GameObject[] biaoqian_Name;//三种标签的图鉴名字
    public UISprite[] biaoqian_BG;//三种图鉴按纽的索引图象
    public static WargnerLibraryPanelControlls Instance;
    #endregion
        /// <summary>
        ///图鉴 的面板返回按纽
        /// </summary>
        public UIEventListener Btn_back;
    /// <summary>
    /// 图标
    /// </summary>
        public GameObject PetIconPal;
    /// <summary>
    /// 上阵
    /// </summary>
        public GameObject TeamPetPal;
    /// <summary>
    /// 列表
    /// </summary>
        public GameObject PetListPal;
    /// <summary>
    /// 基因
    /// </summary>
        public GameObject StroeHousePal;
        //三个Pal的标识号
        int PalNum = 0;

    // Use this for initialization
    void Start()
    {
		
        Instance = this;
        NGUITools.SetActive(TeamPetPal, true);
        NGUITools.SetActive(PetIconPal, false);
        NGUITools.SetActive(PetListPal, false);
        NGUITools.SetActive(StroeHousePal, false);

        // When a NewbieController is present, the buttons are not wired here; its Callback runs
        // instead.
        if (NewbieController.Instance == null)
        {
            for (int i = 0; i < btn_biaoqian.Length; i++)//三种图鉴的按纽
                btn_biaoqian[i].onClick = ChangeBiaoQian;
            Btn_back.onClick = this.BackToMainControlls;
        }
        else
        {
            NewbieController.Instance.Callback();
        }

        if (UIClass.NeedOpenBag)
        {
            // The flag is cleared first, so the tab opens only once per request.
            UIClass.NeedOpenBag = false;
            Invoke("openbag", 0.2f);
        }
    }

    public void BackToMainControlls(GameObject go)
    {
        MainSceneContoller.Instance.ChangeModel();
        MainSceneContoller.Instance.MainReturn();
    }


    public void ChangeBiaoQian(GameObject go)
    {
        Btn_back.onClick = this.BackToMainControlls;


        // Every tab is first drawn unselected, using 004_anniu2 and name sprite 004_wenzi plus
        // i+5; the chosen tab is redrawn selected after the switch.
        for (int i = 0; i < biaoqian_BG.Length; i++)
        {
            biaoqian_BG[i].spriteName = "004_anniu2";
            biaoqian_BG[i].MakePixelPerfect();
        }
        for (int i = 0; i < biaoqian_Name.Length; i++)
        {
            biaoqian_Name[i].transform.GetChild(0).GetComponent<UISprite>().spriteName = "004_wenzi" + (i+5).ToString();
            biaoqian_Name[i].transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
        }

        // A name that matches no case leaves the views and PalNum unchanged, so the previously
        // selected tab is highlighted again.
        switch (go.name)
        {
            case "depot_btn":
                {
                    PalNum = 2;

                    NGUITools.SetActive(TeamPetPal, false);
                    NGUITools.SetActive(PetListPal, false);
                    NGUITools.SetActive(StroeHousePal, true);

                    this.StroeHousePal.GetComponent<StoreHousePanelControlls>().DataInitialFunction();
                    titleName.transform.GetChild(0).GetComponent<UISprite>().spriteName = "004_wenzi27";
                    break;
                }
            case "icon_btn":
                {
                    // icon_btn leaves PalNum and the other views as they are, opening the icon
                    // view over them and resetting the list, storehouse and team controllers.
                    NGUITools.SetActive(PetIconPal, true);

                    PetIconPal.GetComponent<PetIconPanelControlls>().ReSetThings();
                    this.PetListPal.GetComponent<UIPetListPanelControlls>().Reset();
                    this.StroeHousePal.GetComponent<StoreHousePanelControlls>().DataInitialFunction();
                    this.TeamPetPal.transform.parent.GetComponent<UIPetTeamControlls>().Reset();
                    break;
                }
            case "pet_btn":
                {
                    PalNum = 1;
                    titleName.transform.GetChild(0).GetComponent<UISprite>().spriteName = "004_wenzi24";
                    NGUITools.SetActive(TeamPetPal, false);
                    NGUITools.SetActive(PetListPal, true);

                    PetListPal.GetComponent<UIPetListPanelControlls>().Reset();
                    if (NewbieController.Instance != null)
                    {
                        // The NewbieClick(Clone) child under the object tagged UIParent is
                        // destroyed before NewbieController's Callback runs.
                        Destroy(GameObject.FindWithTag("UIParent").transform.FindChild("NewbieClick(Clone)").gameObject);
                        NewbieController.Instance.Callback();
                    }
                    NGUITools.SetActive(StroeHousePal, false);
                    break;
                }
            case "team_btn":
                {
                    PalNum =0;
                    titleName.transform.GetChild(0).GetComponent<UISprite>().spriteName = "004_wenzi23";
                    NGUITools.SetActive(TeamPetPal, true);

                    this.TeamPetPal.transform.parent.GetComponent<UIPetTeamControlls>().Reset();
                    if (NewbieController.Instance != null)
                    {
                        Destroy(GameObject.FindWithTag("UIParent").transform.FindChild("NewbieClick(Clone)").gameObject);
                        NewbieController.Instance.Callback();
                    }
                    NGUITools.SetActive(PetListPal, false);
                    NGUITools.SetActive(StroeHousePal, false);
                    break;
                }
        }

             titleName.transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();
             // PalNum ranges from 0 to 2, so biaoqian_BG and biaoqian_Name need at least three
             // entries. Example: pet_btn sets PalNum to 1, giving tab 1 the sprite 004_wenzi2,
             // while tabs 0 and 2 keep 004_wenzi5 and 004_wenzi7.
             biaoqian_BG[PalNum].spriteName = "004_anniu1";
             biaoqian_BG[PalNum].MakePixelPerfect();
             biaoqian_Name[PalNum].transform.GetChild(0).GetComponent<UISprite>().spriteName = "004_wenzi" + (PalNum + 1).ToString();
             biaoqian_Name[PalNum].transform.GetChild(0).GetComponent<UISprite>().MakePixelPerfect();

    }

    //活动要求打开背包（UIClass.NeedOpenBag，进化活动）：打开战姬列表页
    void openbag()
    {
        ChangeBiaoQian(btn_biaoqian[1].gameObject);
    }
}
