/*
 * At Start, sets each ChangeLbl[i] to ChineseConfig.BossLbl entry i for the current language.
 */
using UnityEngine;

public class BossPaiMingControlls : MonoBehaviour {
	public UILabel[] ChangeLbl;
	// Use this for initialization
	void Start () {
		for (int i=0; i<ChangeLbl.Length; i++) {
			ChangeLbl [i].text = ChineseConfig.BossLbl [UIClass.LanguangType] [i];
		}
	}
}
