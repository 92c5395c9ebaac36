/*
 * At Start, instantiates the prefab "ChangeLanguageSp0" + AtlasType from the UI bundle as a child
 * named "Clone", then sets its sprite's depth to Deptn and its name to UispName. A zero WiAndG
 * keeps the sprite's native size; otherwise the sprite becomes sliced with WiAndG's width and
 * height, and needBlack tints it grey.
 */
using UnityEngine;

public class ChangeLanguageTypeSp01 : MonoBehaviour {
	
	public string UispName;
	public string AtlasType;
	public int Deptn;
	private GameObject Item;
	public Vector2 WiAndG;
	public bool needBlack;
	// Use this for initialization
	void Start () {
		Item=NGUITools.AddChild(gameObject,NetworkResources.GetInstance().UIBundle.Load("ChangeLanguageSp0"+AtlasType) as GameObject);
		Item.transform.localPosition=Vector3.zero;
		Item.GetComponent<UISprite>().depth=Deptn;
		Item.GetComponent<UISprite>().spriteName=UispName;
		Item.name="Clone";
		if(WiAndG==Vector2.zero)
		{
			Item.GetComponent<UISprite>().MakePixelPerfect();
		}
		else
		{
			Item.GetComponent<UISprite>().type=UIBasicSprite.Type.Sliced;
			Item.GetComponent<UISprite>().width=(int)WiAndG.x;
			Item.GetComponent<UISprite>().height=(int)WiAndG.y;
		}
		if(needBlack)
		{
			Item.GetComponent<UISprite>().color=Color.grey;
		}
	
	}
}
