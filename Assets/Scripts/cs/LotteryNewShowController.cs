/*
 * Fills a lottery result screen for one newly obtained pet. SetCurrentNewPetDetail builds a
 * level-1 pet from an id, copies its looked-up stats, skills and icons into the labels, and spawns
 * its 3D model under PetModleTrans. Start localizes the static captions and wires the confirm and
 * detail buttons. The detail button swaps the intro panel for the detail panel; confirm advances
 * UIClass.CurrentLotteryPetIndex, calls the other controllers and destroys this screen. Tapping
 * the model plays a random animation through a timed chain of Animator state changes.
 */
using UnityEngine;

public class LotteryNewShowController : MonoBehaviour
{
	public UIEventListener PetModleTrans;
	public UILabel Name;
	public UIStar StarLevel;
	public UISprite LeftStarLevels;
	public UISprite PropertyIcon;
	public UISprite LeftPropertyIcon;
	public UILabel LeftName;
	public UILabel LeftLevel;
	
	public UILabel Level;
	public UILabel Leader;
	public UILabel HpValue;
	public UILabel AtkValue;
	public UILabel AtkTimeValue;
	public UILabel InitiativeSkillName;
	public UILabel InitiativeSkillRount;
	public UILabel InitiativeSkillDes;
	public UILabel CaptainSkillName;
	public UILabel CaptainSkillDes;
	public UIEventListener ConfirmEvent;
	public UIEventListener ShowPetDetailEvent;
	public GameObject  PetDetailPanel;
	public GameObject NewPropPanel;
	public UIDirecter DirectorController;
	public UISprite FlyIcon;
	public UILabel NewShowName;
	public UISprite NewShowPropertyIcon;
	public UISprite NewShowStarLevel;
	private GameObject petModle;
	private Animator petShowAnimation;
	/// <summary>
	/// Set by SetCurrentNewPetDetail; ShowPetDetailEventFunction reads its StarLevel, so the detail
	/// button depends on that call having run first.
	/// </summary>
	private PlayerStruct.WagnerPet curentActionPet;

	public UILabel AtkLbl,HpLbl,LeaderLbl,AtkTimesLbl,ZhudongSkillLbl,CaptionSkillLbl;

