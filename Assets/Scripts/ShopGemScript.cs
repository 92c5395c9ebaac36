/*
 * Copies a gem entry's three text fields into its labels, and shows TuiJian only when is_TuiJian
 * is set.
 */
using UnityEngine;


public class ShopGemScript : MonoBehaviour {
	public UILabel Label_baoshiCount;
	public UILabel Label_info;
	public UILabel Label_price;
	public GameObject TuiJian;//推荐
	
	
	public void setgemInfo(ShopStructData.Gem gem)
	{
		Label_baoshiCount.text = gem.Label_baoshiCount;
		Label_info.text = gem.Label_info;
		Label_price.text = gem.Label_price;
		NGUITools.SetActive(TuiJian, gem.is_TuiJian);
	}
	
}
