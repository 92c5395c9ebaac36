using UnityEngine;

/// <summary>
/// Holds the icon and count label for one item entry; Start does nothing.
/// </summary>
public class ItemDetail : MonoBehaviour {

	public UISprite ItemIcon;
	public UILabel ItemNum;
	// Use this for initialization
	void Start () {
	
	}
}
