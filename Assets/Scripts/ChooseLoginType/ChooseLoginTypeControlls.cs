using UnityEngine;

public class ChooseLoginTypeControlls : MonoBehaviour {

	public UILabel ChooseLbl;
	public UIEventListener BtnFacebook;
	public UIEventListener BtnNomal;
	// Use this for initialization
	void Start () {
		// Uses entry 4 of the login text table for the current language.
		ChooseLbl.text=ChineseConfig.LoginLbl[UIClass.LanguangType][4];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
