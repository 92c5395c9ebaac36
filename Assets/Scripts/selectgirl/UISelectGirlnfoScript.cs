/*
 * Fills an info panel for one pet. Bind looks the pet up in PetTable and writes its stats, main
 * skill and captain skill to labels. It then spawns the pet's model under modelTagert, and chooses
 * the element icon, name sprite and picture from main_property.
 */
using UnityEngine;

public class UISelectGirlnfoScript : MonoBehaviour {
	public UIEventListener btnBack;
	public UIEventListener btnSelect;
	public UISprite icon;
	public UISprite giriImage;
	public UISprite giriname;
	
	
	public UILabel lblHP;
	public UILabel lblAtt;
	public UILabel lblAttCount;
	public UILabel lblLDL;
	public UILabel lblSkillName;
	public UILabel lblSkillDesc;
	public UILabel lblhuihe;
	
	public UILabel lblCaptainSkillName;
	public UILabel lblCaptainSkillDesc;

	
	public GameObject modelTagert;

	// Use this for initialization
	void Start () {
	
	}
	

	/// <summary>
	/// Called with no arguments, it binds pet 10001 at level 20.
	/// </summary>
	public void Bind(string petid="10001",string level="20"){
		
		
		SystemStruct.Pet pet = (SystemStruct.Pet)SystemConfig.PetTable[petid];
		
		// HP and attack come from the pet's three factors and the level string through
		// PlayerConfig.CaculateValue.
		lblHP.text = PlayerConfig.CaculateValue(pet.hp_factor_a, pet.hp_factor_b, pet.hp_factor_c, level).ToString();
		lblAtt.text = PlayerConfig.CaculateValue(pet.attack_factor_a, pet.attack_factor_b, pet.attack_factor_c, level).ToString();
		lblAttCount.text = pet.attack_times;
		lblLDL.text = pet.leadership;
		
		SystemStruct.SkillProperty skillproperty = (SystemStruct.SkillProperty)SystemConfig.SkillTable[pet.main_skill];
		lblSkillName.text = skillproperty.skill_name;
		lblSkillDesc.text = skillproperty.skill_desc;
		// The localized text comes before froze_time here, in the reverse order from
		// UISelectGirlScript.BindDetail.
		lblhuihe.text =ChineseConfig.Login[UIClass.LanguangType][7]+ skillproperty.froze_time;
		
		SystemStruct.StateProperty stateproperty = (SystemStruct.StateProperty)SystemConfig.StateTable[pet.passive_skill];
		lblCaptainSkillName.text = stateproperty.state_name;
		lblCaptainSkillDesc.text = stateproperty.state_desc;
		
		//初始化模型
		
			GameObject g = NGUITools.AddChild(modelTagert, NetworkResources.GetInstance().getPetModelPrefab(pet.pet_model));
			g.transform.localRotation = Quaternion.Euler(0, 0, 0);
			g.transform.localPosition = Vector3.zero;
			// Scale 33 fits this panel's model target, unlike the 6000 used on the selection
			// screen.
			g.transform.localScale = Vector3.one * 33;
			g.layer = 8;
			// Sets the animator state to 10 for this panel.
			g.GetComponent<Animator>().SetInteger("state", 10);
			
			foreach (Transform t in g.GetComponentsInChildren<Transform>())
			{
				t.gameObject.layer=8;
			}
		
		Debug.Log("pet.main_property  "+pet.main_property);
		
		// main_property is parsed as an int. Only 1, 2 and 4 change the sprites; any other value
		// keeps whatever sprite names were set before.
		switch(int.Parse(pet.main_property))
		{
		
		case 1:
			icon.spriteName="004_shuxing1";
			   giriname.spriteName="011_wenzi ";
			   giriImage.spriteName="011_girl2";
			
			break;
			
		case 2:
			icon.spriteName="004_shuxing2";
			   giriname.spriteName="011_wenzi4";
			   giriImage.spriteName="011_girl3";
			break;
			
		case 4:
			icon.spriteName="004_shuxing4";
			   giriname.spriteName="011_wenzi5 ";
			   giriImage.spriteName="011_girl1";
			break;
			
		
		}
		
		// Resizes both sprites to their native size after the names change.
		giriname.MakePixelPerfect();
		giriImage.MakePixelPerfect();
	
	}
	
}
