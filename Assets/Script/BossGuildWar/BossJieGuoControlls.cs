/*
 * At Start, fills four groups of UILabels with strings from ChineseConfig.BossLbl for the current
 * language. ChangeLbl[i] gets entry i + 5 and ChangLbl[i] gets entry i + 2, while every
 * ShanghaiLbl label gets entry 1 and every SameLbl label gets entry 4.
 */
using UnityEngine;

public class BossJieGuoControlls : MonoBehaviour {
	public UILabel[] ChangeLbl;
	public UILabel[] ShanghaiLbl;
	public UILabel[] SameLbl;
	public UILabel[] ChangLbl;
	void Start () {
		for (int i=0; i<ChangeLbl.Length; i++) {
			ChangeLbl [i].text = ChineseConfig.BossLbl [UIClass.LanguangType] [i + 5];
		}
		for (int i=0; i<ChangLbl.Length; i++) {
			ChangLbl [i].text = ChineseConfig.BossLbl [UIClass.LanguangType] [i + 2];
		}
		for(int i=0;i<ShanghaiLbl.Length;i++){
			ShanghaiLbl[i].text = ChineseConfig.BossLbl [UIClass.LanguangType] [1];
		}
		for(int i=0;i<SameLbl.Length;i++){
			SameLbl[i].text = ChineseConfig.BossLbl [UIClass.LanguangType] [4];
		}
	}
}
