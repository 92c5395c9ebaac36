/*
 * Runs the captain selection screen. Start spawns one clickable 3D model for each
 * SelectCaptainList row. Clicking a model moves it to the centre, shows its details and plays a
 * chain of fades, and the back button reverses all of this. A model's name (its row index as text)
 * and currentIndex link clicks to rows in SelectCaptainList, petlist, titles and the slot arrays.
 * NGUI tween callbacks named by string set the order: showing fades Atk, HP, LDL, HH and then
 * calls ShowButton, and hiding runs the same panels in reverse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UISelectGirlScript : MonoBehaviour
{
    public UIEventListener centreGirl;
    public UIEventListener leftGirl;
    public UIEventListener rightGirl;
    public UIEventListener btnBack;
    public UIEventListener btnSelect;


    public GameObject[] titles;
    public UILabel[] lblPetNames;
    public UISprite[] spPetShuXingIcons;
    public UISprite[] spPetStars;
    // 当前选中的精灵
    int currentIndex = 0;
    /// <summary>
    /// Resting positions of the left, centre and right slots. Start indexes these by row, so
    /// SelectCaptainList can have at most three rows, the same as these arrays.
    /// </summary>
    Vector3[] pos = new Vector3[] { new Vector3(-335, -150, -300), new Vector3(0, -100, -300), new Vector3(336, -150, -300) };
    Vector3[] titlepos = new Vector3[] { new Vector3(-335, 60, -1000), new Vector3(0, 60, -1000), new Vector3(335, 60, -1000) };
    /// <summary>
    /// The side models are turned 15 degrees off the centre model's 180, in opposite directions.
    /// </summary>
    int[] RotationY = new int[] { 165, 180, -165 };
    GameObject currentMoveModel;

    public UILabel lblHP;
    public UILabel lblAtt;
    public UILabel lblAttCount;
    public UILabel lblLDL;
    public UILabel lblSkillName;
    public UILabel lblSkillDesc;
    public UILabel lblhuihe;

    public UILabel lblCaptainSkillName;
    public UILabel lblCaptainSkillDesc;

    public GameObject goAtk;
    public GameObject goHP;
    public GameObject goLDL;
    public GameObject goHH;
    public GameObject goSkill;
    public GameObject goCaptainSkill;

    public GameObject isFly;
    public UIDirecter DirectoreController;


    public UISprite spPinzhi;
    public UILabel lblpetname;
    public UISprite currentSelectPetProperty;
    /// <summary>
    /// Models in the order Start creates them, so entry i belongs to row i.
    /// </summary>
    ArrayList petlist = new ArrayList();

	public GameObject left;
	public GameObject right;

	public UILabel AtkLbl;//攻击
	public UILabel HpLbl;//生命
	public UILabel LeaderLbl;//领导力
	public UILabel AtkTimesLbl;//攻击频次
	public UILabel ZhudongSkillLbl;//主动技能
	public UILabel CaptionSkillLbl;//队长技能
    // Use this for initialization
    void Start()
    {
		//初始化多语言
		AtkLbl.text= ChineseConfig.GeNaKuLbl[UIClass.LanguangType][11];
		HpLbl.text= ChineseConfig.GeNaKuLbl[UIClass.LanguangType][12];
		LeaderLbl.text= ChineseConfig.GeNaKuLbl[UIClass.LanguangType][10];
		AtkTimesLbl.text= ChineseConfig.GeNaKuLbl[UIClass.LanguangType][14];
		ZhudongSkillLbl.text= ChineseConfig.GeNaKuLbl[UIClass.LanguangType][0];
		CaptionSkillLbl.text= ChineseConfig.GeNaKuLbl[UIClass.LanguangType][1];

        btnBack.onClick = BackToSelect;
        // Each row holds a pet id for the name, element and star sprites at [0], a level at [1]
        // and the pet id whose model is spawned at [2].
        List<string[]> ap = SystemConfig.SelectCaptainList;
        for (int i = 0; i < ap.Count; i++)
        {
            Debug.LogError(ap[i][2]);
            string petID = ap[i][0];
            SystemStruct.Pet pet = (SystemStruct.Pet)SystemConfig.PetTable[petID];
            lblPetNames[i].text = pet.pet_name;
            spPetShuXingIcons[i].spriteName = "004_shuxing" + pet.main_property;
            spPetStars[i].spriteName = "004_star" + pet.pet_star;
            spPetStars[i].MakePixelPerfect();


            string captainPetID = ap[i][2];
            SystemStruct.Pet captainPet = (SystemStruct.Pet)SystemConfig.PetTable[captainPetID];
            // The model comes from the [2] pet's pet_model and is parented to this object.
            GameObject g = NGUITools.AddChild(gameObject, NetworkResources.GetInstance().getPetModelPrefab(captainPet.pet_model));
            g.transform.localRotation = Quaternion.Euler(0, RotationY[i], 0);
            g.transform.localPosition = pos[i];
            // Resting scale is 6000; the selected model grows to 7500 in ShowMoreInfo and returns
            // to 6000 in BackToSelect.
            g.transform.localScale = Vector3.one * 6000;
            // Layer 8 is set on the root here and on every child in the loop below.
            g.layer = 8;

            // The box is in the model's local units, so at scale 6000 it spans about 240 by 300 by
            // 180 units.
            BoxCollider bc = g.AddComponent<BoxCollider>();
            bc.center = new Vector3(0, 0.01f, 0);
            bc.size = new Vector3(0.04f, 0.05f, 0.03f);

            string str = UIClass.GetModelAnimatorName(captainPet.pet_model);
            // The animator controller is loaded from Resources under animator/ plus the name
            // UIClass gives for the model.
            RuntimeAnimatorController raC = Resources.Load("animator/" + str) as RuntimeAnimatorController;
            
            g.GetComponent<Animator>().runtimeAnimatorController=raC;
             
            g.GetComponent<Animator>().SetInteger("state", 0);
			
			foreach (Transform t in g.GetComponentsInChildren<Transform>())
			{
				t.gameObject.layer=8;
				
				// Children whose names contain fx_ or FX_ are deactivated while the model waits in
				// its slot.
				if(t.name.Contains("fx_") || t.name.Contains("FX_"))
				{
					NGUITools.SetActive(t.gameObject,false);
				}
			}
			
			
			// ShowMoreInfo parses this name back with int.Parse, so it must stay a plain row
			// index.
			g.name=i.ToString();


            petlist.Add(g);

            UIEventListener uiel = g.AddComponent<UIEventListener>();
            uiel.onClick = ShowMoreInfo;

        }


    }

    void ShowMoreInfo(GameObject go)
    {
        // The collider is turned off so the model cannot be clicked again while it moves;
        // OpenCollider turns it back on when the move tween ends.
        go.collider.enabled = false;
        NGUITools.SetActive(left, true);
        NGUITools.SetActive(right, true);
        PlayInfoAnimation();

        currentIndex = int.Parse((go.name));

		// selectGirlNo counts from 1, so row 0 becomes 1.
		LoginController.instance.selectGirlNo=currentIndex+1;
		
		
        BindDetail(currentIndex);

        foreach (GameObject g in titles)
        {
            NGUITools.SetActive(g, false);
        }
        
        NGUITools.SetActive(titles[currentIndex], true);
        TweenScale.Begin(titles[currentIndex], 0.5f, new Vector3(1.2f, 1.2f, 1));
		// The centre title rises to y 0, while the side titles move to y 60 at the centre x.
		if(currentIndex==1)
		{
			TweenPosition.Begin(titles[currentIndex], 0.5f, new Vector3(0, 0, -1000));
		}
		else
		{
			TweenPosition.Begin(titles[currentIndex], 0.5f, new Vector3(0, 60, -1000)); 
		}
       

        // Hides every model except the selected one; HideAtk shows them again.
        for (int i = 0; i < petlist.Count; i++)
        {
            if (i != currentIndex)
            {
                NGUITools.SetActive((GameObject)petlist[i], false);
            }
        }

        currentMoveModel = petlist[currentIndex] as GameObject; 

      // Moves the model to the centre at y -150, lower than the centre slot's rest y of -100,
      // while it scales to 7500 and turns to face 180.
      TweenPosition tp=  TweenPosition.Begin(currentMoveModel, 0.5f, new Vector3(0, -150, -300));

	  tp.eventReceiver=gameObject;
      tp.callWhenFinished="OpenCollider";
        TweenScale.Begin(currentMoveModel, 0.5f, Vector3.one * 7500);
        TweenRotation.Begin(currentMoveModel, 0.5f, Quaternion.Euler(0, 180, 0)); 
    }


    void OpenCollider()
    {
        currentMoveModel = petlist[currentIndex] as GameObject;
        // ModelCheck is added with IsLittle set once the model reaches the centre; BackToSelect
        // destroys it.
        currentMoveModel.AddComponent<ModelCheck>().IsLittle = true;
        currentMoveModel.collider.enabled = true;
    }

    /// <summary>
    /// Last step of the show chain; it reveals the back and select buttons.
    /// </summary>
    void ShowButton()
    {
        NGUITools.SetActive(btnBack.gameObject, true);
        NGUITools.SetActive(btnSelect.gameObject, true);
    }


    void BackToSelect(GameObject go)
    {
        currentMoveModel = petlist[currentIndex] as GameObject; 
        // Removes the ModelCheck that OpenCollider added.
        Destroy( currentMoveModel.GetComponent<ModelCheck>());
        MusicCtrl.PlayEffect("button");
        NGUITools.SetActive(btnBack.gameObject, false);
        NGUITools.SetActive(btnSelect.gameObject, false);

        HIdeInfoAnimation();
        TweenScale.Begin(titles[currentIndex], 0.5f, Vector3.one);
        // Returns the title to its resting slot in titlepos.
        TweenPosition.Begin(titles[currentIndex], 0.5f, titlepos[currentIndex]);
      TweenPosition tp0=  TweenPosition.Begin(currentMoveModel, 0.5f, pos[currentIndex]);

	  tp0.eventReceiver=gameObject;
	  // CanClickModel enables the model's collider once it is back in its slot.
	  tp0.callWhenFinished="CanClickModel";
		
		
		
        TweenScale.Begin(currentMoveModel, 0.5f, Vector3.one * 6000);
        TweenRotation.Begin(currentMoveModel, 0.5f, Quaternion.Euler(0, RotationY[currentIndex], 0));
    }

    void CanClickModel()
    {
        GameObject g = petlist[currentIndex] as GameObject;
        g.collider.enabled = true;
    }

    /// <summary>
    /// 绑定宠物详细信息
    /// </summary>
    /// <param name="index"></param>
    void BindDetail(int index)
    {
        List<string[]> ap = SystemConfig.SelectCaptainList;

        string petID = ap[index][0];
        // The level stays a string and is passed straight to CaculateValue.
        string level = ap[index][1];

        SystemStruct.Pet pet = (SystemStruct.Pet)SystemConfig.PetTable[petID];

        spPinzhi.spriteName = "004_dengji_" + pet.pet_star;

        lblpetname.text = pet.pet_name;
        currentSelectPetProperty.spriteName = "004_shuxing" + pet.main_property;

        // HP and attack are each worked out from the pet's three factors and the level by
        // PlayerConfig.CaculateValue.
        lblHP.text = PlayerConfig.CaculateValue(pet.hp_factor_a, pet.hp_factor_b, pet.hp_factor_c, level).ToString();
        lblAtt.text = PlayerConfig.CaculateValue(pet.attack_factor_a, pet.attack_factor_b, pet.attack_factor_c, level).ToString();
        lblAttCount.text = pet.attack_times;
        lblLDL.text = pet.leadership;

        SystemStruct.SkillProperty skillproperty = (SystemStruct.SkillProperty)SystemConfig.SkillTable[pet.main_skill];
        lblSkillName.text = skillproperty.skill_name;
        lblSkillDesc.text = skillproperty.skill_desc;
        // Shows froze_time followed by a localized suffix.
        lblhuihe.text = skillproperty.froze_time + ChineseConfig.Login[UIClass.LanguangType][7];

        SystemStruct.StateProperty stateproperty = (SystemStruct.StateProperty)SystemConfig.StateTable[pet.passive_skill];
        lblCaptainSkillName.text = stateproperty.state_name;
        lblCaptainSkillDesc.text = stateproperty.state_desc;

        // Passes the pet's move direction and move-direction speed to the direction display.
        DirectoreController.SetCurrentDirectorTag(pet.move_direction, pet.speed_move_direction,0);
    }

    /// <summary>
    /// Starts two chains that run side by side, each step 0.25 seconds: Atk, HP, LDL, HH, then
    /// ShowButton after about 1 second, and Skill then CaptainSkill.
    /// </summary>
    void PlayInfoAnimation()
    {
        TweenColor tc = TweenColor.Begin(goAtk, 0.25f, new Color(1, 1, 1, 1)); 
        tc.eventReceiver = gameObject;
        tc.callWhenFinished = "ShowHPInfo"; 

        TweenColor tc2 = TweenColor.Begin(goSkill, 0.25f, new Color(1, 1, 1, 1)); 
        tc2.eventReceiver = gameObject;
        tc2.callWhenFinished = "ShowCaptainSkill"; 
    }

    void ShowCaptainSkill()
    {
        TweenColor.Begin(goCaptainSkill, 0.25f, new Color(1, 1, 1, 1));
        List<string[]> ap = SystemConfig.SelectCaptainList;
        string petID = ap[currentIndex][0];
        SystemStruct.Pet pet = (SystemStruct.Pet)SystemConfig.PetTable[petID];
        // is_flyer is compared as a string, and only "1" shows the fly marker.
        if (pet.is_flyer == "1")
        {
            NGUITools.SetActive(isFly, true);
        }
        else
        {
            NGUITools.SetActive(isFly, false);
        }

        NGUITools.SetActive(DirectoreController.gameObject, true);
    }

    void ShowHPInfo()
    {
        TweenColor tc = TweenColor.Begin(goHP, 0.25f, new Color(1, 1, 1, 1)); 
        tc.eventReceiver = gameObject;
        tc.callWhenFinished = "ShowLDLInfo";

    }

    void ShowLDLInfo()
    {
        TweenColor tc = TweenColor.Begin(goLDL, 0.25f, new Color(1, 1, 1, 1));
        tc.eventReceiver = gameObject;
        tc.callWhenFinished = "ShowAtkCount"; 
    }

    void ShowAtkCount()
    {
        TweenColor tc = TweenColor.Begin(goHH, 0.25f, new Color(1, 1, 1, 1));
        tc.eventReceiver = gameObject;
        tc.callWhenFinished = "ShowButton"; 

        // Sets the animator state to 3, and ChangeState sets it to -2 after 0.1 seconds.
        currentMoveModel.GetComponent<Animator>().SetInteger("state", 3);
        
		Invoke("ChangeState", 0.1f);
    }

	void ChangeState()
	{
		      currentMoveModel.GetComponent<Animator>().SetInteger("state", -2);
	}
    /// <summary>
    /// 隐藏技能
    /// </summary>
    
    void HIdeInfoAnimation()
    {

        // Hides in reverse: HH (0.15 s), LDL (0.25 s), HP (0.15 s), then Atk (0.15 s), while
        // CaptainSkill then Skill fade out alongside them.
        TweenColor tc = TweenColor.Begin(goHH, 0.15f, new Color(1, 1, 1, 0)); 
        tc.eventReceiver = gameObject;
        tc.callWhenFinished = "HideLDL";

        TweenColor tc2 = TweenColor.Begin(goCaptainSkill, 0.15f, new Color(1, 1, 1, 0));
        tc2.eventReceiver = gameObject;
        tc2.callWhenFinished = "HideSkill";
    }


    
    void HideSkill()
    {
        TweenColor.Begin(goSkill, 0.15f, new Color(1, 1, 1, 0));
        NGUITools.SetActive(isFly, false);
        NGUITools.SetActive(DirectoreController.gameObject, false);

    }

    void HideLDL()
    {
        TweenColor tc = TweenColor.Begin(goLDL, 0.25f, new Color(1, 1, 1, 0));
        tc.eventReceiver = gameObject;
        tc.callWhenFinished = "HideHP";
    }
    void HideHP()
    {
        TweenColor tc = TweenColor.Begin(goHP, 0.15f, new Color(1, 1, 1, 0));
        tc.eventReceiver = gameObject;
        tc.callWhenFinished = "HideAtk";
    }

    /// <summary>
    /// Final hide step: it hides the side panels, shows every title and reactivates every model
    /// with animator state 0.
    /// </summary>
    void HideAtk()
    {
        TweenColor tc = TweenColor.Begin(goAtk, 0.15f, new Color(1, 1, 1, 0));
		NGUITools.SetActive(left, false);
		NGUITools.SetActive(right, false);
      foreach (GameObject g in titles)
        {
            NGUITools.SetActive(g, true);
        }

        for (int i = 0; i < petlist.Count; i++)
        {
                NGUITools.SetActive((GameObject)petlist[i], true); 
                GameObject mm = (GameObject)petlist[i];
                mm.GetComponent<Animator>().SetInteger("state", 0);
        }
    }

}
