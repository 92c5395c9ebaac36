using UnityEngine;


public class ShopGemScript : MonoBehaviour {
	
	
	public void setgemInfo(ShopStructData.Gem gem)
	{
	}
	
}