	void Start ()
	{
		AtkLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][11];
		HpLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][12];
		LeaderLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][10];
		AtkTimesLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][14];
		ZhudongSkillLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][0];
		CaptionSkillLbl.text = ChineseConfig.GeNaKuLbl[UIClass.LanguangType][1];
		ConfirmEvent.onClick = ConfirmEventFunction;
		ShowPetDetailEvent.onClick = ShowPetDetailEventFunction;
	}

	void ShowPetDetailEventFunction (GameObject pt)
	{
		MusicCtrl.PlayEffect ("button");
		// Slides the model holder to a fixed position for the detail view over
		// UIClass.PageScrollDuration.
		TweenPosition.Begin (PetModleTrans.gameObject, UIClass.PageScrollDuration, new Vector3 (-37, -180, -500));
		NewPropPanel.gameObject.SetActive (false);
		// StarLevel is held as a string and parsed here; a non-numeric value makes int.Parse
		// throw.
		StarLevel.SetStarAnimationShow (int.Parse (curentActionPet.StarLevel));
		PetDetailPanel.gameObject.SetActive (true);
	}

	void ConfirmEventFunction (GameObject pt)
	{
		MusicCtrl.PlayEffect ("button");
		// Advanced before the other controllers are called, so any of them reading the index see
		// the incremented value.
		UIClass.CurrentLotteryPetIndex++;
		if (PetPropertyController.Instance != null) {
			PetPropertyController.Instance.ShowPet ();
		}
		if (LotteryController.Instance != null) {
			LotteryController.Instance.ShowCurrentNewPetDetail ();
		}
		Destroy (gameObject);
	}

	public void SetCurrentNewPetDetail (string petId)
	{
		// A record with level 1, zero experience and AutoPetID "0" is passed to
		// GlobalPetsController to resolve the pet's base data from its id.
		PlayerStruct.Pet pet = new PlayerStruct.Pet ();
		pet.AutoPetID = "0";
		pet.PetID = petId;
		pet.Level = "1";
		pet.Exp = "0";
		curentActionPet = GlobalPetsController.GetCurrentPetDetail (pet);
		Name.text = curentActionPet.Name;
		NewShowName.text = curentActionPet.Name;
		PropertyIcon.spriteName = GlobalPetsController.GetCurrentMainPropName (curentActionPet.MainProperty);
		NewShowPropertyIcon.spriteName = GlobalPetsController.GetCurrentMainPropName (curentActionPet.MainProperty);
		// Star sprites are named by appending the star count to a prefix, e.g. StarLevel "4" gives
		// "004_star4".
		NewShowStarLevel.spriteName = "004_star" + curentActionPet.StarLevel;
		NewShowStarLevel.MakePixelPerfect ();
		// Shows the new pet's level as 1 over its maximum, e.g. "1/60" when MaxLevel is "60".
		LeftLevel.text = "1/" + curentActionPet.MaxLevel;
		LeftName.text = curentActionPet.Name;
		LeftPropertyIcon.spriteName = GlobalPetsController.GetCurrentMainPropName
            (curentActionPet.MainProperty);
		LeftPropertyIcon.MakePixelPerfect ();
		LeftStarLevels.spriteName = "004_star" + curentActionPet.StarLevel;
		LeftStarLevels.MakePixelPerfect ();
      
		Leader.text = curentActionPet.LeaderValue;
		HpValue.text = curentActionPet.HpValue;
		AtkValue.text = curentActionPet.AtkValue;
		AtkTimeValue.text = curentActionPet.AtkTimes;
		DirectorController.SetCurrentDirectorTag (curentActionPet.NomalMove, curentActionPet.HighMove, 0);
		// Only IsFly "1" selects "004_yidong2"; any other value selects "004_yidong1".
		if (curentActionPet.IsFly == "1") {
			FlyIcon.spriteName = "004_yidong2";
		} else {
			FlyIcon.spriteName = "004_yidong1";
		}
		FlyIcon.MakePixelPerfect ();
		// An id of "0" means no active skill: the round and description labels are cleared, and
		// the name label keeps its existing text.
		if (curentActionPet.MainSkillID != "0") {
			SystemStruct.SkillProperty skillInfo = (SystemStruct.SkillProperty)SystemConfig.SkillTable [curentActionPet.MainSkillID];
			InitiativeSkillName.text = skillInfo.skill_name;
			// The round label shows froze_time followed by a localized suffix.
			InitiativeSkillRount.text = skillInfo.froze_time + ChineseConfig.WagnerTipsVar [UIClass.LanguangType] [12];
			InitiativeSkillDes.text = skillInfo.skill_desc;
		} else {
			InitiativeSkillRount.text = string.Empty;
			InitiativeSkillDes.text = string.Empty;
		}
		// The passive skill is looked up in StateTable instead of SkillTable; "0" again means
		// none.
		if (curentActionPet.PassiveSkillID != "0") {
			SystemStruct.StateProperty state = (SystemStruct.StateProperty)SystemConfig.StateTable [curentActionPet.PassiveSkillID];
			CaptainSkillName.text = state.state_name;
			CaptainSkillDes.text = state.state_desc;
		} else {
			CaptainSkillDes.text = string.Empty;
		}
		generatePetModle (curentActionPet.ModleID);
	}

	private void generatePetModle (string petName)
	{
		// Any earlier model is destroyed, so repeated calls leave one model under PetModleTrans.
		if (petModle != null) {
			Destroy (petModle.gameObject);
		}
		GameObject childPet = null;
		// The assignment inside the condition relies on Unity's object-to-bool conversion: a
		// missing prefab makes it false, the fallback "YZ_ZD_000" is used, and petName is
		// reassigned so the animator below matches that fallback.
		if (childPet = NetworkResources.GetInstance().getPetModelPrefab(petName)) {
			petModle = NGUITools.AddChild (PetModleTrans.gameObject, childPet);
		} else {
			petName = "YZ_ZD_000";
			petModle = NGUITools.AddChild (PetModleTrans.gameObject, NetworkResources.GetInstance().getPetModelPrefab(petName));
		}
		// Pushed back on z, scaled by 8000 and turned 180 degrees about y.
		petModle.transform.localPosition = new Vector3 (0, 0, -1500);
		petModle.transform.localScale = new Vector3 (8000, 8000, 8000);
		petModle.transform.eulerAngles = new Vector3 (0, 180, 0);
		petModle.layer = 5;
		// Every child is also moved to layer 5, and children whose names contain "fx_" or "FX" are
		// hidden.
		Transform[] childs = petModle.GetComponentsInChildren<Transform> ();
		foreach (Transform child in childs) {
			child.gameObject.layer = 5;
			if (child.name.Contains ("fx_") || child.name.Contains ("FX")) {
				NGUITools.SetActive (child.gameObject, false);
			}
		}

		string animatorName = UIClass.GetModelAnimatorName (petName);
		// The controller is loaded from Resources/animator by a name derived from the model name;
		// the prefab needs an Animator component for the next line to work.
		RuntimeAnimatorController animatorController = Resources.Load ("animator/" + animatorName) as RuntimeAnimatorController;
		petModle.GetComponent<Animator>().runtimeAnimatorController = animatorController;
		// A second pass after the controller is assigned hides children matching "fx_" or "FX_".
		foreach (Transform child in petModle.GetComponentsInChildren<Transform> ()) {
			if (child.name.Contains ("fx_") || child.name.Contains ("FX_")) {
				NGUITools.SetActive (child.gameObject, false);
			}
		}

		petShowAnimation = petModle.GetComponent<Animator> ();
		petShowAnimation.SetInteger ("state", 0);
		// The tap handler is attached only once a model and its Animator exist.
		PetModleTrans.onClick = ShowModleCharacter;
	}

	void ShowModleCharacter (GameObject pt)
	{
		MusicCtrl.PlayEffect ("button");
		petShowAnimation.SetInteger ("state", 0);
		// The chain sets state 0 now, a random state 0.2 s later, then -2 after another 0.1 s;
		// Invoke finds methods by string name, so renaming delayShowModle or resetCurrentPetModle
		// breaks it.
		Invoke ("delayShowModle", 0.2f);
	}

	private void delayShowModle ()
	{
		// Integer Random.Range excludes its upper bound, so index is 1, 2 or 3.
		int index = Random.Range (1, 4);
		petShowAnimation.SetInteger ("state", index);
		Invoke ("resetCurrentPetModle", 0.1f);
	}

	private void resetCurrentPetModle ()
	{
		petShowAnimation.SetInteger ("state", -2);
	}
}
